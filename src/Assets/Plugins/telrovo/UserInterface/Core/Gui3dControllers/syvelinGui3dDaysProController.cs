/// <summary>
/// 
/// </summary>
public class syvelinGui3dDaysProController : syvelinIGui3dBaseController, syvelinIGui3dDaysProController
{
    #region Members

    /// <summary>
    /// Owning component, set in onAwake. Its GameObject holds the base item and is the parent of
    /// the text and of all seven day buttons.
    /// </summary>
    private UnityEngine.MonoBehaviour _behaviour = null;
    /// <summary>
    /// Background item created in onAwake. Its size drives update_presentation, and its four change
    /// callbacks are routed to the private handlers below.
    /// </summary>
    private syvelinGui3dItem _baseItem = null;
    private syvelinGui3dMeshText _textItem = null;
    /// <summary>
    /// Seven day buttons, ordered Monday to Sunday by the loop in onAwake. Index i matches bit
    /// 1&lt;&lt;i in _maskDays, so Monday is 1, Saturday is 32 and Sunday is 64.
    /// </summary>
    private syvelinIGui3dButtonProController[] _days = new syvelinIGui3dButtonProController[7];
    /// <summary>
    /// Bitmask of selected days in the range 0..127. The maskDays setter replaces it whole, while
    /// each button's click handler sets or clears only its own bit.
    /// </summary>
    private int _maskDays = 0;
    /// <summary>
    /// When false, any day that becomes selected clears the other six and reduces _maskDays to that
    /// day's bit alone.
    /// </summary>
    private bool _multiSelection = true;
    /// <summary>
    /// When true, a click that would clear the last remaining bit is undone. The bit and the
    /// button's selection are restored and no change callback fires. The maskDays setter does not
    /// read this flag, so assigning 0 still leaves no day selected.
    /// </summary>
    private bool _alwaysOneSelected = false;
    /// <summary>
    /// A single listener, called with this controller after the mask changes through the setter or
    /// a click. It is not called when a click is reverted because of _alwaysOneSelected.
    /// </summary>
    private syvelinGui3dDaysProControllerEvent _onChangeCallback = null;

    #endregion

    #region Properties

    /// <summary>
    /// 
    /// </summary>
    public syvelinIGui3dItem item { get { return _baseItem; } }

    /// <summary>
    /// 
    /// </summary>
    public syvelinIGui3dMeshText text { get { return _textItem; } }

    /// <summary>
    /// 
    /// </summary>
    /// <returns></returns>
    public float zHeight { get { return 0; } }

    /// <summary>
    /// 
    /// </summary>
    public int maskDays
    {
        get
        {
            return _maskDays;
        }
        set
        {
            // Only the low seven bits are stored and compared, so 130 is treated as 2. Assigning a
            // value whose masked form equals the stored mask does nothing, and no callback fires.
            if (_maskDays != (value & 127))
            {
                _maskDays = (value & 127);

                // In multi-selection mode every button mirrors its bit, but only while button 0 is
                // in toggle mode. Otherwise the mask is stored and the buttons are left untouched.
                if (_multiSelection)
                {
                    if (_days[0].toggle)
                    {
                        _days[0].selected = ((_maskDays & 1 ) == 1 )? true: false;
                        _days[1].selected = ((_maskDays & 2 ) == 2 )? true: false;
                        _days[2].selected = ((_maskDays & 4 ) == 4 )? true: false;
                        _days[3].selected = ((_maskDays & 8 ) == 8 )? true: false;
                        _days[4].selected = ((_maskDays & 16) == 16)? true: false;
                        _days[5].selected = ((_maskDays & 32) == 32)? true: false;
                        _days[6].selected = ((_maskDays & 64) == 64)? true: false;
                    }
                }
                else
                {
                    // In single-selection mode all buttons are cleared first, then only the lowest
                    // set bit is kept, which is the earliest day counting from Monday. For
                    // example, 12 (bits 4 and 8) selects _days[2] and stores 4. The comparison
                    // above uses the unreduced value, so assigning 12 while 4 is stored still runs
                    // this block and fires the callback. A value of 0 leaves every button
                    // unselected.
                    _days[0].selected = _days[1].selected = _days[2].selected = _days[3].selected = _days[4].selected = _days[5].selected = _days[6].selected = false;

                    if ((_maskDays & 1) == 1)
                    {
                        _days[0].selected = true;
                        _maskDays = 1;
                    }
                    else if ((_maskDays & 2) == 2)
                    {
                        _days[1].selected = true;
                        _maskDays = 2;
                    }
                    else if ((_maskDays & 4) == 4)
                    {
                        _days[2].selected = true;
                        _maskDays = 4;
                    }
                    else if ((_maskDays & 8) == 8)
                    {
                        _days[3].selected = true;
                        _maskDays = 8;
                    }
                    else if ((_maskDays & 16) == 16)
                    {
                        _days[4].selected = true;
                        _maskDays = 16;
                    }
                    else if ((_maskDays & 32) == 32)
                    {
                        _days[5].selected = true;
                        _maskDays = 32;
                    }
                    else if ((_maskDays & 64) == 64)
                    {
                        _days[6].selected = true;
                        _maskDays = 64;
                    }
                }

                // Runs after the buttons have been updated, so a listener reading maskDays sees
                // the reduced single-selection value.
                if (_onChangeCallback != null)
                {
                    _onChangeCallback(this);
                }
            }
        }
    }

