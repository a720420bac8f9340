/*
 * Turns the per-frame SelectionData reports from the selection manager into gesture callbacks for
 * one GameObject: focus, down, long press, move, drag start, drag, drag end, up, click, lost click
 * and lost focus. Parse and ParseBroadcast keep their progress across calls in the _status
 * bitmask, so they need every report of a press in order: Down, optional Moves, then Up. A drag
 * starts when the syvelinHIDManager position moves pixelTollerance away from where the press
 * began. Parse reacts only to presses on its own object, while ParseBroadcast reacts to any press
 * and skips focus and long-press handling.
 */
using UnityEngine;

public class syvelinSelectionCallbacks
{	
	public delegate void syvelinOnFocusCallback(syvelinSelectionManager.SelectionData oData);
	public delegate void syvelinOnDownCallback(syvelinSelectionManager.SelectionData oData);
	public delegate void syvelinOnLongDownCallback(syvelinSelectionManager.SelectionData oData);
	public delegate void syvelinOnMoveCallback(syvelinSelectionManager.SelectionData oData);
	public delegate void syvelinOnUpCallback(syvelinSelectionManager.SelectionData oData);
	public delegate void syvelinOnDragStartCallback(syvelinSelectionManager.SelectionData oData);
	public delegate void syvelinOnDragCallback(syvelinSelectionManager.SelectionData oData);
	public delegate void syvelinOnDragEndCallback(syvelinSelectionManager.SelectionData oData);
	public delegate void syvelinOnClickedCallback(syvelinSelectionManager.SelectionData oData);
	public delegate void syvelinOnLostClickCallback(syvelinSelectionManager.SelectionData oData);
	public delegate void syvelinOnLostFocusCallback(syvelinSelectionManager.SelectionData oData);
	
	
	// Events 
	private syvelinOnFocusCallback 		_onFocusCallback;
	private syvelinOnDownCallback 		_onDownCallback;
	private syvelinOnLongDownCallback 	_onLongDownCallback;
	private syvelinOnMoveCallback 		_onMoveCallback;
	private syvelinOnUpCallback 		_onUpCallback;
	private syvelinOnDragStartCallback 	_onDragStartCallback;
	private syvelinOnDragCallback 		_onDragCallback;
	private syvelinOnDragEndCallback 	_onDragEndCallback;
	private syvelinOnClickedCallback 	_onClickedCallback;
	private syvelinOnLostClickCallback 	_onLostClickCallback;
	private syvelinOnLostFocusCallback 	_onLostFocusCallback;
			
	
	// Properties
	public syvelinOnFocusCallback onFocusCallback{ get { return _onFocusCallback; } set { _onFocusCallback = value; } }
	public syvelinOnDownCallback onDownCallback{ get { return _onDownCallback; } set { _onDownCallback = value; } }
	public syvelinOnLongDownCallback onLongDownCallback{ get { return _onLongDownCallback; } set { _onLongDownCallback = value; } }
	public syvelinOnMoveCallback onMoveCallback{ get { return _onMoveCallback; } set { _onMoveCallback = value; } }
	public syvelinOnUpCallback onUpCallback{ get { return _onUpCallback; } set { _onUpCallback = value; } }
	public syvelinOnDragStartCallback onDragStartCallback{ get { return _onDragStartCallback; } set { _onDragStartCallback = value; } }
	public syvelinOnDragCallback onDragCallback{ get { return _onDragCallback; } set { _onDragCallback = value; } }
	public syvelinOnDragEndCallback onDragEndCallback{ get { return _onDragEndCallback; } set { _onDragEndCallback = value; } }
	public syvelinOnClickedCallback onClickedCallback{ get { return _onClickedCallback; } set { _onClickedCallback = value; } }
	public syvelinOnLostClickCallback onLostClickCallback{ get { return _onLostClickCallback; } set { _onLostClickCallback = value; } }
	public syvelinOnLostFocusCallback onLostFocusCallback{ get { return _onLostFocusCallback; } set { _onLostFocusCallback = value; } }
	
	
	// Fields
	private GameObject 	_object;
	private GameObject 	_focused;
	
