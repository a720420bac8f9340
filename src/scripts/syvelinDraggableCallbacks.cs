/*
 * Computes where a dragged object should go so that it follows the pointer at its original screen
 * depth, with optional axis locks. ParseBegin must run first: it stores the start position, the
 * object's projections on its own axes, its screen depth and the pointer offset, then calls
 * ParseDrag once. Each ParseDrag computes a new position and keeps the previous one; the class
 * never assigns the transform, so the caller applies position.
 */
using UnityEngine;

using syvelin;


public class syvelinDraggableCallbacks : syvelinIDraggableCallbacksInfo
{
	private	bool			_local						= false;
	private bool			_lockX						= false;
	private bool			_lockY						= false;
	private bool			_lockZ						= false;
	
	/// <summary>
	/// _projection holds the start position measured along the object's own right, up and forward
	/// axes, for the local locks.
	/// </summary>
	private Vector3			_originPosition				= Vector3.zero;
	private Vector3			_prevPosition				= Vector3.zero;
	private Vector3			_position					= Vector3.zero;
	private Vector3			_screenPoint				= Vector3.zero;
	/// <summary>
	/// World offset from the point under the pointer to the object, so the object keeps its grip
	/// point instead of jumping to the cursor.
	/// </summary>
	private Vector3			_offset						= Vector3.zero;
	private Vector3			_projection					= Vector3.zero;
	private Vector3			_deltaFromOrigin			= Vector3.zero;
	
	public syvelinDraggableCallbacks()
	{
	}

	
	public bool local
	{
		get { return _local; }
		set { _local = value; }
	}

	
	public bool lockX
	{
		get { return _lockX; }
		set { _lockX = value; }
	}

	
	public bool lockY
	{
		get { return _lockY; }
		set { _lockY = value; }
	}

	
	public bool lockZ
	{
		get { return _lockZ; }
		set { _lockZ = value; }
	}

	
	public Vector3 prevPosition
	{
		get { return _prevPosition; }
	}
	

	public Vector3 position
	{
		get { return _position; }
	}

	
	public Vector3 offset
	{
	    get { return _offset; }
	}


	public Vector3 deltaFromOrigin
	{
	    get { return _deltaFromOrigin; }
	}


	/// <summary>
	/// Movement between the last two ParseDrag results.
	/// </summary>
	public Vector3 GetDeltaPosition()
	{
		return _position - _prevPosition;
	}
	
	public void ParseBegin(syvelinSelectionManager.SelectionData oData, Transform transform)
	{
		_originPosition = transform.position;
		
		_projection.x = Vector3.Dot(transform.right, transform.position);
		_projection.y = Vector3.Dot(transform.up, transform.position);
		_projection.z = Vector3.Dot(transform.forward, transform.position);
		
		// The z of this screen point is the object's depth from the camera, and every later
		// pointer position is unprojected at that same depth.
		_screenPoint	= oData.camera.WorldToScreenPoint(transform.position);
		_offset			= _originPosition - oData.camera.ScreenToWorldPoint(new Vector3(syvelinHIDManager.position.x, syvelinHIDManager.position.y, _screenPoint.z));
		
		_prevPosition =_position	= _originPosition;
		_deltaFromOrigin			= Vector3.zero;
		
		ParseDrag(oData, transform);
	}
	
	public void ParseDrag(syvelinSelectionManager.SelectionData oData, Transform transform)
	{
		Vector3 vector3		= new Vector3(syvelinHIDManager.position.x, syvelinHIDManager.position.y, _screenPoint.z);
		Vector3 worldPoint	= oData.camera.ScreenToWorldPoint(vector3);
		Vector3 newPosition	= worldPoint + _offset;
		
		// Measured from the transform as it stands at this call, so it lags the new _position by
		// whatever the caller has not yet applied.
		_deltaFromOrigin	= transform.position - _originPosition;
		_prevPosition		= _position;					
		
		if (_local)
		{
			_position = newPosition;
			
			// Each lock expression reduces to replacing the component of newPosition along that
			// axis with its start value from _projection; the corrections are each computed from
			// newPosition and then summed.
			if (_lockX)
				_position += newPosition - transform.right * Vector3.Dot(transform.right, newPosition) + transform.right * _projection.x - newPosition;

			if (_lockY)
				_position += newPosition - transform.up * Vector3.Dot(transform.up, newPosition) + transform.up * _projection.y - newPosition;

			if (_lockZ)
				_position += newPosition - transform.forward * Vector3.Dot(transform.forward, newPosition) + transform.forward * _projection.z - newPosition;
		}
		else
		{
			// World locks copy the transform's current coordinate, not the start position.
			if (_lockX)
				newPosition.x = transform.position.x;
		
			if (_lockY)
				newPosition.y = transform.position.y;
				
			if (_lockZ)
				newPosition.z = transform.position.z;
			
			_position = newPosition;	
		}
	}
	
	
	public void ParseEnd(syvelinSelectionManager.SelectionData oData, Transform transform)
	{
	}
	
}
