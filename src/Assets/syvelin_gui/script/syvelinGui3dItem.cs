/*
 * Wraps a GameObject and its BoxCollider as a 3D GUI item. Init builds the mesh, adds a selectable
 * component and selection callbacks, and subscribes to global screen changes, which Term removes
 * again. The collider size is the item's size, and the mesh, the collider center and the size
 * callback follow each change to it. Most setters compare with the current value and fire their
 * callback only on a real change. Show, TranslateInTime and RotateInTime add animation components
 * to the object on demand, and the drag and gesture flags attach or detach handlers on the
 * selection callbacks.
 */
using UnityEngine;

public class syvelinGui3dItem : syvelinIGui3dItem 
{
    private GameObject _obj;
    private BoxCollider _c_collider;
    private MeshCollider _c_mesh_collider;
    private syvelinIGui3dBaseController _base_controller;
    private syvelinSelectable _c_selectable;
    private Transform _transform;
    private syvelinAnimator _animator;
    /// <summary>
    /// Receives every selection event from the selectable component via _on_selection; drag and
    /// gesture support hook into its down, up, move and drag events.
    /// </summary>
    private syvelinSelectionCallbacks _selecion_callbacks;
    /// <summary>
    /// Non-null exactly while the item is draggable; holds the drag state and the axis locks.
    /// </summary>
    private syvelinDraggableCallbacks _draggable_callbacks;
    /// <summary>
    /// Non-null exactly while the item is gesturable.
    /// </summary>
    private syvelinGestureCallbacks _gesture_callbacks;
    private syvelinGui3dMesh _gui3dMesh;
    /// <summary>
    /// Animation clips are created on first use and set back to null when their clip ends, so the
    /// next call adds a fresh component to the object.
    /// </summary>
    private syvelinIAnimationClip _animationClipShow;
    private syvelinIAnimationClip _animationClipPosition;
    private syvelinIAnimationClip _animationClipRotation;

    /// <summary>
    /// The callback properties below are plain get/set over single delegates; assigning replaces
    /// any earlier handler, while += combines them.
    /// </summary>
    private syvelinOnLayerChangedCallback   _onLayerChangedCallback;
    public syvelinOnLayerChangedCallback onLayerChangedCallback
    {
        get { return _onLayerChangedCallback; }
        set { _onLayerChangedCallback = value; }
    }
    private syvelinOnSizeChangedCallback    _onSizeChangedCallback;
    public syvelinOnSizeChangedCallback onSizeChangedCallback
    {
        get { return _onSizeChangedCallback; }
        set { _onSizeChangedCallback = value; }
    }
    private syvelinOnObjectCallback         _onWillbeDeactivatedCallback;
    public syvelinOnObjectCallback onWillbeDeactivatedCallback
    {
        get { return _onWillbeDeactivatedCallback; }
        set { _onWillbeDeactivatedCallback = value; }
    }
    private syvelinOnObjectCallback         _onActiveCallback;
    public syvelinOnObjectCallback onActiveCallback
    {
        get { return _onActiveCallback; }
        set { _onActiveCallback = value; }
    }
    private syvelinOnTransparencyCallback   _onTransparencyCallback;
    public syvelinOnTransparencyCallback onTransparencyCallback
    {
        get { return _onTransparencyCallback; }
        set { _onTransparencyCallback = value; }
    }
	private syvelinOnScreenChangedCallback  _onScreenChangedCallback;
	public syvelinOnScreenChangedCallback onScreenChangedCallback
	{
		get { return _onScreenChangedCallback; }
		set { _onScreenChangedCallback = value; }
	}
    private syvelinOnGestureCallback        _onGestureCallback;
    public syvelinOnGestureCallback onGestureCallback
    {
        get { return _onGestureCallback; }
        set { _onGestureCallback = value; }
    }
    private syvelinOnShowCallback           _onShowStartCallback;
    public syvelinOnShowCallback onShowStartCallback
    {
        get { return _onShowStartCallback; }
        set { _onShowStartCallback = value; }
    }
    private syvelinOnShowCallback           _onShowEndCallback;
    public syvelinOnShowCallback onShowEndCallback
    {
        get { return _onShowEndCallback; }
        set { _onShowEndCallback = value; }
    }
    private syvelinOnInteractiveCallback    _onInteractiveCallback;
    public syvelinOnInteractiveCallback onInteractiveCallback
    {
        get { return _onInteractiveCallback; }
        set { _onInteractiveCallback = value; }
    }
    private float               _zheight;
    private bool                _bReadOnly;
    /// <summary>
    /// Axis locks are kept here as well, so SetDragAxes called before isDraggable is turned on
    /// still applies once the drag state is created.
    /// </summary>
    private bool                _lockX, _lockY, _lockZ;

