/*
 * Drives a 3d drop-down box. It keeps a list of Items, each with a name, colour and optional
 * texture region, plus the selected index and the widest measured item text, and shows the
 * selected item through a background item, a text, an icon and a down arrow. onAwake builds these
 * children and must run before AddItem or Update, since both use the text child. AddItem measures
 * each name by putting it into the shared text for a moment and then restoring the old text. A
 * click on the background hands this controller to System.ShowDropDown. The selectedItem setter
 * clamps the index and fires onSelectionChangedCallback on a change, and the display follows on
 * the next update_presentation.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using syvelin.Unity;
using syvelin.Unity.Gui;

public class syvelinGui3dDropDownProController : syvelinIGui3dBaseController,
    syvelinIGui3dDropDownProController
{
    #region private members    
    private MonoBehaviour _behaviour = null;
    private syvelinGui3dItem _baseItem   = null;
    private syvelinGui3dMeshText _textItem = null;
    private syvelinIGui3dButtonProController _icon  = null;
    private syvelinIGui3dButtonProController _arrow = null;
    private float  _zHeight          = 0f;
    /// <summary>
    /// Widest textBounds x seen by AddItem; it only grows until ClearAllItems sets it back to 0.
    /// </summary>
    private float  _maxTextLength    = 0f;
    /// <summary>
    /// -1 means no selection; the setter keeps the value between -1 and Count-1.
    /// </summary>
    private int    _selectedItem     = -1;
    private syvelinGui3dDropDownProEvent _onSelectionChangedCallback = null;
    private List<Item> _items        = new List<Item>();
    private EVisualItemsStyle _eVisualItemsStyle = EVisualItemsStyle.Normal;
    #endregion
    #region public properties
    public class Item
    {
    	public string name                  = string.Empty;
        public Color color                  = Color.white; 
        public Texture2D texture            = null;
        /// <summary>
        /// In update_presentation, x and y become the icon's textureSize and z and w its
        /// textureOffset.
        /// </summary>
        public Vector4 textureTransform     = Vector4.zero;
    }
    public enum EVisualItemsStyle
    {
        EveClassic,
        Normal
    }
    #endregion
    #region syvelinIGui3dDropDownProController implementation
    public syvelinIGui3dButtonProController Arrow
    {
        get { return _arrow; }
    }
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
    public syvelinIGui3dButtonProController icon
    {
        get { return _icon; }
    }
    public int selectedItem
    {
        get { return _selectedItem; }
        set
        {
            // Out-of-range values are clamped. With 3 items, 7 becomes 2 and -5 becomes -1; with
            // no items, every value becomes -1 because Count-1 is -1.
            int newValue = value;
            if(newValue < 0)
            {
                newValue = -1;
            }
            else if(newValue >= _items.Count)
            {
                newValue = _items.Count-1;
            }
            // The callback fires only when the clamped value differs from the current one. The
            // setter does not redraw; the display changes on the next Update or size or screen
            // change.
            if(_selectedItem != newValue)
            {
                _selectedItem = newValue;
                if(_onSelectionChangedCallback != null)
                {
                    _onSelectionChangedCallback(this);
                }
            }
        }
    }
    public EVisualItemsStyle eVisualItemsStyle
    {
        get { return _eVisualItemsStyle; }
        set { _eVisualItemsStyle = value; }
    }    
    public int countItems
    {
        get { return _items.Count; }
    }
    public float maxTextLength
    {
        get { return _maxTextLength; }
    }
    #endregion
    #region public methods
    /// <summary>
    /// Returns null for any index outside the list, including the -1 of no selection.
    /// </summary>
    public Item GetItem(int index)
    {
    	Item oItem = null;
    	if(index>-1 && index<_items.Count)
        {
        	oItem = _items[index];
        }
        return oItem;
    }
    public void AddItem(string name)
    {
        this.AddItem(name, Color.white, null, Vector4.zero);
    }
    public void AddItem(string name, Color color)
    {
        this.AddItem(name, color, null, Vector4.zero);
    }
    public void AddItem(string name, Texture2D texture, Vector4 textureTransform)
    {
        this.AddItem(name, Color.white, texture, textureTransform);
    }
    public void AddItem(string name, Color color, Texture2D texture, Vector4 textureTransform)
    {
        Item oItem = new Item();
        oItem.name             = name;
        oItem.color            = color; 
        oItem.texture          = texture;
        oItem.textureTransform = textureTransform;
        //
        string  prevText     = _textItem.text;
        bool    prevOverflow = _textItem.overflow;
        _textItem.text       = name;
        _textItem.overflow   = true;
        _textItem.Update();
        Vector3 itemSize     = _textItem.textBounds.size;
        if(itemSize.x>this.maxTextLength)
        {
            _maxTextLength = itemSize.x;
        }
        _textItem.overflow   = prevOverflow;
        _textItem.text       = prevText;
        _textItem.Update();
        //
        _items.Add(oItem);
    }
    /// <summary>
    /// Fields are reset directly rather than through selectedItem, so onSelectionChangedCallback is
    /// not called here.
    /// </summary>
    public void ClearAllItems()
    {
        _selectedItem   = -1;
        _maxTextLength  = 0f;
    	_items.Clear();
    }
    public void Update()
    {
        this.update_presentation();
    }
    public syvelinGui3dDropDownProEvent onSelectionChangedCallback
    {
        get { return _onSelectionChangedCallback; }
        set { _onSelectionChangedCallback = value; }
    }
    #endregion
    #region syvelinIGui3dBaseController implementation
    public void onAwake(MonoBehaviour behaviour)
    {
        _behaviour = behaviour;
        GameObject go = _behaviour.gameObject;
        //
        _baseItem = new syvelinGui3dItem();
        _baseItem.Init(go, go.GetComponent<BoxCollider>(), this);
        // Screen and size changes trigger a re-layout, layer and transparency changes are passed
        // on to the children, and a click opens the list.
        _baseItem.onScreenChangedCallback += new syvelinOnScreenChangedCallback(onScreenChanged);        
        _baseItem.onLayerChangedCallback  += new syvelinOnLayerChangedCallback(onLayerChanged);        
        _baseItem.onSizeChangedCallback   += new syvelinOnSizeChangedCallback(onSizeChanged);        
        _baseItem.onTransparencyCallback  += new syvelinOnTransparencyCallback(onTransparencyChanged);        
        _baseItem.selectionCallbacks.onClickedCallback += new syvelinSelectionCallbacks.syvelinOnClickedCallback(onClicked);        
        _baseItem.mesh.color   = syvelin.Unity.Gui.System.skin.backgroundColor;
        _baseItem.mesh.texture = syvelin.Unity.Gui.System.skin.backgroundTexture;
        //
        Vector3 innerPos        = new Vector3(0f, 0f, -0.001f);
        //
        _textItem = new syvelinGui3dMeshText();
        _textItem.Init();
        _textItem.gameObject.name           = "_textItem";
        _textItem.text                      = "...";
        _textItem.overflow                  = false;
        _textItem.anchor                    = TextAnchor.MiddleLeft;
        _textItem.color                     = syvelin.Unity.Gui.System.skin.textColor;
        _textItem.gameObject.transform.parent = go.transform;
        _textItem.gameObject.transform.localPosition = innerPos;
        //
        _icon = syvelin.Unity.Gui.System.CreateButton();
        _icon.item.name = "_icon";
        _icon.text.text = string.Empty;
        _icon.item.isActive = false;
        _icon.item.mesh.color = Color.white;
        _icon.item.isInteractive = false;
        // An empty handler, so button state changes run no code for the icon.
        _icon.onGfxStateCallback = delegate(syvelinIGui3dButtonProController sender,
                                            syvelinGui3dButtonProController.EGfxState eState)
        {};
        _icon.item.transform.parent = go.transform;
        _icon.item.transform.localPosition = innerPos;
        _icon.Update();
        //
        innerPos.z     -=  0.001f;
        _arrow          =  syvelin.Unity.Gui.System.CreateButton();
        _arrow.item.name=  "_arrow";
        _arrow.text.text = string.Empty;
        _arrow.item.isInteractive = false;
        _arrow.item.mesh.color = Color.white;
        _arrow.item.mesh.texture = syvelin.Unity.Gui.System.skin.icons.texture;
        // The skin's icon region packs the size in x and y and the offset in z and w, the same
        // layout as Item.textureTransform.
        Vector4 oIcons    = syvelin.Unity.Gui.System.skin.icons.Get("arrow_down");
        _arrow.item.mesh.textureSize   = new Vector2(oIcons.x, oIcons.y);
        _arrow.item.mesh.textureOffset = new Vector2(oIcons.z, oIcons.w);
        _arrow.item.isInteractive    = false;
        _arrow.onGfxStateCallback    = delegate(syvelinIGui3dButtonProController sender,
                                                syvelinGui3dButtonProController.EGfxState eState)
        {};
        _arrow.item.transform.parent = go.transform;
        _arrow.item.transform.localPosition = innerPos;
        _arrow.Update();

        _zHeight = innerPos.z;
    }
    public void onDestroy()
    {
        _textItem.Term();
        _baseItem.Term();
    }
    #endregion
    #region private methods
    private void onScreenChanged(float w, float h)
    {
        this.update_presentation();
    }
    /// <summary>
    /// Children copy the host object's new layer, so they render and pick with it.
    /// </summary>
    private void onLayerChanged(GameObject oObj, int previousLayer)
    {
        _textItem.gameObject.layer = oObj.layer;
        _icon.item.layer           = oObj.layer;
        _arrow.item.layer          = oObj.layer;
    }
    private void onSizeChanged(syvelinIGui3dItem oObj, Vector3 newSize, Vector3 previousSize)
    {
        this.update_presentation();
    }
    private void onTransparencyChanged(float transparency)
    {
        _textItem.transparency = transparency;
        _icon.item.transparency = transparency;
        _arrow.item.transparency = transparency;
    }        
    private void onClicked(syvelinSelectionManager.SelectionData oData)
    {
        // This controller is passed to the system, which shows the list for it.
        syvelin.Unity.Gui.System.ShowDropDown(this);
    }
    private void update_presentation()
    {
        // The row height sets the icon's square side and the text's left offset, as in the item
        // row.
        float containerHeight = _baseItem.size.y;
        _textItem.containerSize = _baseItem.size;
        _textItem.offset        = new Vector3(containerHeight, 0f, 0f);
        // update icon visibility
        _icon.item.mesh.scale = new Vector3(0.9f, 0.9f, 1f);
        _icon.item.size       = new Vector3(containerHeight, containerHeight, 0f);
        // No selection gives null from GetItem and so the "..." placeholder; the icon's texture
        // and colour stay as they were but the icon is hidden.
        Item oItem            = this.GetItem(_selectedItem);
        if(oItem != null)
        {
            _icon.item.isActive = oItem.texture != null;        
            _icon.item.mesh.texture         = oItem.texture;
            _icon.item.mesh.textureSize     = new Vector2(oItem.textureTransform.x, oItem.textureTransform.y);
            _icon.item.mesh.textureOffset   = new Vector2(oItem.textureTransform.z, oItem.textureTransform.w);
            _textItem.text                  = oItem.name;
            // The chained assignment gives the text and the icon the item's colour.
            _textItem.color = _icon.item.mesh.color = oItem.color;
        }
        else
        {
            _textItem.text            = "...";
            _icon.item.isActive       = false;
        }
        _textItem.Update();
        // update arrow size and pos
        Vector3 iconPos           = _arrow.item.transform.localPosition;
        // The arrow is placed at the right edge while keeping its z. For example, a size of (200,
        // 20) puts it at x = 180 with a 20 by 20 size.
        iconPos.x                 = _baseItem.size.x - containerHeight;
        iconPos.y                 = 0f;
        _arrow.item.mesh.scale  = new Vector3(0.9f, 0.9f, 1f);
        _arrow.item.size        = new Vector3(containerHeight, containerHeight, 0f);
        _arrow.item.transform.localPosition = iconPos;
    }
    #endregion
}
