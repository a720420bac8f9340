/*
 * Runs one eased animation clip as a component. Start(delay) arms it. Each Update then waits for
 * the start time and works out linear progress from the time elapsed over duration. It eases that
 * progress and hands the result to Apply, which subclasses override to move a value, and then to
 * the update callback. The start callback fires once, on the first active frame, after Apply(0).
 * When progress reaches 1 the end callback fires and the component destroys itself, unless that
 * callback started it again.
 */
using UnityEngine;

/// <summary>
/// An animation clip on its GameObject: from Start(delay) it runs duration seconds, handing the eased delta
/// (0..1) to its callbacks, then destroys itself. The clips below apply the delta to start/end.
/// </summary>
public class syvelinAnimationClipEmpty : MonoBehaviour, syvelinIAnimationClip
{
	private bool						_isRunning;
	private bool						_started;
	private float						_startTime;
	private object						_userData;
	private syvelinAnimatorEase.EType	_easeType		= syvelinAnimatorEase.EType.OutLinear;
	private float						_duration		= 1f;
	private float						_delta;
	private object						_start;
	private object						_end;
	private syvelinOnAnimationClipCallback	_onStartCallback;
	private syvelinOnAnimationClipCallback	_onUpdateCallback;
	private syvelinOnAnimationClipCallback	_onEndCallback;

	public syvelinIAnimationClip syvelinAnimationClip { get { return this; } }

	public bool isRunning { get { return _isRunning; } }
	public object userData { get { return _userData; } set { _userData = value; } }
	public syvelinAnimatorEase.EType easeType { get { return _easeType; } set { _easeType = value; } }
	public float duration { get { return _duration; } set { _duration = value; } }
	public float delta { get { return _delta; } set { _delta = value; } }
	public object start { get { return _start; } set { _start = value; } }
	public object end { get { return _end; } set { _end = value; } }
	public syvelinOnAnimationClipCallback onStartCallback { get { return _onStartCallback; } set { _onStartCallback = value; } }
	public syvelinOnAnimationClipCallback onUpdateCallback { get { return _onUpdateCallback; } set { _onUpdateCallback = value; } }
	public syvelinOnAnimationClipCallback onEndCallback { get { return _onEndCallback; } set { _onEndCallback = value; } }

	// explicit: a MonoBehaviour's own Start() is Unity's message
	void syvelinIAnimationClip.Start(float delay)
	{
		_delta		= 0f;
		_started	= false;
		// The delay shifts the whole run, because Update skips every frame before _startTime.
		_startTime	= Time.time + delay;
		_isRunning	= true;
	}

	public void Stop()
	{
		_isRunning = false;
	}

	public void Destroy()
	{
		_isRunning = false;
		// Destroys only this component, not its GameObject.
		Object.Destroy(this);
	}

	protected virtual void Apply(float easeDelta)
	{
	}

	private void Update()
	{
		if (!_isRunning || Time.time < _startTime)
			return;

		if (!_started)
		{
			_started = true;
			Apply(0f);
			if (_onStartCallback != null)
				_onStartCallback(this, 0f);
		}

		// Progress comes from the clock, not from summed frame times: with duration 2 and 1.5 s
		// past _startTime, delta is 0.75. A zero or negative duration jumps straight to 1.
		_delta = (_duration > 0f) ? Mathf.Clamp01((Time.time - _startTime) / _duration) : 1f;
		float easeDelta = syvelinAnimatorEase.Ease(_easeType, 0f, 1f, _delta);
		Apply(easeDelta);
		if (_onUpdateCallback != null)
			_onUpdateCallback(this, easeDelta);

		// If the update callback called Stop, _isRunning is false here, so the end callback is
		// skipped and the component is not destroyed.
		if (_delta >= 1f && _isRunning)
		{
			_isRunning = false;
			if (_onEndCallback != null)
				_onEndCallback(this, easeDelta);
			// If the end callback calls Start again, _isRunning is true once more and the
			// component survives for the new run.
			if (!_isRunning)
				Destroy();
		}
	}
}
