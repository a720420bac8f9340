/*
 * Drives a 3D event-editing panel with a title bar, a day selector, a large HH : MM readout and a
 * numeric pad. onAwake builds every child element under the owning GameObject, wires their
 * callbacks, and ends by loading the current day and time. Digits from the pad are fed through
 * onNumber, which walks a four-step cursor (hour tens, hour units, minute tens, minute units) and
 * rejects digits that would form an impossible time. update_gfx_time redraws the readout with the
 * digit under the cursor tinted via rich-text color tags. Layout is recomputed by
 * update_presentation on every Update and whenever the base item's screen or size changes.
 */
using System;
using UnityEngine;
using syvelin.Unity;
using static syvelin.Unity.Gui.System;

public class syvelinGui3dEventProController : syvelinIGui3dBaseController, syvelinIGui3dEventProController
{
    // --- class variables    ===============================================================
    MonoBehaviour   _behaviour = null;

    syvelinGui3dItem    _baseItem = null;
    syvelinGui3dMeshText    _textItem = null;

    syvelinIGui3dTitleBarProController  _titleBar = null;
    syvelinIGui3dDaysProController      _days = null;
    syvelinIGui3dNumericPadProController    _numericPad = null;

    /// <summary>
    /// _timeLabel is the small "TIME" caption and _time the enlarged readout; both are positioned
    /// relative to the numeric pad in update_presentation.
    /// </summary>
    syvelinGui3dMeshText    _timeLabel = null;
    syvelinGui3dMeshText    _time = null;

    byte    _hours = 0;
    byte    _minutes = 0;

    syvelinGui3dEventProControllerEvent _onBackCallback  = null;
    syvelinGui3dEventProControllerEvent _onDeleteCallback = null;

    /// <summary>
    /// Rich-text color used to tint the digit under the edit cursor; onAwake replaces it with the
    /// skin's alert color as "#" plus hex.
    /// </summary>
    private string _editRichTextColor = "#FFFFFFFF";

    /// <summary>
    /// Edit cursor for onNumber, kept in 1..4: 1 and 2 are the hour tens and units, 3 and 4 the
    /// minute tens and units.
    /// </summary>
    int _currentIndexNumber = 1;

	#region IIGui3dEventProController implementation

	public syvelinIGui3dItem    item    { get { return _baseItem; } }
	public syvelinIGui3dMeshText    text    { get { return _textItem; } }
	public float    zHeight     { get { return 0.0f; } }

	public syvelinIGui3dTitleBarProController   titleBar    { get { return _titleBar; } }

	public syvelinIGui3dDaysProController   days    { get { return _days; } }

	public syvelinIGui3dNumericPadProController numericPad  { get { return _numericPad; } }

	#endregion

	#region IGui3dEventProController implementation

	/// <summary>
	/// Passes straight through to the day selector, so it needs onAwake to have run first.
	/// </summary>
	public int  maskDays    {
        get { return _days.maskDays; }
        set { _days.maskDays = value; }
    }

    /// <summary>
    /// Only a changed value does anything: it is capped at 23, the readout is redrawn, and the edit
    /// cursor goes back to the hour tens digit.
    /// </summary>
    public byte hours { 
        get { return _hours; } 
        set {
            if( _hours != value ) {
                _hours = value;
                if(_hours > 23) {
                    _hours = 23;
                }

                update_time();

                _currentIndexNumber = 1;
                update_gfx_time(this._currentIndexNumber);

            }
        }
    }
    /// <summary>
    /// Same as hours, but capped at 59; a changed value also resets the edit cursor to the hour
    /// tens digit.
    /// </summary>
    public byte minutes { 
        get { return _minutes; }
        set { 
            if(_minutes != value) {
                _minutes = value;
                if(_minutes > 59) {
                    _minutes = 59;
                }

                update_time();

                _currentIndexNumber = 1;
                update_gfx_time(this._currentIndexNumber);

            }
        }
    }

    /// <summary>
    /// Sets the day mask to the single bit for today, Monday first. DayOfWeek counts Sunday as 0,
    /// so adding 6 mod 7 shifts the week: Wednesday (3) gives 9 % 7 = 2, mask 4; Sunday (0) gives
    /// 6, mask 64. Hours and minutes go through the properties, so the readout refreshes when they
    /// change.
    /// </summary>
    public void    SetNowDateTime() {
        System.DateTime     now = System.DateTime.Now;

        int w = (int)now.DayOfWeek + 6;
        _days.maskDays              = 1 << (w % 7);
        hours                       = (byte)now.Hour;
        minutes                     = (byte)now.Minute;
    }

