/*
 * Builds a lockable row control: a base row controller plus a lock icon button and a hidden,
 * masked text field for password entry. Clicking the lock shows the text field and passes the
 * click on to it. When the keyboard reports Done, the typed text is hashed and compared with
 * password. A match toggles isUnlock, swaps the lock sprite and raises the value-change callback;
 * a mismatch raises the start-animation callback instead. onAwake must run before Update, SetValue
 * or any row event, because it creates _lock and oText, which those methods use without checks.
 */
using UnityEngine;

//----------------------------------------------------------------------------------------------------------
public class syvelinGui3dEveRowLockProController : syvelinIGui3dBaseController, syvelinIGui3dEveRowLockProController
{
    private MonoBehaviour _behaviour;
    /// <summary>
    /// Inner row controller that owns the row's item, text and click callback; most row properties
    /// below simply forward to it.
    /// </summary>
    private syvelinGui3dEveRowProController _baseItem = new syvelinGui3dEveRowProController();

    /// <summary>
    /// Compared by string equality with msUtility.CalculateMD5Hash of the typed text. It starts
    /// empty and the setter stores the value unchanged, so callers must supply it in the form that
    /// hash call returns.
    /// </summary>
    private string _password = string.Empty;
    private syvelinIGui3dButtonProController _lock;
    private syvelinIGui3dTextProController oText;
    /// <summary>
    /// Starts false; it changes only on a matching password entry or through SetValue, and GetValue
    /// returns it.
    /// </summary>
    private bool isUnlock;

    private float _zHeight;

    /// <summary>
    /// Raised after each successful toggle. onSwitchCallback reads and writes this same field, so
    /// assigning either one replaces the other.
    /// </summary>
    syvelinGui3dEveRowLockProEvent _onValueChangeCallback;
    /// <summary>
    /// Raised when a Done entry does not match; syvelinGui3dEveRowLockPro subscribes to it in Awake
    /// to run its blink coroutine.
    /// </summary>
    syvelinGui3dEveRowLockProEvent _onStartAnimationCallback;

    public syvelinGui3dEveRowLockProController()
    {
    }

    //--------------------------------------------------------
    public syvelinIGui3dButtonProController lockButton
    {
        get { return _lock; }
    }

