/*
 * Turns touch input on a selected object into camera control around a pivot point (_interest).
 * Parse is called repeatedly with selection data and reads the shared static state of
 * syvelinHIDManager. It acts only while the selection manager's current object is the one passed
 * to the constructor. One finger either fires a single directional gesture callback or orbits the
 * camera, depending on the pixel tolerance; two fingers settle into either zoom or pan, chosen
 * once per two-finger contact. _lastTouchCount is updated at the end of every Parse, which is how
 * each branch detects its first frame and how onEnd fires when all touches lift.
 */
using UnityEngine;
using syvelin;
using syvelin.Unity;
   
public class syvelinCamera3dManipulatorCallbacks
{
	public delegate void syvelinOnEndCallback();
	public delegate void syvelinOnStartCallback();
	public delegate void syvelinOnGestureCallback(EDirection eDirection, Vector2 direction);
	public delegate void syvelinOnTapCallback(int count);
	
	/// <summary>
	/// Result of _computeGesture; Unknown is returned only when no dot product beats
	/// float.MinValue, as with a NaN direction.
	/// </summary>
	public enum EDirection
	{
		Unknown,
		Up,  
		Down,
		Right,
		Left,
	}
	

	/// <summary>
	/// Current reading of the touch; it is reset to Nothing whenever the touch count changes, so a
	/// two-finger contact stays in Zoom or Pan until a finger is added or lifted.
	/// </summary>
	public enum EAction
	{
		Nothing,
		Gesture,
		Orbit,
		Zoom,
		Pan,  
	}
	
	
	private syvelinOnGestureCallback				_onGestureCallback				= null;
	
	private syvelinOnStartCallback					_onStartCallback				= null;
	
	
	private syvelinOnEndCallback					_onEndCallback					= null;
	
	private syvelinOnTapCallback					_onTapCallback					= null;
	
	/// <summary>
	/// Pivot for orbiting and the reference point for distance and zoom clamping; panning moves it
	/// together with the camera.
	/// </summary>
	private Vector3								_interest						= Vector3.zero;
	
	private GameObject							_object							= null;
	
	private Camera								_camera							= null;
	
	private float								_horizontalSpeed				= 200.0f;
	
	private float								_verticalSpeed					= 200.0f;
	
	private float								_zoomSpeed						= 0.005f;
	
	private float								_minDistance					= 1.0f;
	
	private float								_maxDistance					= 10.0f;
	
	/// <summary>
	/// _distance is the camera-to-interest length; _norDistance is that distance mapped into 0.2..1
	/// by _computeDistance, and it scales orbit and pan so moves get finer as the camera gets
	/// closer.
	/// </summary>
	private float								_distance						= 0.0f;
	
	private float								_norDistance					= 0.0f;
	
	private float								_deltaZoom						= 0.0f;
	
	/// <summary>
	/// _pixelTolerance judges one-finger movement and two-finger pinch, while _pixelTolerancePan
	/// watches the two-finger midpoint.
	/// </summary>
	private syvelinPixelTolerance					_pixelTolerance					= null;
	
	private syvelinPixelTolerance					_pixelTolerancePan				= null;

	private Vector2								_deltaPan						= Vector2.zero;

	private Vector2								_deltaOrbit						= Vector2.zero;
	
	private int									_lastTouchCount					= 0;
	
	private EAction								_eAction						= EAction.Nothing;
	
	private float								_verticalPanSpeed				= 10.0f;
	private float								_horizontalPanSpeed				= 10.0f;
	
	private Quaternion							_rotResetPose					= Quaternion.identity;
	private Vector3								_posResetPose					= Vector3.zero;
	private Vector3								_posInterestResetPose			= Vector3.zero;
	
	/// <summary>
	/// Baselines from the previous two-finger frame, in screen pixels: the vector between the
	/// fingers and their midpoint.
	/// </summary>
	private Vector2								_lastDeltaSize					= Vector2.zero;
	private Vector2								_lastDeltaPan					= Vector2.zero;
	
	public syvelinCamera3dManipulatorCallbacks(GameObject oObj, Camera oCam)
	{
		_pixelTolerance		= new syvelinPixelTolerance();
		_pixelTolerancePan	= new syvelinPixelTolerance();
		
		_object	= oObj;
		_camera	= oCam;
	}
	