    /// <summary>
    /// 
    /// </summary>
    public bool toggle
    {
        get
        {
            // Read from button 0 only. The setter below writes the same value to all seven
            // buttons.
            return _days[0].toggle;
        }
        set
        {
            if (_days[0].toggle != value)
            {
                // The chained assignment gives every button the same toggle value. The check above
                // skips the write when button 0 already matches.
                _days[0].toggle = _days[1].toggle = _days[2].toggle = _days[3].toggle = _days[4].toggle = _days[5].toggle = _days[6].toggle = value;
            }
        }
    }

    /// <summary>
    /// 
    /// </summary>
    public bool multiSelection
    {
        get
        {
            return _multiSelection;
        }
        set
        {
            // Switching mode does not re-apply the current mask. The reduction to one day happens
            // only on the next maskDays assignment or the next click.
            _multiSelection = value;
        }
    }

    /// <summary>
    /// 
    /// </summary>
    public bool alwaysOneSelected
    {
        get
        {
            return _alwaysOneSelected;
        }
        set
        {
            // Takes effect on the next click only. The mask and the current selection are not
            // checked when the flag is set.
            _alwaysOneSelected = value;
        }
    }

    /// <summary>
    /// 
    /// </summary>
    public syvelinIGui3dButtonProController[] days
    {
        get
        {
            // Returns the live array, so callers can change individual buttons without the
            // controller updating _maskDays.
            return _days;
        }
    }

    #endregion

    #region Finals Methods

    /// <summary>
    /// 
    /// </summary>
    public void Update()
    {
        // Recomputes the text and button layout on every call.
        update_presentation();
    }

    /// <summary>
    /// 
    /// </summary>
    public syvelinGui3dDaysProControllerEvent onChangeCallback
    {
        get
        {
            return _onChangeCallback;
        }
        set
        {
            // Assignment replaces any previous listener, because only one delegate is held.
            _onChangeCallback = value;
        }
    }

