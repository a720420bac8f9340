/*
 * Drives a 3D push or toggle button: a background mesh item with a centred text child, created in
 * onAwake and wired to the item's selection events. Press, long press, click, lost click and
 * release each move the button to a graphics state, then call the matching user callback; a click
 * on a toggle also flips selected. set_state either hands the state to onGfxStateCallback or
 * recolours mesh and text from the skin. rest_state gives the state to fall back to when no press
 * is active.
 */
using UnityEngine;

public class syvelinGui3dButtonProController : syvelinIGui3dBaseController, syvelinIGui3dButtonProController
{
    /// <summary>
    /// Graphics states; set_state turns each into a pair of skin colours unless a graphics callback
    /// takes over.
    /// </summary>
    public enum EGfxState
    {
        Selected,
        NotSelected,
        LongDown,
        Disable
    }

    private MonoBehaviour               _behaviour;                 // 'gui button pro' MonoBehaviour
    private syvelinGui3dItem                _baseItem;
    private syvelinGui3dMeshText            _textItem;
    /// <summary>
    /// Depth of the text in front of the background, set to -0.001 in onAwake and returned as
    /// zHeight.
    /// </summary>
    private float                       _zHeight;
    private bool                        _toggle                 = false;
    private bool                        _selected               = false;
    private EGfxState                   _eGfxState              = EGfxState.NotSelected;

    private syvelinGui3dButtonProEvent      _onDownCallback;
    private syvelinGui3dButtonProEvent      _onLongDownCallback;
    private syvelinGui3dButtonProEvent      _onClickedCallback;
    private syvelinGui3dButtonProEvent      _onLostClickCallback;
    private syvelinGui3dButtonProEvent      _onUpCallback;
    private syvelinGui3dButtonProEvent      _onSelectCallback;
    private syvelinGui3dButtonProEvent      _onDisableCallback;
    private syvelinGui3dButtonProGfxEvent   _onGfxStateCallback;

    /* syvelinIGui3dBaseController */
    public syvelinIGui3dItem                item { get { return (_baseItem); } }
    public syvelinIGui3dMeshText            text { get { return (_textItem); } }
    public float                        zHeight { get { return (_zHeight); } }

    public void Update()
    {
        update_presentation();
    }

    /* syvelinIGui3dButtonProController */
    public string label
    {
        get { return (_textItem.text); }
        set
        {
            // Only a changed label rebuilds the text mesh.
            if (_textItem.text != value)
            {
                _textItem.text = value;
                _textItem.Update();
            }
        }
    }
    public bool toggle { get { return (_toggle); } set { _toggle = value; } }
    public bool selected
    {
        get { return (_selected); }
        set
        {
            // Setting the same value does nothing, so onSelect and onSelectCallback run only on a
            // real change, whether made by code or by a toggle click.
            if (_selected != value)
            {
                _selected = value;
                onSelect();
            }
        }
    }
    public bool disable
    {
        get { return (!_baseItem.isInteractive); }
        set
        {
            // disable is the inverse of isInteractive, and the body runs only on a real change:
            // disable = true while interactive sets isInteractive false and shows the Disable
            // state.
            if (_baseItem.isInteractive == value)
            {
                _baseItem.isInteractive = !value;
                onDisable();
            }
        }
    }
    public bool longDown
    {
        get { return (_baseItem.selectionCallbacks.enableLongDown); }
        set
        {
            _baseItem.selectionCallbacks.enableLongDown = value;
            // The handler list is reset before adding, so setting longDown true twice subscribes
            // onLongDown once; any other handler on the item's long-down list is dropped as well.
            _baseItem.selectionCallbacks.onLongDownCallback = null;
            if (value)
            {
                _baseItem.selectionCallbacks.onLongDownCallback += onLongDown;
            }
        }
    }
    public void Draw()
    {
        // Re-applies the stored state without changing it, which also raises onGfxStateCallback
        // again.
        set_state(_eGfxState);
    }

    public syvelinGui3dButtonProEvent onDownCallback { get { return (_onDownCallback); } set { _onDownCallback = value; } }
    public syvelinGui3dButtonProEvent onLongDownCallback { get { return (_onLongDownCallback); } set { _onLongDownCallback = value; } }
    public syvelinGui3dButtonProEvent onClickedCallback { get { return (_onClickedCallback); } set { _onClickedCallback = value; } }
    public syvelinGui3dButtonProEvent onLostClickCallback { get { return (_onLostClickCallback); } set { _onLostClickCallback = value; } }
    public syvelinGui3dButtonProEvent onUpCallback { get { return (_onUpCallback); } set { _onUpCallback = value; } }
    public syvelinGui3dButtonProEvent onSelectCallback { get { return (_onSelectCallback); } set { _onSelectCallback = value; } }
    public syvelinGui3dButtonProEvent onDisableCallback { get { return (_onDisableCallback); } set { _onDisableCallback = value; } }
    public syvelinGui3dButtonProGfxEvent onGfxStateCallback { get { return (_onGfxStateCallback); } set { _onGfxStateCallback = value; } }
    /************************/

