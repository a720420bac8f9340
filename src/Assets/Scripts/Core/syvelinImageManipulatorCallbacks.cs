/*
 * Turns touch input, read once per frame through Parse, into a proposed move, or scale, turn and
 * move, of one GameObject. The result is handed to callbacks rather than applied here. Init
 * records the object and its starting transform. Each change in touch count, or a fresh press,
 * re-bases the gesture on the object's current transform, so whatever the callbacks applied
 * becomes the next gesture's start. Releasing all touches after a gesture reports the final
 * transform through onStopCallback.
 */
using UnityEngine;

/// <summary>
/// Moves (one touch), scales and turns (two touches) an image: hands the new transform to its callbacks,
/// and the last one to onStopCallback on release. Reset hands back the transform it had at Init.
/// </summary>
public class syvelinImageManipulatorCallbacks
{
	public delegate void syvelinOnMoveCallback(syvelinImageManipulatorCallbacks sender, Vector3 position);
	public delegate void syvelinOnTransformCallback(syvelinImageManipulatorCallbacks sender, Vector3 localScale, Quaternion rot, Vector3 position);

	private syvelinOnMoveCallback				_onMoveCallback			= null;
	private syvelinOnTransformCallback			_onTransformCallback	= null;
	private syvelinOnTransformCallback			_onStopCallback			= null;

	private GameObject							_object					= null;
	private syvelinPixelTolerance				_pixelTolerance			= new syvelinPixelTolerance();
	private int									_lastTouchCount			= 0;
	private bool								_manipulated			= false;

	private Vector3								_initScale				= Vector3.one;
	private Quaternion							_initRotation			= Quaternion.identity;
	private Vector3								_initPosition			= Vector3.zero;

	private Vector3								_startScale				= Vector3.one;
	private Quaternion							_startRotation			= Quaternion.identity;
	private Vector3								_startPosition			= Vector3.zero;
	private Vector3								_startPointer			= Vector3.zero;
	private float								_startDistance			= 0.0f;
	private float								_startAngle				= 0.0f;

	public syvelinOnMoveCallback onMoveCallback
	{
		get { return _onMoveCallback; }
		set { _onMoveCallback = value; }
	}

	public syvelinOnTransformCallback onTransformCallback
	{
		get { return _onTransformCallback; }
		set { _onTransformCallback = value; }
	}

	public syvelinOnTransformCallback onStopCallback
	{
		get { return _onStopCallback; }
		set { _onStopCallback = value; }
	}

	/// <summary>
	/// Must run before Parse, which reads _object's transform; the transform kept here is used only
	/// by Reset.
	/// </summary>
	public void Init(GameObject oObj)
	{
		_object			= oObj;
		_initScale		= oObj.transform.localScale;
		_initRotation	= oObj.transform.rotation;
		_initPosition	= oObj.transform.position;
	}

	/// <summary>
	/// Does not move the object: it hands the transform recorded at Init to onStopCallback and
	/// clears the gesture flag.
	/// </summary>
	public void Reset()
	{
		_manipulated = false;
		if (_onStopCallback != null)
			_onStopCallback(this, _initScale, _initRotation, _initPosition);
	}

	public void Parse(syvelinSelectionManager.SelectionData oData)
	{
		Transform transform	= _object.transform;
		Camera camera		= oData.camera;
		int touchCount		= syvelinHIDManager.touchCount;

		// Re-basing on every count change keeps a gesture continuous when a finger is added or
		// lifted: going from two touches to one starts a fresh move from where the object now is.
		if (touchCount != _lastTouchCount || oData.eState == syvelinSelectionManager.EState.Down) // a new touch, even if the last one ended off the image
		{
			_startScale		= transform.localScale;
			_startRotation	= transform.rotation;
			_startPosition	= transform.position;

			if (touchCount == 1)
			{
				_pixelTolerance.Init(syvelinHIDManager.position);
				_startPointer = to_world(camera, syvelinHIDManager.position);
			}
			else if (touchCount >= 2)
			{
				Vector2 p0 = Input.touches[0].position, p1 = Input.touches[1].position;
				// The midpoint of the two touches becomes the world anchor the pair pans from;
				// distance and angle are kept in pixels and degrees.
				_startPointer	= to_world(camera, Vector2.Lerp(p0, p1, 0.5f));
				_startDistance	= (p1 - p0).magnitude;
				_startAngle		= Mathf.Atan2(p1.y - p0.y, p1.x - p0.x) * Mathf.Rad2Deg;
			}
			else if (_manipulated)
			{
				_manipulated = false;
				if (_onStopCallback != null)
					_onStopCallback(this, transform.localScale, transform.rotation, transform.position);
			}
		}
		else if (touchCount == 1)
		{
			_pixelTolerance.Update(syvelinHIDManager.position);
			// Nothing moves until the pointer leaves the pixel tolerance on either axis; from then
			// on the move follows the full offset from the start point, not just the part past the
			// tolerance.
			if (_pixelTolerance.toleranceExit != 0)
			{
				_manipulated = true;
				if (_onMoveCallback != null)
					_onMoveCallback(this, _startPosition + (to_world(camera, syvelinHIDManager.position) - _startPointer));
			}
		}
		else if (touchCount >= 2 && _startDistance > 0.0f)
		{
			Vector2 p0 = Input.touches[0].position, p1 = Input.touches[1].position;
			// The _startDistance check keeps two touches that began on the same pixel from
			// dividing by zero. Example: touches 100 px apart at 0° that move to 150 px apart at
			// 30° give scale 1.5 and a 30° turn about z on top of the start rotation.
			float scale		= (p1 - p0).magnitude / _startDistance;
			float angle		= Mathf.Atan2(p1.y - p0.y, p1.x - p0.x) * Mathf.Rad2Deg - _startAngle;
			Vector3 pointer	= to_world(camera, Vector2.Lerp(p0, p1, 0.5f));

			_manipulated = true;
			if (_onTransformCallback != null)
				_onTransformCallback(this, _startScale * scale, Quaternion.Euler(0, 0, angle) * _startRotation, _startPosition + (pointer - _startPointer));
		}

		_lastTouchCount = touchCount;
	}

	private Vector3 to_world(Camera camera, Vector2 pixel)
	{
		// Projects onto the near clip plane, so pointer offsets become world distances at that
		// depth.
		return camera.ScreenToWorldPoint(new Vector3(pixel.x, pixel.y, camera.nearClipPlane));
	}
}
