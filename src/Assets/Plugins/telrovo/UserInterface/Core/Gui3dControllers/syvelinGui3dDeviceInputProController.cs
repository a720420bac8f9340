/// <summary>
/// 
/// </summary>
public class syvelinGui3dDeviceInputProController : syvelinIGui3dBaseController, syvelinIGui3dDeviceInputProController
{
    #region Members

    /// <summary>
    /// The MonoBehaviour passed to onAwake. Its gameObject is the object that hit() compares the
    /// raycast result against, so every pointer callback depends on onAwake having run first.
    /// </summary>
    private UnityEngine.MonoBehaviour _behaviour = null;
    /// <summary>
    /// The background item, built in onAwake from the host object and its BoxCollider. Its screen,
    /// layer, size and transparency notifications are forwarded to the text child through the
    /// handlers in the Internal Methods region.
    /// </summary>
    private syvelinGui3dItem _baseItem = null;
    /// <summary>
    /// A child mesh text, parented under the host object, anchored MiddleCenter and offset by
    /// -0.001 along local z.
    /// </summary>
    private syvelinGui3dMeshText _textItem = null;
    /// <summary>
    /// Stays 0 until onAwake copies the z of the text offset into it, so after onAwake it reads
    /// -0.001.
    /// </summary>
    private float _zHeight = 0;
    /// <summary>
    /// Reused by every hit() call as the out target of Physics.Raycast, so it only holds the result
    /// of the latest ray.
    /// </summary>
    private UnityEngine.RaycastHit _hitInfo = new UnityEngine.RaycastHit();

    // events
    private syvelinGui3dDeviceInputProEvent _onMouseUpCallback          = null;
    /// <summary>
    /// Every pointer callback receives this controller, a screen position and a delta. All of them
    /// start as null, and each dispatch method checks for null before invoking.
    /// </summary>
    private syvelinGui3dDeviceInputProEvent _onMouseDownCallback        = null;
    private syvelinGui3dDeviceInputProEvent _onMouseLeftClickCallback   = null;
    private syvelinGui3dDeviceInputProEvent _onMouseMoveCallback        = null;
    private syvelinGui3dDeviceInputProEvent _onMouseDragCallback        = null;
    private syvelinGui3dDeviceInputProEvent _onMouseScrollCallback      = null;

    // click
    private System.DateTime _clickBeginTime = System.DateTime.Now;
    private double _doubleClickTime = 300;

    #endregion
    #region Properties

    /// <summary>
    /// 
    /// </summary>
    public syvelinIGui3dItem item { get { return _baseItem; } }

    /// <summary>
    /// 
    /// </summary>
    public syvelinIGui3dMeshText text { get { return _textItem; } }

    /// <summary>
    /// 
    /// </summary>
    /// <returns></returns>
    public float zHeight { get { return _zHeight; } }

    #endregion

    #region Final Methods

    /// <summary>
    /// 
    /// </summary>
    public void Update()
    {
    }

    /// <summary>
    /// Click DoubleClickTime
    /// </summary>
    public double doubleClickTime
    {
        get
        {
            return _doubleClickTime;
        }
        set
        {
            _doubleClickTime = value;
        }
    }

    /// <summary>
    /// 
    /// </summary>
    public syvelinGui3dDeviceInputProEvent onMouseUpCallback
    {
        get
        {
            return _onMouseUpCallback;
        }
        set
        {
            _onMouseUpCallback = value;
        }
    }

    /// <summary>
    /// 
    /// </summary>
    public syvelinGui3dDeviceInputProEvent onMouseDownCallback
    {
        get
        {
            return _onMouseDownCallback;
        }
        set
        {
            _onMouseDownCallback = value;
        }
    }

    /// <summary>
    /// 
    /// </summary>
    public syvelinGui3dDeviceInputProEvent onMouseLeftClickCallback
    {
        get
        {
            return _onMouseLeftClickCallback;
        }
        set
        {
            _onMouseLeftClickCallback = value;
        }
    }

    /// <summary>
    /// 
    /// </summary>
    public syvelinGui3dDeviceInputProEvent onMouseMoveCallback
    {
        get
        {
            return _onMouseMoveCallback;
        }
        set
        {
            _onMouseMoveCallback = value;
        }
    }

    /// <summary>
    /// 
    /// </summary>
    public syvelinGui3dDeviceInputProEvent onMouseDragCallback
    {
        get
        {
            return _onMouseDragCallback;
        }
        set
        {
            _onMouseDragCallback = value;
        }
    }

    /// <summary>
    /// 
    /// </summary>
    public syvelinGui3dDeviceInputProEvent onMouseScrollCallback
    {
        get
        {
            return _onMouseScrollCallback;
        }
        set
        {
            _onMouseScrollCallback = value;
        }
    }

