/*
 * Per-axis decaying offset for scrolling after a drag ends. Start sets an amplitude, and each
 * Update moves every active axis from that amplitude towards zero along 1 - e^(-t/time), where
 * time is the per-axis constant. Bits 1, 2 and 4 of _state mark x, y and z as running.
 */
using UnityEngine;

public class syvelinMomentumScrolling
{
	private int _state = 0;
    private Vector3 _amplitude = Vector3.zero;
    private Vector3 _time = Vector3.zero;
    private Vector3 _delta = Vector3.zero;
    private Vector3 _deltaPosition = Vector3.zero;

	public bool isActive {get {return _state != 0;}}
	public Vector3 time {get {return _time;} set {_time = value;}}
	public Vector3 deltaPosition {get {return _deltaPosition;}}

	/// <summary>
	/// Returns true when any axis was running at the start of the call. With time 0.5 s, after 0.5
	/// s delta is 1, lerp is 0.632 and the offset is 0.368 of the amplitude. An axis ends when lerp
	/// reaches 0.99, about 4.6 time constants, and its offset then snaps to 0.
	/// </summary>
	public bool Update()
	{
		if (_state == 0)
		{
			return false;
		}
		
		if ((_state & 1) == 1)
		{	
			_delta.x += Time.deltaTime / _time.x;
			float lerp = 1f - Mathf.Exp(-_delta.x);
			if (lerp >= 0.99f)
			{
				lerp = 1f;
				_state &= ~1;
			}
			
			_deltaPosition.x = Mathf.Lerp(_amplitude.x, 0f, lerp);
		}
		
		if ((_state & 2) == 2)
		{	
			_delta.y += Time.deltaTime / _time.y;
			float lerp = 1f - Mathf.Exp(-_delta.y);
			if (lerp >= 0.99f)
			{
				lerp = 1f;
				_state &= ~2;
			}
			
			_deltaPosition.y = Mathf.Lerp(_amplitude.y, 0f, lerp);
		}
		
		if ((_state & 4) == 4)
		{	
			_delta.z += Time.deltaTime / _time.z;
			float lerp = 1f - Mathf.Exp(-_delta.z);
			if (lerp >= 0.99f)
			{
				lerp = 1f;
				_state &= ~4;
			}
			
			_deltaPosition.z = Mathf.Lerp(_amplitude.z, 0f, lerp);
		}
		
		return true;
	}
	
	/// <summary>
	/// axe 1, 2 or 3 stops x, y or z (3 clears bit 4); any other value, such as 0, stops all axes.
	/// </summary>
	public void Stop(int axe)
	{
		switch (axe)
		{
		case 1:
			_state &= ~1;
			_amplitude.x = 0;
			_delta.x = 0f;
			_deltaPosition.x = 0f;
			break;
			
		case 2:
			_state &= ~2;
			_amplitude.y = 0;
			_delta.y = 0f;
			_deltaPosition.y = 0f;
			break;
			
		case 3:
			_state &= ~4;
			_amplitude.z = 0;
			_delta.z = 0f;
			_deltaPosition.z = 0f;
			break;
			
		default:
			_state = 0;
			_amplitude = Vector3.zero;
			_delta = Vector3.zero;
			_deltaPosition = Vector3.zero;
			break;
		}
	}
	
	/// <summary>
	/// Set time first: an axis with zero amplitude or zero time stays idle, which also keeps Update
	/// from dividing by zero.
	/// </summary>
	public void Start(Vector3 amplitude)
	{
		Stop(0);

		_amplitude = amplitude;
		if (_amplitude.x != 0f  &&  _time.x != 0f)
		{
			_state |= 1;
		}
		
		if (_amplitude.y != 0f  &&  _time.y != 0f)
		{
			_state |= 2;
		}
		
		if (_amplitude.z != 0f  &&  _time.z != 0f)
		{
			_state |= 4;
		}
	}
}
