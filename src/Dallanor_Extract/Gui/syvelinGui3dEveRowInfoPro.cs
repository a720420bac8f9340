/*
 * Unity component that creates its row info controller, hands it Awake and OnDestroy, and exposes
 * it through its interface as syvelinController.
 */
using UnityEngine;

public class syvelinGui3dEveRowInfoPro: MonoBehaviour
{
  syvelinGui3dEveRowInfoProController _controller = new syvelinGui3dEveRowInfoProController();

  public syvelinIGui3dEveRowInfoProController syvelinController
  {
    get {
      return _controller;
    }
  }

  void Awake ()
  {
    useGUILayout = false;
    
    _controller.onAwake(this);
  }
    
  void OnDestroy()
  {
    _controller.onDestroy();
  }
}
