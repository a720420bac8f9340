/*
 * Drives a button that opens an hourly schedule editor for one Eden parameter: 7 × 24 float values
 * plus a mode flag. Awake builds the tuner and a background plate under this object and wires the
 * callbacks. Clicking the button shows the tuner in a modal region. Losing focus hides it and, if
 * the data differs from what was last received, sends the mode byte and all 168 values in one
 * packet. Incoming frames update _mode, _values and the tuner, and every change ends in
 * refresh_status, which dims the button while a reply is pending and otherwise restyles it.
 */
using UnityEngine;
using System;
using syvelin;
using syvelin.Eden;
using syvelin.Unity;
using syvelin.Unity.Gui;
using static syvelin.Unity.Gui.System;

public class syvelinEdenThermoWeek : MonoBehaviour
{
    syvelinIGui3dButtonController _background;

    syvelinIGui3dButtonController _btn;
    syvelinIGui3dTunerWeekController _tunerWeek;
    private syvelinEdenParameterController _edenController = new syvelinEdenParameterController();

    private syvelinEdenConponentGui _componentGui = new syvelinEdenConponentGui();
    /// <summary>
    /// Last mode received from the parameter, where 0 means manual. The starting value 0xff never
    /// matches a tuner mode, so is_data_equal reports a difference and the first close of the tuner
    /// always sends.
    /// </summary>
    private byte _mode = 0xff;
    /// <summary>
    /// Last received schedule, one float per hour of the week: 168 entries, 672 bytes.
    /// send_all_data compares the tuner's values against it before sending.
    /// </summary>
    float[] _values = new float[7 * 24];

    public syvelinEdenThermoWeek()
    {
    }

    public syvelinIEdenParameterController syvelinIEdenParameterController
    {
        get { return _edenController; }
    }

    public syvelinIEdenConponentGui syvelinIEdenConponentGui
    {
        get { return _componentGui; }
    }

    public syvelinIGui3dTunerWeekController syvelinIGui3dTunerWeekController
    {
        get { return _tunerWeek; }
    }

    void Awake()
    {
        useGUILayout = false;

        _edenController.onDataCallback += syvelin_eden_OnData;

        _btn = GetComponent<syvelinGui3dButton>().syvelinController;
        _btn.item.selectionCallbacks.onClickedCallback += syvelin_OnClicked;
        _btn.item.mesh.onGraphicStateSaved += syvelin_OnSaveCurrentState;

        // The tuner is parented to this object, placed one unit in front of the main camera's z,
        // and kept inactive until the button is clicked.
        _tunerWeek = syvelinGui3dSystem.Create3dTunerWeek().syvelinController;
        _tunerWeek.item.transform.parent = transform;
        _tunerWeek.item.transform.localPosition = new Vector3(
            0f, 0f, syvelin.Unity.Gui.System.mainCamera.camera.transform.position.z + 1f);
        _tunerWeek.text.text = name;
        
        // default
        _tunerWeek.SetParameters(5f, 40f, 0.5f, string.Empty, syvelin_OnFormatSliderValue);
        
        // It starts in manual mode with editing off; incoming mode data later overwrites manual.
        _tunerWeek.manual = true;
        _tunerWeek.edit = false;
        
        _tunerWeek.onModeChangeCallback += syvelin_onModeChange;
        
        _tunerWeek.Update();
        _tunerWeek.item.isActive = false;

        // A non-interactive plate drawn just behind the button at z 0.01. It follows the button's
        // size through onSizeChangedCallback, and refresh_gui decides whether it shows.
        _background = syvelinGui3dSystem.Create3dButton().syvelinController;
        _background.item.gameObject.name = "_background";
        _background.item.transform.parent = transform;
        _background.item.transform.localPosition = new Vector3(0f, 0f, 0.01f);
        _background.item.isInteractive = false;
        _background.item.mesh.color = syvelinGui3dSystem.skin.itemBackgroundColor;
        _background.item.mesh.texture = syvelinGui3dSystem.skin.itemBackgroundTexture;

        _btn.item.onSizeChangedCallback += (sender, newSize, previousSize) =>
        {
            _background.item.size = newSize;
        };
        _background.item.isActive = false;
        
        // The hide and interactive flags are updated before refresh_status, so the button is
        // styled from the new view settings.
        _componentGui.onViewCallback += (prmID, value) =>
        {
            _componentGui.SetHideData(prmID, value);
            _componentGui.SetInteractiveData(prmID, value);
            refresh_status();
        };
    }

    void Start()
    {
        refresh_gui();
    }

    void Update()
    {
    }

