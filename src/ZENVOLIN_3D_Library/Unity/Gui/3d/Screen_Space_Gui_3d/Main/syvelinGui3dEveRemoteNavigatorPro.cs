/*
 * Unity component that owns a remote navigator controller, switches off its own GUI layout pass,
 * forwards Awake and OnDestroy to it and exposes it.
 */
using UnityEngine;

public class syvelinGui3dEveRemoteNavigatorPro : MonoBehaviour
{
    private syvelinGui3dEveRemoteNavigatorProController _controller = new syvelinGui3dEveRemoteNavigatorProController();

    public syvelinIGui3dEveRemoteNavigatorProController syvelinController
    {
        get { return _controller; }
    }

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
