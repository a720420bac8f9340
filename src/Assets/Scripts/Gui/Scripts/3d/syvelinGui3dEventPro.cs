/*
 * Component that owns an event controller, calls its onAwake from Unity's Awake and its onDestroy
 * from OnDestroy, and exposes it through syvelinController.
 */
using UnityEngine;

public class syvelinGui3dEventPro : MonoBehaviour
{
	#region private members
    private syvelinGui3dEventProController _controller = new syvelinGui3dEventProController();
    #endregion
    #region public members
    public syvelinIGui3dEventProController syvelinController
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