    public void Update() {
        update_presentation();
    }

    public syvelinGui3dEventProControllerEvent  onBackCallback    {
        get { return _onBackCallback; }
        set { _onBackCallback = value; }
    }

    public syvelinGui3dEventProControllerEvent  onDeleteCallback    {
        get { return _onDeleteCallback; }
        set { _onDeleteCallback = value; }
    }


    /// <summary>
    /// Must run before any other member is used, since every child element and the shared offset
    /// are created here. The owner's GameObject needs a BoxCollider for the base item.
    /// </summary>
    public void onAwake(MonoBehaviour behaviour) {
        _behaviour = behaviour;

        GameObject  self = _behaviour.gameObject;

        _baseItem = new syvelinGui3dItem();
        _baseItem.Init(self, self.GetComponent<BoxCollider>(), this);
        _baseItem.onScreenChangedCallback += onScreenChanged;
        _baseItem.onLayerChangedCallback += onLayerChanged;
        _baseItem.onSizeChangedCallback += onSizeChanged;
        _baseItem.onTransparencyCallback += onTransparencyChanged;
        _baseItem.onActiveCallback += onActive;
        _baseItem.mesh.color = syvelinGui3dSystem.skin.backgroundColor;
        _baseItem.mesh.texture = syvelinGui3dSystem.skin.backgroundTexture;

        // Every child is placed at this small negative z so it sits just off the background plane;
        // update_presentation reuses this z.
        var offset = new Vector3(0,0,-0.001f);

        _textItem = new syvelinGui3dMeshText();
        _textItem.Init();
        _textItem.gameObject.name = "_textItem";
        _textItem.text = string.Empty;
        _textItem.anchor = TextAnchor.UpperCenter;
        _textItem.color = syvelinGui3dSystem.skin.textColor;
        _textItem.gameObject.transform.parent = self.transform;
        _textItem.gameObject.transform.localPosition = offset;


        _titleBar = syvelinGui3dSystem.CreateTitleBar();
        _titleBar.label = "EVENT";
        _titleBar.item.gameObject.name = "_titleBar";
        _titleBar.item.gameObject.transform.parent = self.transform;
        _titleBar.item.gameObject.transform.localPosition = offset;
        _titleBar.item.mesh.color = Color.black;
        _titleBar.item.mesh.texture = null;

        // Left title-bar button: a non-toggling arrow whose click raises onBackCallback if one is
        // set.
        var k = _titleBar.buttonLeft;
        k.item.isActive = true;
        k.toggle = false;
        var icon = syvelinGui3dSystem.skin.icons.Get("arrow_left");
        k.item.mesh.textureSize = new Vector3(icon.x, icon.y);
        k.item.mesh.textureOffset = new Vector3(icon.z, icon.w);
        k.item.mesh.scale = new Vector3(0.5f, 0.5f, 0.0f);
        // Maps each visual button state to skin colors and textures; the icon texture swaps
        // between the selected and normal atlases while the same texture offset is kept.
        k.onGfxStateCallback += (sender, eState) => {
            switch(eState) {
                case syvelinGui3dButtonProController.EGfxState.Selected:
                    sender.item.mesh.color = syvelinGui3dSystem.skin.backgroundSelectedColor;
                    sender.item.mesh.texture = syvelinGui3dSystem.skin.iconsSelected.texture;
                    break;
                case syvelinGui3dButtonProController.EGfxState.LongDown:
                    sender.item.mesh.color = syvelinGui3dSystem.skin.backgroundColor * 0.5f;
                    sender.text.color = syvelinGui3dSystem.skin.textColor * 0.5f;
                    sender.text.Update();
                    break;
                case syvelinGui3dButtonProController.EGfxState.NotSelected:
                    sender.item.mesh.color = syvelinGui3dSystem.skin.backgroundSelectedColor;
                    sender.item.mesh.texture = syvelinGui3dSystem.skin.icons.texture;
                    break;
                case syvelinGui3dButtonProController.EGfxState.Disable:
                    sender.item.mesh.color = syvelinGui3dSystem.skin.backgroundDisabledColor;
                    sender.item.mesh.texture = syvelinGui3dSystem.skin.icons.texture;
                    break;
            }
        };
        k.onClickedCallback += (sender) => {
            if(_onBackCallback != null) {
                _onBackCallback(this);
            }
        };

        // Right title-bar button: a non-toggling delete icon whose click raises onDeleteCallback;
        // unlike the back button, its selected state uses the alert color.
        var d = _titleBar.buttonRight;
        d.item.isActive = true;
        d.toggle = false;
        icon = syvelinGui3dSystem.skin.icons.Get("delete");
        d.item.mesh.textureSize = new Vector3(icon.x, icon.y);
        d.item.mesh.textureOffset = new Vector3(icon.z, icon.w);
        d.item.mesh.scale = new Vector3(0.5f, 0.5f, 0.0f);
        d.onGfxStateCallback += (sender, eState) => {
            switch(eState) {
            case syvelinGui3dButtonProController.EGfxState.Selected:
                sender.item.mesh.color = syvelinGui3dSystem.skin.alertColor;
                sender.item.mesh.texture = syvelinGui3dSystem.skin.iconsSelected.texture;
                break;
            case syvelinGui3dButtonProController.EGfxState.LongDown:
                sender.item.mesh.color = syvelinGui3dSystem.skin.backgroundColor * 0.5f;
                sender.text.color = syvelinGui3dSystem.skin.textColor * 0.5f;
                sender.text.Update();
                break;
            case syvelinGui3dButtonProController.EGfxState.NotSelected:
                sender.item.mesh.color = syvelinGui3dSystem.skin.backgroundSelectedColor;
                sender.item.mesh.texture = syvelinGui3dSystem.skin.icons.texture;
                break;
            case syvelinGui3dButtonProController.EGfxState.Disable:
                sender.item.mesh.color = syvelinGui3dSystem.skin.backgroundDisabledColor;
                sender.item.mesh.texture = syvelinGui3dSystem.skin.icons.texture;
                break;
            }
        };
        d.onClickedCallback += (sender) => {
            if(_onDeleteCallback != null) {
                _onDeleteCallback(this);
            }
        };

        // Day selector in toggle mode where at least one day must stay selected, which matches the
        // single-bit mask SetNowDateTime writes.
        _days = syvelinGui3dSystem.CreateDays();
        _days.toggle = true;
        _days.alwaysOneSelected = true;
        _days.text.text = "DAYS";
        _days.text.color = Color.gray;
        _days.item.gameObject.name = "_days";
        _days.item.gameObject.transform.parent = self.transform;
        _days.item.gameObject.transform.localPosition = offset;
        _days.item.mesh.isTrasparent = true;


        _timeLabel = new syvelinGui3dMeshText();
        _timeLabel.Init();
        _timeLabel.gameObject.name = "_timeLabel";
        _timeLabel.text = "TIME";
        _timeLabel.anchor = TextAnchor.LowerCenter;
        _timeLabel.color = syvelinGui3dSystem.skin.textDisabledColor;
        _timeLabel.gameObject.transform.parent = self.transform;
        _timeLabel.gameObject.transform.localPosition = offset;

        _time = new syvelinGui3dMeshText();
        _time.Init();
        _time.gameObject.name = "_time";
        _time.text = "00 : 00";
        _time.fontSize *= 3;
        _time.anchor = TextAnchor.LowerCenter;
        _time.color = syvelinGui3dSystem.skin.textColor;
        _time.gameObject.transform.parent = self.transform;
        _time.gameObject.transform.localPosition = offset;

        // Each pad press calls onNumber, which reads the pressed digit from the sender's
        // lastNumber.
        _numericPad = syvelinGui3dSystem.CreateNumbericPad();
        _numericPad.onNumberCallback += onNumber;
        _numericPad.item.gameObject.name = "_numericPad";
        _numericPad.item.gameObject.transform.parent = self.transform;
        _numericPad.item.gameObject.transform.localPosition = offset;
        _numericPad.item.mesh.isTrasparent = false;
        _numericPad.item.mesh.color = syvelinGui3dSystem.skin.backgroundSelectedColor;
        _numericPad.item.mesh.texture = Resources.Load<Texture2D>("syvelinGui3dSystem/WhiteAlias16");

        _editRichTextColor = "#" + syvelinMathUtility.ColorToHex(syvelinGui3dSystem.skin.alertColor);


        // Starts editing at the hour tens digit; SetNowDateTime may redraw again if the current
        // time differs from 00:00.
        _currentIndexNumber = 1;
        update_gfx_time(1);

        SetNowDateTime();
    }

