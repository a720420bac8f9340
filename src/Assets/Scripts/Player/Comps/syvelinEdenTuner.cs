/*
 * Lets the user edit a float parameter held by the Eden parameter controller through a 3D tuner
 * popup that opens from the button on this object. Values flow in two directions. Incoming frames
 * update the stored value and the tuner without sending anything back. User edits go through
 * set_value, which sends the value, refreshes the look and optionally records it. Awake must run
 * first, because it builds the tuner and background items and wires every callback. After that,
 * refresh_status chooses between a dimmed waiting look and a full refresh_gui, based on whether
 * the controller is still waiting for a response.
 */
using UnityEngine;
using syvelin.Unity.Gui;
using syvelin.Eden;
using syvelinControllerSystem = syvelin.Unity.Gui.System;

public class syvelinEdenTuner : MonoBehaviour
{
    #region classes
    

    #endregion
    #region properties

    /// <summary>
    /// Exposes the controller that sends values and raises onDataCallback when new data arrives.
    /// </summary>
    public syvelinIEdenParameterController syvelinIEdenParameterController { get { return _edenController; } }
    public syvelinIEdenConponentGui syvelinIEdenConponentGui               { get { return _componentGui; } }
    /// <summary>
    /// Write-only property: once a recorder is set, every set_value call adds an entry while it is
    /// recording.
    /// </summary>
    public syvelinIRecorder syvelinIRecorder                               { set { _recorder = value; } }
    public syvelinIGui3dTunerController syvelinIGui3dTunerController       { get { return _tuner; } }

    #endregion
    #region public

    public syvelinEdenTuner()
    {
        
    }

    /// <summary>
    /// Called on every tuner change while update-on-change is on, so values are sent during
    /// dragging rather than only on release.
    /// </summary>
    void _on_change(float value)
    {
        set_value(value);
    }

    /// <summary>
    /// _tuner is created in Awake, so this must be called after Awake. Delegate rules apply:
    /// calling with true twice adds the handler twice, and each false call removes only one copy.
    /// </summary>
    public void syvelinSetUpdateOnChange(bool bUpdateOnChange)
    {
        if (bUpdateOnChange)
            _tuner.tuner.onChangedCallback += _on_change;
        else
            _tuner.tuner.onChangedCallback -= _on_change;
    }

    #endregion
    #region protected

    #region MonoBehaviour

