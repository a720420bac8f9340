/*
 * Unity component that turns off GUI layout and forwards Awake and OnDestroy to the title-bar
 * controller it creates and exposes.
 */
using UnityEngine;

public class syvelinGui3dTitleBarPro : MonoBehaviour
{
	private syvelinGui3dTitleBarProController _controller = new syvelinGui3dTitleBarProController();

	// syvelinController
	//-------------------
	public syvelinIGui3dTitleBarProController syvelinController { get { return _controller; } }
	
	// MonoBehaviour
	//-------------------
	void Awake()
	{
		useGUILayout = false;
		_controller.onAwake(this);
	}
	
	void OnDestroy()
	{
		_controller.onDestroy();
	}
}
