using UnityEngine;

/// <summary>
/// Behaviour that owns the pulse-row controller and forwards Awake and OnDestroy to it. It runs no
/// coroutine of its own.
/// </summary>
public class syvelinGui3dEveRowPulsePro : MonoBehaviour
{
    private syvelinGui3dEveRowPulseProController _controller = new syvelinGui3dEveRowPulseProController();

    //--------------------------------------------------------
    public syvelinGui3dEveRowPulsePro()
    {
    }

    //--------------------------------------------------------
    public syvelinIGui3dEveRowPulseProController syvelinController
    {
        get
        {
            return _controller;
        }
    }

    //-------------------------------------------------------
    /// <summary>
    /// Use this method to declare all variable and resource needed for the script.
    /// </summary>
    private void Awake()
    {
        // This class use a Sprite (Do not build derivated class that use a MeshText) manager which
        // means this component cannot be translated, rotated, etc. only scale will be uses.
        useGUILayout = false;

        // Requiered to call the inherited controller Awake method. Note that this controller extends
        // syvelinIGui3dBaseController
        _controller.onAwake(this);
    }

    //-------------------------------------------------------
    private void OnDestroy()
    {
        // Lets the base row release what it set up in onAwake.
        _controller.onDestroy();
    }
}
