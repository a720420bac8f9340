/// <summary>
/// 
/// </summary>
public class syvelinGui3dDropDownItemPro : UnityEngine.MonoBehaviour
{
    #region Members

    /// <summary>
    /// The controller is created along with the component, so syvelinController is never null, but
    /// it is only set up in Awake.
    /// </summary>
    private syvelinGui3dDropDownItemProController _controller = new syvelinGui3dDropDownItemProController();

    #endregion
    
    #region Properties

    /// <summary>
    /// 
    /// </summary>
    public syvelinIGui3dDropDownItemProController syvelinController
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
        // With useGUILayout off, Unity skips the OnGUI layout pass. The controller is then set up
        // on this GameObject.
        useGUILayout = false;
        _controller.onAwake(this);
    }

    /// <summary>
    /// 
    /// </summary>
    void OnDestroy()
    {
        // Forwards destruction so the controller can release what it created.
        _controller.onDestroy();
    }

    #endregion
}
