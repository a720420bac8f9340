/*
 * Builds a row that combines a base row controller with a drop-down widget created by the GUI
 * system. The widget is placed over the right half of the row. onAwake must run before anything
 * else: it initialises the base row, subscribes to its screen, layer, size and transparency
 * callbacks, and creates the drop-down as a child of the row's GameObject at z -0.001. After that,
 * screen and size changes re-run the layout, while layer and transparency changes are copied onto
 * the drop-down. Most properties simply pass through to the base row or to the drop-down.
 */
using syvelin.Unity.Gui;
using UnityEngine;

public class syvelinGui3dEveRowDropDownProController : syvelinIGui3dBaseController, syvelinIGui3dEveRowDropDownProController
{

    private MonoBehaviour _behaviour;
    private syvelinGui3dEveRowProController _baseItem = new syvelinGui3dEveRowProController();
    private syvelinIGui3dDropDownProController _dropDown;
    /// <summary>
    /// Set to -0.001 in onAwake, the z offset of the drop-down in front of the row.
    /// </summary>
    private float _zHeight;
    private syvelinGui3dEveRowProEvent _onClickedCallback;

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
    public syvelinIGui3dDropDownProController dropDown
    {
        get
        {
            return _dropDown;
        }
    }
    /// <summary>
    /// Read-only is the inverse of the drop-down item's isInteractive flag; the setter also hides
    /// the arrow when read-only and shows it otherwise.
    /// </summary>
    public bool isReadOnly
    {
        get
        {
            return !_dropDown.item.isInteractive;
        }
        set
        {
            _dropDown.item.isInteractive = !value;
            if (!_dropDown.item.isInteractive)
            {
                _dropDown.Arrow.item.isActive = false;
            }
            else
            {
                _dropDown.Arrow.item.isActive = true;
            }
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
    public float zHeight
    {
        get
        {
            return _zHeight;
        }
    }
    public syvelinGui3dEveRowProEvent onClickedCallback
    {
        get
        {
            return _onClickedCallback;
        }
        set
        {
            // The previous handler is removed before the new one is added, so repeated sets do not
            // stack handlers on the base row; setting null just removes the old one.
            _baseItem.onClickedCallback -= _onClickedCallback;
            _onClickedCallback = value;
            _baseItem.onClickedCallback += _onClickedCallback;
        }
    }
    public syvelinGui3dDropDownProEvent onDropDownValueChangeCallback
    {
        get
        {
            return _dropDown.onSelectionChangedCallback;
        }
        set
        {
            _dropDown.onSelectionChangedCallback = value;
        }
    }
    public syvelinGui3dEveRowProEvent onClick
    {
        get
        {
            return _baseItem.onClickedCallback;
        }
        // This replaces the base row's entire click chain, including a handler added through
        // onClickedCallback, while _onClickedCallback keeps its old value.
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
        _behaviour = behaviour;
        GameObject gameObject = _behaviour.gameObject;
        // The base row must be awake first, because its item is created there and is used by the
        // subscriptions below.
        _baseItem.onAwake(behaviour);
        _baseItem.item.onScreenChangedCallback += this.onScreenChanged;
        _baseItem.item.onLayerChangedCallback += this.onLayerChanged;
        _baseItem.item.onSizeChangedCallback += this.onSizeChanged;
        _baseItem.item.onTransparencyCallback += this.onTransparencyChanged;
        // Narrows the label's overflow scale on x from the 0.5 that the base row sets to 0.45.
        _baseItem.overflowScale = new Vector3(0.45f, 1f);
        Vector3 zOffset = new Vector3(0f, 0f, -0.001f);
        _dropDown = syvelin.Unity.Gui.System.CreateDropDown();
        _dropDown.item.gameObject.transform.parent = gameObject.transform;
        // Keeps the drop-down's local x and y and changes only z to the offset.
        _dropDown.item.gameObject.transform.localPosition = new Vector3(_dropDown.item.gameObject.transform.localPosition.x, _dropDown.item.gameObject.transform.localPosition.y, zOffset.z);
        _dropDown.item.mesh.texture = null;
        _dropDown.eVisualItemsStyle = syvelinGui3dDropDownProController.EVisualItemsStyle.Normal;
        _zHeight = zOffset.z;
    }
    public void onDestroy()
    {
        _baseItem.onDestroy();
    }
    private void onScreenChanged(float w, float h)
    {
        this.update_presentation();
    }
    private void onLayerChanged(GameObject oObj, int previousLayer)
    {
        // The drop-down follows whatever layer the row is moved to.
        this._dropDown.item.layer = oObj.layer;
    }
    private void onSizeChanged(syvelinIGui3dItem oObj, Vector3 newSize, Vector3 previousSize)
    {
        update_presentation();
    }
    private void onTransparencyChanged(float transparency)
    {
        this._dropDown.item.transparency = transparency;
    }
    /// <summary>
    /// Example with row size 1.0 x 0.2 and CalculateHeightRow(0) = 0.1: the font is 0.03, the
    /// drop-down size is (0.5 - 0.025, 0.1) = (0.475, 0.1), and the local position is (1.0 - 0.475
    /// - 0.025, -0.1 + 0.05) = (0.5, -0.05).
    /// </summary>
    private void update_presentation()
    {
        Vector3 itemSize = this._baseItem.item.size;
        _dropDown.item.size = new Vector3(itemSize.x * 0.06f, itemSize.x * 0.06f, 0f);
        // The font size is 30% of the row height returned by msUtility.
        this._dropDown.text.fontSize = msUtility.CalculateHeightRow(0f) * 0.3f;
        this._dropDown.text.Update();
        Vector3 localPosition = _dropDown.item.gameObject.transform.localPosition;
        this._dropDown.item.size = new Vector3(itemSize.x / 2f - (msUtility.CalculateHeightRow(0f) / 4f), itemSize.y / 2f, 0f);
        _dropDown.item.gameObject.transform.localPosition = new Vector3(itemSize.x - _dropDown.item.size.x - (msUtility.CalculateHeightRow(0f) / 4f), -itemSize.y / 2f + (_dropDown.item.size.y / 2f), localPosition.z);
    }
}