	/// <summary>
	/// Pointer offset from _v2pixelTolleranceInit. Move reports refresh it only while no drag is
	/// active, and down, up and a touch change reset it to zero.
	/// </summary>
	private Vector2 	_v2pixelDelta 			= Vector2.zero;
	
	/// <summary>
	/// Pointer position at press start or at a touch ID change; drag distance is measured from
	/// here.
	/// </summary>
	private Vector2 	_v2pixelTolleranceInit 	= Vector2.zero;
	/// <summary>
	/// The constructor replaces this 25x25 value with syvelinGui3dSystem.pixelTollerance.
	/// </summary>
	private Vector2 	_v2PixelTollerance 		= new Vector2(25,25);
	
	/// <summary>
	/// A Move report below the threshold sets it false, and the report that crosses the threshold
	/// sets it true; after that the threshold block is skipped, so it stays true through Up.
	/// </summary>
	private bool 		_dragStarted;
	/// <summary>
	/// Gesture bits: 0x01 down on this object, 0x02 up seen, 0x04 click armed, 0x08 held, 0x10 with
	/// 0x10000 drag active, 0x100 long press fired (Parse also sets it on drag, which blocks the
	/// long-press branch).
	/// </summary>
	private int 		_status;
	private bool 		_lostClickIfDragged;
	
	private bool 		_enableLongDown;
	private float 		_startDownTime;
	private float 		_downTime;
	private float 		_downThresholdTime = 1f;
	

	public GameObject gameObject{ get{ return _object; } }
	public bool lostClickIfDragged{ get{ return _lostClickIfDragged; } set{ _lostClickIfDragged = value; } }

	public bool enableLongDown{ get{ return _enableLongDown; } set{ _enableLongDown = value; } }
	public float downThresholdTime { get{ return _downThresholdTime; } set{ _downThresholdTime = value; } }
	public float downTime { get{ return _downTime; } }

	public Vector2 pixelDelta { get{ return _v2pixelDelta; } }