    /// <summary>
    /// 
    /// </summary>
    /// <param name="behaviour"></param>
    public void onAwake(UnityEngine.MonoBehaviour behaviour)
    {
        // Must run before any other member is used, since it creates the base item, the text and
        // all seven buttons that the other methods dereference.
        _behaviour = behaviour;
        UnityEngine.GameObject gobj = _behaviour.gameObject;

        // init base
        _baseItem          = new syvelinGui3dItem();
        // The base item is bound to this GameObject's BoxCollider and to this controller. The four
        // subscriptions that follow route screen, layer, size and transparency changes into this
        // class.
        _baseItem.Init(gobj, gobj.GetComponent<UnityEngine.BoxCollider>(), this);
        _baseItem.onScreenChangedCallback  += new syvelinOnScreenChangedCallback (onScreenChanged );
        _baseItem.onLayerChangedCallback   += new syvelinOnLayerChangedCallback  (onLayerChanged  );
        _baseItem.onSizeChangedCallback    += new syvelinOnSizeChangedCallback   (onSizeChanged   );
        _baseItem.onTransparencyCallback   += new syvelinOnTransparencyCallback  (onTransparencyChanged);
        _baseItem.mesh.color                = syvelin.Unity.Gui.System.skin.backgroundColor;
        _baseItem.mesh.texture              = syvelin.Unity.Gui.System.skin.backgroundTexture;

        // init text
        UnityEngine.Vector3 v3Distance;
        // A small negative z offset shared by the text and every button, which places them apart
        // from the background plane along z.
        v3Distance           = new UnityEngine.Vector3(0, 0, -0.001f);
        _textItem            = new syvelinGui3dMeshText();
        _textItem.Init();
        _textItem.gameObject.name       = "_textItem";
        _textItem.text                  = string.Empty;
        _textItem.anchor                = UnityEngine.TextAnchor.MiddleCenter;
        _textItem.color                 = syvelin.Unity.Gui.System.skin.textColor;
        _textItem.gameObject.transform.parent           = gobj.transform;
        _textItem.gameObject.transform.localPosition    = v3Distance;

        // set days
        System.Globalization.DateTimeFormatInfo dtfi = System.Globalization.CultureInfo.CurrentCulture.DateTimeFormat;
        string[] aDayNames = dtfi.DayNames;
        // DayNames is indexed by DayOfWeek with Sunday at 0. Starting at Monday (1) and wrapping
        // from 7 back to Sunday (0) yields the order Monday through Saturday, then Sunday.
        int iDay = (int) System.DayOfWeek.Monday;

        for (int i=0; i<_days.Length; ++i)
        {
            // The label is the first two characters of the day name, upper-cased with the current
            // culture. Substring throws ArgumentOutOfRangeException if a name is shorter than two
            // characters.
            string day = aDayNames[iDay].Substring(0, 2).ToUpper();
            syvelinIGui3dButtonProController btn = syvelin.Unity.Gui.System.CreateButton();
            btn.item.gameObject.name        = day;
            btn.item.gameObject.transform.parent           = gobj.transform;
            btn.item.gameObject.transform.localPosition    = v3Distance;
            // The button's label and its GameObject name are both set to the two-letter
            // abbreviation.
            btn.label       = btn.item.gameObject.name;
            btn.item.mesh.texture = syvelin.Unity.Gui.System.skin.itemBackgroundTexture;
            // Restyles the button whenever its graphic state changes. Colours are read from the
            // skin at callback time, so a skin change shows on the next state change.
            btn.onGfxStateCallback += delegate(syvelinIGui3dButtonProController sender, syvelinGui3dButtonProController.EGfxState eState)
            {
                switch (eState)
                {
                    case syvelinGui3dButtonProController.EGfxState.Selected:
                    {
                        // Selected makes the background opaque and applies the skin's selected
                        // colours.
                        sender.item.mesh.isTrasparent = false;
                        sender.item.mesh.color = syvelin.Unity.Gui.System.skin.backgroundSelectedColor;
                        sender.text.color      = syvelin.Unity.Gui.System.skin.textSelectedColor;
                        sender.text.Update();
                        break;
                    }
                    case syvelinGui3dButtonProController.EGfxState.LongDown:
                    {
                        // Unity's Color multiplication scales all four channels, so both colours
                        // are halved, alpha included. The transparency flag keeps whatever value
                        // it had.
                        sender.item.mesh.color = syvelin.Unity.Gui.System.skin.backgroundColor * 0.5f;
                        sender.text.color      = syvelin.Unity.Gui.System.skin.textColor       * 0.5f;
                        sender.text.Update();
                        break;
                    }
                    case syvelinGui3dButtonProController.EGfxState.NotSelected:
                    {
                        // NotSelected makes the background transparent again and restores the
                        // normal colours.
                        sender.item.mesh.isTrasparent = true;
                        sender.item.mesh.color = syvelin.Unity.Gui.System.skin.backgroundColor;
                        sender.text.color      = syvelin.Unity.Gui.System.skin.textColor;
                        sender.text.Update();
                        break;
                    }
                    case syvelinGui3dButtonProController.EGfxState.Disable:
                    {
                        // Disable changes only the colours and leaves the transparency flag as it
                        // was.
                        sender.item.mesh.color = syvelin.Unity.Gui.System.skin.backgroundDisabledColor;
                        sender.text.color      = syvelin.Unity.Gui.System.skin.textDisabledColor;
                        sender.text.Update();
                        break;
                    }
                }
            };
            // Called after the state handler is attached and before the button is stored in _days.
            btn.Update();
            _days[i] = btn;
            iDay++;
            // Wraps from 7 back to Sunday, so the seventh button gets Sunday's name.
            if (iDay == _days.Length)
            {
                iDay = (int) System.DayOfWeek.Sunday;
            }
        }

        // Monday's click handler (bit 1). The six handlers below follow the same pattern with bits
        // 2 to 64 and differ only in which buttons they clear. Each reads sender.selected to
        // decide whether to set or clear its bit.
        _days[0].onClickedCallback += delegate(syvelinIGui3dButtonProController sender)
        {
            if (sender.selected)
            {
                _maskDays |= 1;
                
                if (!_multiSelection)
                {
                    // In single-selection mode the other six days are deselected and the mask
                    // becomes exactly this bit. For example, a mask of 40 becomes 1 when Monday is
                    // selected.
                    _days[1].selected = _days[2].selected = _days[3].selected = _days[4].selected = _days[5].selected = _days[6].selected = false;
                    _maskDays = 1;
                }
            }
            else
            {
                _maskDays &= ~1;
                // For example, with a mask of 1, deselecting Monday gives 0. The bit is restored
                // to 1, the button is reselected, and the early return skips the callback.
                if (_alwaysOneSelected && (_maskDays == 0))
                {
                    _maskDays |= 1;
                    sender.selected = true;
                    return;
                }
            }
            // Reached for every set, and for every clear that was not reverted.
            if (_onChangeCallback != null)
            {
                _onChangeCallback(this);
            }
        };
        // Tuesday, bit 2.
        _days[1].onClickedCallback += delegate(syvelinIGui3dButtonProController sender)
        {
            if (sender.selected)
            {
                _maskDays |= 2;

                if (!_multiSelection)
                {
                    _days[0].selected = _days[2].selected = _days[3].selected = _days[4].selected = _days[5].selected = _days[6].selected = false;
                    _maskDays = 2;
                }
            }
            else
            {
                _maskDays &= ~2;
                if (_alwaysOneSelected && (_maskDays == 0))
                {
                    _maskDays |= 2;
                    sender.selected = true;
                    return;
                }
            }
            if (_onChangeCallback != null)
            {
                _onChangeCallback(this);
            }
        };
        // Wednesday, bit 4.
        _days[2].onClickedCallback += delegate(syvelinIGui3dButtonProController sender)
        {
            if (sender.selected)
            {
                _maskDays |= 4;

                if (!_multiSelection)
                {
                    _days[0].selected = _days[1].selected = _days[3].selected = _days[4].selected = _days[5].selected = _days[6].selected = false;
                    _maskDays = 4;
                }
            }
            else
            {
                _maskDays &= ~4;
                if (_alwaysOneSelected && (_maskDays == 0))
                {
                    _maskDays |= 4;
                    sender.selected = true;
                    return;
                }
            }
            if (_onChangeCallback != null)
            {
                _onChangeCallback(this);
            }
        };
        // Thursday, bit 8.
        _days[3].onClickedCallback += delegate(syvelinIGui3dButtonProController sender)
        {
            if (sender.selected)
            {
                _maskDays |= 8;

                if (!_multiSelection)
                {
                    _days[0].selected = _days[1].selected = _days[2].selected = _days[4].selected = _days[5].selected = _days[6].selected = false;
                    _maskDays = 8;
                }
            }
            else
            {
                _maskDays &= ~8;
                if (_alwaysOneSelected && (_maskDays == 0))
                {
                    _maskDays |= 8;
                    sender.selected = true;
                    return;
                }
            }
            if (_onChangeCallback != null)
            {
                _onChangeCallback(this);
            }
        };
        // Friday, bit 16.
        _days[4].onClickedCallback += delegate(syvelinIGui3dButtonProController sender)
        {
            if (sender.selected)
            {
                _maskDays |= 16;

                if (!_multiSelection)
                {
                    _days[0].selected = _days[1].selected = _days[2].selected = _days[3].selected = _days[5].selected = _days[6].selected = false;
                    _maskDays = 16;
                }
            }
            else
            {
                _maskDays &= ~16;
                if (_alwaysOneSelected && (_maskDays == 0))
                {
                    _maskDays |= 16;
                    sender.selected = true;
                    return;
                }
            }
            if (_onChangeCallback != null)
            {
                _onChangeCallback(this);
            }
        };
        // Saturday, bit 32.
        _days[5].onClickedCallback += delegate(syvelinIGui3dButtonProController sender)
        {
            if (sender.selected)
            {
                _maskDays |= 32;

                if (!_multiSelection)
                {
                    _days[0].selected = _days[1].selected = _days[2].selected = _days[3].selected = _days[4].selected = _days[6].selected = false;
                    _maskDays = 32;
                }
            }
            else
            {
                _maskDays &= ~32;
                if (_alwaysOneSelected && (_maskDays == 0))
                {
                    _maskDays |= 32;
                    sender.selected = true;
                    return;
                }
            }
            if (_onChangeCallback != null)
            {
                _onChangeCallback(this);
            }
        };
        // Sunday, bit 64.
        _days[6].onClickedCallback += delegate(syvelinIGui3dButtonProController sender)
        {
            if (sender.selected)
            {
                _maskDays |= 64;

                if (!_multiSelection)
                {
                    _days[0].selected = _days[1].selected = _days[2].selected = _days[3].selected = _days[4].selected = _days[5].selected = false;
                    _maskDays = 64;
                }
            }
            else
            {
                _maskDays &= ~64;
                if (_alwaysOneSelected && (_maskDays == 0))
                {
                    _maskDays |= 64;
                    sender.selected = true;
                    return;
                }
            }
            if (_onChangeCallback != null)
            {
                _onChangeCallback(this);
            }
        };
    }