    /// <summary>
    /// Only the text item and base item are terminated here; the other children are parented under
    /// this GameObject.
    /// </summary>
    public void onDestroy() {
        _textItem.Term();
        _baseItem.Term();
    }
    #endregion

    private void onScreenChanged( float w,  float h) {
        update_presentation();
    }

    /// <summary>
    /// Copies the base object's new layer to every child so the whole panel renders and raycasts on
    /// one layer.
    /// </summary>
    private void onLayerChanged( GameObject oObj,  int previousLayer) {
        var a = oObj.layer;
        _textItem.gameObject.layer = a;
        _numericPad.item.layer = a;
        _timeLabel.gameObject.layer = a;
        _time.gameObject.layer = a;
        _days.item.layer = a;
        _titleBar.item.layer = a;
    }
    
    private void onSizeChanged(syvelinIGui3dItem oObj, Vector3 newSize, Vector3 previousSize) {

        update_presentation();
    }

    /// <summary>
    /// Applies the base item's transparency to all children so the panel fades as one.
    /// </summary>
    private void onTransparencyChanged(float transparency) {
        var a = transparency;
        _textItem.transparency = a;
        _numericPad.item.transparency = a;
        _timeLabel.transparency = a;
        _time.transparency = a;
        _days.item.transparency = a;
        _titleBar.item.transparency = a;
    }

