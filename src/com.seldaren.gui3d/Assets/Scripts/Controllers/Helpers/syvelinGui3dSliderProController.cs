/*
 * Builds a 3D GUI slider under one GameObject: a background item, a text label, a filled and an
 * empty track mesh, and a draggable handle button. The value (within min..max) and the position (a
 * 0..1 fraction) are kept in step by three paths: dragging, SetValue and SetPosition. Each path
 * clamps, snaps to the step when one is set, places the handle at position times the free track
 * width, redraws the track and raises onChangeCallback when its stored field changed. Screen and
 * size changes rerun update_presentation, which re-sizes the handle and re-snaps it from the
 * stored position. onAwake must run before any other member, since they all dereference the parts
 * it creates.
 */
using System;
using UnityEngine;

/// <summary>
/// Part of the syvelinGui3dSliderController wrapper associated 
/// with an mEGUI.syvelinGui3dSlider item.
/// Interface used to handle opaque object "controllers"
/// per-instance that provide access to the appropiate objects
/// directly for UnityScript-friendliness.
/// This was made to improve the speed desired when implementing similarly 
/// built syvelinGui3d items.
/// </summary>
public class syvelinGui3dSliderProController : syvelinIGui3dBaseController, syvelinIGui3dSliderProController
{
    private MonoBehaviour _behaviour = null;
    private syvelinGui3dItem _baseItem = null;
    private syvelinGui3dMeshText _textItem = null;
    private float _zHeight = 0f;
    private syvelinGui3dMesh _sliderFillArea = null;
    private syvelinGui3dMesh _sliderArea = null;
    private syvelinIGui3dButtonProController _sliderHandler = null;
    /// <summary>
    /// Fraction of the free track width, kept in 0..1; _value is the matching number between _min
    /// and _max.
    /// </summary>
    private float _position = 0f;
    private float _min = 0f;
    private float _max = 1f;
    /// <summary>
    /// Zero means no snapping; the setter turns negative steps into zero.
    /// </summary>
    private float _step = 0f;
    private float _value = 0f;
	private syvelinGui3dSliderProEvent _onChangeCallback = null; 

    #region syvelinIGui3dBaseController Implementation

    public syvelinIGui3dItem item
    {
        get { return _baseItem; }
    }

    public syvelinIGui3dMeshText text
    {
        get { return _textItem; }
    }

    public float zHeight
    {
        get { return _zHeight; }
    }

    public void Update()
    {
        update_presentation();
    }