	public syvelinOnGestureCallback onGestureCallback
	{
		get { return _onGestureCallback; }
		set { _onGestureCallback = value; }
	}
	

	public syvelinOnStartCallback onStartCallback
	{
		get { return _onStartCallback; }
		set { _onStartCallback = value; }
	}
	

	public syvelinOnEndCallback onEndCallback
	{
		get { return _onEndCallback; }
		set { _onEndCallback = value; }
	}
	

	public syvelinOnTapCallback onTapCallback
	{
		get { return _onTapCallback; }
		set { _onTapCallback = value; }
	}
	

	public GameObject gameObject
	{
		get { return _object; }
	}
	

	public Camera camera
	{
		get { return _camera; }
	}
	
	public Vector3 interest
	{
		get { return _interest; }
		set { _interest = value; }
	}
	

	public float horizontalSpeed
	{
		get { return _horizontalSpeed; }
		set { _horizontalSpeed = value; }
	}
	

	public float verticalSpeed
	{
		get { return _verticalSpeed; }
		set { _verticalSpeed = value; }
	}

	public float zoomSpeed
	{
		get { return _zoomSpeed; }
		set { _zoomSpeed = value; }
	}

	public float minDistance
	{
		get { return _minDistance; }
		set { _minDistance = value; }
	}
	

	public float maxDistance
	{
		get { return _maxDistance; }
		set { _maxDistance = value; }
	}
	

	public float distance
	{
		get { return _distance; }
	}
	
	public float deltaZoom
	{
		get { return _deltaZoom; }
	}
	
	public Vector2 deltaPan
	{
		get { return _deltaPan; }
	}

	public Vector2 deltaOrbit
	{
		get { return _deltaOrbit; }
	}

	public float verticalPanSpeed
	{
		get { return _verticalPanSpeed; }
		set { _verticalPanSpeed = value; }
	}

	public float horizontalPanSpeed
	{
		get { return _horizontalPanSpeed; }
		set { _horizontalPanSpeed = value; }
	}

	public Quaternion resetPoseRotation
	{
		get { return _rotResetPose; }
	}

	public Vector3 resetPosePosition
	{
		get { return _posResetPose; }
	}

	public Vector3 resetInterestPosePosition
	{
		get { return _posInterestResetPose; }
	}

	
	/// <summary>
	/// Snapshots the world pose and pivot so ResetPose can restore them; until this runs, ResetPose
	/// applies identity rotation and zero positions.
	/// </summary>
	public void StoreCurrentPose()
	{
		_rotResetPose = _camera.transform.rotation;
		_posResetPose = _camera.transform.position;
		_posInterestResetPose = _interest;
	}
	

	public void ResetPose()
	{
		_camera.transform.rotation =_rotResetPose;
		_camera.transform.position = _posResetPose;
		_interest = _posInterestResetPose;
	}
	

