/*
 * Unity component that owns a button controller, passes it this behaviour on Awake, terminates it
 * on destroy, and exposes it through an interface.
 */
using UnityEngine;

public class syvelinGui3dButtonPro : MonoBehaviour 
{
    private syvelinGui3dButtonProController _controller  = new syvelinGui3dButtonProController();

    public syvelinIGui3dButtonProController syvelinController
    {
        get { return _controller; }
    }

    // Use this for initialization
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