	/// <summary>
	/// In this method transparency 0 is the shown state and 1 the hidden state. With animation,
	/// showing an already active item, or hiding an inactive one, cancels any running fade and
	/// snaps the transparency without firing show callbacks. Otherwise the fade clip runs from 1 to
	/// 0 to show or from 0 to 1 to hide, after delay seconds, with its duration taken from the
	/// skin.
	/// </summary>
	public void Show(bool bShow = true, bool bAnimated = true, float delay = 0.0f, bool bDisableOnEnd = true)
	{
		if (bAnimated) {
			if (isActive) {
				if (bShow) {
					if (_animationClipShow != null) {
						_animationClipShow.Destroy();
						_animationClipShow = null;
					}
					transparency = 0.0f;
					return;
				}
			} else {
				if (!bShow) {
					if (_animationClipShow != null) {
						_animationClipShow.Destroy();
						_animationClipShow = null;
					}
					transparency = 1.0f;
					return;
				}
			}

			// Activating first keeps the object active during either fade; for a hide it stays
			// active until the end callback.
			isActive = true;
			
			if (_animationClipShow == null) {
				_animationClipShow = _obj.AddComponent<syvelinAnimationClipTransparency>().syvelinAnimationClip;
				_animationClipShow.userData = this;
				_animationClipShow.duration = syvelinGui3dSystem.skin.showFadeTime;
			}

			if (bShow) {
				_animationClipShow.Stop();
				_animationClipShow.start = 1.0f;
				_animationClipShow.end = 0.0f;
				_animationClipShow.onStartCallback = (syvelinIAnimationClip sender, float easeDelta) => {
					if (_onShowStartCallback != null) {
						_onShowStartCallback(true);
					}
				};
				_animationClipShow.onEndCallback = (syvelinIAnimationClip sender, float easeDelta) => {
					if (_onShowEndCallback != null) {
						_onShowEndCallback(true);
					}
					_animationClipShow = null;
				};
				_animationClipShow.Start(delay);
			} else {
				_animationClipShow.Stop();
				_animationClipShow.start = 0.0f;
				_animationClipShow.end = 1.0f;
				_animationClipShow.onStartCallback = (syvelinIAnimationClip sender, float easeDelta) => {
					if (_onShowStartCallback != null) {
						_onShowStartCallback(false);
					}
				};
				_animationClipShow.onEndCallback = (syvelinIAnimationClip sender, float easeDelta) => {
					if (_onShowEndCallback != null) {
						_onShowEndCallback(false);
					}
					// Deactivation waits for the fade to finish and is skipped when bDisableOnEnd
					// is false, leaving the item active but fully transparent.
					if (bDisableOnEnd) {
						isActive = false;
					}
					_animationClipShow = null;
				};
				_animationClipShow.Start(delay);
			}
		} else {
			// Without animation, any running fade is stopped and its component removed, and both
			// show callbacks fire at once. Only showing resets transparency; hiding just
			// deactivates, so bDisableOnEnd has no effect here.
			if (_animationClipShow != null) {
				_animationClipShow.Stop();
                UnityEngine.GameObject.Destroy(_obj.GetComponent<syvelinAnimationClipTransparency>());
				_animationClipShow = null;
			}
			
			if (_onShowStartCallback != null) {
				_onShowStartCallback(bShow);
			}
			if (_onShowEndCallback != null) {
				_onShowEndCallback(bShow);
			}
			if (bShow) {
				transparency = 0.0f;
			}
			isActive = bShow;
		}
    }
    /// <summary>
    /// Positions are world space. A positive duration animates from the current position and
    /// replaces any running move; zero or a negative duration stops a running move and jumps at
    /// once.
    /// </summary>
    public void TranslateInTime(Vector3 position, float seconds = 1.0f)
    {
        if (seconds > 0.0f)
        {
            if (_animationClipPosition == null)
            {
                _animationClipPosition = _obj.AddComponent<syvelinAnimationClipPosition>().syvelinAnimationClip;
                _animationClipPosition.userData = this;
            }
            _animationClipPosition.Stop();
            _animationClipPosition.duration = seconds;
            _animationClipPosition.start = _transform.position;
            _animationClipPosition.end = position;
			_animationClipPosition.onEndCallback = (syvelinIAnimationClip sender, float easeDelta) => {
				_animationClipPosition = null;
			};
            _animationClipPosition.Start();
        }
        else
        {
            if (_animationClipPosition != null) _animationClipPosition.Stop();

            _transform.position = position;
        }
    }
    /// <summary>
    /// Same rules as TranslateInTime, applied to the world rotation.
    /// </summary>
    public void RotateInTime(Quaternion rotation, float seconds = 1.0f)
    {
        if (seconds > 0.0f)
        {
            if (_animationClipRotation == null)
            {
                _animationClipRotation = _obj.AddComponent<syvelinAnimationClipRotation>().syvelinAnimationClip;
                _animationClipRotation.userData = this;
            }
            _animationClipRotation.Stop();
            _animationClipRotation.duration = seconds;
            _animationClipRotation.start = _transform.rotation;
            _animationClipRotation.end = rotation;
			_animationClipRotation.onEndCallback = (syvelinIAnimationClip sender, float easeDelta) => {
				_animationClipRotation = null;
			};
            _animationClipRotation.Start();
        }
        else
        {
            if (_animationClipRotation != null) _animationClipRotation.Stop();

            _transform.rotation = rotation;
        }
    }    

