/*
 * Unity component that turns off OnGUI layout, hands its Awake and OnDestroy to a
 * syvelinGui3dEveDaysProController and exposes it as syvelinController.
 */
using UnityEngine;

public class syvelinGui3dEveDaysPro : MonoBehaviour
{
  private syvelinGui3dEveDaysProController _controller = new syvelinGui3dEveDaysProController();

  //
  // Properties
  //

  public syvelinIGui3dEveDaysProController syvelinController
  {
    get { return _controller; }
  }

  //
  // MonoBehaviours
  //

  private void Awake()
  {
    useGUILayout = false;
    _controller.onAwake(this);
  }

  private void OnDestroy()
  {
    _controller.onDestroy();
  }
}
