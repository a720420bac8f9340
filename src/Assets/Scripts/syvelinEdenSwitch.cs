/**
* \file syvelinEdenSwitch.cs
*
* This script create a new eden switch device from 1 to 255 state
* Eden Switch script
*/

using UnityEngine;
using syvelin;
using syvelin.Unity;
using syvelin.Eden;


/// <summary>
/// Binds a 3D GUI button to an Eden parameter controller as a switch holding a byte state. Values
/// from the driver update `_value` and the button's look. A click either toggles between 0 and 1 or
/// opens a modal box of buttons to pick a state. A long press opens the shared weekly timer editor,
/// which edits the timer collection in place. Closing the editor sends one "timer_set" message per
/// timer and counts them in `_callCounter`, so the ack handler can hide the loader once every reply
/// is back. `Awake` must run first because it wires callbacks and creates the box and background
/// that `Start`, `refresh_gui` and the click handlers use.
/// </summary>
public class syvelinEdenSwitch : MonoBehaviour
{

    /******************************************************************************
    *                         PUBLIC INTERFACE                                   *
    *******************************************************************************/

    #region IEDEN

    public syvelinIEdenParameterController
        syvelinIEdenParameterController
    {
  		get { return _edenController; }
	}

    #region IEDEN_LOGIC_CALLBACK
    /// <summary>
    /// Receives the ack, read and command callbacks wired in `Awake`; they only act when a timer
    /// collection has been set.
    /// </summary>
    public IEdenLogicCommandsCallback
        logicTimersCallbacks
    {
        get { return _edenLogicTimersCallbacks; }
    }
    #endregion

    #region IEDEN_GUI
    public syvelinIEdenConponentGui syvelinIEdenConponentGui
    {
        get
        {
            return _componentGui;
        }
    }

    #endregion

    #endregion

 #region IEDEN_TIMERS_FUNCTIONS
    /// <summary>
    /// Write-only; while it stays null, long press does nothing and every timer callback returns
    /// early.
    /// </summary>
    public syvelinTimerWeekCollection syvelinTimerWeekCollection
    {
        set { _timers = value; }
    }
 #endregion

    /// <summary>
    /// Optional; while it is recording, `set_value` logs each value it is called with under the
    /// controller's uid.
    /// </summary>
    public syvelinIRecorder syvelinIRecorder
    {
        set { _recorder = value; }
    }

    /******************************************************************************
	*                              PRIVATE SCOPE						              *
	*******************************************************************************/

    private bool _userInteracting = false;
    /// <summary>
    /// Count of logic messages still awaiting an ack. It is reset before a save, raised once per
    /// message sent, and lowered by each ack.
    /// </summary>
    private int _callCounter = 0;
    private syvelinEdenParameterController _edenController = new syvelinEdenParameterController();
    private EdenLogicTimersCallback _edenLogicTimersCallbacks = new EdenLogicTimersCallback();
    private syvelinTimerWeekCollection _timers = null;
    private syvelinIRecorder _recorder = null;
    private syvelinEdenConponentGui _componentGui = new syvelinEdenConponentGui();
    /// <summary>
    /// Non-interactive plate that follows the button's size; `refresh_gui` shows it only when
    /// `enableCircle` is set.
    /// </summary>
    private syvelinIGui3dButtonController _background = null;
    private syvelinIGui3dButtonController _btn = null;
    private syvelinIGui3dButtonsBoxController _btnBox = null;
    /// <summary>
    /// Last known switch state; the toggle treats 0 as off and any other value as on.
    /// </summary>
    private byte _value = 0;

