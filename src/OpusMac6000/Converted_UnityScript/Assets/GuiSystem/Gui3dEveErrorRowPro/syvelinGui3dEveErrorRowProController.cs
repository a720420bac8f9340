/*
 * Adds a small error icon to a base Eve row. Most members pass through to the base row controller,
 * and the base row's click is re-raised to onClickedCallback with this controller as sender.
 * onAwake must run before anything else: it wakes the base row, hooks its screen, layer, size and
 * transparency events, and creates a child button with empty text showing the skin's error
 * texture. The icon is resized and moved on every size or screen change and on each Update call.
 */
using UnityEngine;

public class syvelinGui3dEveErrorRowProController : syvelinIGui3dBaseController, syvelinIGui3dEveErrorRowProController
{
    private MonoBehaviour _behaviour;
    private syvelinGui3dEveRowProController _baseItem = new syvelinGui3dEveRowProController();
    private syvelinIGui3dButtonProController _error;
    /// <summary>
    /// The icon's local z, -0.001, is set in onAwake and reused by every layout, so only x and y
    /// move.
    /// </summary>
    private float _zHeight;
    private syvelinGui3dEveErrorRowProEvent _onClickedCallback;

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
    public float PercentualAreaRegion
    {
        get
        {
            return _baseItem.PercentualAreaRegion;
        }
        set
        {
            _baseItem.PercentualAreaRegion = value;
        }
    }
    public Vector3 overflowScale
    {
        get
        {
            return _baseItem.overflowScale;
        }
        set
        {
            _baseItem.overflowScale = value;
        }
    }
    public syvelinGui3dEveErrorRowProEvent onClickedCallback
    {
        get
        {
            return _onClickedCallback;
        }
        set
        {
            _onClickedCallback = value;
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
        // Handlers get this controller rather than the base row; with no handler set, a click does
        // nothing.
        _baseItem.onClickedCallback += delegate(syvelinIGui3dEveRowProController sender)
        {
            if (_onClickedCallback != null)
            {
                _onClickedCallback(this);
            }
        };
        _baseItem.text.text = string.Empty;
        Vector3 zOffset = new Vector3(0f, 0f, -0.001f);
        _error = syvelin.Unity.Gui.System.CreateButton();
        _error.item.name = "_error";
        _error.item.gameObject.transform.parent = gameObject.transform;
        _error.item.gameObject.transform.localPosition = zOffset;
        _error.text.text = string.Empty;
        _error.item.isInteractive = false;
        _error.item.mesh.texture = syvelin.Unity.Gui.System.skin.eveErrorTexture;
        _error.item.mesh.color = Color.white;
        // This handler runs no code when the icon button's graphic state changes.
        _error.onGfxStateCallback = delegate(syvelinIGui3dButtonProController sender, syvelinGui3dButtonProController.EGfxState eState)
        {
        };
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
        // Keeps the icon on the same layer as the row whenever the row's layer changes.
        _error.item.layer = oObj.layer;
    }
    private void onSizeChanged(syvelinIGui3dItem oObj, Vector3 newSize, Vector3 previousSize)
    {
        this.update_presentation();
    }
    private void onTransparencyChanged(float transparency)
    {
        // The icon fades with the row: the row's transparency is copied to it.
        _error.item.transparency = transparency;
    }
    private void update_presentation()
    {
        Vector3 itemSize = _baseItem.item.size;
        // The icon's side is half the row height unit. With a unit of 40 and a row of 300 by 60,
        // the icon is 20 by 20 at x = 300 - 30 = 270, y = -30 + 10 = -20.
        _error.item.size = new Vector3(msUtility.CalculateHeightRow(0f) / 2f, msUtility.CalculateHeightRow(0f) / 2f, 0f);
        _error.item.gameObject.transform.localPosition = new Vector3(itemSize.x - _error.item.size.x * 1.5f, -itemSize.y / 2f + _error.item.size.y / 2f, _zHeight);
    }
}
