/*
 * Unity component that creates a year timer calendar controller, starts it in Awake with itself as
 * host, ends it in OnDestroy, and exposes it.
 */
using UnityEngine;

public class syvelinGui3dYearTimerCalendarPro : MonoBehaviour
{
	syvelinGui3dYearTimerCalendarProController _controller = new syvelinGui3dYearTimerCalendarProController();
	public syvelinIGui3dYearTimerCalendarProController syvelinController
	{
		get { return _controller; }
	}

	#region MonoBehaviour

	void Awake()
	{
		useGUILayout = false;

		_controller.onAwake(this);
	}
	void OnDestroy()
	{
		_controller.onDestroy();
	}

	#endregion
}
