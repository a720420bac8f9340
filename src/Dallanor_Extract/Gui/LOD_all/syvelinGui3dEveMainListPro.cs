/*
 * Unity component hosting a syvelinGui3dEveMainListProController: Awake turns off the GUI layout
 * pass and passes itself to the controller, and OnDestroy forwards teardown.
 */
using UnityEngine;

public class syvelinGui3dEveMainListPro: MonoBehaviour
{
  syvelinGui3dEveMainListProController _controller = new syvelinGui3dEveMainListProController();

  public syvelinIGui3dEveMainListProController syvelinController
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