	public Vector2 pixelTollerance { get{ return _v2PixelTollerance; } set{ _v2PixelTollerance = value; } }

	
	// Constructors
	public syvelinSelectionCallbacks(GameObject oObject, bool lostClickIfDragged = false)
	{
		_lostClickIfDragged = lostClickIfDragged;
		
		_object = oObject;
		_v2PixelTollerance = syvelinGui3dSystem.pixelTollerance;
	}
	
	
	// Methods
	public void Parse(syvelinSelectionManager.SelectionData oData, GameObject oCurrent = null)
	{		
		// selected new target // new dynamic multitouch
		if( syvelinHIDManager.lastTouchIDs[0] != syvelinHIDManager.touchIDs[0] )
		{
			// A new first touch ID cancels any drag and measures movement from the new position,
			// while leaving the down and up bits as they are.
			_status &= ~(0x00010010);
			_v2pixelTolleranceInit = syvelinHIDManager.position;
			_v2pixelDelta = Vector2.zero;
		}
			
		// step1 down
		if( ( oData.eState & syvelinSelectionManager.EState.Down ) == syvelinSelectionManager.EState.Down ) 
		{			
			// A passed oCurrent decides the match; otherwise the manager's captured object does. A
			// Down for another object leaves _status alone, so its later Up cannot complete a
			// click here.
			if( oCurrent != null ? oCurrent == _object: oData.selectionManager.syvelinCurrentObject == _object )
			{
				_status |= 0x01;
				
				if( _focused != _object )
				{
					_focused = _object;
					
					if( _onFocusCallback != null ) _onFocusCallback(oData);
				}
				
				// Down repeats every frame while held; the 0x08 bit limits this block to the first
				// report of a press, which clears leftover drag and long-press bits and restarts
				// the timer.
				if( ( _status & 0x08 ) != 0x08 )
				{
					_dragStarted = false;
					
					_status &= ~( 0x00010110 );
					
					_v2pixelTolleranceInit = syvelinHIDManager.position;
					_v2pixelDelta = Vector2.zero;
					
					_startDownTime = Time.time;
					_downTime = 0;
					
					if( _onDownCallback != null ) _onDownCallback(oData);
					
					_status |= 0x08;
					
					_startDownTime = Time.time;
					_downTime = 0;
				}
			}
		}
		// step4 up
		else if( ( oData.eState & syvelinSelectionManager.EState.Up ) == syvelinSelectionManager.EState.Up )
		{
			// Runs whatever object was pressed; after a normal press on this object, setting up
			// and clearing held leaves _status at 0x3.
			_status |= 0x02;	
			_status &= ~(0x00000008);
			
			// Clearing the drag bits returns a dragged press to 0x3, so it still reaches the click
			// check below.
			if( ( _status & 0x00010010 ) == 0x00010010 )
			{
				_status &= ~(0x00010110); 
				
				if( _onDragEndCallback != null )  _onDragEndCallback(oData);
			}

			_v2pixelDelta = Vector2.zero;
			
			_downTime	= Time.time-_startDownTime;

			if( _onUpCallback != null ) _onUpCallback(oData);
	
			// Release over the focused object arms the click (0x3 becomes 0x7); release elsewhere
			// reports a lost click.
			if( _focused == oData.objectOver ) 
			{		
				if( _status == 0x3 )
				{
					_status |= 0x04;
				}		
			}
			else if( _onLostClickCallback != null )
			{
				_onLostClickCallback(oData);
			}

		}
		// extra lost focus
		else if( ( oData.eState & syvelinSelectionManager.EState.LostFocus ) == syvelinSelectionManager.EState.LostFocus )
		{
			_focused = null;
			
			if( _onLostFocusCallback != null ) 
				_onLostFocusCallback(oData);
		}
		
		
		// move
		if( ( oData.eState & syvelinSelectionManager.EState.Move ) == syvelinSelectionManager.EState.Move )
		{
			if( _onMoveCallback != null ) _onMoveCallback(oData);
			
			if( (_status & 0x00000010) != 0x00000010 ) 
			{
				_v2pixelDelta = syvelinHIDManager.position - _v2pixelTolleranceInit;

				Vector2 _oDat = _v2pixelDelta;
				if (_oDat.x< 0) _oDat.x*=-1;
				if (_oDat.y< 0) _oDat.y*=-1;

				_dragStarted = false;
				// With tolerance (25,25) and a press at (100,100), a pointer at (110,130) gives an
				// absolute delta of (10,30): x misses, y reaches 25, so drag start and drag both
				// fire in this call.
				if( _oDat.x >= _v2PixelTollerance.x )
				{
					_status |= 0x00010110;					
					_dragStarted = true;
				}
				
				if( _oDat.y >= _v2PixelTollerance.y && (_status & 0x00010010) != 0x00010010 )
				{
					_status |= 0x00010110;						
					_dragStarted = true;
				}
				
				if( _dragStarted ) { if( _onDragStartCallback != null ) _onDragStartCallback(oData); }
			}
			
			if( (_status & 0x00010010) == 0x00010010 )
			{ 
				if( _onDragCallback != null ) _onDragCallback(oData);
			}
		}
			
		// 0x7 means down and up on the focused object with no hold or drag bits left. A dragged
		// press gives a lost click only with lostClickIfDragged and otherwise nothing; an
		// undragged one is a click if something is under the pointer. The reset to 0 readies the
		// next press.
		if( _status == 0x7 )
		{			
			if( _dragStarted ) { if( _lostClickIfDragged && _onLostClickCallback != null ) _onLostClickCallback(oData); }
			else if( oData.objectOver != null ) { if( _onClickedCallback != null ) _onClickedCallback(oData); }	
			
			_dragStarted = false;
			_status = 0;
		}
		else if( _downTime >= _downThresholdTime && _enableLongDown && (_status & 0x00000100) != 0x00000100 && (_status & 0x08) == 0x08 )
		{
			// Needs the press held, long press enabled and the threshold reached; setting 0x100
			// makes it fire once per press.
			_status |= 0x00000100;
			
			if (_onLongDownCallback != null) _onLongDownCallback(oData);
		}
		
		// Set after the checks, so the long-press test above sees the duration from the previous
		// call.
		_downTime =  Time.time - _startDownTime;
	}
	
		
	