    /// <summary>
    /// 
    /// </summary>
    /// <param name="behaviour"></param>
    public void onAwake(UnityEngine.MonoBehaviour behaviour)
    {
        // onAwake must run before onUpdate or onDestroy, because those methods dereference
        // _behaviour, _baseItem and _textItem, which are assigned only here.
        _behaviour = behaviour;
        UnityEngine.GameObject gobj = _behaviour.gameObject;

        // init base
        _baseItem          = new syvelinGui3dItem();
        // The BoxCollider found on the host object is handed to the item together with this
        // controller. Unity's GetComponent returns null when no BoxCollider is attached.
        _baseItem.Init(gobj, gobj.GetComponent<UnityEngine.BoxCollider>(), this);
        // With these handlers, screen and size changes re-fit the text to the item, and layer and
        // transparency changes are copied onto the text.
        _baseItem.onScreenChangedCallback  += new syvelinOnScreenChangedCallback   (onScreenChanged     );
        _baseItem.onLayerChangedCallback   += new syvelinOnLayerChangedCallback    (onLayerChanged      );
        _baseItem.onSizeChangedCallback    += new syvelinOnSizeChangedCallback     (onSizeChanged       );
        _baseItem.onTransparencyCallback   += new syvelinOnTransparencyCallback    (onTransparencyChanged);
        _baseItem.mesh.color                = syvelinGui3dSystem.skin.backgroundColor;
        _baseItem.mesh.texture              = syvelinGui3dSystem.skin.backgroundTexture;

        // select
        _baseItem.selectionCallbacks.lostClickIfDragged = true;
        // Clicks reported by the selection manager go through onClicked, which raises the
        // left-click callback with zero position and delta instead of a touch position.
        _baseItem.selectionCallbacks.onClickedCallback += onClicked;

        // init text
        UnityEngine.Vector3 v3Distance;
        // A z offset of -0.001 separates the text from the background along local z, and the same
        // value is published through zHeight.
        v3Distance           = new UnityEngine.Vector3(0, 0, -0.001f);
        _textItem            = new syvelinGui3dMeshText();
        _textItem.Init();
        _textItem.gameObject.name       = "_textItem";
        _textItem.text                  = string.Empty;
        _textItem.anchor                = UnityEngine.TextAnchor.MiddleCenter;
        _textItem.color                 = syvelinGui3dSystem.skin.textColor;
        // The parent is assigned before localPosition so that the offset is measured relative to
        // the host object's transform.
        _textItem.gameObject.transform.parent           = gobj.transform;
        _textItem.gameObject.transform.localPosition    = v3Distance;

        // zHeight
        _zHeight             = v3Distance.z;
    }

    /// <summary>
    /// 
    /// </summary>
    public void onDestroy()
    {
        // The text is terminated before the base item. Both items are created in onAwake, so this
        // method relies on onAwake having run.
        _textItem.Term();
        _baseItem.Term();
    }