 #region MONOBEHAVIOUR_FUNCTIONS
    private void Awake()
    {
        useGUILayout = false;

        // data from driver
        _edenController.onDataCallback += syvelin_eden_OnData;

        // logic response
        _edenLogicTimersCallbacks.onAckCallback += delegate(IEdenLogicFrame source, uint parameterID, uint referenceID, string strCommandType, JSONNode jsonArgs)
        {
            // Decrementing first lets the last ack of a save batch see zero. For example, a save
            // of 3 timers sets the counter to 3, and acks bring it to 2, 1 and then 0, where the
            // "save" tag hides the loader.
            _callCounter--;
            if (_timers != null)
            {
                if (_callCounter == 0 && source.tag == "save")
                    syvelinGui3dSystem.sharedLoaderPro.item.Show(false);
                // Only an ack that drives the counter below zero, i.e. one that no counted send
                // was waiting for, and that is the final frame of a timer_set, copies its
                // arguments into the matching timer.
                if (_callCounter < 0 && strCommandType == "timer_set" && source.isEnd)
                {
                    syvelinTimerWeek timer = _timers.GetTimerWeekByID(parameterID);
                    if (timer != null)
                    {
                        JSONNode args = JSON.Parse(source.rawCommand)["msg"]["args"];
                        if (args != null)
                        {
                            // Any positive integer enables the timer; zero or negative disables
                            // it.
                            JSONNode enable = jsonArgs["enable"];
                            if (enable != null)
                                timer.enable = enable.AsInt > 0 ? true : false;
                            JSONNode events = jsonArgs["events"];
                            if (events != null)
                                timer.BuildEventsFromJson(events.AsArray);
                        }
                    }
                }
            }
        };

        // request response
        _edenLogicTimersCallbacks.onReadCallback += delegate(uint parameterID, uint referenceID)
        {
            if (_timers != null)
            {
                _callCounter++;
                // Sends a timer_get for the parameter with the reference id as "pid"; for
                // referenceID 12 the payload is {"pid":"12"}. The counter was raised so the
                // reply's ack is counted.
                _edenController.edenDriver.driver.logic.SendMessage(parameterID, "timer_get", "{\"pid\":\"" + referenceID + "\"}", true, "read", 0);
            }
        };

        // request response
        _edenLogicTimersCallbacks.onCommandCallback += delegate(IEdenLogicFrame source, string senderCommand, uint parameterID, uint referenceID, string strCommandType, JSONNode jsonArgs)
        {
            if (_timers != null)
            {
                // Commands pushed by the driver overwrite the local timer's enable flag and events
                // the same way as the ack path, but leave `_callCounter` unchanged.
                syvelinTimerWeek timer = _timers.GetTimerWeekByID(parameterID);
                if (timer != null)
                {
                    JSONNode enable = jsonArgs["enable"];
                    if (enable != null)
                        timer.enable = enable.AsInt > 0 ? true : false;
                    JSONNode events = jsonArgs["events"];
                    if (events != null)
                        timer.BuildEventsFromJson(events.AsArray);
                }
            }
        };

        // element
        _btn = GetComponent<syvelinGui3dButton>().syvelinController;
        // A click toggles or opens the box, depending on the view mode.
        _btn.item.selectionCallbacks.onClickedCallback += syvelin_OnClicked;
        // A long press opens the timer editor; this handler does not check `readOnly`.
        _btn.item.selectionCallbacks.onLongDownCallback += syvelin_OnLongDown;
        // Each graphic state the button saves adds one box button with the same look, so the box
        // offers the button's states in the order they are saved.
        _btn.item.mesh.onGraphicStateSaved += syvelin_OnSaveCurrentState;

        // box
        syvelinGui3dButtonsBox btnBox = syvelinGui3dSystem.Create3dButtonsBox();
        // The box is parented to this object and placed at the main camera's z plus one.
        btnBox.transform.parent = transform;
        btnBox.transform.position =
            new Vector3(0, 0, syvelin.Unity.Gui.System.mainCamera.camera.transform.position.z + 1);

        _btnBox = btnBox.syvelinController;
        _btnBox.onSelectCallback += syvelin_OnBox_Select;
        // The box title is the GameObject name; it is set again on every modal open.
        _btnBox.text.text = name;
        // Same layer as the button, so both are handled alike by layer-based rendering and
        // selection.
        _btnBox.item.layer = _btn.item.layer;

        // background
        _background = syvelinGui3dSystem.Create3dButton().syvelinController;
        _background.item.gameObject.name = "_background";
        _background.item.transform.parent = transform;
        // Offset 0.01 along local z from the button and hidden until `refresh_gui` decides.
        _background.item.transform.localPosition = new Vector3(0, 0, 0.01f);
        _background.item.isInteractive = false;
        _background.item.mesh.color = syvelinGui3dSystem.skin.itemBackgroundColor;
        _background.item.mesh.texture = syvelinGui3dSystem.skin.itemBackgroundTexture;
        _btn.item.onSizeChangedCallback += delegate(syvelinIGui3dItem oObj, Vector3 newSize, Vector3 previousSize)
        {
            // Keeps the background exactly the button's size whenever the button resizes.
            _background.item.size = newSize;
        };
        _background.item.isActive = false;

        // gui
        _componentGui.onViewCallback += delegate(uint prmID, System.Object value)
        {
            // sub callback for hide and data manipulation
            _componentGui.SetHideData(prmID, value);
            // After both setters receive the same `prmID` and `value`, `refresh_status` redraws so
            // the new view settings apply at once.
            _componentGui.SetInteractiveData(prmID, value);
            // refrash
            refresh_status();
        };

    }

