/*
 * Wraps a button controller in a Unity component: Awake turns off Unity's GUI layout and passes
 * this behaviour to the controller's onAwake, and OnDestroy hands teardown to the same controller.
 */
using UnityEngine;
using syvelin.Unity.Gui;

public class syvelinGui3dEveRemoteControlButtonMatrixPro : MonoBehaviour
{
	//#	===============================================================
	//#	Public Properties
	//#	===============================================================
	public syvelinIGui3dEveRemoteControlButtonMatrixProController		syvelinController	{ get { return(_controller); } }
	
	
	//#	===============================================================
	//#	Global Variables
	//#	===============================================================
	syvelinGui3dEveRemoteControlButtonMatrixProController	_controller		= new syvelinGui3dEveRemoteControlButtonMatrixProController();
	
	
	//#	===============================================================
	//#	Global Methods
	//#	===============================================================
	void	Awake()
	{
		//#	Disable the Unity GUI Layout
		useGUILayout		= false;
		
		//#	Initialize thine controller :-)
		_controller.onAwake( this );
	}
	
	void	OnDestroy()
	{
		// Teardown goes to the controller created with this component.
		_controller.onDestroy();
	}
}