    /// <summary>
    /// Used to manage the Click Event
    /// </summary>
    public void onUpdate()
    {
        // Dispatches on the number of touches in this frame. One touch leads to up or move, two
        // touches to down, up and drag, and three touches to scroll; any higher count is ignored.
        switch (UnityEngine.Input.touchCount)
        {
            case 0:
            {
                // Nothing
                break;
            }
            case 1:
            {
                // Touch
                // Mouse-Left
                switch (UnityEngine.Input.GetTouch(0).phase)
                {
                    case UnityEngine.TouchPhase.Began:
                    {
                        // Begin
                        _clickBeginTime = System.DateTime.Now;
                        break;
                    }
                    case UnityEngine.TouchPhase.Ended:
                    {
                        // Ended

                        // onMouseLeftUp
                        onMouseLeftUp(UnityEngine.Input.GetTouch(0).position, UnityEngine.Input.GetTouch(0).deltaPosition);
                        break;
                    }
                    case UnityEngine.TouchPhase.Moved:
                    {
                        // Moved

                        // onMouseMove
                        onMouseMove(UnityEngine.Input.GetTouch(0).position, UnityEngine.Input.GetTouch(0).deltaPosition);
                        break;
                    }
                    case UnityEngine.TouchPhase.Canceled:
                    {
                        // Canceled
                        break;
                    }
                    case UnityEngine.TouchPhase.Stationary:
                    default:
                    {
                        // Stationary
                        break;
                    }
                }
                break;
            }
            case 2:
            {
                // Touch
                // Mouse-Left             
                if ((UnityEngine.Input.GetTouch(0).phase == UnityEngine.TouchPhase.Began) ||
                    (UnityEngine.Input.GetTouch(1).phase == UnityEngine.TouchPhase.Began))
                {
                    onMouseLeftDown(UnityEngine.Input.GetTouch(0).position, UnityEngine.Input.GetTouch(0).deltaPosition);
                }
                else if ((UnityEngine.Input.GetTouch(0).phase == UnityEngine.TouchPhase.Ended) ||
                    (UnityEngine.Input.GetTouch(1).phase == UnityEngine.TouchPhase.Ended))
                {
                    onMouseLeftUp(UnityEngine.Input.GetTouch(0).position, UnityEngine.Input.GetTouch(0).deltaPosition);
                }
                // This is a separate if rather than an else-if, so a drag can fire in the same
                // frame as a down or an up.
                if ((UnityEngine.Input.GetTouch(0).phase == UnityEngine.TouchPhase.Moved) ||
                    (UnityEngine.Input.GetTouch(1).phase == UnityEngine.TouchPhase.Moved))
                {
                    UnityEngine.Vector2 v0 = UnityEngine.Input.GetTouch(0).deltaPosition;
                    UnityEngine.Vector2 v1 = UnityEngine.Input.GetTouch(1).deltaPosition;
                    // Lerp at 0.5 averages the two deltas. For example, (4,0) and (0,2) give
                    // (2,1), and the drag uses the position of touch 0.
                    UnityEngine.Vector2 v2 = UnityEngine.Vector2.Lerp(v0, v1, 0.5f);
                    onMouseDrag(UnityEngine.Input.GetTouch(0).position, v2);
                }
                break;
            }
            case 3:
            {
                // Touch
                // Mouse-Scroll
                if ((UnityEngine.Input.GetTouch(0).phase == UnityEngine.TouchPhase.Moved) &&
                    (UnityEngine.Input.GetTouch(1).phase == UnityEngine.TouchPhase.Moved) &&
                    (UnityEngine.Input.GetTouch(2).phase == UnityEngine.TouchPhase.Moved))
                {
                    UnityEngine.Vector2 v2 = UnityEngine.Input.GetTouch(0).deltaPosition + UnityEngine.Input.GetTouch(1).deltaPosition + UnityEngine.Input.GetTouch(2).deltaPosition;
                    onMouseScroll(UnityEngine.Input.GetTouch(0).position, v2);
                }
                break;
            }
            // Four or more simultaneous touches produce no callback at all.
            default:
            {
                // Touch
                // Multi touch mode:not supported
                break;
            }
        }
    }

    #endregion

    #region Internal Methods

    /// <summary>
    /// 
    /// </summary>
    /// <param name="oData"></param>
    private void onClicked(syvelinSelectionManager.SelectionData oData)
    {
        // SelectionData is not read, and no hit test is done here, because the selection manager
        // has already decided that the click happened.
        syvelin.Console.WriteLine("[DeviceInput][onMouseLeftClick]");
        if (_onMouseLeftClickCallback != null)
        {
            _onMouseLeftClickCallback(this, UnityEngine.Vector2.zero, UnityEngine.Vector2.zero);
        }
    }

    /// <summary>
    /// 
    /// </summary>
    /// <param name="w"></param>
    /// <param name="h"></param>
    private void onScreenChanged(float w, float h)
    {
        // The width and height are ignored. The text is simply re-fitted to the current size of
        // the base item.
        update_presentation();
    }

    /// <summary>
    /// 
    /// </summary>
    /// <param name="oObj"></param>
    /// <param name="previousLayer"></param>
    private void onLayerChanged(UnityEngine.GameObject oObj, int previousLayer)
    {
        // The text child takes over the layer of the changed object, so it stays on the same layer
        // as the background.
        _textItem.gameObject.layer = oObj.layer;
    }

    /// <summary>
    /// 
    /// </summary>
    /// <param name="oObj"></param>
    /// <param name="newSize"></param>
    /// <param name="previousSize"></param>
    private void onSizeChanged(syvelinIGui3dItem oObj, UnityEngine.Vector3 newSize, UnityEngine.Vector3 previousSize)
    {
        update_presentation();
    }

    /// <summary>
    /// 
    /// </summary>
    /// <param name="transparency"></param>
    private void onTransparencyChanged(float transparency)
    {
        // The text transparency follows the value reported by the base item.
        _textItem.transparency = transparency;
    }