    //--------------------------------------------------------
    public string password
    {
        get { return _password; }
        set
        {
            _password = value;
        }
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
    public syvelinGui3dEveRowLockProEvent onValueChangeCallback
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
    public syvelinGui3dEveRowLockProEvent onStartAnimationCallback
    {
        get
        {
            return _onStartAnimationCallback;
        }
        set
        {
            _onStartAnimationCallback = value;
        }
    }

    //--------------------------------------------------------
    public syvelinGui3dEveRowLockProEvent onSwitchCallback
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
        // Reads and writes the base row's click callback directly, so assigning here replaces
        // whatever handler it held.
        get
        {
            return _baseItem.onClickedCallback;
        }
        set
        {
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
        Vector3 localPosition;

        // The base row must be awake first: the handlers attached next hang off its item, and
        // update_presentation later reads that item's size.
        _baseItem.onAwake(behaviour);
        _baseItem.item.onScreenChangedCallback += onScreenChanged;
        _baseItem.item.onLayerChangedCallback += onLayerChanged;
        _baseItem.item.onSizeChangedCallback += onSizeChanged;
        _baseItem.item.onTransparencyCallback += onTransparencyChanged;
        _baseItem.overflowScale = new Vector3(.45f, 1.0f);

            // Z offset for the lock; the same value becomes zHeight at the end of this method.
            localPosition = new Vector3(0f, 0f, -0.001f);
            _lock = syvelin.Unity.Gui.System.CreateButton();
            _lock.item.gameObject.transform.parent = oGameObject.transform;
            // Only z is replaced here; x and y are set by update_presentation from the row size.
            _lock.item.gameObject.transform.localPosition = new Vector3(_lock.item.gameObject.transform.localPosition.x, _lock.item.gameObject.transform.localPosition.y, localPosition.z);
            _lock.text.text = string.Empty;
            _lock.item.mesh.texture = syvelin.Unity.Gui.System.skin.eveIcons.texture;
            // Get packs the sprite rectangle as size in x,y and offset in z,w, which the next two
            // lines split apart; the same pattern recurs wherever the lock sprite changes.
            Vector4 transformUV = syvelin.Unity.Gui.System.skin.eveIcons.Get("lock");
            _lock.item.mesh.textureSize = new Vector2(transformUV.x, transformUV.y);
            _lock.item.mesh.textureOffset = new Vector2(transformUV.z, transformUV.w);
            _lock.onGfxStateCallback = (sender, eState) =>
            {
            };
            _lock.item.mesh.color = Color.white;

            oText = syvelin.Unity.Gui.System.CreateText();
            oText.item.name = "inputText";
            oText.item.gameObject.transform.parent = oGameObject.transform;
            // The field is centred now, but update_presentation later sets its size and local
            // position explicitly.
            oText.item.AlignToScreen(syvelinAlignUtility.EMode.Center);

            // Entry is masked, editable and not allowed to overflow; Update applies these settings
            // before the field is hidden.
            oText.text.password = true;
            oText.placeholderValue = string.Empty;
            oText.editable = true;
            oText.text.overflow = false;
            oText.Update();

            // Z of -0.002 puts the field one step beyond the lock along the same axis.
            oText.item.transform.localPosition = new Vector3(0, 0, -0.002f);
            oText.item.gameObject.SetActive(false);

            oText.onKeyboardCallback += (sender, eAction, textController) =>
            {
                // Only Done is handled; any other keyboard action leaves the field and state
                // untouched.
                if (eAction == syvelinKeyboardManagerController.EKeybordAction.Done)
                {
                    // The field is hidden again whether or not the entry matched.
                    textController.item.isActive = false;
                    if (password == msUtility.CalculateMD5Hash(textController.text.text))
                    {
                        // The sprite is chosen from the state before toggling: a locked row gets
                        // the selected sprite and selection colour, the same look SetValue(true)
                        // gives.
                        if (!isUnlock)
                        {
                            _lock.item.mesh.texture = syvelin.Unity.Gui.System.skin.eveIconsSelected.texture;
                            // Reuses the transformUV local captured from onAwake.
                            transformUV = syvelin.Unity.Gui.System.skin.eveIconsSelected.Get("lock");
                            _lock.item.mesh.textureSize = new Vector2(transformUV.x, transformUV.y);
                            _lock.item.mesh.textureOffset = new Vector2(transformUV.z, transformUV.w);
                            _lock.item.mesh.color = syvelin.Unity.Gui.System.skin.eveSelectionColor;
                        }
                        else
                        {
                            _lock.item.mesh.texture = syvelin.Unity.Gui.System.skin.eveIcons.texture;
                            transformUV = syvelin.Unity.Gui.System.skin.eveIcons.Get("lock");
                            _lock.item.mesh.textureSize = new Vector2(transformUV.x, transformUV.y);
                            _lock.item.mesh.textureOffset = new Vector2(transformUV.z, transformUV.w);
                            _lock.item.mesh.color = Color.white;
                        }
                        // Toggled after the sprite update, so value-change handlers read the new
                        // state through GetValue.
                        isUnlock = !isUnlock;

                        if (_onValueChangeCallback != null)
                        {
                            _onValueChangeCallback(this);
                        }
                    }
                    else if (_onStartAnimationCallback != null)
                    {
                        _onStartAnimationCallback(this);
                    }
                    // The typed text is cleared after every Done, matched or not, so no earlier
                    // entry stays in the field.
                    textController.textValue = string.Empty;
                    textController.text.Update();
                }
            };

            // Assignment replaces the lock button's click handler. It shows the text field, then
            // hands the same click data to the field's own click callback, as if the field itself
            // had been clicked.
            _lock.item.selectionCallbacks.onClickedCallback = oData =>
            {
                oText.item.isActive = true;
                oText.item.selectionCallbacks.onClickedCallback(oData);
            };

        // zHeight reports the lock's z offset, -0.001.
        _zHeight = localPosition.z;
    }

    //--------------------------------------------------------
    public void onDestroy()
    {
        // Hides the keyboard before tearing down the base row, in case an entry was still open.
        syvelin.Unity.Gui.System.HideKeyboard();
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
        // Keeps the lock on the row's layer whenever the row's layer changes.
        _lock.item.layer = oObj.layer;
    }

    //--------------------------------------------------------
    private void onSizeChanged(syvelinIGui3dItem oObj, Vector3 newSize, Vector3 previousSize)
    {
        update_presentation();
    }

    //--------------------------------------------------------
    private void onTransparencyChanged(float transparency)
    {
        // The lock follows the row's transparency.
        _lock.item.transparency = transparency;
    }

    //--------------------------------------------------------
    private void update_presentation()
    {
        // Lays out the lock and text field from the row size. Example: row 10 by 2 and
        // CalculateHeightRow(0) = 1 give a lock of 0.5 by 0.5 at x = 10 - 0.5 - 0.25 = 9.25, y =
        // -1 + 0.25 = -0.75.
        Vector3 oSize = _baseItem.item.size;

        _lock.item.size = new Vector3(oSize.x * 0.06f, oSize.x * 0.06f, 0f);
        Vector3 localPosition = _lock.item.gameObject.transform.localPosition;
        _lock.item.size = new Vector3(msUtility.CalculateHeightRow(0) / 2f, msUtility.CalculateHeightRow(0) / 2f, 0);
        _lock.item.gameObject.transform.localPosition = new Vector3(oSize.x - _lock.item.size.x - _lock.item.size.x * .5f
            , -oSize.y / 2f + _lock.item.size.y / 2f, localPosition.z);

        _lock.Update();

        // Field width is half the row minus two lock widths (5 - 1 = 4 in the example above),
        // height half a row; it starts at the row's horizontal middle and sits on the row bottom
        // like the lock.
        oText.item.size = new Vector3(_baseItem.item.size.x / 2f - _lock.item.size.x * 2f, msUtility.CalculateHeightRow(0) / 2f);
        oText.item.transform.localPosition = new Vector3(_baseItem.item.size.x / 2f, -(_baseItem.item.size.y / 2f - oText.item.size.y / 2f), oText.item.transform.localPosition.z);
    }

    // Implement syvelinIGui3dEveRowLockProController
    //--------------------------------------------------------
    public bool GetValue()
    {
        return isUnlock;
    }

    //--------------------------------------------------------
    public void SetValue(bool value)
    {
        // Sets state and sprite without raising any callback, unlike the password path.
        isUnlock = value;

        if (isUnlock)
        {
            _lock.item.mesh.texture = syvelin.Unity.Gui.System.skin.eveIconsSelected.texture;
            Vector4 transformUV = syvelin.Unity.Gui.System.skin.eveIconsSelected.Get("lock");
            _lock.item.mesh.textureSize = new Vector2(transformUV.x, transformUV.y);
            _lock.item.mesh.textureOffset = new Vector2(transformUV.z, transformUV.w);
            _lock.item.mesh.color = syvelin.Unity.Gui.System.skin.eveSelectionColor;
        }
        else
        {
            _lock.item.mesh.texture = syvelin.Unity.Gui.System.skin.eveIcons.texture;
            Vector4 transformUV = syvelin.Unity.Gui.System.skin.eveIcons.Get("lock");
            _lock.item.mesh.textureSize = new Vector2(transformUV.x, transformUV.y);
            _lock.item.mesh.textureOffset = new Vector2(transformUV.z, transformUV.w);
            _lock.item.mesh.color = Color.white;
        }
    }
}
