/*
 * Owns one resize-handle controller, turns off GUI layout in Awake, passes Awake and OnDestroy to
 * that controller and exposes it through its interface.
 */
using UnityEngine;
using static syvelin.Unity.Gui.System;

public class syvelinGui3dResizePro : MonoBehaviour {
    private syvelinGui3dResizeProController _controller  = new syvelinGui3dResizeProController();

    public syvelinGui3dResizePro () {

    }

    public syvelinIGui3dResizeProController syvelinController {
        get { return _controller; }    
    }
    
    void Awake () {
        useGUILayout = false;
        _controller.onAwake(this);
    }

    void OnDestroy () {
        _controller.onDestroy();
    }

    
}
