/*
 * MonoBehaviour shell that owns an info-colour-text row controller, forwards Unity's Awake and
 * OnDestroy to it, and exposes it through an interface property.
 */
using UnityEngine;
using syvelin.Unity.Gui;

public class syvelinGui3dEveRowInfoColorTextPro : MonoBehaviour
{
    private syvelinGui3dEveRowInfoColorTextProController _controller = new syvelinGui3dEveRowInfoColorTextProController();
    public syvelinIGui3dEveRowInfoColorTextProController syvelinController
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
