/*
 * Unity component that owns a button-matrix controller, hands it this behaviour on Awake, tears it
 * down on destroy, and exposes it through an interface.
 */
using UnityEngine;

public class syvelinGui3dButtonMatrixPro : MonoBehaviour 
{
    private syvelinGui3dButtonMatrixProController _controller       = new syvelinGui3dButtonMatrixProController();

    public syvelinIGui3dButtonMatrixProController syvelinController
    {
        get { return (_controller); }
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