	/// <summary>
	/// Matches no object and tracks no focus or long press; a drag sets only 0x10 and 0x10000. The
	/// click resolves at exactly 0x3, a down then an up with the drag bits already cleared; a
	/// dragged press counts as a lost click only with lostClickIfDragged, otherwise as a click.
	/// </summary>
	public void ParseBroadcast(syvelinSelectionManager.SelectionData oData)
	{
		// selected new target // multitouch
		if( syvelinHIDManager.lastTouchIDs[0] != syvelinHIDManager.touchIDs[0] )
		{
			_status &= ~(0x00010010);
			
			_v2pixelTolleranceInit = syvelinHIDManager.position;
			_v2pixelDelta = Vector2.zero;
		}
		
			
		// step1 down
		if( ( oData.eState & syvelinSelectionManager.EState.Down ) == syvelinSelectionManager.EState.Down ) 
		{			
			_status |= 0x01;
				
			if( ( _status & 0x08 ) != 0x08 )
			{
				_dragStarted = false;
				
				_status &= ~( 0x00010010 );
				
				_v2pixelTolleranceInit = syvelinHIDManager.position;
				_v2pixelDelta = Vector2.zero;
				
				if( _onDownCallback != null ) _onDownCallback(oData);
					
				_status |= 0x08;
			}
		}
		// step4 up
		else if( ( oData.eState & syvelinSelectionManager.EState.Up ) == syvelinSelectionManager.EState.Up )
		{
			_status |= 0x02;	
			
			_status &= ~(0x00000008);
			
			if( ( _status & 0x00010010 ) == 0x00010010 )
			{
				_status &= ~(0x00010010); 
				
				if( _onDragEndCallback != null )  _onDragEndCallback(oData);
			}

			_v2pixelDelta = Vector2.zero;

			if( _onUpCallback != null ) _onUpCallback(oData);
		}
		
		
		// move
		if( ( oData.eState & syvelinSelectionManager.EState.Move ) == syvelinSelectionManager.EState.Move )
		{
			if( _onMoveCallback != null ) _onMoveCallback(oData);
			
			if( (_status & 0x00000010) != 0x00000010 ) 
			{
				_v2pixelDelta = syvelinHIDManager.position - _v2pixelTolleranceInit;

				Vector2 _oDat = _v2pixelDelta;
				if (_oDat.x< 0) _oDat.x*=-1;
				if (_oDat.y< 0) _oDat.y*=-1;

				_dragStarted = false;
				if( _oDat.x >= _v2PixelTollerance.x )
				{
					_status |= 0x00010010;					
					_dragStarted = true;
				}
				
				if( _oDat.y >= _v2PixelTollerance.y && (_status & 0x00010010) != 0x00010010 )
				{
					_status |= 0x00010010;						
					_dragStarted = true;
				}
				
				if( _dragStarted ) { if( _onDragStartCallback != null ) _onDragStartCallback(oData); }
			}
			
			if( (_status & 0x00010010) == 0x00010010 )
			{ 
				if( _onDragCallback != null ) _onDragCallback(oData);
			}
		}
			
		
		if( _status == 0x3 )
		{			
			if( _dragStarted && _lostClickIfDragged ) { if( _onLostClickCallback != null ) _onLostClickCallback(oData); }
			else { if( _onClickedCallback != null ) _onClickedCallback(oData); }	
			
			_dragStarted = false;
			_status = 0;
		}
	}
	
}
