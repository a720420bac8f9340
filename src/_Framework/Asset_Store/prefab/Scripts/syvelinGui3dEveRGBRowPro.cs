/*
 * MonoBehaviour wrapper that owns a row controller, passes Unity's Awake and OnDestroy to it, and
 * exposes it through an interface.
 */
using UnityEngine;

public class syvelinGui3dEveRGBRowPro : MonoBehaviour 
{
#region fields
	private syvelinGui3dEveRGBRowProController	_controller				= new syvelinGui3dEveRGBRowProController();
#endregion

#region properties
	public syvelinIGui3dEveRGBRowProController syvelinController
	{
		get { return _controller; }
	}
#endregion

#region class events
	private void Awake()
	{
		// Turning off useGUILayout skips Unity's OnGUI layout pass for this component.
		useGUILayout				= false;
		_controller.onAwake(this);
	}
	private void OnDestroy()
	{
		_controller.onDestroy();
	}
#endregion

}
