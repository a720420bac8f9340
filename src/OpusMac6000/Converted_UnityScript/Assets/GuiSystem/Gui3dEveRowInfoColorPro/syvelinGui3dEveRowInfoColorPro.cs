/*
 * MonoBehaviour shell that owns an info-colour row controller, forwards Unity's Awake and
 * OnDestroy to it, and exposes it through an interface property.
 */
using UnityEngine;
using syvelin.Unity.Gui;

public class syvelinGui3dEveRowInfoColorPro : MonoBehaviour
{
    private syvelinGui3dEveRowInfoColorProController _controller = new syvelinGui3dEveRowInfoColorProController();
    public syvelinIGui3dEveRowInfoColorProController syvelinController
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
