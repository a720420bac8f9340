/*
 * MonoBehaviour shell that owns a drop-down row controller, forwards Unity's Awake and OnDestroy
 * to it, and exposes it through an interface property.
 */
using UnityEngine;
using syvelin.Unity.Gui;

public class syvelinGui3dEveRowDropDownPro : MonoBehaviour
{
    private syvelinGui3dEveRowDropDownProController _controller = new syvelinGui3dEveRowDropDownProController();
    public syvelinIGui3dEveRowDropDownProController syvelinController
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