    /// <summary>
    /// 
    /// </summary>
    public void onDestroy()
    {
        // Releases the text first, then the base item.
        _textItem.Term();
        _baseItem.Term();
    }

    #endregion

    #region Private Methods

    /// <summary>
    /// 
    /// </summary>
    /// <param name="w"></param>
    /// <param name="h"></param>
    private void onScreenChanged(float w, float h)
    {
        // A screen size change triggers a relayout.
        update_presentation();
    }

    /// <summary>
    /// 
    /// </summary>
    /// <param name="oObj"></param>
    /// <param name="previousLayer"></param>
    private void onLayerChanged(UnityEngine.GameObject oObj, int previousLayer)
    {
        // Copies the owner's current layer onto every button and the text, so all of them follow
        // the owner's layer.
        for (int i=0; i<_days.Length; ++i)
        {
            _days[i].item.layer = oObj.layer;
        }
        _textItem.gameObject.layer = oObj.layer;
    }

    /// <summary>
    /// 
    /// </summary>
    /// <param name="oObj"></param>
    /// <param name="newSize"></param>
    /// <param name="previousSize"></param>
    private void onSizeChanged(syvelinIGui3dItem oObj, UnityEngine.Vector3 newSize, UnityEngine.Vector3 previousSize)
    {
        update_presentation();
    }

