/*
 * Owns one scroll-bar controller, disables GUI layout on Awake, forwards Awake and OnDestroy to it
 * and exposes it through its interface.
 */
using UnityEngine;
using static syvelin.Unity.Gui.System;

public class syvelinGui3dScrollBarPro : MonoBehaviour {
    private syvelinGui3dScrollBarProController _controller  = new syvelinGui3dScrollBarProController();

    public syvelinGui3dScrollBarPro () {

    }

    public syvelinIGui3dScrollBarProController syvelinController {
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
