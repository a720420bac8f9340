/*
 * Turns a GameObject into a clickable 3D button. onAwake builds a base item bound to the object's
 * BoxCollider and a child text mesh. It subscribes to the item's screen, layer, size and
 * transparency events to keep the text matched to the button. Down, up, lost-click and clicked
 * selection events from the item are passed on to the button's own callbacks, and each callback
 * receives this controller. Update picks the mesh texture from the selected flag. onAwake must run
 * before Update or any event handler, since they all use the item and text it creates, and
 * onDestroy ends the base item.
 */
using syvelin.Unity.Gui;
using UnityEngine;

public class syvelinGui3dButtonController : syvelinIGui3dBaseController, syvelinIGui3dButtonController
{
    // interface syvelinIGui3dBaseController
    public syvelinIGui3dItem item
    {
        get { return _baseItem; }
    }
    public syvelinIGui3dMeshText text
    {
        get { return _textItem; }
    }
    /// <summary>
    /// The button reports no depth of its own; the value is fixed at zero.
    /// </summary>
    public float zHeight
    {
        get { return 0.0f; }
    }

    // interface syvelinIGui3dButtonController
    public syvelinButtonOnDownCallback onDownCallback
    {
        get { return _onDownCallback; }
        set { _onDownCallback = value; }
    }
    public syvelinButtonOnUpCallback onUpCallback
    {
        get { return _onUpCallback; }
        set { _onUpCallback = value; }
    }
    public syvelinButtonOnLostCallback onLostCallback
    {
        get { return _onLostCallback; }
        set { _onLostCallback = value; }
    }
    public syvelinButtonOnClickedCallback onClickedCallback
    {
        get { return _onClickedCallback; }
        set { _onClickedCallback = value; }
    }
    public bool selected
    {
        get { return _bSelected; }
        set { _bSelected = value; }
    }

    public Texture2D texture
    {
        get { return _texture; }
        set { _texture = value; }
    }
    public Texture2D textureSelected
    {
        get { return _textureSelected; }
        set { _textureSelected = value; }
    }

    /// <summary>
    /// The texture is applied on each call, not when selected is set. A null texture for the
    /// current state leaves the mesh unchanged, so selecting a button that has no selected texture
    /// keeps showing the normal one.
    /// </summary>
    public void Update()
    {
        if (_bSelected)
        {
            if (_textureSelected != null)
            {
                _baseItem.mesh.texture = _textureSelected;
            }
        }
        else if (_texture != null)
        {
            _baseItem.mesh.texture = _texture;
        }
    }

    // Unity functions
    public void onAwake(GameObject oObj)
    {
        _baseItem = new syvelinGui3dItem();
        // Binds the item to the BoxCollider on the same GameObject and to this controller.
        _baseItem.Init(oObj, oObj.GetComponent<BoxCollider>(), this);
        _baseItem.onScreenChangedCallback += new syvelinOnScreenChangedCallback(onScreenChanged);
        _baseItem.onLayerChangedCallback += new syvelinOnLayerChangedCallback(onLayerChanged);
        _baseItem.onSizeChangedCallback += new syvelinOnSizeChangedCallback(onSizeChanged);
        _baseItem.onTransparencyCallback += new syvelinOnTransparencyCallback(onTransparencyChanged);

        // These handlers forward to the matching public callback only when one is assigned.
        _baseItem.selectionCallbacks.onDownCallback += new syvelinSelectionCallbacks.syvelinOnDownCallback(onB_Down);
        _baseItem.selectionCallbacks.onUpCallback += new syvelinSelectionCallbacks.syvelinOnUpCallback(onB_Up);
        _baseItem.selectionCallbacks.onLostClickCallback += new syvelinSelectionCallbacks.syvelinOnLostClickCallback(onB_LostClick);
        _baseItem.selectionCallbacks.onClickedCallback += new syvelinSelectionCallbacks.syvelinOnClickedCallback(onB_Clicked);

        _textItem = new syvelinGui3dMeshText();
        _textItem.Init();
        _textItem.color = syvelinGui3dSystem.fontColor;
        // The text is parented to the button and offset by -0.01 on local Z, so it stays separate
        // from the button surface and moves with it.
        _textItem.gameObject.transform.parent = oObj.transform;
        _textItem.gameObject.transform.localPosition = new Vector3(0, 0, -0.01f);
    }
    public void onDestroy()
    {
        _baseItem.Term();
    }

    // Item events functions
    void onScreenChanged(float w, float h)
    {
        // Refits the text to the item's current size; size changes are handled the same way below.
        _textItem.containerSize = _baseItem.size;
        _textItem.Update();
    }
    void onLayerChanged(GameObject oObj, int previousLayer)
    {
        // Keeps the text on the button's layer, so cameras that cull by layer show or hide both
        // together.
        _textItem.gameObject.layer = oObj.layer;
    }
    void onSizeChanged(syvelinIGui3dItem oObj, Vector3 newSize, Vector3 previousSize)
    {
        _textItem.containerSize = _baseItem.size;
        _textItem.Update();
    }
    void onTransparencyChanged(float transparency)
    {
        _textItem.transparency = transparency;
    }

    void onB_Down(syvelinSelectionManager.SelectionData oData)
    {
        // The null check is needed because invoking a null delegate throws NullReferenceException.
        if (_onDownCallback != null)
        {
            _onDownCallback(this);
        }
    }
    void onB_Up(syvelinSelectionManager.SelectionData oData)
    {
        if (_onUpCallback != null)
        {
            _onUpCallback(this);
        }
    }
    void onB_LostClick(syvelinSelectionManager.SelectionData oData)
    {
        if (_onLostCallback != null)
        {
            _onLostCallback(this);
        }
    }
    void onB_Clicked(syvelinSelectionManager.SelectionData oData)
    {
        if (_onClickedCallback != null)
        {
            _onClickedCallback(this);
        }
    }

    syvelinGui3dItem _baseItem;
    syvelinGui3dMeshText _textItem;
    
    syvelinButtonOnDownCallback _onDownCallback;
    syvelinButtonOnUpCallback _onUpCallback;
    syvelinButtonOnLostCallback _onLostCallback;
    syvelinButtonOnClickedCallback _onClickedCallback;

    /// <summary>
    /// Buttons start unselected, so Update shows the normal texture until selected is set.
    /// </summary>
    bool _bSelected = false;

    Texture2D _texture;
    Texture2D _textureSelected;
}