    /// <summary>
    /// 
    /// </summary>
    /// <param name="transparency"></param>
    private void onTransparencyChanged(float transparency)
    {
        // Applies the owner's transparency to every button and to the text.
        for (int i=0; i<_days.Length; ++i)
        {
            _days[i].item.transparency = transparency;
        }
        _textItem.transparency = transparency;
    }

    /// <summary>
    /// 
    /// </summary>
    private void update_presentation()
    {
        // text
        _textItem.containerSize = _baseItem.size;
        // The text is sized to the whole control before the day cells are laid out.
        _textItem.Update();

        UnityEngine.Vector3 vScale = UnityEngine.Vector3.one;
        UnityEngine.Vector3 vSize  = _baseItem.size;
        UnityEngine.Vector3 vPos   = _textItem.transform.localPosition;
        // Each cell gets one seventh of the control's width and keeps its full height and depth.
        vSize.x = vSize.x / 7; // 7 => Days
        // fXY is the cell's width-to-height ratio, and the longer axis of the mesh scale is
        // reduced by it. A cell of 2 by 1 gives fXY 2 and a scale of (0.5, 1, 1). A cell of 1 by 2
        // gives fXY 0.5 and a scale of (1, 0.5, 1). A height of zero produces an infinite or NaN
        // ratio rather than an exception.
        float fXY = vSize.x / vSize.y;
        if (fXY >= 1)
        {
            vScale.x = vScale.x/fXY;
        }
        else
        {
            vScale.y = vScale.y*fXY;
        }
        // y is set to 0, while z keeps the text's small offset from the background.
        vPos.y = 0;

        for (int i=0; i<_days.Length; ++i)
        {
            // Cells start at x = 0 and step right by one cell width, so a cell width of 1 places
            // the days at x = 0 through 6.
            vPos.x = i*vSize.x;
            _days[i].item.mesh.scale   = vScale;
            _days[i].item.size         = vSize;
            _days[i].item.transform.localPosition = vPos;
        }
    }

    #endregion
}