    /// <summary>
    /// OnEnable runs after Awake, so the controllers created there already exist when this first
    /// styling pass runs.
    /// </summary>
    void OnEnable()
    {
        refresh_status();
    }

    void OnDisable()
    {
    }
    
    /// <summary>
    /// Mirrors a saved button graphic state onto a tuner button so they share the button's look:
    /// states 0 to 4 map to off, on, copy, paste and edit.
    /// </summary>
    void syvelin_OnSaveCurrentState(syvelinIGui3dMesh sender, int state)
    {
        var mg = _btn.item.mesh.GetGraphicState(state);
        
        syvelinIGui3dButtonController bx = null;
        
        switch (state) {
            case 0 : { bx = _tunerWeek.btnOff; break; }
            case 1 : { bx = _tunerWeek.btnOn; break; }
            
            case 2 : { bx = _tunerWeek.btnCopy; break; }
            case 3 : { bx = _tunerWeek.btnPaste; break; }
            case 4 : { bx = _tunerWeek.btnEdit; break; }
        }
        
        bx.item.mesh.color = mg.color;
        bx.item.mesh.texture = mg.texture;
        bx.item.mesh.textureSize = mg.textureSize;
        bx.item.mesh.textureOffset = mg.textureOffset;
    }

    private string syvelin_OnFormatSliderValue(float val)
    {
        return val.ToString("F1");
    }

    /// <summary>
    /// Does nothing when the component is read-only. For the listed view modes, the tuner is sized
    /// to the camera width minus 0.1 by 1.5 high and centred on screen at z 0. Today is then
    /// selected and a modal region opens whose loss of focus calls syvelin_OnLostFocus.
    /// </summary>
    void syvelin_OnClicked(syvelinSelectionManager.SelectionData oData)
    {
        if (_componentGui.readOnly)
        {
            return;
        }

        switch (_componentGui.viewMode)
        {
            case syvelinEEdenConponentGuiViewMode.Classic:
            case syvelinEEdenConponentGuiViewMode.Modal:
            case syvelinEEdenConponentGuiViewMode.Hidden:
            {
                var camSize = syvelin.Unity.Gui.System.mainCamera.worldViewDelta;
                
                _tunerWeek.item.isActive = true;
                
                // Dividing local scale by world scale cancels the parents' scale. With local 1 and
                // lossy 0.5, local becomes 2 and the world scale returns to 1, so the size set
                // below is in world units.
                var pScale = _tunerWeek.item.transform.lossyScale;
                var scale = _tunerWeek.item.transform.localScale;
                scale.x /= pScale.x;
                scale.y /= pScale.y;
                scale.z /= pScale.z;
                _tunerWeek.item.transform.localScale = scale;
                
                _tunerWeek.item.size = new Vector3(camSize.x - 0.1f, 1.5f, 0f);
                _tunerWeek.item.AlignToScreen(syvelinAlignUtility.EMode.Center);
                
                var pos = _tunerWeek.item.transform.position;
                pos.z = 0f;
                _tunerWeek.item.transform.position = pos;
                
                _tunerWeek.Update();
                _tunerWeek.SelectToday();
                syvelinGui3dSystem.ShowModalRegionUnder(_tunerWeek.item, true, false, syvelin_OnLostFocus);
                break;
            }
        }
        
        // The blurred background is applied on every click that is not read-only, including view
        // modes the switch does not handle.
        syvelinGui3dSystem.SetBlurredBackground(_tunerWeek.item);
    }
    
    /// <summary>
    /// Closing ends editing and hides the tuner. The schedule is then sent only if it differs from
    /// the last received data, and the button is restyled.
    /// </summary>
    void syvelin_OnLostFocus()
    {
        _tunerWeek.edit = false;
        _tunerWeek.item.isActive = false;
        send_all_data();
        refresh_gui();
    }
    
    /// <summary>
    /// Odd states select graphic state 0 and even states select state 1. These are the same indices
    /// refresh_gui picks for manual and non-manual.
    /// </summary>
    void syvelin_onModeChange(int state)
    {
        if ((state & 0x1) == 0x1) {
            _btn.item.mesh.SetGraphicState(0);
        } else {
            _btn.item.mesh.SetGraphicState(1);
        }
    }