    void Start()
    {
        // The box is fitted to its content and then hidden until a Modal click opens it;
        // `refresh_gui` draws the starting `_value`.
        _btnBox.item.size = _btnBox.bestFitSize;
        _btnBox.item.isActive = false;
        // update
        refresh_gui();
    }

    void Update()
    {

    }

    void OnEnable()
    {
        // Redraws from the current `_value` and waiting flag each time the component is enabled.
        refresh_status();
    }

    void OnDisable()
    {

    }
 #endregion

    private void syvelin_OnSaveCurrentState(syvelinIGui3dMesh sender, int state)
    {
        // Copies texture region, texture, mesh color and text color from the button's current look
        // into a new box button.
        syvelinIGui3dButtonController oBtnSlide = _btnBox.CreateButton();
        oBtnSlide.item.mesh.textureOffset = _btn.item.mesh.textureOffset;
        oBtnSlide.item.mesh.textureSize = _btn.item.mesh.textureSize;
        oBtnSlide.item.mesh.texture = _btn.item.mesh.texture;
        oBtnSlide.item.mesh.color = _btn.item.mesh.color;
        oBtnSlide.text.color = _btn.text.color;
    }

    private void syvelin_OnBox_Select(syvelinIGui3dButtonController oBtn, int id)
    {
        // The box button id is used directly as the new value; the byte cast wraps larger ids, so
        // 256 becomes 0.
        set_value((byte)id);
    }

    private void syvelin_OnLostFocus()
    {
        // Losing modal focus hides the box and redraws the button.
        _btnBox.item.isActive = false;
        refresh_gui();
    }

    private void syvelin_OnLostFocusFromEvent()
    {
        _btnBox.item.gameObject.SetActive(false);
        _btnBox.onSelectCallback += syvelin_OnBox_Select;
    }

    private void syvelin_OnLongDown(syvelinSelectionManager.SelectionData oData)
    {
        show_timers();
    }

    private void syvelin_OnClicked(syvelinSelectionManager.SelectionData oData)
    {
        // Read-only components ignore clicks entirely.
        if (_componentGui.readOnly)
            return;

        switch (_componentGui.viewMode)
        {
            // Classic and Hidden toggle: any non-zero value becomes 0 and 0 becomes 1, so a value
            // of 5 becomes 0.
            case syvelinEEdenConponentGuiViewMode.Classic:
            case syvelinEEdenConponentGuiViewMode.Hidden:
                {
                    // basic toogle
                    set_value(_value > 0 ? (byte)0 : (byte)1);
                }
                break;
            case syvelinEEdenConponentGuiViewMode.Modal:
                {
                    _btnBox.item.isActive = true;
                    // Opens the box with the current value preselected.
                    _btnBox.SelectButton(_value);
                    _btnBox.text.text = name;
                    _btnBox.item.size = _btnBox.bestFitSize;
                    // scale with parent scale
                    Vector3 parentScale = _btnBox.item.transform.lossyScale;
                    // Dividing local scale by lossy scale cancels the parent's scale. With parent
                    // 2 and local 1, lossy is 2, so local becomes 0.5 and the world scale is 1. A
                    // second open gives lossy 1, so local stays 0.5.
                    Vector3 scale = _btnBox.item.transform.localScale;
                    scale.x /= parentScale.x;
                    scale.y /= parentScale.y;
                    scale.z /= parentScale.z;
                    _btnBox.item.transform.localScale = scale;
                    // posiziona il box per centrarlo con il pulsante
                    _btnBox.item.AlignToScreen(syvelinAlignUtility.EMode.Center);
                    // The box is centred on screen, then moved so its middle lies on the button's
                    // renderer bounds centre. Position x - w/2, y + h/2 treats the box origin as
                    // top-left: a centre of (1,2) and size (4,2) give (-1,3,0). A second align
                    // pulls it back on screen.
                    Vector3 oCenter = _btn.item.gameObject.GetComponent<Renderer>().bounds.center;
                    _btnBox.item.transform.position = 
                        new Vector3(oCenter.x - _btnBox.item.size.x * 0.5f,
                                    oCenter.y + _btnBox.item.size.y * 0.5f,
                                    0);
                    // allinga il box per assicurarci che sia nelle coordinate dello schermo
                    _btnBox.item.AlignToScreen(syvelinAlignUtility.EMode.Center);

                    // modal state
                    syvelinGui3dSystem.ShowModalRegionUnder(
                        _btnBox.item, true, false, new syvelinModalRegionFocusCallback(syvelin_OnLostFocus));
                    // The modal region under the box calls `syvelin_OnLostFocus` when focus
                    // leaves, and the background is blurred behind the box.
                    syvelinGui3dSystem.SetBlurredBackground(_btnBox.item);
                }
                break;
        }
    }