    public void onAwake(MonoBehaviour behaviour)
    {
        // save parent
        this._behaviour = behaviour;

        // get object
        GameObject oObj = this._behaviour.gameObject;

        // create item
        this._baseItem = new syvelinGui3dItem();
        this._baseItem.Init(oObj, oObj.GetComponent<BoxCollider>(), this);

        // assign callbacks from item
        this._baseItem.onScreenChangedCallback	+= this.onScreenChanged;
        this._baseItem.onLayerChangedCallback	+= this.onLayerChanged;
        this._baseItem.onSizeChangedCallback	+= this.onSizeChanged;
        this._baseItem.onTransparencyCallback	+= this.onTransparencyChanged;
        
        // setup and update color representation
        _baseItem.mesh.color = syvelin.Unity.Gui.System.skin.backgroundColor;

        // Each layer of parts is stacked a further -0.001 in local z: text at -0.001, both track
        // meshes at -0.002, handle at -0.003.
        float fZ = -0.001f;

        // build other parts.
        Vector3 v = new Vector3(0f, 0f, -0.001f);

        // build 2D text item
        this._textItem = new syvelinGui3dMeshText();
        this._textItem.Init();

        this._textItem.gameObject.name	= "_textItem";
        this._textItem.text				= String.Empty;
        this._textItem.anchor			= TextAnchor.MiddleCenter;
        this._textItem.color			= syvelin.Unity.Gui.System.skin.textColor;
        this._textItem.gameObject.transform.parent	= oObj.transform;
        this._textItem.gameObject.transform.localPosition = v;

        v.z += fZ;

        // build slider filled area
		{
	    	GameObject o = new GameObject("_sliderFillArea");
    		o.transform.parent = oObj.transform;
	    	o.transform.localPosition = v;
	    	_sliderFillArea = new syvelinGui3dMesh();
	    	_sliderFillArea.Init(o);
			_sliderFillArea.color		= syvelin.Unity.Gui.System.skin.selectionColor;
		}

        // build slider area
		{
	    	GameObject o = new GameObject("_sliderArea");
    		o.transform.parent = oObj.transform;
	    	o.transform.localPosition = v;
	    	_sliderArea = new syvelinGui3dMesh();
	    	_sliderArea.Init(o);
			_sliderArea.color			= syvelin.Unity.Gui.System.skin.textDisabledColor;
		}

        v.z += fZ;

        // build handler
        this._sliderHandler = syvelin.Unity.Gui.System.CreateButton();

        // The handle is a full button created by the GUI system and reparented under this slider
        // rather than a plain mesh.
        this._sliderHandler.item.name				= "_sliderHandler";
        this._sliderHandler.item.isDraggable		= true;
        // Dragging moves the handle only along x; its y and z stay where they are set below.
        this._sliderHandler.item.SetDragAxes(true, false, false);
        this._sliderHandler.item.mesh.color			= Color.white;
        this._sliderHandler.item.mesh.texture		= syvelin.Unity.Gui.System.skin.itemBackgroundTexture;
        this._sliderHandler.item.mesh.scale         = Vector3.one * 0.5f;

        this._sliderHandler.onGfxStateCallback		= onGfxHandler;

        this._sliderHandler.text.text				= String.Empty;

        this._sliderHandler.item.transform.parent	= oObj.transform;
        this._sliderHandler.item.transform.localPosition = v;

        // Every drag step lands in OnDragHandler, which reads where the handle was moved and
        // converts that to position and value.
        this._sliderHandler.item.selectionCallbacks.onDragCallback += this.OnDragHandler;

		// save this.
		_zHeight = v.z;
    }

    /// <summary>
    /// Releases the meshes, the label and the base item that onAwake built.
    /// </summary>
    public void onDestroy()
    {
        _sliderFillArea.Term();
		_sliderArea.Term();
        _textItem.Term();
        _baseItem.Term();
    }

    #endregion

    #region syvelinIGui3dSliderProController Implementation

    public syvelinIGui3dButtonProController handler
    {
        get { return _sliderHandler; }
    }

    public float value
    {
        get { return _value; }
    }

    public float position
    {
        get { return _position; }
    }

    public float min
    {
        get { return _min; }
        set { _min = value; }
    }

    public float max
    {
        get { return _max; }
        set { _max = value; }
    }

    public float step
    {
        get { return _step; }
        // A negative step is stored as 0, which turns snapping off.
        set { _step = value >= 0f ? value : 0f; }
    }

    public Color areaColor
    {
        get { return _sliderArea.color; }
        set { _sliderArea.color = value; }
    }

    public Color filledAreaColor
    {
        get { return _sliderFillArea.color; }
        set { _sliderFillArea.color = value; }
    }

    /// <summary>
    /// Takes a 0..1 fraction; SetValue instead takes a number in min..max; both only move the
    /// handle and fire the callback if the result differs.
    /// </summary>
    public void SetPosition(float position)
    {
        update_handler_position_from_position(position);
    }

    public void SetValue(float value)
    {
        update_handler_position_from_value(value);
    }

	public syvelinGui3dSliderProEvent onChangeCallback
    {
        get { return _onChangeCallback; }
        set { _onChangeCallback = value; }
    }

    #endregion

    #region Callback Event Implementations

    private void onScreenChanged(float w, float h)
    {
        update_presentation();
    }

    /// <summary>
    /// Copies the base object's new layer onto every part so they all render on the same layer as
    /// the slider.
    /// </summary>
    private void onLayerChanged(GameObject oObj, int previousLayer)
    {
		GameObject o = _sliderFillArea.gameObject;
        _textItem.gameObject.layer	= oObj.layer;
        _sliderHandler.item.layer	= oObj.layer;
        _sliderArea.gameObject.layer= oObj.layer;
        o.layer						= oObj.layer;
    }