	public void Parse(syvelinSelectionManager.SelectionData oData)
	{
		// Manipulation happens only while this object is selected, but the touch-count bookkeeping
		// after the switch runs regardless.
		if (oData.selectionManager.syvelinCurrentObject == _object)
		{
			switch (syvelinHIDManager.touchCount)
			{
				//---------------
				// NO TOUCHES
				case 0:
				{
					break;
				}

				//---------------
				// ONE TOUCH
				case 1:
				{
					// First frame with exactly one touch, including a drop from two: clear orbit
					// state, restart the tolerance at the touch point, and report start and tap
					// count.
					if (_lastTouchCount != syvelinHIDManager.touchCount)
					{
						_lastDeltaSize = Vector2.zero;
						_deltaOrbit = Vector2.zero;
						_eAction = EAction.Nothing;

						_pixelTolerance.Init(syvelinHIDManager.position);

						onStart();

						onTap(syvelinHIDManager.tapCount);
					}

					_pixelTolerance.Update(syvelinHIDManager.position);	

					// Nothing moves until the tolerance reports an exit; then toleranceExitTime
					// picks a one-shot gesture (zero or less) or continuous orbiting.
					if (_pixelTolerance.toleranceExit != 0)
					{
						// GESTURE
						if (_pixelTolerance.toleranceExitTime <= 0.0f)
						{
							// The Gesture state makes the callback fire once per touch; later
							// frames of the same touch skip it.
							if (_eAction != EAction.Gesture)
							{
								_eAction = EAction.Gesture;

								EDirection eDirection = _computeGesture(syvelinHIDManager.deltaPosition.normalized);
								
								onGesture(eDirection, syvelinHIDManager.deltaPosition.normalized);
							}
						}

						// ORBIT
						else
						{
							_computeDistance();

							// Screen-size normalisation times speed and _norDistance gives degrees
							// for RotateAround; for example, 96 px on a 1920-wide screen is 0.05,
							// and times 200 times 1 that is a 10 degree turn.
							_deltaOrbit.x = (syvelinHIDManager.deltaPosition.x / syvelinSystem.width);
							_deltaOrbit.y = (syvelinHIDManager.deltaPosition.y / syvelinSystem.height);

							_deltaOrbit.x *= 	_verticalSpeed 	* _norDistance;
							_deltaOrbit.y *= -	_horizontalSpeed* _norDistance;

							// Yaw about world up through the pivot, then pitch about the camera's
							// own right axis as it stands after the yaw.
							_camera.transform.RotateAround(interest, Vector3.up, _deltaOrbit.x);
							_camera.transform.RotateAround(interest, _camera.transform.right, _deltaOrbit.y);

							onOrbit();
						}
					}
					
					break;
				}
				
				//---------------
				// TWO TOUCHES
				case 2:
				{
					_computeDistance();
				
					// Reads Input.touches directly: the midpoint of the first two fingers drives
					// pan, and the vector between them drives zoom.
					Vector2 currentPosition = Vector2.Lerp(Input.touches[0].position, Input.touches[1].position, 0.5f);
					Vector2 currentSize		= Input.touches[0].position - Input.touches[1].position;

					// On entering the two-finger state, take new baselines and start the zoom
					// tolerance from zero, because it is then fed the change in finger separation
					// rather than a position.
					if (_lastTouchCount != syvelinHIDManager.touchCount)
					{
						_lastDeltaPan	= currentPosition;
						_lastDeltaSize	= currentSize;

						_eAction = EAction.Nothing;
						
						_pixelTolerance.Init(Vector2.zero);
						_pixelTolerancePan.Init(currentPosition);
						
						onManipulate();
					}
	                switch (_eAction)
	                {
	                    case EAction.Nothing:
	                    {
							_pixelTolerance.Update(_lastDeltaSize - currentSize);
							_pixelTolerancePan.Update(currentPosition);
	                        // If both tolerances are exceeded on the same frame, zoom wins.
	                        if (_pixelTolerance.toleranceExit != 0)
	                        {
	                            _eAction = EAction.Zoom;
								
	                            _lastDeltaSize = currentSize;
	                        }
							else if (_pixelTolerancePan.toleranceExit != 0)
							{
	                            _eAction = EAction.Pan;
	                            _lastDeltaPan = currentPosition;
							}
							
	                        break;
	                    }
	                    case EAction.Zoom:
	                    {
	                        // Positive when the fingers close. Example: separation 400 to 380 px
	                        // gives 20; with distance 5 and zoomSpeed 0.005 the offset is forward
	                        // times -0.5, half a unit backwards, so steps grow with distance.
	                        _deltaZoom = _lastDeltaSize.magnitude - currentSize.magnitude;
	
	                        if (_deltaZoom != 0.0f)
	                        {
	                            _lastDeltaSize = currentSize;

								Vector3 oPos = _camera.transform.forward * _deltaZoom * _distance * -_zoomSpeed;
								
								_camera.transform.localPosition += oPos;
								
								_computeDistance();

								// Clamp by placing the camera on the line through the pivot along
								// its current forward axis at exactly the limit; the lower branch
								// sets _distance directly while the upper one recomputes it along
								// with _norDistance.
								if (_distance < _minDistance)
								{
									_camera.transform.position = interest + _camera.transform.forward * -_minDistance;
									_distance = _minDistance;
								}
								else if (_distance > _maxDistance)
								{
									_camera.transform.position = interest + _camera.transform.forward * -_maxDistance;
									_computeDistance();
								}
								
		                        onZoom();
	                        }
	                        break;
	                    }
						case EAction.Pan:
						{
							// Last minus current midpoint, so the camera moves opposite to the
							// fingers and the scene appears to follow them.
							_deltaPan = _lastDeltaPan - currentPosition;
							
							if (_deltaPan != Vector2.zero)
							{
								_lastDeltaPan = currentPosition;
								
								float x = _deltaPan.x / syvelinSystem.width;
								float y = _deltaPan.y / syvelinSystem.height;
								
								x *= _verticalPanSpeed * _norDistance;
								y *= _horizontalPanSpeed * _norDistance;
								
								// Translate works in the camera's local space; the same offset
								// converted to world space is added to _interest so the pivot
								// keeps its position relative to the camera.
								_camera.transform.Translate(x, y, 0.0f);

								_interest += _camera.transform.TransformDirection(new Vector3(x, y, 0.0f));
								
								onPan();
							}
							break;
						}
	                }
	                
					break;
				}
			}
		}


		// Runs on every call, selected or not, so onEnd fires on the frame touches drop to zero
		// and the next touch is seen as a count change.
		if (_lastTouchCount > 0 && syvelinHIDManager.touchCount == 0)
		{
			onEnd();
		}
		_lastTouchCount = syvelinHIDManager.touchCount;
	}
	

