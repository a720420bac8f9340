/*
 * Unity host for a shutter row. It creates the controller with the component, wakes it in Awake
 * with itself as host, and forwards OnDestroy to it.
 */
using syvelin.Unity;
using syvelin.Unity.Gui;
using UnityEngine;

public class syvelinGui3dEveRowShutterPro : MonoBehaviour
{
    syvelinGui3dEveRowShutterProController _controller = new syvelinGui3dEveRowShutterProController();
    public syvelinIGui3dEveRowShutterProController syvelinController { get { return _controller; } }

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
