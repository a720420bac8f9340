/*
 * Drives a 3D GUI item that shows a square icon with a text label beside it. onAwake must run
 * first: it builds the base item on the host object, a text item, and a non-interactive button
 * used only to show the icon, and it subscribes to the base item's events. Screen and size changes
 * lay the parts out again and repaint the icon. A click, while the item is selectable, switches
 * the icon to its active look. onDestroy terminates the text and base items.
 */
using UnityEngine;

public class syvelinGui3dEveIconProController : syvelinIGui3dBaseController, syvelinIGui3dEveIconProController
{
    MonoBehaviour _behaviour;
    syvelinGui3dItem _baseItem;
    syvelinGui3dMeshText _textItem;
    syvelinIGui3dButtonProController _content;
    IconTexture _icons = new IconTexture();
    int _iconID = -1;
    bool _isSelectable = true;
    bool _isActive;
    float _zHeight;

    public syvelinIGui3dItem item { get { return _baseItem; } }
    public syvelinIGui3dMeshText text { get { return _textItem; } }
    public float zHeight { get { return _zHeight; } }

    public syvelinIGui3dButtonProController content { get { return _content; } }

    public IconTexture icons
    {
        get { return _icons; }
        // Assigning a new set repaints the icon at once, so onAwake must already have created the
        // content button.
        set { _icons = value; update_icon(); }
    }

    public int iconID
    {
        get { return _iconID; }
        set { _iconID = value; }
    }

    public bool isSelectable
    {
        get { return _isSelectable; }
        set { _isSelectable = value; }
    }

    public void setIconState(bool isActive)
    {
        _isActive = isActive;
        update_icon();
    }

    public void Update()
    {
        update_presentation();
    }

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
        _baseItem.selectionCallbacks.onClickedCallback += onClicked;

        _baseItem.mesh.color = syvelin.Unity.Gui.System.skin.backgroundColor;

        // Text and icon sit just in front of the base mesh at z -0.001, and zHeight keeps this
        // offset for later layouts.
        Vector3 vOffset = new Vector3(0f, 0f, -0.001f);

        _textItem = new syvelinGui3dMeshText();
        _textItem.Init();
        _textItem.gameObject.name = "_textItem";
        _textItem.text = string.Empty;
        _textItem.anchor = TextAnchor.MiddleLeft;
        _textItem.color = syvelin.Unity.Gui.System.skin.textColor;
        _textItem.gameObject.transform.parent = oObj.transform;
        _textItem.gameObject.transform.localPosition = vOffset;

        _content = syvelin.Unity.Gui.System.CreateButton();
        _content.item.name = "_content";
        _content.text.text = string.Empty;
        _content.item.isInteractive = false;
        _content.item.transform.parent = oObj.transform;
        _content.item.transform.localPosition = vOffset;
        // An empty state callback, a null texture and a fully transparent colour leave the button
        // blank until update_icon paints it.
        _content.onGfxStateCallback = delegate(syvelinIGui3dButtonProController sender, syvelinGui3dButtonProController.EGfxState eState) { };
        _content.item.mesh.texture = null;
        _content.item.mesh.color = new Color32(0, 0, 0, 0);

        _zHeight = vOffset.z;
    }

    public void onDestroy()
    {
        _textItem.Term();
        _baseItem.Term();
    }

    void onClicked(syvelinSelectionManager.SelectionData oData)
    {
        if (_isSelectable)
        {
            // A click only ever turns the active state on. Only a call to setIconState(false)
            // turns it off.
            setIconState(true);
        }
    }

    void onScreenChanged(float w, float h)
    {
        update_presentation();
    }

    void onLayerChanged(GameObject oObj, int previousLayer)
    {
        // The icon and the text follow the base object onto its new layer.
        _content.item.layer = _textItem.gameObject.layer = oObj.layer;
    }

    void onSizeChanged(syvelinIGui3dItem oObj, Vector3 newSize, Vector3 previousSize)
    {
        update_presentation();
    }

    void onTransparencyChanged(float transparency)
    {
        _content.item.transparency = _textItem.transparency = transparency;
    }

    // the selected icon shows while the icon is active
    void update_icon()
    {
        // When no selected texture is set, the normal icon with its size, offset and colour is
        // used even while active.
        bool bSelected = _isActive && _icons.iconSelected != null;

        _content.item.mesh.texture = bSelected ? _icons.iconSelected : _icons.icon;
        _content.item.mesh.textureSize = bSelected ? _icons.iconSelectedTextureSize : _icons.iconTextureSize;
        _content.item.mesh.textureOffset = bSelected ? _icons.iconSelectedTextureOffset : _icons.iconTextureOffset;
        _content.item.mesh.color = bSelected ? _icons.iconColorSelected : _icons.iconColor;
        _content.item.mesh.Update();
    }

    void update_presentation()
    {
        Vector3 vSize = _baseItem.size;

        // The icon is a square as tall as the item, and the text starts after it plus a quarter of
        // msUtility.CalculateHeightRow(0f). For example, a 4 × 1 item puts the text offset at x =
        // 1 plus that quarter.
        _content.item.size = new Vector3(vSize.y, vSize.y, 0f);
        _content.item.transform.localPosition = new Vector3(0f, 0f, _zHeight);

        _textItem.containerSize = vSize;
        _textItem.offset = new Vector3(vSize.y + msUtility.CalculateHeightRow(0f) * 0.25f, 0f, 0f);
        _textItem.Update();

        update_icon();
    }
}
