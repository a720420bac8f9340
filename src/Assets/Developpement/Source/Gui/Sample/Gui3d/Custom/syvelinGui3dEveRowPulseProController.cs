/*
 * Builds a row control with a press-and-hold "perimeter" icon button on top of a base row
 * controller. Pressing the button sets _pulseState, shows the selected sprite in the selection
 * colour and raises the value-change callback; releasing clears the state, restores the plain
 * sprite in white and raises the callback again. SetValue sets the same state and sprite without
 * raising it. Row screen and size events re-run update_presentation to keep the button pinned near
 * the row's right edge; layer and transparency changes are copied to the button. onAwake must run
 * first because it creates _pulse.
 */
using UnityEngine;

//----------------------------------------------------------------------------------------------------------
public class syvelinGui3dEveRowPulseProController : syvelinIGui3dBaseController, syvelinIGui3dEveRowPulseProController
{
    private MonoBehaviour _behaviour;
    /// <summary>
    /// Inner row controller that owns the row's item, text and click callback; row properties
    /// forward to it.
    /// </summary>
    private syvelinGui3dEveRowProController _baseItem = new syvelinGui3dEveRowProController();

    private syvelinIGui3dButtonProController _pulse;

    private float _zHeight;

    /// <summary>
    /// True from a button down until the next up, or whatever SetValue last stored.
    /// </summary>
    private bool _pulseState;

    /// <summary>
    /// Raised on every down and up; onSwitchCallback reads and writes this same field.
    /// </summary>
    syvelinGui3dEveRowPulseProEvent _onValueChangeCallback;
    /// <summary>
    /// Copy of the handler added through onClickedCallback, kept so it can be unsubscribed when
    /// replaced.
    /// </summary>
    syvelinGui3dEveRowProEvent _onClickedCallback;

    public syvelinGui3dEveRowPulseProController()
    {
    }

    // From syvelinIGui3dEveRowController
    //--------------------------------------------------------
    public syvelinGui3dEveRowProController baseItemRow
    {
        get
        {
            return _baseItem;
        }
    }

    //--------------------------------------------------------
    public syvelinIGui3dItem item
    {
        get
        {
            return _baseItem.item;
        }
    }

    //--------------------------------------------------------
    public syvelinIGui3dMeshText text
    {
        get
        {
            return _baseItem.text;
        }
    }

    //--------------------------------------------------------
    public float zHeight
    {
        get
        {
            return _zHeight;
        }
    }

    //--------------------------------------------------------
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

    //--------------------------------------------------------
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

    //--------------------------------------------------------
    public syvelinGui3dEveRowPulseProEvent onValueChangeCallback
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

    //--------------------------------------------------------
    public syvelinGui3dEveRowProEvent onClickedCallback
    {
        get
        {
            return _onClickedCallback;
        }
        set
        {
            // Removes the previous handler from the base row before adding the new one, so
            // repeated assignments do not stack; a null value simply removes the old one.
            _baseItem.onClickedCallback -= _onClickedCallback;
            _onClickedCallback = value;
            _baseItem.onClickedCallback += _onClickedCallback;
        }
    }

    //--------------------------------------------------------
    public syvelinGui3dEveRowPulseProEvent onSwitchCallback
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

    //--------------------------------------------------------
    public syvelinGui3dEveRowProEvent onClick
    {
        get
        {
            return _baseItem.onClickedCallback;
        }
        set
        {
            // Unlike onClickedCallback, this replaces the base row's whole click callback,
            // including a handler added there, while _onClickedCallback still holds its old value.
            _baseItem.onClickedCallback = value;
        }
    }

    //--------------------------------------------------------
    public void Update()
    {
        update_presentation();
    }

