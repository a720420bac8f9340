/*
 * Each frame, turns pointer input into selection events for objects that carry syvelinSelectable.
 * Update drains the samples queued by syvelinDispacthStatus, or reads syvelinHIDManager when the
 * queue is empty, and hands each sample to compute. compute raycasts through the registered
 * viewport cameras, highest depth first, and falls back to this object's Camera. It captures a
 * selectable object on press and holds it as _currObject until release, sending SelectionData to
 * that object and to onSelectionManageCallBack.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;


public class syvelinSelectionManager : MonoBehaviour
{	
	/// <summary>
	/// Flags combine with |; Drag is Down|Move and DragIdle is Down|Stationary, so (state &amp;
	/// Drag) == Drag means held and moving.
	/// </summary>
	public enum EState
	{
		Init 		= 0x00,			// 0000 0000 0
		Up 			= 0x04,			// 0000 0100 4
		Down 		= 0x08,			// 0000 1000 8
		Over 		= 0x10,			// 0001 0000 16
		Move 		= 0x20,			// 0010 0000 32
		Stationary 	= 0x40,			// 0100 0000 64
		LostFocus	= 0x80,			// 1000 0000 128		
		Drag		= 0x28,			// 0010 1000 40
		DragIdle	= 0x48			// 0100 1000 72
	}
	
	/// <summary>
	/// Read-only snapshot of one event: manager, camera, combined EState and the object under the
	/// pointer.
	/// </summary>
	public class SelectionData
	{
		private syvelinSelectionManager _selectionManager;
		private Camera 				_camera;
		private EState 				_eState;
		
		private GameObject 			_objectOver;
		
		public SelectionData(syvelinSelectionManager oSelectionManager, Camera camera, EState estate, GameObject objectOver)
		{
			_selectionManager 	= oSelectionManager;
			_camera 			= camera;
			_eState 			= estate;
			_objectOver 		= objectOver;
		}
	
		public syvelinSelectionManager selectionManager{ get{ return _selectionManager; } }
		public Camera camera{ get{ return _camera; } }
		public EState eState{ get{ return _eState; } }

		public GameObject objectOver{ get{ return _objectOver; } }
	}
	
	
	public class DispatchData
	{
		public int 			touchCount;
		public TouchPhase 	phase;
		public Vector2 		pixelPosition;

		// Constructors
		public DispatchData()
		{
			phase 			= TouchPhase.Stationary;
			pixelPosition 	= Vector2.zero;
		}
	}
	
	/// <summary>
	/// Queued samples replace live input: in a frame with any queued, Update processes all of them
	/// and skips the HID read.
	/// </summary>
	public void syvelinDispacthStatus( int touchCount, TouchPhase phase, Vector2 pixelPosition )
	{
		DispatchData dd = new DispatchData();
		
		dd.touchCount 		= touchCount;
		dd.phase 			= phase;
		dd.pixelPosition 	= pixelPosition;
		
		_queueEvents.Enqueue(dd);
	}
	
	// Events
	private syvelinOnSelectionManageCallBack 	_onSelectionManageCallBack;
	private syvelinOnSelectionManageHitCallBack _onHitCallback;
	
	// Properties
	public syvelinOnSelectionManageCallBack onSelectionManageCallBack{ get { return _onSelectionManageCallBack; } set { _onSelectionManageCallBack = value; } }
	public syvelinOnSelectionManageHitCallBack onHitCallback{ get { return _onHitCallback; } set { _onHitCallback = value; } }

	public RaycastHit syvelinHitInfo{ get{ return _hitInfo; } }
	public bool syvelinIsUserInteracting{ get { return _userInteracting; } }
	public GameObject syvelinCurrentObject{ get { return _currObject; } }
	public GameObject syvelinPreviousObject{ get { return _previousObject; } }

	// Fields
	private bool 				_ComputeOver;
	
	private RaycastHit 			_hitInfo 				= new RaycastHit();
	
	private GameObject 			_previousObject;
	private GameObject 			_currObject;
	private GameObject 			_overObject;

	private bool 				_userInteracting;
	
	private List<Camera> 		_listViewport 			= new List<Camera>();
	private Queue<DispatchData> _queueEvents 			= new Queue<DispatchData>();

	// Methods
	public void syvelinRegisterViewport(Camera oCamera)
	{
		_listViewport.Add(oCamera);
		// The comparator returns 1 when x is shallower, so depths 0, 5, 2 sort as 5, 2, 0 and
		// compute tries the top-most camera first.
		_listViewport.Sort((x,y)=>(x.depth != y.depth)?(x.depth<y.depth)?1:-1:0);
	}
	
	public void syvelinUnRegisterViewport(Camera oCamera)
	{
		_listViewport.Remove(oCamera);
	}
	
	public void syvelinRegisterViewport(syvelinGuiViewport oViewport)
	{
		_listViewport.Add(oViewport.syvelinCamera);
		_listViewport.Sort((x,y)=>(x.depth != y.depth)?(x.depth<y.depth)?1:-1:0);
	}
	
	public void syvelinUnRegisterViewport(syvelinGuiViewport oViewport)
	{
		_listViewport.Remove(oViewport.syvelinCamera);
	}
	
	// Unity methods 
	void Awake()
	{
	}

	void Start () 
	{
	}
	
	// Update is called once per frame
	void Update () 
	{
		if( _queueEvents.Count > 0 )
		{			
			while( _queueEvents.Count != 0 ) 
			{
				DispatchData dd = _queueEvents.Dequeue();
				compute( dd.touchCount, dd.phase, dd.pixelPosition );
			}
		}
		else
		{
			compute( syvelinHIDManager.touchCount, syvelinHIDManager.phase, syvelinHIDManager.position );
		}
	}
	
	void compute( int touchCount, TouchPhase phase, Vector2 pixelPosition )
	{
		EState eState 		= EState.Init;
		// No touches gives Up, otherwise Down; Move is added only for TouchPhase.Moved.
		EState eEventState 	= touchCount <= 0 ? EState.Up : EState.Down;
		
		if( phase == TouchPhase.Moved ) 
			eEventState |= EState.Move;
			
		GameObject objClicked = null;
		
		bool 	bHit 		= false;
		// Stays the camera in use when no viewport hits; the fallback raycast uses it too.
		Camera 	oCamera 	= GetComponent<Camera>();

		Vector3 v3Input		= new Vector3( pixelPosition.x, pixelPosition.y );

		foreach(Camera oCam in _listViewport)
		{	
			// Only active viewports whose pixel rect holds the point are tried, each using its
			// culling mask as the layer mask; the first hit wins.
			if( oCam.gameObject.activeSelf && oCam.pixelRect.Contains( v3Input ) )
			{
				bHit = Physics.Raycast( oCam.ScreenPointToRay( pixelPosition ), out _hitInfo, float.PositiveInfinity, oCam.cullingMask );		
				
				if( bHit ) {
					oCamera = oCam;
					break;
				}
			}
		}
	
		// For a hit through a perspective-camera viewport below this camera's depth, a hit on this
		// camera's own ray replaces it; without one, the viewport's hit stands.
		if( bHit && oCamera.GetComponent<syvelinGui3dPerspectiveCamera>() != null && oCamera.depth < GetComponent<Camera>().depth )
		{
			if( GetComponent<Camera>().pixelRect.Contains( v3Input ) )
			{
				RaycastHit hit = new RaycastHit();
				bool hitBool = Physics.Raycast( GetComponent<Camera>().ScreenPointToRay( pixelPosition ), out hit, float.PositiveInfinity, GetComponent<Camera>().cullingMask );
			
				if( hitBool ) 
					_hitInfo = hit;
			}
		}
		else if( !bHit )
		{
			//main camera raycast
			if( GetComponent<Camera>().pixelRect.Contains( v3Input ) )
			{
				bHit = Physics.Raycast( GetComponent<Camera>().ScreenPointToRay( pixelPosition ), out _hitInfo, float.PositiveInfinity, GetComponent<Camera>().cullingMask );
			}
		}

		
		///////////////////////////////////////////////
	
		bool bSelectable = false;
		if( bHit )
		{
			if( _onHitCallback != null )
				_onHitCallback(_hitInfo);

			// Set only on a hit, so when nothing is hit the last hit object is still passed as
			// objectOver.
			_overObject = _hitInfo.transform.gameObject;
		
			// Over is reported only when no touch is down, that is, while hovering.
			if( (eEventState & EState.Up) == EState.Up ) 
			{
				eState |= EState.Over;
				bSelectable = true;
			}
		}
		
		
		bool updateEvent = false;
		// With nothing captured, a Down that hits a selectable object captures it, and Move is
		// stripped so its first report is a plain Down.
		if( _currObject == null )
		{
			if( ( eEventState & EState.Down ) == EState.Down ) 
			{					
				if( bHit )
				{
					_currObject = _hitInfo.transform.gameObject;

					if( _currObject.GetComponent<syvelinSelectable>() == null )
					{
						_currObject = null;
					}
					else
					{
						eEventState = eEventState & ~(EState.Move);
					
						updateEvent = true;
						_userInteracting = true;
					}
				}
			}
		}
		else
		{			
			// Release moves the captured object to objClicked and frees the capture.
			if((eEventState & EState.Up) == EState.Up)
			{	
				_userInteracting = false;
				updateEvent = true;
				
				objClicked		= _currObject;
				eEventState 	= eEventState & ~(EState.Move);
				
				_currObject = null;
			}
			
			
			// While held, moving reports Drag and staying still adds Stationary; other held phases
			// send nothing.
			if( (eEventState & EState.Drag) == EState.Drag )
			{
				updateEvent = true;
			}
			else if( (eEventState & EState.Down) == EState.Down && phase == TouchPhase.Stationary )
			{
				eEventState = eEventState | EState.Stationary;
				
				//dragidle
				updateEvent = true;
			}
		}

		if( bSelectable && _ComputeOver )
		{
			SelectionData sd = new SelectionData( this, GetComponent<Camera>(), eState, _overObject ); 
			_overObject.GetComponent<syvelinSelectable>().syvelinOnSelctionManager( sd );
			
			if (_onSelectionManageCallBack!=null) _onSelectionManageCallBack(sd);
		}
		
		if( updateEvent )
		{	
			SelectionData sd = new SelectionData( this, GetComponent<Camera>(), eEventState, _overObject );
			
			// On release the Up report goes to the object that was captured, even if the pointer
			// is now over another.
			if (objClicked!=null) {

				objClicked.GetComponent<syvelinSelectable>().syvelinOnSelctionManager( sd );	
				if (_onSelectionManageCallBack!=null) _onSelectionManageCallBack(sd);
			}
			else
			{
				// When the capture changes, the previous object gets LostFocus before the new one
				// gets its report.
				if( _previousObject != _currObject)
				{
					if( _previousObject != null )
					{
						_previousObject.GetComponent<syvelinSelectable>().syvelinOnSelctionManager( new SelectionData(this, GetComponent<Camera>(), EState.LostFocus, _overObject) );				
						
						if (_onSelectionManageCallBack!=null) _onSelectionManageCallBack(sd);
					}
	
					_previousObject = _currObject;
				}	
				
				// updateEvent is only true here with an object captured, so _currObject is
				// non-null.
				_currObject.GetComponent<syvelinSelectable>().syvelinOnSelctionManager( sd );	
				
				if (_onSelectionManageCallBack!=null) _onSelectionManageCallBack(sd);
			}
		}
	}
}
