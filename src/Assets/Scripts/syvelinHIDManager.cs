/*
 * Gathers pointer input once per frame into static fields that other input classes read, turning
 * either real touches or the left mouse button into the same touch-like values. An instance must
 * exist in the scene: Awake allocates the finger ID arrays and Update refreshes everything, so
 * readers see the state of the last Update, and touchCount stays -1 before Awake. On touch devices
 * the first touch supplies position, phase, taps and speed. With a mouse, presses and releases map
 * onto one emulated touch, and clicks within the multi-click window are counted as taps.
 */
using UnityEngine;
using UnityEngine.UI;
using syvelin;
using syvelin.Unity;

public class syvelinHIDManager : MonoBehaviour 
{
	//	attributes
	
	static private int[]				_lastFingersID			= null;
	static private int[]				_fingersID				= null;
	/// <summary>
	/// Capacity of the finger ID arrays; larger touch counts are clamped to it.
	/// </summary>
	static private int					_touchCountMax			= 10;
	
	
	static private int					_touchCount				= -1;
	
	
	static private TouchPhase			_phase					= TouchPhase.Canceled;
	
	
	static private Vector2				_lastPosition			= Vector2.zero;
	static private Vector2				_position				= Vector2.zero;
	static private Vector2				_deltaPosition			= Vector2.zero;
	static private Vector2				_speed					= Vector2.zero;
	static private bool					_noInputFromLastUpdate	= true;
	static private float				_deltaTime				= 0.0f;
	

	static private float				_prevZoom				= 0.0f;
	static private float				_deltaZoom				= 0.0f;
	static private float				_offsetZoom				= 0.0f;
	
	
	static private int					_tapCount				= 0;
	static private float				_clickTime				= 0.0f;
	static private float				_clickTimeDown			= 0.0f;
	static private float				_clickTimeUp			= 0.0f;
	/// <summary>
	/// Accumulates press durations and then idle time after a release; once it reaches
	/// _multipleClicksThresholdTime the next Update resets the tap count.
	/// </summary>
	static private float				_multipleClicksTime		= 0.0f;
	static private float				_multipleClicksThresholdTime = 0.5f;

	

	//	properties
	static public bool multiTouchEnabled
	{
		get { return Input.multiTouchEnabled; }
	}
	
	
	static public int touchCount
	{
		get { return _touchCount; }
	}
	
	
	static public int[] touchIDs
	{
		get { return _fingersID; }
	}


	static public int[] lastTouchIDs
	{
		get { return _lastFingersID; }
	}

	
	static public int tapCount
	{
		get { return _tapCount; }
	}
	
	
	static public Vector2 position
	{
		get { return _position; }
	}
	
	
	static public Vector2 deltaPosition
	{
		get { return _deltaPosition; }
	}
	
	
	static public float deltaTime
	{
		get { return _deltaTime; }
	}
	
	
	static public float deltaZoom
	{
		get { return _deltaZoom; }
	}
	
	
	static public Vector2 speed
	{
		get { return _speed; }
	}
	
	
	static public TouchPhase phase
	{
		get { return _phase; }
	}
	
	
	//	private methods
	
	void Awake()
	{
		_touchCount = 0;
		_phase = TouchPhase.Stationary;

		_fingersID		= new int[_touchCountMax];
		_lastFingersID	= new int[_touchCountMax];

		for (int i = 0; i < _touchCountMax; ++i)
		{
			_fingersID[i] = _lastFingersID[i] = 0;
		}
	}
	
	
	// Use this for initialization
	void Start()
	{
	}
	
	
	// Update is called once per frame
	void Update()
	{
		_deltaTime = Time.deltaTime;

		// MOBILE
		if (syvelinSystem.isTouch == true)
		{
            _touchCount             = Input.touchCount;


			if (_touchCount > 0)
			{
				if(_touchCount > _touchCountMax)
				{
					_touchCount = _touchCountMax;
				}

                int i;
				// Slots past _touchCount keep IDs from earlier frames.
				for(i = 0; i < _touchCount; ++i)
				{
					_fingersID[i] = Input.touches[i].fingerId;
				}

				Touch touch = Input.touches[0];
				_phase			= touch.phase;
				
				_tapCount		= touch.tapCount;
				// The touch's own deltaTime replaces the frame time for speed, and a zero time
				// yields zero speed instead of a division by zero.
				_deltaTime		= touch.deltaTime;
				_position		= touch.position;
				_deltaPosition	= touch.deltaPosition;
				_speed			= (_deltaTime == 0.0f) ? Vector2.zero : _deltaPosition / _deltaTime;
			}
			else
			{
				// On release the IDs are saved as lastTouchIDs and cleared, so lastTouchIDs
				// changes only on frames with no touches.
				for(int i = 0; i < _touchCountMax; ++i)
				{
					_lastFingersID[i] = _fingersID[i];
					_fingersID[i] = 0;
				}
			}
		}

		// OTHER
		else
		{
			_lastPosition = _position;
			// Scroll is scaled by screen width and is written only on the mouse path.
			_deltaZoom = Input.GetAxis("Mouse ScrollWheel") * syvelinSystem.width;

			// Example: a 0.1 s click starts the timer at 0.1; idle frames then add their time, and
			// about 0.4 s later the tap count drops back to zero, unless another press raises it
			// to 2 first.
			if (_multipleClicksTime >= _multipleClicksThresholdTime)
			{
				_multipleClicksTime	= 0.0f;
				_tapCount = 0;
			}

			bool began = false;

			// Mouse click down
			if (Input.GetMouseButtonDown(0))
			{
				_clickTimeDown = Time.time;
				_tapCount ++;
				// A press begins an emulated touch only when none is active; began keeps the
				// release branch out of this frame.
				if (_touchCount == 0)
				{
					_touchCount = 1;
					_phase = TouchPhase.Began;
					began = true;
				}
			}

			// Mouse click up
			if (!began && Input.GetMouseButtonUp(0))
			{
				_clickTimeUp		= Time.time;
				_clickTime			= _clickTimeUp - _clickTimeDown;
				
				_multipleClicksTime	+= _clickTime;
				
				_touchCount			= 0;
				_phase				= TouchPhase.Ended;
			}
			else if (!began)
			{
				// Between clicks the timer advances only after a release has started it; before
				// that it stays at zero.
				if (_multipleClicksTime != 0.0f)
				{
					_multipleClicksTime += Time.deltaTime;
				}
				
				// Moved versus Stationary is judged against the previous position before _position
				// is refreshed below, and this also runs while no button is held.
				if (_position.x != Input.mousePosition.x || _position.y != Input.mousePosition.y)
				{
					_phase = TouchPhase.Moved;
				}
				else
				{
					_phase = TouchPhase.Stationary;
				}
			}
			
			_position		= Input.mousePosition;
			
			_deltaPosition	= _position - _lastPosition;
			
			_speed			= (_deltaTime == 0.0f) ? Vector2.zero : _deltaPosition / _deltaTime;
		}
	}	

}