    public GameObject   gameObject 
    {
        get { return _obj; }
    }
    public string       name
    {
        get { return (_obj.name); }
        set { _obj.name = value; }
    }
    public Transform    transform 
    {
        get { return (_transform); }
    }
    public syvelinAnimator  animator
    {
        get
        {
            // The animator component is added on first access and preset to move this transform
            // over one second.
            if (_animator == null)
            {
                _animator = _obj.AddComponent<syvelinAnimator>();
                syvelinIAnimatorPosition animatorPosition = _animator.syvelinIAnimatorPosition;
                animatorPosition.transform = _transform;
                animatorPosition.duration = 1.0f;
            }
            return _animator;
        }
    }
    public syvelinIGui3dMesh mesh
    {
        get { return _gui3dMesh; }
    }
    public syvelinIGui3dBaseController controller 
    {
        get { return _base_controller; }
    }
    public syvelinSelectable        selectable 
    {
        get { return (_c_selectable); }
    }
    public syvelinSelectionCallbacks   selectionCallbacks
    {
        get { return _selecion_callbacks; }
    }
    public int          layer
    {
        get { return (_obj.layer); }
        set 
        {
            // The callback fires only on a real change and receives the previous layer, so
            // handlers read the new one from the object.
            int previousLayer = _obj.layer;
            if (previousLayer != value)
            {
                _obj.layer = value;

                if (_onLayerChangedCallback != null)
                {
                    _onLayerChangedCallback(_obj, previousLayer);
                }
            }
        }
    }
    public float        transparency
    {
        get { return (mesh.transparency); }
        set 
        {
            // Exact float comparison: setting the same value skips both the mesh write and the
            // callback.
            if (value != mesh.transparency)
            {
                mesh.transparency = value;
                if (_onTransparencyCallback != null)
                {
                    _onTransparencyCallback(value);
                }
            }
        }
    }
    public Vector3      size
    {
        get 
        { 
            return (_c_collider.size); 
        }
        set 
        {
            // The collider holds the size. A change resizes and recenters it, rebuilds the mesh,
            // and then reports the new and previous sizes.
            Vector3 previousSize = _c_collider.size;
            if (previousSize != value)
            {
                _update_collider_size(value);
                if (_onSizeChangedCallback != null)
                {
                    _onSizeChangedCallback(this, value, previousSize);
                }
            }
        }
    }
    public float        zHeight
    {
        get { return (_zheight); }
    }
    public Bounds       bounds
    {
        get 
        {
            // Unity reports empty bounds for a disabled collider, so it is enabled just long
            // enough to read them.
            if (_c_collider.enabled)
            {
                return (_c_collider.bounds); 
            }
            else
            {
                _c_collider.enabled = true;
                Bounds bounds = _c_collider.bounds;
                _c_collider.enabled = false;
                return (bounds);
            }
        }
    }
    public bool         readOnly
    {
        get { return _bReadOnly; }
        set { _bReadOnly = value; }
    }
    public bool         isInteractive
    {
        get { return (_c_selectable.enabled && _c_collider.enabled); }
        set 
        {
            // The setter gives collider and selectable the same value. The callback fires if
            // either one differed, for example when only one had been disabled elsewhere.
            if (_c_selectable.enabled != value || _c_collider.enabled != value)
            {
                _c_collider.enabled = _c_selectable.enabled = value;

                if (_onInteractiveCallback != null)
                {
                    _onInteractiveCallback(value);
                }
            }
        }
    }
    public bool         isActive
    {
        get { return (_obj.activeSelf); }
        set 
        {
            if (_obj.activeSelf != value)
            {
                // Activation happens before onActiveCallback, while onWillbeDeactivatedCallback
                // runs before deactivation, so handlers see the object active in both cases.
                if (value)
                {
                    _obj.SetActive(value);

                    if (_onActiveCallback != null)
                    {
                        _onActiveCallback(this);
                    }
                }
                else
                {
                    if (_onWillbeDeactivatedCallback != null)
                    {
                        _onWillbeDeactivatedCallback(this);
                    }
                    _obj.SetActive(value); 
                }
            }
        }
    }
    public bool         isActiveInHierarchy
    {
        get { return (_obj.activeInHierarchy); }
    }
    /// <summary>
    /// The arguments say which axes may move; they are stored inverted as locks and pushed into the
    /// live drag state if there is one.
    /// </summary>
    public void SetDragAxes(bool x, bool y, bool z)
    {
        _lockX = !x;
        _lockY = !y;
        _lockZ = !z;

        if (_draggable_callbacks != null)
        {
            _draggable_callbacks.lockX = _lockX;
            _draggable_callbacks.lockY = _lockY;
            _draggable_callbacks.lockZ = _lockZ;
        }
    }
    public bool         isDraggable
    {
        get { return (_draggable_callbacks != null); }
        set 
        {
            // Turning on creates drag state with the stored locks and subscribes the three drag
            // handlers. Turning off drops the state and unsubscribes, so re-enabling starts from
            // fresh state.
            if (value)
            {
                if (_draggable_callbacks == null)
                {
                    _draggable_callbacks = new syvelinDraggableCallbacks();
                    _draggable_callbacks.lockX = _lockX;
                    _draggable_callbacks.lockY = _lockY;
                    _draggable_callbacks.lockZ = _lockZ;
                    _selecion_callbacks.onDragStartCallback += _on_drag_start;
                    _selecion_callbacks.onDragCallback += _on_drag;
                    _selecion_callbacks.onDragEndCallback += _on_drag_end;
                }
            }
            else
            {
                if (_draggable_callbacks != null)
                {
                    _draggable_callbacks = null;
                    _selecion_callbacks.onDragStartCallback -= _on_drag_start;
                    _selecion_callbacks.onDragCallback -= _on_drag;
                    _selecion_callbacks.onDragEndCallback -= _on_drag_end;
                }
            }
        }
    }
    public syvelinIDraggableCallbacksInfo       dragInfo
    {
        get { return (_draggable_callbacks); }
    }
    public void InvalidateGesture()
    {
        if (_gesture_callbacks != null)
        {
            _gesture_callbacks.Invalidate();
        }
    }
    public bool         isGesturable
    {
        get { return (_gesture_callbacks != null); }
        set
        {
            // Same pattern as isDraggable: the gesture recognizer is fed by down, up and move
            // selection events, and its results are forwarded through _on_gesture.
            if (value)
            {
                if (_gesture_callbacks == null)
                {
                    _gesture_callbacks = new syvelinGestureCallbacks();
                    _gesture_callbacks.onGestureCallback += _on_gesture;
                    _selecion_callbacks.onDownCallback += _on_gesture_down;
                    _selecion_callbacks.onUpCallback += _on_gesture_up;
                    _selecion_callbacks.onMoveCallback += _on_gesture_move;
                }
            }
            else
            {
                if (_gesture_callbacks != null)
                {
                    _gesture_callbacks = null;
                    _selecion_callbacks.onDownCallback -= _on_gesture_down;
                    _selecion_callbacks.onUpCallback -= _on_gesture_up;
                    _selecion_callbacks.onMoveCallback -= _on_gesture_move;
                }
            }
        }
    }
	public void AlignToScreen(syvelinAlignUtility.EMode eMode)
	{
		// An inactive item is activated for the measurement and deactivated afterwards, which
		// fires the active and will-be-deactivated callbacks.
		bool wasActive = isActive;
		if (!wasActive) isActive = true;
        // Repositions the item from its current world position and bounds, as seen by the main
        // camera.
        Vector3 vPos = syvelinAlignUtility.ObjectBoundsToScreen(eMode, syvelin.Unity.Gui.System.mainCamera.camera, _transform.position, bounds);
		_transform.position = vPos;
		if (!wasActive) isActive = false;
	}
	public void MoveInsideScreen()
	{
		// The item origin is the top-left corner of its box, because the collider center is offset
		// by half the size toward +x and -y, so these checks set the origin to keep the box on
		// screen. Example: a screen minimum y of -5 and a box height of 2 put the origin at y -3,
		// so the box spans -5 to -3. When a side overflows at both ends, the later check wins.
		Bounds bounds = this.bounds;
		Vector3 position = _transform.position;
		
		Vector3 max = bounds.max;
		Vector3 min = bounds.min;
		Vector3 screenmax = syvelin.Unity.Gui.System.mainCamera.worldViewMax;
		Vector3 screenmin = syvelin.Unity.Gui.System.mainCamera.worldViewMin;
		if (min.x < screenmin.x)
		{
			position.x = screenmin.x;
		}
		if (max.x > screenmax.x)
		{
			position.x = screenmax.x - bounds.size.x;
		}
		if (max.y > screenmax.y)
		{
			position.y = screenmax.y;
		}
		if (min.y < screenmin.y)
		{
			position.y = screenmin.y + bounds.size.y;
		}
		_transform.position = position;
	}
    