    void Awake()
    {
        useGUILayout = false;

        _edenController.onDataCallback += syvelin_eden_OnData;

        _btn = GetComponent<syvelinGui3dButton>().syvelinController;
        _btn.item.mesh.onGraphicStateSaved += syvelin_OnSaveCurrentState;
        _btn.item.selectionCallbacks.onClickedCallback += syvelin_OnClicked;

        // The tuner starts hidden with range -1000 to 1000 and step 0.1. A click on the button
        // shows it, and release or add/sub clicks commit its value.
        _tuner = syvelinGui3dSystem.Create3dTuner().syvelinController;
        _tuner.item.mesh.isTrasparent = true;
        _tuner.item.transform.parent = transform;
        // Places the tuner one unit beyond the main camera's z position.
        _tuner.item.transform.position = new Vector3(0.0f, 0.0f, syvelinControllerSystem.mainCamera.camera.transform.position.z + 1.0f);
        _tuner.tuner.item.selectionCallbacks.onUpCallback += syvelin_OnUp;
        _tuner.add.item.selectionCallbacks.onClickedCallback += syvelin_OnClickedAddSub;
        _tuner.sub.item.selectionCallbacks.onClickedCallback += syvelin_OnClickedAddSub;
        _tuner.suffix = string.Empty;
        _tuner.min = -1000.0f;
        _tuner.max = 1000.0f;
        _tuner.step = 0.1f;
        _tuner.value = _value;
        _tuner.Update();
        _tuner.item.isActive = false;

        _background = syvelinGui3dSystem.Create3dButton().syvelinController;
        _background.item.gameObject.name = "_background";
        _background.item.transform.parent = transform;
        // The background sits 0.01 behind the button along local z. Its size follows the button
        // through the size-changed callback below.
        _background.item.transform.localPosition = new Vector3(0.0f, 0.0f, 0.01f);
        _background.item.isInteractive = false;
        _background.item.mesh.color = syvelinGui3dSystem.skin.itemBackgroundColor;
        _background.item.mesh.texture = syvelinGui3dSystem.skin.itemBackgroundTexture;
        _btn.item.onSizeChangedCallback +=
            delegate(syvelinIGui3dItem oObj, Vector3 newSize, Vector3 previousSize)
            {
                _background.item.size = newSize;
            };
        _background.item.isActive = false;

        // When view data arrives for a parameter, the hide and interactive flags are updated
        // first, so the refresh that follows sees the new state.
        _componentGui.onViewCallback +=
            delegate(uint prmID, object value)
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

    #endregion
    #region syvelinGui


    /// <summary>
    /// Runs whenever the button's mesh saves a graphic state. States 1 and 3 are copied onto the
    /// tuner's sub and add buttons respectively, and any other state is ignored. The text on those
    /// buttons is cleared so only the copied texture shows.
    /// </summary>
    void syvelin_OnSaveCurrentState(syvelinIGui3dMesh sender, int state)
    {
        syvelinGui3dMeshGraphicState oGraphicState = _btn.item.mesh.GetGraphicState(state);

        syvelinIGui3dButtonController oTunerBtn = null;
        switch (state)
        {
            case 1: oTunerBtn = _tuner.sub; break;
            case 3: oTunerBtn = _tuner.add; break;
        }
        if (oTunerBtn != null)
        {
            oTunerBtn.text.text             = string.Empty;
            oTunerBtn.text.Update();
            oTunerBtn.item.mesh.color       = oGraphicState.color;
            oTunerBtn.item.mesh.texture     = oGraphicState.texture;
            oTunerBtn.item.mesh.textureSize = oGraphicState.textureSize;
            oTunerBtn.item.mesh.textureOffset = oGraphicState.textureOffset;
        }
    }

    void syvelin_OnClicked(syvelinSelectionManager.SelectionData oData)
    {
        // Read-only parameters never open the tuner.
        if (_componentGui.readOnly) { return; }

        switch (_componentGui.viewMode)
        {
            case syvelinEEdenConponentGuiViewMode.Classic:
            case syvelinEEdenConponentGuiViewMode.Hidden:
                _btn.item.mesh.isTrasparent = true;
                _tuner.item.isActive        = true;
                _tuner.item.size            = new Vector3(1.0f, 0.2f, 0.0f);

                // The tuner is offset half its width to the left and half its height upward from
                // the button's rendered center. With size (1, 0.2) that is 0.5 left and 0.1 up.
                Vector3 oPosition = _btn.item.gameObject.GetComponent<UnityEngine.Renderer>().bounds.center;
                _tuner.item.transform.position = 
                    new Vector3(oPosition.x - _tuner.item.size.x * 0.5f,
                                oPosition.y + _tuner.item.size.y * 0.5f,
                                0.0f);
                _tuner.Update();
                _tuner.item.MoveInsideScreen();
                // The modal region reports lost focus to syvelin_OnLostFocus, which hides the
                // tuner again.
                syvelinGui3dSystem.ShowModalRegionUnder(_tuner.item, true, true, syvelin_OnLostFocus);
            break;
            case syvelinEEdenConponentGuiViewMode.Modal:
                _tuner.item.isActive = true;
                _tuner.item.size = new Vector3(1.5f, 0.5f, 0.0f);
                _tuner.Update();
                
                // Divides local scale by world scale so the tuner's world scale comes out near 1
                // whatever its parents' scale is. For example, with a parent scale of 2, a local
                // scale of 1 becomes 0.5.
                Vector3 localScale = _tuner.item.transform.localScale; 
                Vector3 lossyScale = _tuner.item.transform.lossyScale;
                localScale.x /= lossyScale.x;
                localScale.y /= lossyScale.y;
                localScale.z /= lossyScale.z;
                _tuner.item.transform.localScale = localScale;
                _tuner.item.AlignToScreen(syvelinAlignUtility.EMode.Center);
                 
                Vector3 oPosition_modal = _tuner.item.transform.position;
                oPosition_modal.z = 0.0f;
                _tuner.item.transform.position = oPosition_modal;

                syvelinGui3dSystem.ShowModalRegionUnder(_tuner.item, true, false, syvelin_OnLostFocus);
            break;
            case syvelinEEdenConponentGuiViewMode.KeepOpened:
                //do nothing
                break;
        }

        syvelinGui3dSystem.SetBlurredBackground(_tuner.tuner.item);
    }

    /// <summary>
    /// Hides the tuner and redraws the button, undoing the transparency set on click.
    /// </summary>
    void syvelin_OnLostFocus()
    {
        _tuner.item.isActive = false; 
        refresh_gui();
    }

    /// <summary>
    /// Add and sub clicks commit the tuner's current value right away.
    /// </summary>
    void syvelin_OnClickedAddSub(syvelinSelectionManager.SelectionData oData)
    {
        set_value(_tuner.value);
    }
    #endregion
    #region syvelinEden

    void syvelin_OnUp(syvelinSelectionManager.SelectionData oData)
    {
        set_value(_tuner.value);
    }

    /// <summary>
    /// Stores the incoming value directly in _value. Because of that, a later set_value with the
    /// same number does not send it back to the controller.
    /// </summary>
    void syvelin_eden_OnData(IFrame iFrame)
    {
        float fValue = iFrame.GetAsFloat();
        _value = fValue;
        _tuner.value = fValue;
            
        refresh_status();
    }

    #endregion
    #region local
    
    /// <summary>
    /// Sends only when the value actually changes. Recording happens on every call, though, so
    /// repeated commits of the same value are each logged.
    /// </summary>
    void set_value(float value)
    {
        if (value != _value)
        {
            _value = value;
            _edenController.SendValue(_value);
        
            refresh_status();
        }
        if (_recorder != null && _recorder.isRecording)
            _recorder.Add(_edenController.uid, _value.ToString());
    }
    
    /// <summary>
    /// Drops the alpha of both the button mesh and its text to 0.25 while a response is pending.
    /// refresh_gui sets the text alpha back to 1.
    /// </summary>
    void waiting_state()
    {
        Color oMeshColor = _btn.item.mesh.color;
        Color oTextColor = _btn.text.color;
        oMeshColor.a = oTextColor.a = 0.25f;
        _btn.item.mesh.color = oMeshColor;
        _btn.text.color = oTextColor;
    }

    void refresh_gui()
    {
        // This tuner always shows graphic state 0, whatever its value.
        int iState = 0;
        Color oTextColor = _btn.text.color;
        oTextColor.a = 1.0f;
        _btn.text.color = oTextColor;
        syvelinGui3dMeshGraphicState oGraphicState = _btn.item.mesh.GetGraphicState(iState);
        if (oGraphicState != null)
        {
            _btn.item.mesh.SetGraphicState(iState);
            
            //circle_state
            _background.item.isActive = _componentGui.enableCircle;
            // With the circle enabled and a colored state, the button turns white and the
            // background takes the state's RGB with the skin's background alpha.
            if (_componentGui.enableCircle)
            {
                if (oGraphicState.isColored)
                {
                    _btn.item.mesh.color = Color.white;
                    _background.item.mesh.color = new Color(oGraphicState.color.r, oGraphicState.color.g, oGraphicState.color.b, syvelinGui3dSystem.skin.itemBackgroundColor.a);
                }
                else
                {
                    _background.item.mesh.color = syvelinGui3dSystem.skin.itemBackgroundColor;
                }
            }
        }

        switch (_componentGui.viewMode)
        {
            case syvelinEEdenConponentGuiViewMode.Hidden:
                _background.item.mesh.isTrasparent = _btn.item.mesh.isTrasparent = true;
            break;
            // KeepOpened replaces the button with a permanently visible tuner of the same size.
            // Transparency is 1 when hidden and 0 otherwise, but a non-interactive tuner is always
            // set to 0.5.
            case syvelinEEdenConponentGuiViewMode.KeepOpened:
                _btn.item.isInteractive = false;
                _background.item.isActive    = false;
                _btn.item.mesh.isTrasparent  = true;
                _tuner.item.isActive         = true;
                _tuner.item.size             = _btn.item.size;
                _tuner.Update();
                _tuner.item.transparency     = _componentGui.isHide ? 1 : 0;
                _tuner.item.isInteractive    = _componentGui.isInteractive;
                if (!_componentGui.isInteractive)
                    _tuner.item.transparency     = 0.5f;
                break;
            default:
                // Other view modes make the button and background transparent according to isHide.
                // A non-interactive button gets the skin's disabled color.
                _background.item.mesh.isTrasparent = _btn.item.mesh.isTrasparent = _componentGui.isHide;
                _btn.item.isInteractive      = _componentGui.isInteractive;
                if (!_componentGui.isInteractive)
                    _btn.item.mesh.color = syvelinGui3dSystem.skin.textDisabledColor; 
            break;
        }
    }
    
    void refresh_status()
    {
        if (_edenController.waitingResponse)
            waiting_state();
        else
            refresh_gui();
    }

    #endregion
    #region members
    
    syvelinIRecorder                           _recorder;
    syvelinIGui3dButtonController              _background;
    syvelinIGui3dButtonController              _btn;
    syvelinIGui3dTunerController               _tuner;
    float                                  _value;

    syvelinEdenParameterController _edenController = new syvelinEdenParameterController();
    syvelinEdenConponentGui        _componentGui   = new syvelinEdenConponentGui();
    
    #endregion
    #endregion
}
