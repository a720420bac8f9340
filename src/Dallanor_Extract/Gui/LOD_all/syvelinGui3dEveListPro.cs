/*
 * Unity component hosting a syvelinGui3dEveListProController: Awake turns off the GUI layout pass
 * and passes itself to the controller, and OnDestroy forwards teardown.
 */
using UnityEngine;

public class syvelinGui3dEveListPro: MonoBehaviour
{
  syvelinGui3dEveListProController _controller = new syvelinGui3dEveListProController();

  public syvelinIGui3dEveListProController syvelinController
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