    /// <summary>
    /// Reactivating the panel restarts editing at the hour tens digit and redraws the readout.
    /// </summary>
    private void onActive(syvelinIGui3dItem oObj) {
        _currentIndexNumber = 1;
        update_gfx_time(1);
    }

    /// <summary>
    /// Writes the pressed digit into the slot under the cursor, then advances the cursor, wrapping
    /// from 4 back to 1. A rejected digit decrements the cursor first, so the later increment
    /// leaves it in place. Fields are written directly rather than through the properties, so the
    /// cursor is not reset.
    /// </summary>
    private void onNumber(syvelinIGui3dNumericPadProController sender) {
        switch(this._currentIndexNumber) {
            case 1:
                // Hour tens accepts only 0-2. The new tens digit is joined to the current units
                // digit: with hours 15, pressing 2 gives "2" + "5" = 25, which is capped to 23.
                if(sender.lastNumber >= 0 && sender.lastNumber < 3) {
                    string hoursString = sender.lastNumber.ToString();
                    hoursString += this._hours.ToString("D2").Substring(1, 1);
                    this._hours = byte.Parse(hoursString);

                    if(this._hours > 23) {
                        this._hours = 23;
                    }

                    update_gfx_time(2);
                } else {
                    _currentIndexNumber--;
                }
                break;
            case 2:
                // Hour units depends on the tens digit: after a 2 only 0-3 is accepted, otherwise
                // any digit. With hours 17, pressing 9 gives "1" + "9" = 19.
                byte hourFirstcDigit = byte.Parse(this._hours.ToString("D2").Substring(0, 1));

                if(hourFirstcDigit == 2) {
                    if(sender.lastNumber >= 0 && sender.lastNumber < 4) {
                        string hoursString = this._hours.ToString("D2").Substring(0, 1);
                        hoursString += sender.lastNumber.ToString();
                        this._hours = byte.Parse(hoursString);
                        
                        if(this._hours > 23) {
                            this._hours = 23;
                        }
                        
                        update_gfx_time(3);
                    } else {
                        _currentIndexNumber--;
                    }

                } else {
                    string hoursString = this._hours.ToString("D2").Substring(0, 1);
                    hoursString += sender.lastNumber.ToString();
                    this._hours = byte.Parse(hoursString);
                    
                    if(this._hours > 23) {
                        this._hours = 23;
                    }
                    
                    update_gfx_time(3);
                }


                break;
            case 3:
                // Minute tens accepts only 0-5, joined to the current minute units digit; with
                // minutes 07, pressing 4 gives 47.
                if(sender.lastNumber >= 0 && sender.lastNumber < 6) {
                    string minutesString = sender.lastNumber.ToString();
                    minutesString += this._minutes.ToString("D2").Substring(1, 1);
                    this._minutes = byte.Parse(minutesString);
                    
                    if(this._minutes > 59) {
                        this._hours = 59;
                    }
                    
                    update_gfx_time(4);
                } else {
                    _currentIndexNumber--;
                }
                break;
            // Minute units takes any digit. Afterwards the readout highlights the hour tens again,
            // matching the cursor's wrap from 5 back to 1.
            case 4:
                string minString = this._minutes.ToString("D2").Substring(0, 1);
                minString += sender.lastNumber.ToString();
                this._minutes = byte.Parse(minString);
                
                if(this._minutes > 59) {
                    this._hours = 59;
                }
                
                update_gfx_time(1);

                break;
        }

        // The cursor ends one past the digit just written, so update_gfx_time(n + 1) above has
        // already highlighted the slot that will take the next press.
        _currentIndexNumber++;

        if(this._currentIndexNumber == 5)
            this._currentIndexNumber = 1;
    }