    private void syvelin_eden_OnData(IFrame iFrame)
    {
        // The frame is read as one unsigned byte and stored without `SendValue`, so driver data is
        // not sent back; `refresh_status` still shows the waiting look while the controller awaits
        // a response.
        byte value = iFrame.GetAsUChar();
        _value = value;
        refresh_status();
    }

    private void show_loader(string info)
    {
        /*
         * Show loader
         */
        syvelinIGui3dLoaderProController oLoader = syvelinGui3dSystem.sharedLoaderPro;
        // Uses the shared loader with a timeout of 7. The first timeout shows "Timeout!" in the
        // warning colour and allows 2 more; the second hides both the loader and the shared timer
        // editor.
        oLoader.item.size = new Vector3(.5f, .5f, 0);
        oLoader.color = syvelinGui3dSystem.skin.alertColor;
        oLoader.onTimeoutCallback =
            delegate(syvelinIGui3dLoaderProController sender)
            {
                sender.message = "Timeout!";
                sender.color = syvelinGui3dSystem.skin.warningColor;
                sender.SetTimeout(2);
                sender.onTimeoutCallback =
                    delegate(syvelinIGui3dLoaderProController sender2)
                    {
                        // Clearing the callback first keeps a later timeout from re-running this
                        // chain on the shared loader.
                        sender2.onTimeoutCallback = null;
                        sender2.item.Show(false, true);
                        syvelinGui3dSystem.sharedTimerPro.item.Show(false, true);
                    };
            };
        oLoader.item.AlignToScreen(syvelinAlignUtility.EMode.Center);
        Vector3 pos = oLoader.item.transform.position;
        // After centering, z is forced to -1 so the loader does not keep the aligned depth.
        pos.z = -1;
        oLoader.item.transform.position = pos;
        oLoader.message = info;
        oLoader.Update();
        oLoader.item.Show(true, true, 1.5f);
        oLoader.SetTimeout(7);
    }

