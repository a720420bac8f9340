/// <summary>
/// 
/// </summary>
public class syvelinGui3dDeviceInputPro : UnityEngine.MonoBehaviour
{
    #region Members

    /// <summary>
    /// The controller is created along with the component, so syvelinController is never null, but
    /// it is only set up in Awake.
    /// </summary>
    private syvelinGui3dDeviceInputProController _controller = new syvelinGui3dDeviceInputProController();

    #endregion
    
    #region Properties

    /// <summary>
    /// 
    /// </summary>
    public syvelinIGui3dDeviceInputProController syvelinController
    {
        get
        {
            return _controller;
        }
    }

    #endregion

    #region Native Methods
    /// <summary>
    /// 
    /// </summary>
    private void Awake()
    {
        // Turning off useGUILayout makes Unity skip the OnGUI layout pass for this component.
        useGUILayout = false;
        // Forwards Awake so the controller builds its items on this GameObject.
        _controller.onAwake(this);
    }

    /// <summary>
    /// 
    /// </summary>
    void OnDestroy()
    {
        // Forwards OnDestroy so the controller releases its items.
        _controller.onDestroy();
    }

    /// <summary>
    /// 
    /// </summary>
    private void Update()
    {
        // Forwards the frame tick to onUpdate, where the touch processing happens.
        _controller.onUpdate();
    }

    #endregion
}