    public void Init(GameObject oObj, BoxCollider oCollider, syvelinIGui3dBaseController oController)
    {
        // Must be called before any other member; the collider is made a trigger, and the mesh is
        // sized from it.
        _obj = oObj;
        _transform = oObj.transform;
        _base_controller = oController;

        _c_collider = oCollider;
        _c_collider.isTrigger = true;
        _gui3dMesh = new syvelinGui3dMesh();
        _gui3dMesh.Init(_obj);
        _gui3dMesh.size = _c_collider.size;

        _c_selectable = _obj.AddComponent<syvelinSelectable>();
        _c_selectable.parentNotify = true;
        _c_selectable.onSelectionCallBack += _on_selection;

        _selecion_callbacks = new syvelinSelectionCallbacks(oObj, false);
        // Applying the collider's own size recenters it so the origin is the top-left corner, and
        // rebuilds the mesh.
        _update_collider_size(_c_collider.size);


        // Static event subscription; Term must remove it, or the system keeps calling this item.
        syvelin.Unity.syvelinSystem.onScreenChangedCallback += _on_screen_changed;
    }
    public void Term()
    {
        // Clearing every callback keeps handlers from running after the item is torn down.
        syvelin.Unity.syvelinSystem.onScreenChangedCallback -= _on_screen_changed;

		onActiveCallback = null;
		onGestureCallback = null;
		onInteractiveCallback = null;
		onLayerChangedCallback = null;
		onScreenChangedCallback = null;
		onShowEndCallback = null;
		onShowStartCallback = null;
		onSizeChangedCallback = null;
		onTransparencyCallback = null;
		onWillbeDeactivatedCallback = null;

        _gui3dMesh.Term();
    }