    /// <summary>
    /// 
    /// </summary>
    /// <param name="position"></param>
    private void onMouseLeftUp(UnityEngine.Vector2 position, UnityEngine.Vector2 deltaPosition)
    {
        // The hit test runs first. Logging and the callback happen only when the nearest raycast
        // hit is this object.
        bool bHit = hit(position);
        if (bHit)
        {
            syvelin.Console.WriteLine("[DeviceInput][onMouseLeftUp]");
            if (_onMouseUpCallback != null)
            {
                _onMouseUpCallback(this, position, deltaPosition);
            }
        }
    }

    /// <summary>
    /// 
    /// </summary>
    /// <param name="position"></param>
    private void onMouseLeftDown(UnityEngine.Vector2 position, UnityEngine.Vector2 deltaPosition)
    {
        // This follows the same pattern as onMouseLeftUp: a down event that starts off the object
        // produces neither a log line nor a callback.
        bool bHit = hit(position);
        if (bHit)
        {
            syvelin.Console.WriteLine("[DeviceInput][onMouseLeftDown]");
            if (_onMouseDownCallback != null)
            {
                _onMouseDownCallback(this, position, deltaPosition);
            }
        }
    }

    /// <summary>
    /// 
    /// </summary>
    /// <param name="position"></param>
    private void onMouseLeftClick(UnityEngine.Vector2 position, UnityEngine.Vector2 deltaPosition)
    {
        // Unlike onClicked, this variant hit-tests and forwards the real position and delta.
        bool bHit = hit(position);
        if (bHit)
        {
            syvelin.Console.WriteLine("[DeviceInput][onMouseLeftClick]");
            if (_onMouseLeftClickCallback != null)
            {
                _onMouseLeftClickCallback(this, position, deltaPosition);
            }
        }
    }

    /// <summary>
    /// 
    /// </summary>
    /// <param name="position"></param>
    private void onMouseMove(UnityEngine.Vector2 position, UnityEngine.Vector2 deltaPosition)
    {
        // The move callback fires only while the touch position still hits this object.
        bool bHit = hit(position);
        if (bHit)
        {
            syvelin.Console.WriteLine("[DeviceInput][onMouseMove]");
            if (_onMouseMoveCallback != null)
            {
                _onMouseMoveCallback(this, position, deltaPosition);
            }
        }
    }

    /// <summary>
    /// 
    /// </summary>
    /// <param name="position"></param>
    /// <param name="deltaPosition"></param>
    private void onMouseDrag(UnityEngine.Vector2 position, UnityEngine.Vector2 deltaPosition)
    {
        // The delta is the averaged two-finger delta computed in onUpdate, while the position is
        // that of touch 0.
        bool bHit = hit(position);
        if (bHit)
        {
            syvelin.Console.WriteLine("[DeviceInput][onMouseDrag]");
            if (_onMouseDragCallback != null)
            {
                _onMouseDragCallback(this, position, deltaPosition);
            }
        }
    }

    /// <summary>
    /// 
    /// </summary>
    /// <param name="position"></param>
    /// <param name="deltaPosition"></param>
    private void onMouseScroll(UnityEngine.Vector2 position, UnityEngine.Vector2 deltaPosition)
    {
        // The delta is the summed three-finger delta from onUpdate, so its magnitude grows with
        // the number of fingers moving.
        bool bHit = hit(position);
        if (bHit)
        {
            syvelin.Console.WriteLine("[DeviceInput][onMouseScroll]");
            if (_onMouseScrollCallback != null)
            {
                _onMouseScrollCallback(this, position, deltaPosition);
            }
        }
    }

    /// <summary>
    /// 
    /// </summary>
    /// <param name="pixelPosition"></param>
    /// <returns></returns>
    private bool hit(UnityEngine.Vector2 pixelPosition)
    {
        // Rays are cast from the GUI system's main camera, not from Camera.main.
        UnityEngine.Camera camera = syvelin.Unity.Gui.System.mainCamera.camera;

        bool bFound;
        // The ray runs from the camera through the screen pixel, has unlimited length and is
        // filtered by the camera's culling mask. Only the nearest collider is recorded, so another
        // collider in front makes the result false even when this object lies further along the
        // ray.
        bFound = UnityEngine.Physics.Raycast(camera.ScreenPointToRay(pixelPosition), out _hitInfo, float.PositiveInfinity, camera.cullingMask);
        if (bFound)
        {
            // The hit object is compared with the host object itself. A hit on any other object,
            // including a child, returns false.
            return (_hitInfo.transform.gameObject == _behaviour.gameObject);
        }
        // This point is reached only when nothing was hit, so it returns false.
        return bFound;
    }

    /// <summary>
    /// 
    /// </summary>
    private void update_presentation()
    {
        // text
        _textItem.containerSize = _baseItem.size;
        // Update is called after containerSize is assigned so that the text layout uses the new
        // size.
        _textItem.Update();
    }

    #endregion
}