    public void onAwake(MonoBehaviour behaviour)
    {
        _behaviour = behaviour;

        GameObject oObj = _behaviour.gameObject;

        _baseItem = new syvelinGui3dItem();
        _baseItem.Init(oObj, oObj.GetComponent<BoxCollider>(), this);
        _baseItem.onScreenChangedCallback += onScreenChanged;
        _baseItem.onLayerChangedCallback += onLayerChanged;
        _baseItem.onSizeChangedCallback += onSizeChanged;
        _baseItem.onTransparencyCallback += onTransparencyChanged;

        _baseItem.selectionCallbacks.onDownCallback += onDown;
        _baseItem.selectionCallbacks.onClickedCallback += onClicked;
        _baseItem.selectionCallbacks.onLostClickCallback += onLostClick;
        _baseItem.selectionCallbacks.onUpCallback += onUp;

        _baseItem.mesh.color = syvelin.Unity.Gui.System.skin.backgroundColor;
        _baseItem.mesh.texture = syvelin.Unity.Gui.System.skin.backgroundTexture;

        Vector3 vPosition = new Vector3(0.0f, 0.0f, -0.001f);

        _textItem = new syvelinGui3dMeshText();
        _textItem.Init();
        _textItem.gameObject.name = "_textItem";
        _textItem.text = "Button";
        _textItem.anchor = TextAnchor.MiddleCenter;
        _textItem.color = syvelin.Unity.Gui.System.skin.textColor;
        _textItem.gameObject.transform.parent = oObj.transform;
        _textItem.gameObject.transform.localPosition = vPosition;

        // zHeight mirrors the text's offset from the background.
        _zHeight = vPosition.z;
    }
    public void onDestroy()
    {
        _textItem.Term();
        _baseItem.Term();
    }

    void onScreenChanged(float w, float h)
    {
        update_presentation();
    }
    void onLayerChanged(GameObject oObj, int previousLayer)
    {
        _textItem.gameObject.layer = oObj.layer;
    }
    void onSizeChanged(syvelinIGui3dItem oObj, Vector3 newSize, Vector3 previousSize)
    {
        update_presentation();
    }
    void onTransparencyChanged(float transparency)
    {
        _textItem.transparency = transparency;
    }

    void onDown(syvelinSelectionManager.SelectionData oData)
    {
        // Pressing a selected toggle shows NotSelected, the state a completed click leaves it in;
        // any other press shows Selected.
        set_state((_toggle && _selected) ? EGfxState.NotSelected : EGfxState.Selected);
        if (_onDownCallback != null) _onDownCallback(this);
    }
    void onLongDown(syvelinSelectionManager.SelectionData oData)
    {
        set_state(EGfxState.LongDown);
        if (_onLongDownCallback != null) _onLongDownCallback(this);
    }
    void onClicked(syvelinSelectionManager.SelectionData oData)
    {
        if (_toggle)
        {
            // Going through the property lets onSelect repaint the toggle and raise
            // onSelectCallback before onClickedCallback runs.
            selected = !_selected;
        }
        if (_onClickedCallback != null) _onClickedCallback(this);
    }
    void onLostClick(syvelinSelectionManager.SelectionData oData)
    {
        // Lost click and release both fall back to the rest state, so a pressed toggle shows
        // Selected again unless a click flipped it.
        set_state(rest_state());
        if (_onLostClickCallback != null) _onLostClickCallback(this);
    }
    void onUp(syvelinSelectionManager.SelectionData oData)
    {
        set_state(rest_state());
        if (_onUpCallback != null) _onUpCallback(this);
    }
    void onSelect()
    {
        // A non-toggle button keeps its current look when selected changes; only the callback
        // runs.
        if (_toggle)
        {
            set_state(rest_state());
        }
        if (_onSelectCallback != null) _onSelectCallback(this);
    }
    void onDisable()
    {
        set_state(rest_state());
        if (_onDisableCallback != null) _onDisableCallback(this);
    }

    // the state of the button when nobody presses it
    EGfxState rest_state()
    {
        // Disabled takes precedence over selection, and a non-toggle button rests NotSelected
        // whatever selected holds.
        if (!_baseItem.isInteractive) return (EGfxState.Disable);
        return ((_toggle && _selected) ? EGfxState.Selected : EGfxState.NotSelected);
    }

    void set_state(EGfxState eState)
    {
        _eGfxState = eState;

        // A graphics callback replaces the built-in colouring entirely, including the text Update
        // below.
        if (_onGfxStateCallback != null)
        {
            _onGfxStateCallback(this, eState);
            return;
        }

        switch (eState)
        {
            case EGfxState.Selected:
                _baseItem.mesh.color = syvelin.Unity.Gui.System.skin.backgroundSelectedColor;
                _textItem.color = syvelin.Unity.Gui.System.skin.textSelectedColor;
                break;
            case EGfxState.NotSelected:
                _baseItem.mesh.color = syvelin.Unity.Gui.System.skin.backgroundColor;
                _textItem.color = syvelin.Unity.Gui.System.skin.textColor;
                break;
            case EGfxState.LongDown:
                // A long press halves background and text colours, alpha included, since the whole
                // Color is multiplied.
                _baseItem.mesh.color = syvelin.Unity.Gui.System.skin.backgroundColor * 0.5f;
                _textItem.color = syvelin.Unity.Gui.System.skin.textColor * 0.5f;
                break;
            case EGfxState.Disable:
                _baseItem.mesh.color = syvelin.Unity.Gui.System.skin.backgroundDisabledColor;
                _textItem.color = syvelin.Unity.Gui.System.skin.textDisabledColor;
                break;
        }
        _textItem.Update();
    }

    void update_presentation()
    {
        // The text is fitted to the button's size, then colours are reapplied from rest_state,
        // which drops any press state in progress.
        _textItem.containerSize = _baseItem.size;
        _textItem.Update();

        set_state(rest_state());
    }
}
