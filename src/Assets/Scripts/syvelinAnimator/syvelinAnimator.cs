/*
 * Moves a transform's world position from start to end over duration seconds. Start puts the
 * transform at start straight away and fires the start callback. Each Update adds the frame time
 * to delta, eases it, lerps the position and fires the update callback. When delta reaches 1 the
 * end callback fires and the animator stops but stays alive, so Start can run it again. Without a
 * transform set through the interface, it moves its own.
 */
using UnityEngine;

/// <summary>
/// Moves a transform from start to end in duration seconds (eased), with start/update/end callbacks.
/// </summary>
public class syvelinAnimator : MonoBehaviour, syvelinIAnimatorPosition
{
	private syvelinOnAnimatorStart		_onStartCallback;
	private syvelinOnAnimatorUpdate		_onUpdateCallback;
	private syvelinOnAnimatorEnd		_onEndCallback;
	private syvelinAnimatorEase.EType	_easeType		= syvelinAnimatorEase.EType.OutLinear;
	private Transform					_transform;
	private float						_duration		= 1f;
	private float						_delta;
	private bool						_isRunning;
	private Vector3						_start;
	private Vector3						_end;

	public syvelinIAnimatorPosition syvelinIAnimatorPosition { get { return this; } }

	public syvelinOnAnimatorStart onStartCallback { get { return _onStartCallback; } set { _onStartCallback = value; } }
	public syvelinOnAnimatorUpdate onUpdateCallback { get { return _onUpdateCallback; } set { _onUpdateCallback = value; } }
	public syvelinOnAnimatorEnd onEndCallback { get { return _onEndCallback; } set { _onEndCallback = value; } }
	public syvelinAnimatorEase.EType easeType { get { return _easeType; } set { _easeType = value; } }
	Transform syvelinIAnimatorBase.transform { get { return _transform; } set { _transform = value; } }
	public float duration { get { return _duration; } set { _duration = value; } }
	public float delta { get { return _delta; } }
	public Vector3 start { get { return _start; } set { _start = value; } }
	public Vector3 end { get { return _end; } set { _end = value; } }

	// explicit: a MonoBehaviour's own Start() is Unity's message
	void syvelinIAnimatorBase.Start()
	{
		// Falls back to this GameObject's transform only when none was set, so a transform
		// assigned before Start is kept.
		if (_transform == null)
			_transform = transform;
		_delta		= 0f;
		_isRunning	= true;
		_transform.position = _start;
		if (_onStartCallback != null)
			_onStartCallback(this);
	}

	public void Stop()
	{
		_isRunning = false;
	}

	private void Update()
	{
		if (!_isRunning)
			return;

		// Delta accumulates frame by frame: with duration 0.5 at about 0.0167 s per frame, it
		// rises about 0.033 a frame and reaches 1 after roughly 30 frames. The clamp holds it at
		// 1.
		_delta = (_duration > 0f) ? Mathf.Clamp01(_delta + Time.deltaTime / _duration) : 1f;
		_transform.position = Vector3.Lerp(_start, _end, syvelinAnimatorEase.Ease(_easeType, 0f, 1f, _delta));
		if (_onUpdateCallback != null)
			_onUpdateCallback(this);

		if (_delta >= 1f)
		{
			_isRunning = false;
			if (_onEndCallback != null)
				_onEndCallback(this);
		}
	}
}
