/*
 * Unity component that turns off IMGUI layout in Awake, hands itself to its own row controller,
 * and triggers that controller's teardown on destroy.
 */
#pragma warning disable 109
using UnityEngine;

public class syvelinGui3dEveChronothermostatRowPro : MonoBehaviour {
	syvelinGui3dEveChronothermostatRowProController _controller = new syvelinGui3dEveChronothermostatRowProController();

	public syvelinIGui3dEveChronothermostatRowProController syvelinController {
		get { return _controller; }
	}

	void Awake(){
		useGUILayout = false;

		_controller.onAwake(this);
	}

	void OnDestroy() {
		_controller.onDestroy();
	}
}
