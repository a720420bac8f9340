/*
 * Builds a row with a second, right-aligned text label on top of a base row controller. onAwake
 * initialises the base row, subscribes to its screen, layer, size and transparency callbacks, and
 * creates the label as a child at z -0.001. The label starts with placeholder text and the skin's
 * text colour. update_presentation sizes the font and pins the label to the right edge. SetColor
 * and SetText change the label and refresh it at once, while layer and transparency changes are
 * copied onto it.
 */
using syvelin.Unity.Gui;
using UnityEngine;

public class syvelinGui3dEveRowInfoColorTextProController : syvelinIGui3dBaseController, syvelinIGui3dEveRowInfoColorTextProController
{

    private MonoBehaviour _behaviour;
    private syvelinGui3dEveRowProController _baseItem = new syvelinGui3dEveRowProController();
    private syvelinGui3dMeshText _infoColorText;
    private float _zHeight;
    /// <summary>
    /// Stored and returned only; nothing in this class invokes it.
    /// </summary>
    private syvelinGui3dEveRowInfoColorTextProEvent _onValueChangeCallback;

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
    public syvelinGui3dEveRowInfoColorTextProEvent onValueChangeCallback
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
    public void onAwake(MonoBehaviour behaviour)
    {
        _behaviour = behaviour;
        GameObject gameObject = _behaviour.gameObject;
        _baseItem.onAwake(behaviour);
        _baseItem.item.onScreenChangedCallback += this.onScreenChanged;
        _baseItem.item.onLayerChangedCallback += this.onLayerChanged;
        _baseItem.item.onSizeChangedCallback += this.onSizeChanged;
        _baseItem.item.onTransparencyCallback += this.onTransparencyChanged;
        Vector3 zOffset = new Vector3(0f, 0f, -0.001f);
        _infoColorText = new syvelinGui3dMeshText();
        _infoColorText.Init();
        _infoColorText.gameObject.name = "infoColorText";
        _infoColorText.text = "textInfoColor1";
        _infoColorText.color = syvelinGui3dSystem.skin.textColor;
        _infoColorText.transform.parent = gameObject.transform;
        _infoColorText.transform.localPosition = zOffset;
        // With a MiddleRight anchor the offset marks the text's right edge, so longer text grows
        // to the left.
        _infoColorText.anchor = TextAnchor.MiddleRight;
        _infoColorText.Update();
        _zHeight = zOffset.z;
    }
    public void onDestroy()
    {
        _baseItem.onDestroy();
        // The base row is torn down first, then the label.
        _infoColorText.Term();
    }
    private void onScreenChanged(float w, float h)
    {
        update_presentation();
    }
    private void onLayerChanged(GameObject oObj, int previousLayer)
    {
        // The label follows the row's layer.
        this._infoColorText.gameObject.layer = oObj.layer;
    }
    private void onSizeChanged(syvelinIGui3dItem oObj, Vector3 newSize, Vector3 previousSize)
    {
        update_presentation();
    }
    private void onTransparencyChanged(float transparency)
    {
        this._infoColorText.transparency = transparency;
    }
    private void update_presentation()
    {
        Vector3 itemSize = this._baseItem.item.size;
        _infoColorText.fontSize = msUtility.CalculateHeightRow(0f) * 0.3f;
        // Example with row size 1.0 x 0.2 and CalculateHeightRow(0) = 0.1: the font is 0.03 and
        // the offset is (1.0 - 0.025, -0.1, z) = (0.975, -0.1, z).
        _infoColorText.offset = new Vector3(itemSize.x - msUtility.CalculateHeightRow(0f) / 4f, -itemSize.y / 2f, itemSize.z);
        _infoColorText.Update();
    }
    /// <summary>
    /// Both setters call Update right away, so the change shows without waiting for a size or
    /// screen event.
    /// </summary>
    public void SetColor(Color newColor)
    {
        this._infoColorText.color = newColor;
        this._infoColorText.Update();
    }
    public void SetText(string newText)
    {
        this._infoColorText.text = newText;
        this._infoColorText.Update();
    }


}
