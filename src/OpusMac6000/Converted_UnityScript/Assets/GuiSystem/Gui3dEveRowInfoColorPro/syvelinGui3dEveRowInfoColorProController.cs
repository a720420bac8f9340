/*
 * Builds a row that shows a coloured square swatch near its right edge, on top of a base row
 * controller. onAwake first initialises the base row and subscribes to its screen, layer, size and
 * transparency callbacks. It then creates a child GameObject holding a mesh that uses the "square"
 * icon from the skin's eveIcons atlas, tinted white. update_presentation sizes the swatch to half
 * the row height and places it near the right bottom corner, and SetColor changes its tint.
 */
using syvelin.Unity.Gui;
using UnityEngine;

public class syvelinGui3dEveRowInfoColorProController : syvelinIGui3dBaseController, syvelinIGui3dEveRowInfoColorProController
{

    private syvelinGui3dEveRowProController _baseItem = new syvelinGui3dEveRowProController();
    private syvelinGui3dMesh _infoColor;
    private float _zHeight;
    /// <summary>
    /// Stored and returned only; nothing in this class invokes it.
    /// </summary>
    private syvelinGui3dEveRowInfoColorProEvent _onValueChangeCallback;

    public syvelinGui3dEveRowProController baseItemRow
    {
        get
        {
            return _baseItem;
        }
    }
    public syvelinIGui3dItem item
    {
        get
        {
            return _baseItem.item;
        }
    }
    public syvelinIGui3dMeshText text
    {
        get
        {
            return _baseItem.text;
        }
    }
    public float zHeight
    {
        get
        {
            return _zHeight;
        }
    }
    public bool isFeedbackBarVisible
    {
        get
        {
            return _baseItem.isFeedbackBarVisible;
        }
        set
        {
            _baseItem.isFeedbackBarVisible = value;
        }
    }
    public bool isArrowSubMenuVisible
    {
        get
        {
            return _baseItem.isArrowSubMenuVisible;
        }
        set
        {
            _baseItem.isArrowSubMenuVisible = value;
        }
    }
    public syvelinGui3dEveRowInfoColorProEvent onValueChangeCallback
    {
        get
        {
            return _onValueChangeCallback;
        }
        set
        {
            _onValueChangeCallback = value;
        }
    }
    public syvelinGui3dEveRowProEvent onClick
    {
        get
        {
            return _baseItem.onClickedCallback;
        }
        set
        {
            _baseItem.onClickedCallback = value;
        }
    }
    public void Update()
    {
        update_presentation();
    }
    public void onAwake(UnityEngine.MonoBehaviour behaviour)
    {
        _baseItem.onAwake(behaviour);
        _baseItem.item.onScreenChangedCallback += this.onScreenChanged;
        _baseItem.item.onLayerChangedCallback += this.onLayerChanged;
        _baseItem.item.onSizeChangedCallback += this.onSizeChanged;
        _baseItem.item.onTransparencyCallback += this.onTransparencyChanged;
        Vector3 zOffset = new Vector3(0f, 0f, -0.001f);
        GameObject oTmpInfoColor = new GameObject("_infoColor");
        // Parented to the row's transform so the swatch moves with the row, sitting at z -0.001 in
        // front of it.
        oTmpInfoColor.transform.parent = this.item.transform;
        oTmpInfoColor.transform.localPosition = zOffset;
        _infoColor = new syvelinGui3dMesh();
        _infoColor.Init(oTmpInfoColor);
        _infoColor.texture = syvelin.Unity.Gui.System.skin.eveIcons.texture;
        // The atlas entry packs texture size into x,y and texture offset into z,w, as the next two
        // lines unpack it.
        Vector4 textureCoord = syvelin.Unity.Gui.System.skin.eveIcons.Get("square");
        _infoColor.textureSize = (new Vector2(textureCoord.x, textureCoord.y));
        _infoColor.textureOffset = (new Vector2(textureCoord.z, textureCoord.w));
        _infoColor.color = Color.white;
        _infoColor.size = this.item.size;
        _infoColor.Update();
        _zHeight = zOffset.z;
    }
    public void onDestroy()
    {
        // The base row is torn down first, then the swatch mesh.
        _baseItem.onDestroy();
        _infoColor.Term();
    }
    private void onScreenChanged(float w, float h)
    {
        update_presentation();
    }
    private void onLayerChanged(GameObject oObj, int previousLayer)
    {
        // The swatch GameObject follows the row's layer.
        this._infoColor.gameObject.layer = oObj.layer;
    }
    private void onSizeChanged(syvelinIGui3dItem oObj, Vector3 newSize, Vector3 previousSize)
    {
        update_presentation();
    }
    private void onTransparencyChanged(float transparency)
    {
        this._infoColor.transparency = transparency;
    }
    private void update_presentation()
    {
        Vector3 itemSize = this._baseItem.item.size;
        _infoColor.size = new Vector3(itemSize.x * 0.06f, itemSize.x * 0.06f, 0f);
        Vector3 localPosition = _infoColor.gameObject.transform.localPosition;
        // Example with row size 1.0 x 0.2 and CalculateHeightRow(0) = 0.1: the swatch is 0.05 x
        // 0.05 and is placed at (1.0 - 0.05 - 0.025, -0.1 + 0.025) = (0.925, -0.075), so the right
        // margin is half the swatch width.
        _infoColor.size = new Vector3((msUtility.CalculateHeightRow(0f) / 2f), (msUtility.CalculateHeightRow(0f) / 2f));
        _infoColor.gameObject.transform.localPosition = new Vector3(itemSize.x - _infoColor.size.x - (_infoColor.size.x * 0.5f), -itemSize.y / 2f + (_infoColor.size.y / 2f), localPosition.z);
        _infoColor.Update();
    }
    /// <summary>
    /// Only sets the tint; no Update is called on the mesh here.
    /// </summary>
    public void SetColor(Color newColor)
    {
        this._infoColor.color = newColor;
    }
}
