/*
 * Unity component that forwards Awake and OnDestroy to its remote control row controller and
 * exposes that controller through its interface.
 */
using UnityEngine;

public class syvelinGui3dEveRemoteControlRowPro : MonoBehaviour {

	syvelinGui3dEveRemoteControlRowProController _controller = new syvelinGui3dEveRemoteControlRowProController();

	public syvelinIGui3dEveRemoteControlRowProController syvelinController {

		get {
			
			return _controller;

		}

	}

	void Awake() {

		useGUILayout = false;

		_controller.onAwake (this);

	}

    void OnDestroy() {

		_controller.onDestroy ();

	}

}
