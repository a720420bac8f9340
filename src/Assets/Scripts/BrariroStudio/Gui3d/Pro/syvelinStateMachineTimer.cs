/*
 * One-shot timer that Update advances by Time.deltaTime, clamping at duration and stopping, with
 * progress readable as a fraction of duration.
 */
using UnityEngine;

public class syvelinStateMachineTimer
{
	private int _state;
    private float _time;
    private float _duration;

	public bool isActive {get {return _state != 0;}} 
	public float duration {get {return _duration;} set {_duration = value;}}

	public syvelinStateMachineTimer()
	{
		Stop();
	}

	public float GetNormalizedTime()
	{
		return (_time / _duration);
	}

	public void Start()
	{
		Stop();
		_time = 0;
		_state |= 1;
	}

	public void Stop()
	{
		_state = 0;
	}

	/// <summary>
	/// Still returns true on the frame that reaches duration, then false.
	/// </summary>
	public bool Update()
	{
		if (_state == 0)
		{
			return false;
		}
		
		_time += Time.deltaTime;
		if (_time >= _duration)
		{
			_time = _duration;
			Stop();
		}											
		
		return true;
	}
}
