/*
 * A MonoBehaviour that owns a syvelinGui3dLoginProController, exposes it as syvelinController, and
 * forwards Awake and OnDestroy to its onAwake and onDestroy.
 */
using UnityEngine;

public class syvelinGui3dLoginPro : MonoBehaviour 
{
	#region members
	
	private syvelinGui3dLoginProController	_controller	= new syvelinGui3dLoginProController();
	
	#endregion
	
	#region properties
	
	public syvelinIGui3dLoginProController	syvelinController
	{
		get { return _controller; }
	}
	
	#endregion
	
	#region unity overload

	// Use this for initialization
	void Awake () 
	{
		base.useGUILayout	= false;
		
		_controller.onAwake( this );
	}
	
	void OnDestroy () 
	{
		_controller.onDestroy();
	}
	
	#endregion
}
