/*
 * MonoBehaviour shell that owns the base row controller, forwards Unity's Awake and OnDestroy to
 * it, and exposes it through an interface property.
 */
using UnityEngine;
using syvelin.Unity.Gui;

public class syvelinGui3dEveRowPro : MonoBehaviour
{
    private syvelinGui3dEveRowProController _controller = new syvelinGui3dEveRowProController();
    public syvelinIGui3dEveRowProController syvelinController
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
