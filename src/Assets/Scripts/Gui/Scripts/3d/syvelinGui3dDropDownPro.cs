/*
 * Component that owns a drop-down controller, calls its onAwake from Unity's Awake and its
 * onDestroy from OnDestroy, and exposes it through syvelinController.
 */
using UnityEngine;
using syvelin.Unity;

public class syvelinGui3dDropDownPro : MonoBehaviour
{
    #region private members
    private syvelinGui3dDropDownProController _controller = new syvelinGui3dDropDownProController();
    #endregion
    #region public properties
    public syvelinIGui3dDropDownProController syvelinController
    {
        get { return _controller; }
    }
    #endregion
    #region Unity stuffs
    private void Awake()
    {
        this.useGUILayout = false;
        _controller.onAwake(this);
    }
    private void OnDestroy()
    {
        _controller.onDestroy();
    }
    #endregion
}