	private void _computeDistance()
	{
		// Example with min 1 and max 10: distance 5.5 gives 0.5, which Lerp maps to 0.6;
		// Mathf.Lerp clamps, so distances outside the range give 0.2 or 1. The ratio needs
		// maxDistance to differ from minDistance.
		_distance = (_camera.transform.position - interest).magnitude;
		
		_norDistance = (_distance - _minDistance) / (_maxDistance - _minDistance);
		_norDistance = Mathf.Lerp(0.2f, 1.0f, _norDistance);
	}
	

	/// <summary>
	/// Picks the axis with the largest dot product. Strict comparisons send ties to the first
	/// tested of Up, Down, Right and Left, so a zero vector gives Up; for example, (0.6, 0.8)
	/// scores Up 0.8 over Right 0.6.
	/// </summary>
	private EDirection _computeGesture(Vector2 direction)
	{
		EDirection eDirection = EDirection.Unknown;
		
		float fUpDot		= Vector2.Dot(Vector2.up, direction);
		float fDownDot		= Vector2.Dot(-Vector2.up, direction);
		float fRightDot		= Vector2.Dot(Vector2.right, direction);
		float fLeftDot		= Vector2.Dot(-Vector2.right, direction);

		float fMax			= System.Single.MinValue;
		
		if (fUpDot > fMax)
		{
			fMax = fUpDot;
			eDirection = EDirection.Up;
		}
		if (fDownDot > fMax)
		{
			fMax = fDownDot;
			eDirection = EDirection.Down;
		}
		if (fRightDot > fMax)
		{
			fMax = fRightDot;
			eDirection = EDirection.Right;
		}
		if (fLeftDot > fMax)
		{
			fMax = fLeftDot;
			eDirection = EDirection.Left;
		}
		
		return eDirection;
	}
	

	/// <summary>
	/// Each of these wrappers invokes its delegate only when one has been assigned.
	/// </summary>
	private void onEnd()
	{
		if (_onEndCallback != null)
		{
			_onEndCallback();
		}
	}


	private void onStart()
	{
		if (_onStartCallback != null)
		{
			_onStartCallback();
		}
	}
	

	private void onManipulate()
	{
	}
	

	private void onOrbit()
	{
	}
	

	private void onZoom()
	{
	}
	

	private void onPan()
	{
	}
	

	private void onTap(int count)
	{
		if (_onTapCallback != null)
		{
			_onTapCallback(count);
		}
	}


	private void onGesture(EDirection eDirection, Vector2 direction)
	{
		if (_onGestureCallback != null)
		{
			_onGestureCallback(eDirection, direction);
		}
	}
}
