/*
 * Drives a button that opens a single-value temperature tuner for one Eden parameter, ranging 5 to
 * 40 °C in 0.5 steps. Awake creates the tuner and a background plate and wires the callbacks. A
 * click shows the tuner beside the button or centred as a modal, depending on the view mode.
 * Releasing the slider or pressing add or sub passes the tuner value to set_value, which sends it
 * only when changed and logs it while a recorder is recording. Incoming frames overwrite the
 * stored and shown value, and refresh_status restyles the button or dims it while a reply is
 * pending.
 */
using UnityEngine;
using syvelin;
using syvelin.Eden;
using syvelin.Unity;
using syvelin.Unity.Gui;
using static syvelin.Unity.Gui.System;

public class syvelinEdenThermostat : MonoBehaviour
{
    /// <summary>
    /// Optional and set from outside through the write-only property; set_value checks it for null
    /// before use.
    /// </summary>
    syvelinIRecorder _recorder;
    syvelinIGui3dButtonController _background;

    syvelinIGui3dButtonController _btn;
    syvelinIGui3dTunerController _tuner;
    /// <summary>
    /// Last value sent or received; set_value compares against it so an unchanged value is not
    /// resent.
    /// </summary>
    private float _value;
    private syvelinEdenParameterController _edenController = new syvelinEdenParameterController();

    private syvelinEdenConponentGui _componentGui = new syvelinEdenConponentGui();

    public syvelinEdenThermostat()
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

    public syvelinIRecorder syvelinIRecorder
    {
        set { _recorder = value; }
    }

    public syvelinIGui3dTunerController syvelinIGui3dTunerController
    {
        get { return _tuner; }
    }

    void Awake()
    {
        useGUILayout = false;

        _edenController.onDataCallback += syvelin_eden_OnData;

        _btn = GetComponent<syvelinGui3dButton>().syvelinController;
        _btn.item.mesh.onGraphicStateSaved += syvelin_OnSaveCurrentState;
        _btn.item.selectionCallbacks.onClickedCallback += syvelin_OnClicked;

        // The tuner starts transparent, one unit in front of the camera's z, and inactive until
        // the button is clicked.
        _tuner = syvelinGui3dSystem.Create3dTuner().syvelinController;
        _tuner.item.mesh.isTrasparent = true;
        _tuner.item.transform.parent = transform;
        _tuner.item.transform.position = new Vector3(0f, 0f, syvelin.Unity.Gui.System.mainCamera.camera.transform.position.z + 1f);

        _tuner.tuner.item.selectionCallbacks.onUpCallback += syvelin_OnUp;

        _tuner.add.item.selectionCallbacks.onClickedCallback += syvelin_OnClickedAddSub;
        _tuner.sub.item.selectionCallbacks.onClickedCallback += syvelin_OnClickedAddSub;
        
        _tuner.suffix = "°C";
        _tuner.min = 5f;
        _tuner.max = 40f;
        _tuner.step = 0.5f;
        _tuner.value = _value;

        _tuner.Update();
        _tuner.item.isActive = false;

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

    void OnEnable()
    {
        refresh_status();
    }

    void OnDisable()
    {
    }

    /// <summary>
    /// Only saved states 1 and 3 are mirrored, onto the sub and add buttons, and their text is
    /// cleared so the graphic alone shows. Other states are ignored.
    /// </summary>
    void syvelin_OnSaveCurrentState(syvelinIGui3dMesh sender, int state)
    {
        var mg = _btn.item.mesh.GetGraphicState(state);
        
        syvelinIGui3dButtonController bx = null;
        
        switch (state) {
            case 1 : { bx = _tuner.sub; break; }
            case 3 : { bx = _tuner.add; break; }
        }
        
        if (bx != null) {
            bx.text.text = string.Empty;
            bx.text.Update();
            bx.item.mesh.color = mg.color;
            bx.item.mesh.texture = mg.texture;
            bx.item.mesh.textureSize = mg.textureSize;
            bx.item.mesh.textureOffset = mg.textureOffset;
        }
    }

    /// <summary>
    /// Classic and Hidden hide the button and place a 1 × 0.2 tuner over it, moved inside the
    /// screen. Modal centres a 1.5 × 0.5 tuner on screen instead. Both close through
    /// syvelin_OnLostFocus.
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
            case syvelinEEdenConponentGuiViewMode.Hidden:
                _btn.item.mesh.isTrasparent = true;
                _tuner.item.isActive = true;
                _tuner.item.size = new Vector3(1f, 0.2f, 0f);

                // The tuner is placed around the centre of the button's rendered bounds. x moves
                // left by half the width and y up by half the height, so centre (2, 1) gives (1.5,
                // 1.1).
                var pos = _btn.item.gameObject.GetComponent<Renderer>().bounds.center;
                _tuner.item.transform.position = new Vector3(
                    pos.x - _tuner.item.size.x * 0.5f, pos.y + _tuner.item.size.y * 0.5f, 0f);
                _tuner.Update();
                _tuner.item.MoveInsideScreen();
                syvelinGui3dSystem.ShowModalRegionUnder(_tuner.item, true, true, syvelin_OnLostFocus);
                break;

            case syvelinEEdenConponentGuiViewMode.Modal:
                _tuner.item.isActive = true;
                _tuner.item.size = new Vector3(1.5f, 0.5f, 0f);
                _tuner.Update();

                // Local scale divided by world scale cancels the parents' scale, so the tuner's
                // world scale becomes 1 and its size is in world units.
                var pScale = _tuner.item.transform.lossyScale;
                var scale = _tuner.item.transform.localScale;
                scale.x /= pScale.x;
                scale.y /= pScale.y;
                scale.z /= pScale.z;
                _tuner.item.transform.localScale = scale;
                
                _tuner.item.AlignToScreen(syvelinAlignUtility.EMode.Center);
                var pos2 = _tuner.item.transform.position;
                pos2.z = 0f;
                _tuner.item.transform.position = pos2;
                syvelinGui3dSystem.ShowModalRegionUnder(_tuner.item, true, false, syvelin_OnLostFocus);
                break;
        }
        