    /// <summary>
    /// Rebuilds the readout as two-digit fields and wraps the digit at position index (1..4) in a
    /// color tag. For 09:30 with index 2 the text is 0&lt;color=...&gt;9&lt;/color&gt; : 30; index
    /// 5 shows the time with no highlight.
    /// </summary>
    private void update_gfx_time(int index) {
        switch(index) {
            case 1:
                this._time.text = "<color=" + _editRichTextColor + ">" + this._hours.ToString("D2").Substring(0, 1) + "</color>" + this._hours.ToString("D2").Substring(1, 1) + " : " + this._minutes.ToString("D2");
                break;
            case 2:
                this._time.text = this._hours.ToString("D2").Substring(0, 1) + "<color=" + _editRichTextColor + ">" + this._hours.ToString("D2").Substring(1, 1) + "</color> : " + this._minutes.ToString("D2");
                break;
            case 3:
                this._time.text = this._hours.ToString("D2") + " : <color=" + _editRichTextColor + ">" + this._minutes.ToString("D2").Substring(0, 1) + "</color>" + this._minutes.ToString("D2").Substring(1, 1);
                break;
            case 4:
                this._time.text = this._hours.ToString("D2") + " : " + this._minutes.ToString("D2").Substring(0, 1) + "<color=" + _editRichTextColor + ">" + this._minutes.ToString("D2").Substring(1, 1) + "</color>";
                break;
            case 5:
                this._time.text = this._hours.ToString("D2") + " : " + this._minutes.ToString("D2");
                break;
        }

        this._time.Update();
    }

    /// <summary>
    /// Plain HH : MM redraw without any highlight.
    /// </summary>
    private void update_time() {
        this._time.text = this._hours.ToString("D2") + " : " + this._minutes.ToString("D2");
        this._time.Update();
    }

    /// <summary>
    /// Lays the children out top to bottom inside the base item's size: the title bar at y = 0 with
    /// the skin's title bar height, the days row 0.2 high at minus twice that height, and the
    /// numeric pad filling the bottom 40%. The label and readout are then placed in the gap between
    /// the days row and the pad.
    /// </summary>
    private void update_presentation() {
        _textItem.containerSize = _baseItem.size;
        _textItem.Update();

        var size = _baseItem.size;
        var offset = _textItem.transform.localPosition;

        offset.x = 0.0f;
        offset.y = 0.0f;

        size.y = syvelinGui3dSystem.skin.titelBarHeight;
        _titleBar.item.size = size;
        _titleBar.item.transform.localPosition = offset;

        offset.y = -(size.y * 2);
        size.y = 0.2f;
        _days.text.offset = new Vector3(0, 0.2f, 0);
        _days.item.size = size;
        _days.item.transform.localPosition = offset;

        float second_container_height = 0f;
        Vector3 size_second_container = _baseItem.size;
        size.y = size_second_container.y * 0.4f;
        offset.x = 0.0f;
        Vector3 size_container = _baseItem.size;
        // The pad's y is the base height minus its own height, negated: a base 2 high gives a pad
        // 0.8 high at y = -1.2.
        offset.y = -(size_container.y - (size.y));
        _numericPad.item.size = size;
        _numericPad.item.transform.localPosition = offset;


        // Vertical gap between the days row and the pad. With base height 2 and title bar height
        // 0.1 the days row sits at -0.2 with height 0.2, so the gap is 1.2 - (0.2 + 0.2) = 0.8.
        second_container_height = -offset.y - (-_days.item.transform.localPosition.y + _days.item.size.y);

        _timeLabel.containerSize = _baseItem.size;
        // The caption sits 80% of the gap above the pad and the readout 60%; in the example above
        // that is -1.2 + 0.64 = -0.56 and -1.2 + 0.48 = -0.72.
        _timeLabel.offset = new Vector3(0, offset.y + second_container_height * 0.8f, 0);
        _timeLabel.Update();

        _time.containerSize = _baseItem.size;
        _time.offset = new Vector3(0, offset.y + second_container_height * 0.6f, 0);
        _time.Update();
    }
}