    private void show_timers()
    {
        if (_timers != null)
        {
            syvelinIGui3dTimerProController oTimer = syvelinGui3dSystem.sharedTimerPro;

            /*
             * Alloco tutti i timer riportandoli alla condizione di default
             */
            syvelinIGui3dTimerProController timer = oTimer;
            // The timer editor is shared, so every open clears its timers, relabels it, and
            // reassigns all callbacks below for this component.
            timer.RemoveAllTimers(); // clear all data
            timer.label = name;

            // Adds one tab per timer name in collection order; `currentTimer` 0 then selects the
            // first.
            string[] pTimersNames = _timers.GetAllTimersWeekNames();
            for (int i = 0; i < pTimersNames.Length; i++)
                timer.AddTimer(pTimersNames[i]);

            timer.currentTimer = 0;
            timer.SelectToday();
            timer.item.size = new Vector2(syvelinGui3dSystem.viewDelta.x, 2);
            timer.item.AlignToScreen(syvelinAlignUtility.EMode.Center);
            timer.Update();
            timer.item.Show(true, true);

            /*
             * Funzioni di callback per il driver, una volta selezionato il timer viene
             * letto il valore dal driver ed importato nell'oggeto syvelinGui3dTimerWeekPro
             */
            timer.onBackCallback = delegate(syvelinIGui3dTimerProController sender)
            {
                // Going back hides and clears the shared editor and nulls every callback, so later
                // editor events no longer reach this component; it then saves.
                sender.item.Show(false, true);
                sender.RemoveAllTimers();
                sender.onBackCallback = null;
                sender.onDayCallback = null;
                sender.onTimerCallback = null;
                sender.onEventAddCallback = null;
                sender.onEventRemoveCallback = null;
                sender.onEventStateCallback = null;
                sender.onEventEditCallback = null;
                sender.onEventEditValueCallback = null;

                // show loader
                show_loader("Save...");

                //  save timer
                _callCounter = 0;
                // The counter restarts at 0 and rises once per timer sent with tag "save", so the
                // ack handler hides the loader on the last reply. With no timers nothing is sent,
                // and the loader is closed only by its timeout chain.
                for (int i = 0; i < _timers.TimerWeekCount; i++)
                {
                    var tw = _timers.GetTimerWeekByIndex(i);
                    _callCounter++;
                    // Each timer is keyed by its tid and sent with its `ToString()` form as the
                    // payload.
                    _edenController.edenDriver.driver.logic.SendMessage(tw.tid, "timer_set", tw.ToString(), false, "save", 0);
                }
            };

            timer.onDayCallback = delegate(syvelinIGui3dTimerProController sender)
            {
     
               // recupero eventi del driver
                syvelinTimerWeek valueTimers = _timers.GetTimerWeekByName(oTimer.GetTimerName(oTimer.currentTimer));
                // Fetches the selected timer's events for the editor's current day mask.
                var events = valueTimers.GetEventsByDaysMask((byte)oTimer.currentDayMask);
                for (int i = 0; i < events.Count; i++)
                {
                    var e = events[i];
                    // Bit 0x80 of `daysMask` marks an event enabled. A mask of 0x81 gives an
                    // enabled entry; 0x01 gives a disabled one.
                    var summary = sender.AddEvent(
                        e.daysMask, 
                        e.hour, 
                        e.minutes, 
                        (e.daysMask & 0x80) == 0x80 ? false : true);
                    // set callback event
                    sender.SetEventUserData(summary, e);
                    // Event values are stored as strings; text that is not a number in 0..255
                    // makes `byte.Parse` throw.
                    byte localValue = byte.Parse(e.value);
                    var valueButton = summary.valueController;
                    valueButton.selected = localValue > 0 ? true : false;
                    valueButton.disable = (e.daysMask & 0x80) == 0x80 ? false : true;
                    // The captured value is fixed for this event. The button takes the main
                    // button's graphic state for that value, and turns gray when disabled.
                    valueButton.onGfxStateCallback = 
                        delegate(syvelinIGui3dButtonProController button, syvelinGui3dButtonProController.EGfxState eState)
                        {
                            // customize graphics
                            syvelinGui3dMeshGraphicState state = _btn.item.mesh.GetGraphicState(localValue);
                            if (state != null)
                            {
                                button.item.mesh.color = state.color;
                                button.item.mesh.texture = state.texture;
                                button.item.mesh.textureOffset = state.textureOffset;
                                button.item.mesh.textureSize = state.textureSize;
                            }
                            if (button.disable)
                                button.item.mesh.color = Color.gray;
                        };
                    valueButton.Draw();
                }
            };
            timer.onTimerCallback = delegate(syvelinIGui3dTimerProController sender)
            {  };
            timer.onEventAddCallback = delegate(syvelinIGui3dTimerProController sender, syvelinIGui3dEventSummaryProController summary)
            {
                // A new event's enable bit is set when the summary is not disabled. Its value is
                // the switch's current `_value`, so the event reproduces the present state.
                byte days = (byte)summary.maskDays;
                days |= (summary.disable == false ? (byte)0x80 : (byte)0);
                var tw = _timers.GetTimerWeekByName(sender.GetTimerName(sender.currentTimer));
                var valueEvent = tw.AddEvent(
                    summary.hours, summary.minutes, 0, 
                    days,
                    _value.ToString());
                // set callback event
                sender.SetEventUserData(summary, valueEvent);
                // User data links the editor summary to its model event, so later callbacks can
                // find and replace it.
                byte localValue = byte.Parse(valueEvent.value);
                var valueButton = summary.valueController;
                valueButton.onGfxStateCallback = delegate(syvelinIGui3dButtonProController button, syvelinGui3dButtonProController.EGfxState eState)
                    {
                        // Re-reads the value of the event captured here on each redraw before
                        // picking the matching graphic state.
                        localValue = byte.Parse(valueEvent.value);
                        // customize graphics
                        syvelinGui3dMeshGraphicState state = _btn.item.mesh.GetGraphicState(localValue);
                        if (state != null)
                        {
                            button.item.mesh.color = state.color;
                            button.item.mesh.texture = state.texture;
                            button.item.mesh.textureOffset = state.textureOffset;
                            button.item.mesh.textureSize = state.textureSize;
                        }
                        switch (eState)
                        {
                            case syvelinGui3dButtonProController.EGfxState.Disable:
                                button.item.mesh.color = Color.gray;
                                break;
                        }
                    };
                valueButton.selected = localValue > 0 ? true : false;
                valueButton.Draw();
            };
            timer.onEventRemoveCallback += delegate(syvelinIGui3dTimerProController sender, syvelinIGui3dEventSummaryProController summary)
            {
                var tw = _timers.GetTimerWeekByName(sender.GetTimerName(sender.currentTimer));
                // A summary with no linked event removes nothing.
                syvelinTimerWeek.Event evt = (syvelinTimerWeek.Event)sender.GetEventUserData(summary);
                if (evt != null)
                    tw.RemoveEvent(evt);
            };
            timer.onEventStateCallback = delegate(syvelinIGui3dTimerProController sender, syvelinIGui3dEventSummaryProController summary)
                {
                    // Events are replaced rather than changed: the old one is removed and re-added
                    // with the same time and value, with 0x80 cleared when the summary is disabled
                    // and set otherwise. The new event is then relinked to the summary.
                    int maskDays = summary.maskDays;
                    if(summary.disable)
                        maskDays &= ~0x80;
                    else
                        maskDays |= 0x80;
                    var tw = _timers.GetTimerWeekByName(sender.GetTimerName(sender.currentTimer));
                    syvelinTimerWeek.Event evt = (syvelinTimerWeek.Event)sender.GetEventUserData(summary);
                    if (evt != null)
                    {
                        var value = evt.value;
                        tw.RemoveEvent(evt);
                        var valueEvent = tw.AddEvent(
                            summary.hours,  summary.minutes,
                            0,  (byte)maskDays, value);
                        sender.SetEventUserData(summary, valueEvent);
                    }
                };
            timer.onEventEditCallback = delegate(syvelinIGui3dTimerProController sender, syvelinIGui3dEventProController edit, syvelinIGui3dEventSummaryProController summary)
                {
                    // Days and time come from the edit panel, while the enable bit still follows
                    // the summary's disabled state.
                    int maskDays = edit.maskDays;
                    if(summary.disable)
                        maskDays &= ~0x80;
                    else
                        maskDays |= 0x80;
                    var tw = _timers.GetTimerWeekByName(sender.GetTimerName(sender.currentTimer));
                    syvelinTimerWeek.Event evt = (syvelinTimerWeek.Event)sender.GetEventUserData(summary);
                    if (evt != null)
                    {
                        var value = evt.value;
                        tw.RemoveEvent(evt);
                        var valueEvent = tw.AddEvent(
                            edit.hours, edit.minutes,
                            0, (byte)maskDays, value);
                        sender.SetEventUserData(summary, valueEvent);
                    }
                };
            timer.onEventEditValueCallback = delegate(syvelinIGui3dTimerProController sender, syvelinIGui3dEventSummaryProController summary)
                {
                    // The timer editor stores only "1" when the value button is selected and "0"
                    // otherwise, even though the switch itself can hold up to 255.
                    var valueButton = summary.valueController;
                    var tw = _timers.GetTimerWeekByName(sender.GetTimerName(sender.currentTimer));
                    syvelinTimerWeek.Event evt = (syvelinTimerWeek.Event)sender.GetEventUserData(summary);
                    if (evt != null)
                    {
                        var value = evt.value;
                        var hours = evt.hour;
                        var minutes = evt.minutes;
                        var days = evt.daysMask;
                        tw.RemoveEvent(evt);
                        var valueEvent = tw.AddEvent(
                            hours, minutes,
                            0, days, (valueButton.selected == true ? "1" : "0"));
                        sender.SetEventUserData(summary, valueEvent);
                    }
                    // Unlike the add path, each redraw looks up the event currently linked to the
                    // summary, so it follows later replacements.
                    valueButton.onGfxStateCallback = delegate(syvelinIGui3dButtonProController button, syvelinGui3dButtonProController.EGfxState eState)
                        {
                            var tw2 = _timers.GetTimerWeekByName(sender.GetTimerName(sender.currentTimer));
                            syvelinTimerWeek.Event evt2 = (syvelinTimerWeek.Event)sender.GetEventUserData(summary);
                            byte localValue = byte.Parse(evt2.value);
                            // customize graphics
                            syvelinGui3dMeshGraphicState state = _btn.item.mesh.GetGraphicState(localValue);
                            if (state != null)
                            {
                                button.item.mesh.color = state.color;
                                button.item.mesh.texture = state.texture;
                                button.item.mesh.textureOffset = state.textureOffset;
                                button.item.mesh.textureSize = state.textureSize;
                            }
                            switch (eState)
                            {
                                case syvelinGui3dButtonProController.EGfxState.Disable:
                                    button.item.mesh.color = Color.gray;
                                    break;
                            }

                        };
                    valueButton.Draw();
                };
            // Runs after every callback is assigned, so dispatched events reach the handlers
            // above.
            timer.DispatchEvents();
        }
    }