    //--------------------------------------------------------
    public void onAwake(MonoBehaviour behaviour)
    {
        _behaviour = behaviour;
        GameObject oGameObject = _behaviour.gameObject;

        // The base row must be awake before its item's events can be subscribed and before
        // update_presentation reads its size.
        _baseItem.onAwake(behaviour);
        _baseItem.item.onScreenChangedCallback += onScreenChanged;
        _baseItem.item.onLayerChangedCallback += onLayerChanged;
        _baseItem.item.onSizeChangedCallback += onSizeChanged;
        _baseItem.item.onTransparencyCallback += onTransparencyChanged;
        _baseItem.PercentualAreaRegion = 50f;

        // Z offset for the button; it also becomes zHeight at the end of this method.
        Vector3 localPosition = new Vector3(0f, 0f, -0.001f);
        _pulse = syvelin.Unity.Gui.System.CreateButton();
        _pulse.item.gameObject.transform.parent = oGameObject.transform;
        // Only z is replaced here; x and y are set by update_presentation.
        _pulse.item.gameObject.transform.localPosition = new Vector3(_pulse.item.gameObject.transform.localPosition.x, _pulse.item.gameObject.transform.localPosition.y, localPosition.z);
        _pulse.text.text = string.Empty;
        _pulse.item.mesh.texture = syvelin.Unity.Gui.System.skin.eveIcons.texture;
        Vector4 transformUV = syvelin.Unity.Gui.System.skin.eveIcons.Get("perimeter");
        _pulse.item.mesh.textureSize = new Vector2(transformUV.x, transformUV.y);
        _pulse.item.mesh.textureOffset = new Vector2(transformUV.z, transformUV.w);
        // The button is not toggled itself; on/off state is tracked here through the down and up
        // callbacks.
        _pulse.toggle = false;
        _pulse.onGfxStateCallback = (sender, eState) =>
        {
        };

        // Press: sets state, shows the selected sprite and selection colour, then notifies. Reuses
        // the transformUV local from onAwake.
        _pulse.onDownCallback += sender =>
        {
            _pulseState = true;

            _pulse.item.mesh.texture = syvelin.Unity.Gui.System.skin.eveIconsSelected.texture;
            transformUV = syvelin.Unity.Gui.System.skin.eveIconsSelected.Get("perimeter");
            _pulse.item.mesh.textureSize = new Vector2(transformUV.x, transformUV.y);
            _pulse.item.mesh.textureOffset = new Vector2(transformUV.z, transformUV.w);
            _pulse.item.mesh.color = syvelin.Unity.Gui.System.skin.eveSelectionColor;

            if (_onValueChangeCallback != null)
            {
                _onValueChangeCallback(this);
            }
        };

        // Release mirrors the press: clears state, restores the plain sprite in white, then
        // notifies, so listeners see two calls per press.
        _pulse.onUpCallback += sender =>
        {
            _pulseState = false;

            _pulse.item.mesh.texture = syvelin.Unity.Gui.System.skin.eveIcons.texture;
            transformUV = syvelin.Unity.Gui.System.skin.eveIcons.Get("perimeter");
            _pulse.item.mesh.textureSize = new Vector2(transformUV.x, transformUV.y);
            _pulse.item.mesh.textureOffset = new Vector2(transformUV.z, transformUV.w);
            _pulse.item.mesh.color = Color.white;

            if (_onValueChangeCallback != null)
            {
                _onValueChangeCallback(this);
            }
        };

        // zHeight reports the button's z offset, -0.001.
        _zHeight = localPosition.z;
    }

    //--------------------------------------------------------
    public void onDestroy()
    {
        // Only the base row is torn down; this row opens no keyboard.
        _baseItem.onDestroy();
    }

    //--------------------------------------------------------
    private void onScreenChanged(float w, float h)
    {
        update_presentation();
    }

    //--------------------------------------------------------
    private void onLayerChanged(GameObject oObj, int previousLayer)
    {
        // Keeps the button on the row's layer.
        _pulse.item.layer = oObj.layer;
    }

    //--------------------------------------------------------
    private void onSizeChanged(syvelinIGui3dItem oObj, Vector3 newSize, Vector3 previousSize)
    {
        update_presentation();
    }

    //--------------------------------------------------------
    private void onTransparencyChanged(float transparency)
    {
        // The button follows the row's transparency.
        _pulse.item.transparency = transparency;
    }

    //--------------------------------------------------------
    private void update_presentation()
    {
        // Example: row 10 by 2 and CalculateHeightRow(0) = 1 give a button of 0.5 by 0.5 at x = 10
        // - 0.5 - 0.25 = 9.25, y = -1 + 0.25 = -0.75, keeping the z from onAwake.
        Vector3 oSize = _baseItem.item.size;
        _pulse.item.size = new Vector3(oSize.x * 0.06f, oSize.x * 0.06f, 0f);
        Vector3 localPosition = _pulse.item.gameObject.transform.localPosition;
        _pulse.item.size = new Vector3(msUtility.CalculateHeightRow(0) / 2f, msUtility.CalculateHeightRow(0) / 2f, 0);
        _pulse.item.gameObject.transform.localPosition = new Vector3(oSize.x - _pulse.item.size.x - _pulse.item.size.x * .5f
            , -oSize.y / 2f + _pulse.item.size.y / 2f, localPosition.z);
    }

    // Impliement syvelinIGui3dEveRowPulseController
    //--------------------------------------------------------
    public bool GetValue()
    {
        return _pulseState;
    }

    //--------------------------------------------------------
    public void SetValue(bool newValue)
    {
        // Sets state and sprite without raising onValueChangeCallback, so callers must notify
        // themselves if needed.
        _pulseState = newValue;
        Vector4 transformUV = syvelin.Unity.Gui.System.skin.eveIcons.Get("perimeter");

        if (_pulseState)
        {
            _pulse.item.mesh.texture = syvelin.Unity.Gui.System.skin.eveIconsSelected.texture;
            transformUV = syvelin.Unity.Gui.System.skin.eveIconsSelected.Get("perimeter");
            _pulse.item.mesh.textureSize = new Vector2(transformUV.x, transformUV.y);
            _pulse.item.mesh.textureOffset = new Vector2(transformUV.z, transformUV.w);
            _pulse.item.mesh.color = syvelin.Unity.Gui.System.skin.eveSelectionColor;
        }
        else
        {
            _pulse.item.mesh.texture = syvelin.Unity.Gui.System.skin.eveIcons.texture;
            transformUV = syvelin.Unity.Gui.System.skin.eveIcons.Get("perimeter");
            _pulse.item.mesh.textureSize = new Vector2(transformUV.x, transformUV.y);
            _pulse.item.mesh.textureOffset = new Vector2(transformUV.z, transformUV.w);
            _pulse.item.mesh.color = Color.white;
        }
    }
}
