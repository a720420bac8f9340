/*
 * Unity component that creates a preset button controller with itself, switches off its own GUI
 * layout pass, forwards Awake and OnDestroy to the controller and exposes it through the interface
 * property.
 */
using UnityEngine;
//---------------------------------------------------------------------------
public class syvelinGui3dEveButtonPresetPro : MonoBehaviour
//---------------------------------------------------------------------------
{
	syvelinGui3dEveButtonPresetProController _controller = new syvelinGui3dEveButtonPresetProController();
	//--------------------------------
	public syvelinIGui3dEveButtonPresetProController syvelinController
	{
		get { return _controller; }
	}
	//--------------------------------
	void Awake()
	{
		useGUILayout = false;
		_controller.onAwake( this );
	}
	//--------------------------------
	void OnDestroy()
	{
		_controller.onDestroy();
	}
}