    private void set_value(byte value)
    {
        // Only a changed value is sent to the controller and redrawn.
        if (value != _value)
        {
            _value = value;
            _edenController.SendValue(_value);
            refresh_status();
        }

        // Recording logs every call, including repeats of the same value.
        if (_recorder != null && _recorder.isRecording)
            _recorder.Add(_edenController.uid, _value.ToString());
    }

    void waiting_state()
    {
        Color c = _btn.item.mesh.color;
        Color t = _btn.text.color;
        // The waiting look sets alpha 0.25 on both mesh and text; `refresh_gui` restores the text
        // alpha to 1.
        c.a = t.a = 0.25f;
        _btn.item.mesh.color = c;
        _btn.text.color = t;
    }

    private void refresh_gui()
    {
        Color oTextColor = _btn.text.color;
        oTextColor.a = 1.0f;
        _btn.text.color = oTextColor;
        int value = _value;
        // Graphics change only when the button defines a state for this value; otherwise the mesh
        // keeps its previous look.
        syvelinGui3dMeshGraphicState state = _btn.item.mesh.GetGraphicState(value);
        if (state != null)
        {
            _btn.item.mesh.SetGraphicState(value);
            // With `enableCircle` on and a coloured state, the button turns white and the
            // background takes the state's RGB with the skin's background alpha.
            _background.item.isActive = _componentGui.enableCircle;
            if (_componentGui.enableCircle)
            {
                // background
                if(state.isColored)
                {
                    _btn.item.mesh.color = Color.white;
                    _background.item.mesh.color = new Color(
                        state.color.r, state.color.g, state.color.b, syvelinGui3dSystem.skin.itemBackgroundColor.a);
                }
                else
                {
                    _background.item.mesh.color = syvelinGui3dSystem.skin.itemBackgroundColor;
                }                
            }
        }
        // Hidden mode makes both meshes transparent but leaves interactivity alone. Other modes
        // follow `isHide`, and a non-interactive button is tinted with the skin's disabled text
        // colour.
        switch (_componentGui.viewMode)
        {
            case syvelinEEdenConponentGuiViewMode.Hidden:
                _background.item.mesh.isTrasparent =
                _btn.item.mesh.isTrasparent = true;
                break;
            default:
                _background.item.mesh.isTrasparent =
                _btn.item.mesh.isTrasparent = _componentGui.isHide;
                _btn.item.isInteractive = _componentGui.isInteractive;
                if (_componentGui.isInteractive == false)
                    _btn.item.mesh.color = syvelinGui3dSystem.skin.textDisabledColor;
                break;
        }
    }

    private void refresh_status()
    {
        // While the controller awaits a response, only the dimmed look is applied, and the state
        // graphics are not refreshed.
        if (_edenController.waitingResponse)
            waiting_state();
        else
            refresh_gui();
    }
}