    /// <summary>
    /// Handles two frame shapes. One is a single byte holding only the mode. The other is binary
    /// data whose first byte is the mode, followed by the schedule's raw float bytes; mode 0 means
    /// manual.
    /// </summary>
    void syvelin_eden_OnData(IFrame iFrame)
    {
        switch (iFrame.typeValue) {
        case EValue.UChar:
            _mode = iFrame.GetAsUChar();
            _tunerWeek.manual = _mode == 0;
            break;
        case EValue.BinaryData:
        {
            // available is the byte count after the mode byte, so a frame of size zero has nothing
            // to read and is skipped.
            long available = (long)iFrame.dataSize - 1;
            if (available < 0) {
                break;
            }
            
            _mode = iFrame.bufferPtr[iFrame.dataPtrIndex];
            _tunerWeek.manual = _mode == 0;
            
            // The copy is capped by the schedule's 672 bytes and by the bytes left in the buffer
            // after the mode byte. A 673-byte frame fills all 168 floats, while a 1-byte frame
            // copies nothing and the tuner gets the previous values.
            long count = Math.Min(available, Buffer.ByteLength(_values));
            count = Math.Min(count, iFrame.bufferPtr.Length - ((long)iFrame.dataPtrIndex + 1));
            if (count > 0) {
                Buffer.BlockCopy(iFrame.bufferPtr, (int)iFrame.dataPtrIndex + 1, _values, 0, (int)count);
            }
            _tunerWeek.SetData(_values);
            break;
        }
        }
        
        refresh_status();
    }
    
    void send_all_data()
    {
        if (!is_data_equal()) {
            // Packet layout is one mode byte (0 manual, 1 otherwise) followed by 168 floats as raw
            // bytes, 1 + 672 bytes in all.
            byte[] bytes = new byte[672 + 1];
            bytes[0] = (_tunerWeek.manual == true) ? (byte)0x0 : (byte)0x1;
            Buffer.BlockCopy(_tunerWeek.hoursWeekValues, 0, bytes, 1, 7 * 24 * 4);
            
            _edenController.SendValue(bytes);
            refresh_status();
        }
    }
    
    /// <summary>
    /// True only when the tuner's mode matches _mode and every hourly value equals the last
    /// received one.
    /// </summary>
    bool is_data_equal()
    {
        byte mode = (_tunerWeek.manual == true) ? (byte)0x0 : (byte)0x1;
        if (mode != _mode) {
            return false;
        }
        
        var array = _tunerWeek.hoursWeekValues;
        for (int i = 0; i < _values.Length; i++) {
            if (_values[i] != array[i]) {
                return false;
            }
        }
        
        return true;
    }

    /// <summary>
    /// Pending-reply look: the button and text alpha drop to 0.25 while their colours stay
    /// unchanged.
    /// </summary>
    void waiting_state()
    {
        Color col = _btn.item.mesh.color;
        Color coltxt = _btn.text.color;
        col.a = coltxt.a = 0.25f;
        _btn.item.mesh.color = col;
        _btn.text.color = coltxt;
    }

    /// <summary>
    /// Picks graphic state 0 for manual and 1 otherwise; if the button has no such state, the
    /// circle styling is skipped. With enableCircle, a coloured state turns the button white and
    /// tints the background with that colour at the skin's background alpha.
    /// </summary>
    void refresh_gui()
    {
        var idx = (_tunerWeek.manual == true) ? 0 : 1;
        var mg = _btn.item.mesh.GetGraphicState(idx);
        if (mg != null) {
            _btn.item.mesh.SetGraphicState(idx);
                
            _background.item.isActive = _componentGui.enableCircle;
            if (_componentGui.enableCircle) {
                if (mg.isColored) {
                    _btn.item.mesh.color = Color.white;
                    _background.item.mesh.color = new Color(
                        mg.color.r, mg.color.g, mg.color.b,
                        syvelinGui3dSystem.skin.itemBackgroundColor.a);
                } else {
                    _background.item.mesh.color = syvelinGui3dSystem.skin.itemBackgroundColor;
                }
            }
        }

        // Hidden mode makes both meshes transparent. Other modes follow isHide and isInteractive,
        // and a non-interactive button gets the disabled colour.
        var comp = _componentGui.viewMode;
        if (comp == syvelinEEdenConponentGuiViewMode.Hidden) {
            _btn.item.mesh.isTrasparent = _background.item.mesh.isTrasparent = true;
        } else {
            _background.item.mesh.isTrasparent = _btn.item.mesh.isTrasparent = _componentGui.isHide;
            
            _btn.item.isInteractive = _componentGui.isInteractive;
            if (!_componentGui.isInteractive) {
                _btn.item.mesh.color = syvelinGui3dSystem.skin.textDisabledColor;
            }
        }
    }

    /// <summary>
    /// Central refresh point: while the parameter controller waits for a reply, the dimmed look is
    /// kept instead of restyling.
    /// </summary>
    void refresh_status()
    {
        if (_edenController.waitingResponse) {
            waiting_state();
        } else {
            refresh_gui();
        }
    }
}
