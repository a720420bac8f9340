/*
 * Unity component that hosts a summary controller: Awake turns off GUI layout and passes itself to
 * the controller's onAwake, OnDestroy forwards to onDestroy, and the controller is exposed through
 * its interface.
 */
using UnityEngine;
using syvelin.Unity;

public class syvelinGui3dEventSummaryPro : MonoBehaviour
{
    syvelinGui3dEventSummaryProController   _controller    = new syvelinGui3dEventSummaryProController();

    public syvelinIGui3dEventSummaryProController    syvelinController   { get { return _controller; } }

    void    Awake() {
        base.useGUILayout     = false;
        _controller.onAwake(this);
    }
    void    OnDestroy() {
        _controller.onDestroy();
    }
}