    private void onSizeChanged(syvelinIGui3dItem oObj, Vector3 newSize, Vector3 previousSize)
    {
        update_presentation();
    }

    private void onTransparencyChanged(float transparency)
    {
        // Chained assignment gives all four parts the same transparency.
        _sliderFillArea.transparency = 
        _sliderArea.transparency = 
        _sliderHandler.item.transparency = 
        _textItem.transparency = transparency;
    }

    #endregion

    #region Handler Implementation

    private void onGfxHandler(syvelinIGui3dButtonProController sender, syvelinGui3dButtonProController.EGfxState eState)
    {
    }

    private void OnDragHandler(syvelinSelectionManager.SelectionData oData)
    {
        update_handler_position_from_drag();
    }

    #endregion

    #region Support Methods

    /// <summary>
    /// Clamps the dragged x into 0..fMaxX, where fMaxX is item width minus handle width so the
    /// handle never leaves the item. Example: width 10, handle 1 gives fMaxX 9; x 4.5 gives f 0.5,
    /// and with min 0, max 10 the value is 5.
    /// </summary>
    private void update_handler_position_from_drag()
    {
        Vector3 v = _sliderHandler.item.transform.localPosition;

        float fMaxX = _baseItem.size.x - _sliderHandler.item.size.x;

        if(v.x < 0f)
            v.x = 0f;
        else if(v.x > fMaxX)
            v.x = fMaxX;

        float f = v.x / fMaxX;

        _value = Mathf.Lerp(_min, _max, f);

        if(_step != 0f)
        {
            // With a step the value is rounded, clamped back into range, and f and x are
            // recomputed from it so the handle jumps to the snapped spot instead of following the
            // pointer.
            double d = syvelinMathUtility.RoundWithStep(_value, _step, 6);

            _value = (float)d;

            if(_value < _min)
                _value = _min;

            if(_value > _max)
                _value = _max;

            f = (_value - _min) / (_max - _min);

            v.x = f * fMaxX;
        }

        _sliderHandler.item.transform.localPosition = v;

        // Fires only when the fraction changes, so drag moves that snap to the same step raise no
        // event.
        if(_position != f)
        {
            _position = f;
            update_area();

            // fire event.
            if(_onChangeCallback != null)
                _onChangeCallback(this);
        }
    }

    /// <summary>
    /// Clamps the requested value into min..max and compares it to the stored value before
    /// snapping, so asking for the current value does nothing.
    /// </summary>
    private void update_handler_position_from_value(float value)
    {
        float f = value;

        if(f > _max)
            f = _max;
        else if(f < _min)
            f = _min;

        if(_value != f)
        {
            Vector3 v = _sliderHandler.item.transform.localPosition;

            float fMaxX = _baseItem.size.x - _sliderHandler.item.size.x;

            if(_step != 0f)
            {
                double d = syvelinMathUtility.RoundWithStep(f, _step, 6);

                f = (float)d;

                if(f < _min)
                    f = _min;

                if(f > _max)
                    f = _max;
            }

            // Example: min 0, max 10, value 2.5 gives position 0.25; with fMaxX 9 the handle goes
            // to x 2.25.
            _position = (f - _min) / (_max - _min);

            v.x = _position * fMaxX;

            _sliderHandler.item.transform.localPosition = v;

            // Snapping can land on the value already stored, so this second check keeps the
            // callback from firing for no change.
            if(_value != f)
            {
                _value = f;
                update_area();

                // fire event.
                if(_onChangeCallback != null)
                    _onChangeCallback(this);
            }
        }
    }

