/*
 * Unity component that turns off GUI layout and forwards Awake and OnDestroy to the
 * syvelinGui3dYearCalendarProController it creates and exposes.
 */
using UnityEngine;

public class syvelinGui3dYearCalendarPro : MonoBehaviour 
{
	syvelinGui3dYearCalendarProController _controller = new syvelinGui3dYearCalendarProController();
	public syvelinIGui3dYearCalendarProController syvelinController { get { return _controller; } }

	void Awake()
	{
		useGUILayout = false;
		// notify controller
		_controller.onAwake(this);
	}

	void OnDestroy()
	{
		_controller.onDestroy();
	}
}
