/*
 * Unity component that owns a button matrix controller, forwards Awake and OnDestroy to it and
 * exposes it through the controller interface.
 */
using UnityEngine;

public class syvelinGui3dEveButtonMatrixPro : MonoBehaviour 
{
    private syvelinGui3dEveButtonMatrixProController _controller    = new syvelinGui3dEveButtonMatrixProController();

    public syvelinIGui3dEveButtonMatrixProController syvelinController
    {
        get { return (_controller); }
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
