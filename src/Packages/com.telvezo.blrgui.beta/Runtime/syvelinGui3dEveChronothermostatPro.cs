//---------------------------------------------------------------------------
using UnityEngine;


//---------------------------------------------------------------------------
public class syvelinGui3dEveChronothermostatPro : MonoBehaviour
//---------------------------------------------------------------------------
{
	#region implementation

	//--------------------------------
	syvelinGui3dEveChronothermostatProController _controller = new syvelinGui3dEveChronothermostatProController();

	//--------------------------------
	public syvelinIGui3dEveChronothermostatProController syvelinController
	{
		// Exposes the controller only through its interface.
		get { return _controller; }
	}

	//--------------------------------
	void Awake()
	{
		// Turns off Unity's OnGUI layout pass for this component.
		useGUILayout = false;

		// The controller is created with the field, so it exists here; passing this lets it build
		// on this GameObject.
		_controller.onAwake( this );
	}
	//--------------------------------
	void OnDestroy()
	{
		// Forwards destruction so the controller can release what onAwake built.
		_controller.onDestroy();
	}
	//--------------------------------

	#endregion
}
