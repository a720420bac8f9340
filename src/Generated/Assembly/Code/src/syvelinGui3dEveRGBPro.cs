/*
 * Unity component that sets useGUILayout to false and forwards Awake and OnDestroy to its
 * controller, which it exposes through the controller's interface.
 */
using UnityEngine;

public class syvelinGui3dEveRGBPro : MonoBehaviour {

	private syvelinGui3dEveRGBProController _controller = new syvelinGui3dEveRGBProController();
	
	public syvelinIGui3dEveRGBProController syvelinController {
		get{ return _controller; }
	}

	void Awake(){
		base.useGUILayout = false;
		_controller.onAwake( this );
	}
	
	void OnDestroy(){
		_controller.onDestroy();
	}
	
	
}
