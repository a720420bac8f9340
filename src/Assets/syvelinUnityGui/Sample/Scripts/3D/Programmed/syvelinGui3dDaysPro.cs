/*
 * Unity host that builds a days controller, hands it this component on Awake and forwards
 * OnDestroy to it.
 */
using UnityEngine;

public class syvelinGui3dDaysPro : MonoBehaviour
{
	syvelinGui3dDaysProController	_controller = new syvelinGui3dDaysProController();

	public					syvelinIGui3dDaysProController			syvelinController	{ get { return _controller; } }

	void Awake()
	{
		useGUILayout = false;

		_controller.onAwake( this );
	}

	void OnDestroy()
	{
		_controller.onDestroy();
	}
}
