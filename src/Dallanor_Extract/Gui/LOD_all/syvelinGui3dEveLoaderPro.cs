/*
 * Unity component hosting a syvelinGui3dEveLoaderProController: Awake turns off the GUI layout
 * pass and passes itself to the controller, and OnDestroy forwards teardown.
 */
using UnityEngine;

public class syvelinGui3dEveLoaderPro: MonoBehaviour
{
  syvelinGui3dEveLoaderProController _controller = new syvelinGui3dEveLoaderProController();

  public syvelinIGui3dEveLoaderProController syvelinController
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