    private void _on_selection(syvelinSelectionManager.SelectionData oData)
    {
        // Single entry point for selection events; the parsed result is raised through
        // _selecion_callbacks, which in turn drive the drag and gesture handlers when those are
        // enabled.
        _selecion_callbacks.Parse(oData, null);
    }

    private void _on_drag_start(syvelinSelectionManager.SelectionData oData)
    {
        _draggable_callbacks.ParseBegin(oData, _transform);
    }

    private void _on_drag(syvelinSelectionManager.SelectionData oData)
    {
        _draggable_callbacks.ParseDrag(oData, _transform);
        // The drag state computes the new world position from the event, and the item is moved
        // there on each drag event.
        _transform.position = _draggable_callbacks.position;
    }

    private void _on_drag_end(syvelinSelectionManager.SelectionData oData)
    {
        _draggable_callbacks.ParseEnd(oData, _transform);
    }

    private void _on_gesture_down(syvelinSelectionManager.SelectionData oData)
    {
        _gesture_callbacks.ParseBegin(oData);
    }
    private void _on_gesture_up(syvelinSelectionManager.SelectionData oData)
    {
        _gesture_callbacks.ParseEnd(oData);
    }
    private void _on_gesture_move(syvelinSelectionManager.SelectionData oData)
    {
        _gesture_callbacks.ParseMove(oData);
    }

    private void _on_gesture(syvelinGestureCallbacks sender, syvelinGestureCallbacks.EGesture eGesture)
    {
        if (_onGestureCallback != null)
        {
            _onGestureCallback(sender, eGesture);
        }
    }

    private void _on_screen_changed()
    {
        if (_onScreenChangedCallback != null)
        {
            // Forwards the global screen change with the system's current width and height.
            _onScreenChangedCallback(syvelin.Unity.syvelinSystem.width, syvelin.Unity.syvelinSystem.height);
        }
    }

    private void _update_collider_size(Vector3 value)
    {
        _c_collider.size = value;
        // Example: size (4, 2, 0) gives center (2, -1, 0), so the box spans x 0 to 4 and y -2 to 0
        // locally, with the origin at its top-left corner; the mesh is then resized to match and
        // rebuilt.
        _c_collider.center = new Vector3(value.x * 0.5f, -value.y * 0.5f, value.z);
        _gui3dMesh.size = _c_collider.size;
        _gui3dMesh.Update();
    }
}