    /// <summary>
    /// Clamps the fraction into 0..1, then derives the value by interpolation. Example: min 2, max
    /// 6, position 0.5 gives value 4.
    /// </summary>
    private void update_handler_position_from_position(float position)
    {
        float f = position;

        if(f > 1f)
            f = 1f;
        else if(f < 0f)
            f = 0f;

        if(_position != f)
        {
            Vector3 v = _sliderHandler.item.transform.localPosition;

            float fMaxX = _baseItem.size.x - _sliderHandler.item.size.x;

            _value = Mathf.Lerp(_min, _max, f);

            if(_step != 0f)
            {
                double d = syvelinMathUtility.RoundWithStep(_value, _step, 6);

                _value = (float)d;

                if(_value < _min)
                    _value = _min;

                if(_value > _max)
                    _value = _max;

                // After snapping, the fraction is rebuilt from the snapped value, so the stored
                // position can differ from the one requested.
                f = (_value - _min) / (_max - _min);

                v.x = f * fMaxX;
            }
            else
            {
                v.x = f * fMaxX;

                if(v.x < 0f)
                    v.x = 0f;
                else if(v.x > fMaxX)
                    v.x = fMaxX;
            }

            _sliderHandler.item.transform.localPosition = v;

            // The comparison uses the possibly snapped fraction, so a request that snaps back to
            // the current position fires nothing.
            if(_position != f)
            {
                _position = f;
                update_area();

                // fire event.
                if(_onChangeCallback != null)
                    _onChangeCallback(this);
            }
        }
    }

    /// <summary>
    /// Re-places the handle from the stored fraction after a size change so it keeps its
    /// proportional spot; it changes neither value nor position and fires no event.
    /// </summary>
    private void update_handler_position_from_presentation()
    {
        // snap handler to position
        Vector3 v = _sliderHandler.item.transform.localPosition;
        
        float fMaxX = _baseItem.size.x - _sliderHandler.item.size.x;

        v.x = _position * fMaxX;

        if(v.x < 0f)
            v.x = 0f;
        else if(v.x > fMaxX)
            v.x = fMaxX;

        _sliderHandler.item.transform.localPosition = v;

        // update positions of each part.
        update_area();
    }

    /// <summary>
    /// Lays out the two track bars on either side of the handle, both as thin as a tenth of the
    /// handle height. Example: item 10 by 1, handle 1 by 1 at x 4.5: the fill is 4.5 by 0.1 at x
    /// 0.5, y -0.45; the empty bar is 4.5 wide at x 5.
    /// </summary>
    private void update_area()
    {
        // get handler size.
        Vector3 vSize = _sliderHandler.item.size;

        // half sizes
        float fHSize = vSize.y;
        float fHSizeHalf = fHSize * 0.5f;
        float fHEdgeHalf = fHSize * 0.1f;

        // get handler position.
        Vector3 vPosHandle = _sliderHandler.item.transform.localPosition;

        // get local transform.
        Vector3 vLocPos = _sliderFillArea.gameObject.transform.localPosition;

        // build a new size
        Vector3 vNewSize = new Vector3(vPosHandle.x, fHEdgeHalf);

        // set size
        _sliderFillArea.size = vNewSize;

        // update position.
        vLocPos.x = fHSizeHalf;
        // Puts the bars in the lower part of the item: with item height 1 and bar thickness 0.1
        // this gives y -0.45.
        vLocPos.y = (_baseItem.size.y - fHEdgeHalf) * -0.5f;
        
        _sliderFillArea.gameObject.transform.localPosition = vLocPos;
        _sliderFillArea.Update();

        // update an empty size.
        vLocPos.x = vNewSize.x + fHSizeHalf;
        // The empty bar takes what is left of the width after the fill and the handle.
        vNewSize.x = _baseItem.size.x - vPosHandle.x - fHSize;

        _sliderArea.size = vNewSize;
        _sliderArea.gameObject.transform.localPosition = vLocPos;
        _sliderArea.Update();
    }

    /// <summary>
    /// Re-fits the label to the whole item, resizes the handle, then re-snaps it; runs on every
    /// controller Update as well as on screen and size changes.
    /// </summary>
    private void update_presentation()
    {
        // size
        Vector3 vNewSize = _baseItem.size;

        // set up text sizes.
        _textItem.containerSize = _baseItem.size;
        _textItem.Update();

        // The handle becomes square with a side equal to the item height; an item of 10 by 1 gives
        // a 1 by 1 handle, keeping the item's z size.
        vNewSize.x = vNewSize.y;

        _sliderHandler.item.size = vNewSize;

        // snap handle.
        update_handler_position_from_presentation();

    }

    #endregion
}
