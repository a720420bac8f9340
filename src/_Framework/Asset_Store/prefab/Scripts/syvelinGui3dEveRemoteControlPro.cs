/*
 * MonoBehaviour that creates a remote-control controller and passes its Awake and OnDestroy calls
 * on to it.
 */
using UnityEngine;

[AddComponentMenu("syvelin/2d/Common/EveRemoteControlPro")]
[ExecuteInEditMode]

public class syvelinGui3dEveRemoteControlPro : MonoBehaviour {

	syvelinGui3dEveRemoteControlProController _controller = new syvelinGui3dEveRemoteControlProController();

	public syvelinIGui3dEveRemoteControlProController syvelinController {

		get {
			
			return _controller;

		}

	}

	#region "Unity Events"
	


	void Awake() {

		// Turns off the OnGUI layout pass for this behaviour.
		useGUILayout = false;

		_controller.onAwake (this);

	}

    void OnDestroy() {

		_controller.onDestroy ();

	}




	#endregion

}
