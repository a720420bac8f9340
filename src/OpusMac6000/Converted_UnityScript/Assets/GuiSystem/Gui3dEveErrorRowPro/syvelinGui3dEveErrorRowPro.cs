/*
 * Unity component that creates an error row controller, forwards Awake and OnDestroy to it and
 * exposes it through its interface.
 */
using UnityEngine;

public class syvelinGui3dEveErrorRowPro : MonoBehaviour
{
    private syvelinGui3dEveErrorRowProController _controller = new syvelinGui3dEveErrorRowProController();
    public syvelinIGui3dEveErrorRowProController syvelinController
    {
        get { return _controller; }
    }
    private void Awake()
    {
        this.useGUILayout = false;
        _controller.onAwake(this);
    }
    private void OnDestroy()
    {
        _controller.onDestroy();
    }
}