        syvelinGui3dSystem.SetBlurredBackground(_tuner.tuner.item);
    }
    
    /// <summary>
    /// Only hides the tuner and restyles; the value was already sent by the add, sub or release
    /// handlers.
    /// </summary>
    void syvelin_OnLostFocus()
    {
        _tuner.item.isActive = false;
        refresh_gui();
    }
    
    void syvelin_OnClickedAddSub(syvelinSelectionManager.SelectionData oData)
    {
        set_value(_tuner.value);
    }
    
    void syvelin_OnUp(syvelinSelectionManager.SelectionData oData)
    {
        set_value(_tuner.value);
    }

    /// <summary>
    /// Incoming data is read as a float and replaces both _value and the tuner display without
    /// sending anything back.
    /// </summary>
    void syvelin_eden_OnData(IFrame iFrame)
    {
        var value = iFrame.GetAsFloat();
        _value = value;
        _tuner.value = value;
        refresh_status();
    }

    /// <summary>
    /// A value equal to _value is not sent but is still recorded while recording. Each release or
    /// add/sub press therefore adds one recorder entry keyed by the parameter uid.
    /// </summary>
    void set_value(float value)
    {
        if (value != _value) {
            _value = value;
            _edenController.SendValue(_value);
            refresh_status();
        }
        
        if (_recorder != null) {
            if (_recorder.isRecording) {
                _recorder.Add(_edenController.uid, _value.ToString());
            }
        }
    }

    /// <summary>
    /// Pending-reply look: the button and text alpha drop to 0.25.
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
    /// Always uses graphic state 0. With enableCircle, a coloured state turns the button white and
    /// tints the background with that colour at the skin's background alpha.
    /// </summary>
    void refresh_gui()
    {
        var idx = 0;
        var mg = _btn.item.mesh.GetGraphicState(idx);
        if (mg != null) {
            _btn.item.mesh.SetGraphicState(idx);
                
            _background.item.isActive = _componentGui.enableCircle;
            if (_componentGui.enableCircle) {
                if (mg.isColored) {
                    _btn.item.mesh.color = Color.white;
                    _background.item.mesh.color = new Color(mg.color.r, mg.color.g, mg.color.b, syvelinGui3dSystem.skin.itemBackgroundColor.a);
                } else {
                    _background.item.mesh.color = syvelinGui3dSystem.skin.itemBackgroundColor;
                }
            }
        }

        // Hidden mode makes both meshes transparent. Otherwise transparency follows isHide, and a
        // non-interactive button gets the disabled colour.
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
    /// While a reply is pending, the dimmed look is kept rather than restyling.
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
