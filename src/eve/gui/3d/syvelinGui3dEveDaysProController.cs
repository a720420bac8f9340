/*
 * Builds a row of seven day buttons under a base button item, labelled with the first character of
 * the current culture's abbreviated day names, with index 0 as Monday and index 6 as Sunday. In
 * normal mode a click makes that day the single selection and recolors the row through the
 * selectedDay setter. In edit mode a click toggles the day in _selectedDayList and fires the days
 * callback. onAwake must run before selectedDay or Update is used, because both dereference the
 * day buttons created there. Update gives each button a seventh of the base width and chains them
 * left to right, and the base item's layer and transparency changes are copied to all seven
 * buttons.
 */
using syvelin.Unity;
using System;
using System.Globalization;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
/// <summary>
/// Contract used by callers: editMode switches between single selection and multi-day toggling,
/// selectedDay holds the single day index, and GetSelectedDayList holds the toggled indices.
/// </summary>
public interface syvelinIGui3dEveDaysProController : syvelinIGui3dBaseController{
    bool editMode { get; set; }
    List<int> GetSelectedDayList { get; }
    syvelinGui3dEveDaysChangeProEvent onDayChangeCallback { get; set; }
    syvelinGui3dEveDaysChangeProEvent onDaysChangeCallback { get; set; }
    int selectedDay { get; set; }
}
/// <summary>
/// Wraps a _base button that supplies item, text and the lifecycle, and adds seven child buttons on
/// top of it.
/// </summary>
public class syvelinGui3dEveDaysProController : syvelinIGui3dBaseController , syvelinIGui3dEveDaysProController {
	/// <summary>
	/// The seven day buttons are null until onAwake creates them, so selectedDay, Update and the
	/// layer and transparency handlers all depend on onAwake having run.
	/// </summary>
	private syvelinIGui3dButtonProController _monday;
	private syvelinIGui3dButtonProController _tuesday;
	private syvelinIGui3dButtonProController _wednesday;
	private syvelinIGui3dButtonProController _thursday;
	private syvelinIGui3dButtonProController _friday;
	private syvelinIGui3dButtonProController _saturday;
	private syvelinIGui3dButtonProController _sunday;
    /// <summary>
    /// Day index from 0 (Monday) to 6 (Sunday), seeded in onAwake from today's date.
    /// </summary>
    private int _selectedDay;
    private bool _editMode;
    /// <summary>
    /// Indices toggled in edit mode, with no duplicates because every add is guarded by Contains.
    /// The getter hands out this same instance, so a caller's reference follows later toggles until
    /// leaving edit mode swaps in a new list.
    /// </summary>
    private List<int> _selectedDayList = new List<int>(7);
    private syvelinGui3dEveDaysChangeProEvent _onDayChangeCallback;
    private syvelinGui3dEveDaysChangeProEvent _onDaysChangeCallback;
    /// <summary>
    /// Owns the visible frame; its item is the transform parent and size reference for the day
    /// buttons.
    /// </summary>
    private syvelinGui3dButtonProController _base = new syvelinGui3dButtonProController();
	
	private float _zHeight;
    public bool editMode
    {
        get
        {
            return _editMode;
        }
        // Does not recolor any button. Example: with _selectedDay 2 and an empty list, turning
        // edit mode on gives [2]; turning it off gives a fresh [2] while buttons toggled earlier
        // keep their colors until selectedDay is set again.
        set
        {
            _editMode = value;
            //Cleaning
            if (!value)
            {
                // A new list is allocated instead of clearing, so a list obtained earlier from
                // GetSelectedDayList keeps its old contents.
                _selectedDayList = new List<int>(7);
            }
            // Runs in both branches, so the single selected day is always in the list after any
            // editMode assignment.
            if (!_selectedDayList.Contains(_selectedDay)) _selectedDayList.Add(_selectedDay);
        }
    }
    public List<int> GetSelectedDayList
    {
        get
        {
            return _selectedDayList;
        }
    }
    /// <summary>
    /// Fired after every day click in either mode, after onDaysChangeCallback in edit mode.
    /// </summary>
    public syvelinGui3dEveDaysChangeProEvent onDayChangeCallback
    {
        get
        {
            return _onDayChangeCallback;
        }
        set
        {
            _onDayChangeCallback = value;
        }
    }
    /// <summary>
    /// Fired only for clicks in edit mode, after the toggle has updated the list and the button
    /// color.
    /// </summary>
    public syvelinGui3dEveDaysChangeProEvent onDaysChangeCallback
    {
        get
        {
            return _onDaysChangeCallback;
        }
        set
        {
            _onDaysChangeCallback = value;
        }
    }
    public int selectedDay
    {
        get
        {
            return _selectedDay;
        }
        // Always stores the value, but recolors only outside edit mode: the chosen button gets
        // eveSelectionColor and the other six get eveBackgroundColorA. Values outside 0 to 6 match
        // no branch, so the colors stay as they were.
        set
        {
            _selectedDay = value;
            if (!_editMode)
            {
                if (_selectedDay == 0)
                {
                    _monday.item.mesh.color = syvelin.Unity.Gui.System.skin.eveSelectionColor;
                    _tuesday.item.mesh.color = syvelin.Unity.Gui.System.skin.eveBackgroundColorA;
                    _wednesday.item.mesh.color = syvelin.Unity.Gui.System.skin.eveBackgroundColorA;
                    _thursday.item.mesh.color = syvelin.Unity.Gui.System.skin.eveBackgroundColorA;
                    _friday.item.mesh.color = syvelin.Unity.Gui.System.skin.eveBackgroundColorA;
                    _saturday.item.mesh.color = syvelin.Unity.Gui.System.skin.eveBackgroundColorA;
                    _sunday.item.mesh.color = syvelin.Unity.Gui.System.skin.eveBackgroundColorA;
                }
                if (_selectedDay == 1)
                {
                    _tuesday.item.mesh.color = syvelin.Unity.Gui.System.skin.eveSelectionColor;
                    _monday.item.mesh.color = syvelin.Unity.Gui.System.skin.eveBackgroundColorA;
                    _wednesday.item.mesh.color = syvelin.Unity.Gui.System.skin.eveBackgroundColorA;
                    _thursday.item.mesh.color = syvelin.Unity.Gui.System.skin.eveBackgroundColorA;
                    _friday.item.mesh.color = syvelin.Unity.Gui.System.skin.eveBackgroundColorA;
                    _saturday.item.mesh.color = syvelin.Unity.Gui.System.skin.eveBackgroundColorA;
                    _sunday.item.mesh.color = syvelin.Unity.Gui.System.skin.eveBackgroundColorA;
                }
                if (_selectedDay == 2)
                {
                    _wednesday.item.mesh.color = syvelin.Unity.Gui.System.skin.eveSelectionColor;
                    _monday.item.mesh.color = syvelin.Unity.Gui.System.skin.eveBackgroundColorA;
                    _tuesday.item.mesh.color = syvelin.Unity.Gui.System.skin.eveBackgroundColorA;
                    _thursday.item.mesh.color = syvelin.Unity.Gui.System.skin.eveBackgroundColorA;
                    _friday.item.mesh.color = syvelin.Unity.Gui.System.skin.eveBackgroundColorA;
                    _saturday.item.mesh.color = syvelin.Unity.Gui.System.skin.eveBackgroundColorA;
                    _sunday.item.mesh.color = syvelin.Unity.Gui.System.skin.eveBackgroundColorA;
                }
                if (_selectedDay == 3)
                {
                    _thursday.item.mesh.color = syvelin.Unity.Gui.System.skin.eveSelectionColor;
                    _monday.item.mesh.color = syvelin.Unity.Gui.System.skin.eveBackgroundColorA;
                    _tuesday.item.mesh.color = syvelin.Unity.Gui.System.skin.eveBackgroundColorA;
                    _wednesday.item.mesh.color = syvelin.Unity.Gui.System.skin.eveBackgroundColorA;
                    _friday.item.mesh.color = syvelin.Unity.Gui.System.skin.eveBackgroundColorA;
                    _saturday.item.mesh.color = syvelin.Unity.Gui.System.skin.eveBackgroundColorA;
                    _sunday.item.mesh.color = syvelin.Unity.Gui.System.skin.eveBackgroundColorA;
                }
                if (_selectedDay == 4)
                {
                    _friday.item.mesh.color = syvelin.Unity.Gui.System.skin.eveSelectionColor;
                    _monday.item.mesh.color = syvelin.Unity.Gui.System.skin.eveBackgroundColorA;
                    _tuesday.item.mesh.color = syvelin.Unity.Gui.System.skin.eveBackgroundColorA;
                    _wednesday.item.mesh.color = syvelin.Unity.Gui.System.skin.eveBackgroundColorA;
                    _thursday.item.mesh.color = syvelin.Unity.Gui.System.skin.eveBackgroundColorA;
                    _saturday.item.mesh.color = syvelin.Unity.Gui.System.skin.eveBackgroundColorA;
                    _sunday.item.mesh.color = syvelin.Unity.Gui.System.skin.eveBackgroundColorA;
                }
                if (_selectedDay == 5)
                {
                    _saturday.item.mesh.color = syvelin.Unity.Gui.System.skin.eveSelectionColor;
                    _monday.item.mesh.color = syvelin.Unity.Gui.System.skin.eveBackgroundColorA;
                    _tuesday.item.mesh.color = syvelin.Unity.Gui.System.skin.eveBackgroundColorA;
                    _wednesday.item.mesh.color = syvelin.Unity.Gui.System.skin.eveBackgroundColorA;
                    _thursday.item.mesh.color = syvelin.Unity.Gui.System.skin.eveBackgroundColorA;
                    _friday.item.mesh.color = syvelin.Unity.Gui.System.skin.eveBackgroundColorA;
                    _sunday.item.mesh.color = syvelin.Unity.Gui.System.skin.eveBackgroundColorA;
                }
                if (_selectedDay == 6)
                {
                    _sunday.item.mesh.color = syvelin.Unity.Gui.System.skin.eveSelectionColor;
                    _monday.item.mesh.color = syvelin.Unity.Gui.System.skin.eveBackgroundColorA;
                    _tuesday.item.mesh.color = syvelin.Unity.Gui.System.skin.eveBackgroundColorA;
                    _wednesday.item.mesh.color = syvelin.Unity.Gui.System.skin.eveBackgroundColorA;
                    _thursday.item.mesh.color = syvelin.Unity.Gui.System.skin.eveBackgroundColorA;
                    _friday.item.mesh.color = syvelin.Unity.Gui.System.skin.eveBackgroundColorA;
                    _saturday.item.mesh.color = syvelin.Unity.Gui.System.skin.eveBackgroundColorA;
                }
            }
        }
    }
    /// <summary>
    /// item, text and the base part of zHeight are forwarded to _base, so this controller presents
    /// itself as the base button.
    /// </summary>
    public syvelinIGui3dItem item {
		get {
			return _base.item;
		}
	}
	public syvelinIGui3dMeshText text {
		get {
			return _base.text;
		}
	}
	public float zHeight {
		get {
			// Adds this controller's own _zHeight offset on top of the base button's height.
			return _base.zHeight + _zHeight;
		}
	}
	/// <summary>
	/// Lays out the row again on every call, which is how size changes reach the buttons, since
	/// onSizeChanged does nothing.
	/// </summary>
	public void Update() {
		update_presentation();
	}
	/// <summary>
	/// _base.onAwake runs first so that _base.item exists before handlers subscribe to it and
	/// before the day buttons are parented under it.
	/// </summary>
	public void onAwake(MonoBehaviour behaviour) {
        _base.onAwake(behaviour);
        _base.onGfxStateCallback += onGfxState;
        item.onScreenChangedCallback += onScreenChanged;
        item.onLayerChangedCallback += onLayerChanged;
        item.onSizeChangedCallback += onSizeChanged;
        item.onTransparencyCallback += onTransparencyChanged;
        
		// The base item is blanked to an untextured black area with no label behind the day
		// buttons.
		_base.text.text = string.Empty;
		_base.item.name = "eveDays";
        _base.item.mesh.texture = null;
        _base.item.mesh.color = Color.black;

        Vector3 zDeltaHeight = Vector3.zero;
		zDeltaHeight.z = _base.zHeight + -0.001f;
		zDeltaHeight.z -= 0.001f; //In between mask and ground

        // AbbreviatedDayNames starts at Sunday, so Monday uses days[1] and the Sunday button uses
        // days[0], while the button indices start at Monday.
        DateTimeFormatInfo dfi = System.Globalization.CultureInfo.CurrentCulture.DateTimeFormat;
        string[] days = dfi.AbbreviatedDayNames;

		
        // Each day button is created, parented under the base, moved to local z -0.005, untextured
        // and given the background color; update_presentation keeps that z.
        _monday = syvelin.Unity.Gui.System.CreateButton();
		_monday.item.transform.parent = _base.item.transform;
        _monday.item.name = "mondayButton";
        _monday.text.text = days[1].Substring(0, 1);
        _monday.item.transform.localPosition = new Vector3(_monday.item.transform.localPosition.x, _monday.item.transform.localPosition.y, -0.005f);
        _monday.item.mesh.texture = null;
        _monday.item.mesh.color = syvelin.Unity.Gui.System.skin.eveBackgroundColorA;
        // An empty handler is assigned with =, so the day button reacts to no graphic state
        // changes here.
        _monday.onGfxStateCallback = (syvelinIGui3dButtonProController sender, syvelinGui3dButtonProController.EGfxState eState) =>
        {
        };
        // Edit mode: toggles index 0 in the list, sets this button's color to match and fires
        // onDaysChangeCallback. Normal mode: goes through the selectedDay setter. Example: in edit
        // mode with list [0], a click leaves [] and a background-colored button.
        _monday.onClickedCallback = (syvelinIGui3dButtonProController sender) =>
        {
            if (_editMode)
            {
                if (!_selectedDayList.Contains(0))
                {
                    _selectedDayList.Add(0);
                    sender.item.mesh.color = syvelin.Unity.Gui.System.skin.eveSelectionColor;
                }
                else
                {
                    _selectedDayList.Remove(0);
                    sender.item.mesh.color = syvelin.Unity.Gui.System.skin.eveBackgroundColorA;
                }
                if (_onDaysChangeCallback != null)
                {
                    _onDaysChangeCallback(this);
                }
            }
            else
            {
                // Using the property rather than the field triggers the recoloring of all seven
                // buttons.
                this.selectedDay = 0;
            }
            // Runs after either branch, so listeners see the updated list or selection.
            if (_onDayChangeCallback != null) _onDayChangeCallback(this);
        };
        
        // Same pattern as Monday with index 1; name and label are set after the handlers, which
        // changes nothing because the handlers read neither.
        _tuesday = syvelin.Unity.Gui.System.CreateButton();
        _tuesday.item.transform.parent = _base.item.transform;
        _tuesday.item.transform.localPosition = new Vector3(_tuesday.item.transform.localPosition.x, _tuesday.item.transform.localPosition.y, -0.005f);
        _tuesday.item.mesh.texture = null;
        _tuesday.onGfxStateCallback = (syvelinIGui3dButtonProController sender, syvelinGui3dButtonProController.EGfxState eState) =>
        {
        };
        _tuesday.item.mesh.color = syvelin.Unity.Gui.System.skin.eveBackgroundColorA;
        _tuesday.onClickedCallback = (syvelinIGui3dButtonProController sender) =>
        {
            if (_editMode)
            {
                if (!_selectedDayList.Contains(1))
                {
                    _selectedDayList.Add(1);
                    sender.item.mesh.color = syvelin.Unity.Gui.System.skin.eveSelectionColor;
                }
                else
                {
                    _selectedDayList.Remove(1);
                    sender.item.mesh.color = syvelin.Unity.Gui.System.skin.eveBackgroundColorA;
                }
                if (_onDaysChangeCallback != null)
                {
                    _onDaysChangeCallback(this);
                }
            }
            else
            {
                this.selectedDay = 1;
            }
            if (_onDayChangeCallback != null) _onDayChangeCallback(this);
        };
        _tuesday.item.name = "tuesdayButton";
        _tuesday.text.text = days[2].Substring(0, 1);
        
        _wednesday = syvelin.Unity.Gui.System.CreateButton();
        _wednesday.item.transform.parent = _base.item.transform;
        _wednesday.item.transform.localPosition = new Vector3(_wednesday.item.transform.localPosition.x, _wednesday.item.transform.localPosition.y, -0.005f);
        _wednesday.item.mesh.texture = null;
        _wednesday.onGfxStateCallback = (syvelinIGui3dButtonProController sender, syvelinGui3dButtonProController.EGfxState eState) =>
        {
        };
        _wednesday.onClickedCallback = (syvelinIGui3dButtonProController sender) =>
        {
            if (_editMode)
            {
                if (!_selectedDayList.Contains(2))
                {
                    _selectedDayList.Add(2);
                    sender.item.mesh.color = syvelin.Unity.Gui.System.skin.eveSelectionColor;
                }
                else
                {
                    _selectedDayList.Remove(2);
                    sender.item.mesh.color = syvelin.Unity.Gui.System.skin.eveBackgroundColorA;
                }
                if (_onDaysChangeCallback != null)
                {
                    _onDaysChangeCallback(this);
                }
            }
            else
            {
                this.selectedDay = 2;
            }
            if (_onDayChangeCallback != null) _onDayChangeCallback(this);

        };
        _wednesday.item.mesh.color = syvelin.Unity.Gui.System.skin.eveBackgroundColorA;
        _wednesday.item.name = "wednesdayButton";
        _wednesday.text.text = days[3].Substring(0, 1);
        
        _thursday = syvelin.Unity.Gui.System.CreateButton();
        _thursday.item.transform.parent = _base.item.transform;
        _thursday.item.transform.localPosition = new Vector3(_thursday.item.transform.localPosition.x, _thursday.item.transform.localPosition.y, -0.005f);
        _thursday.item.mesh.texture = null;
        _thursday.onGfxStateCallback = (syvelinIGui3dButtonProController sender, syvelinGui3dButtonProController.EGfxState eState) =>
        {
        };
        _thursday.onClickedCallback = (syvelinIGui3dButtonProController sender) =>
        {
            if (_editMode)
            {
                if (!_selectedDayList.Contains(3))
                {
                    _selectedDayList.Add(3);
                    sender.item.mesh.color = syvelin.Unity.Gui.System.skin.eveSelectionColor;
                }
                else
                {
                    _selectedDayList.Remove(3);
                    sender.item.mesh.color = syvelin.Unity.Gui.System.skin.eveBackgroundColorA;
                }
                if (_onDaysChangeCallback != null)
                {
                    _onDaysChangeCallback(this);
                }
            }
            else
            {
                this.selectedDay = 3;
            }
            if (_onDayChangeCallback != null) _onDayChangeCallback(this);

        };
        _thursday.item.mesh.color = syvelin.Unity.Gui.System.skin.eveBackgroundColorA;
        _thursday.item.name = "thursdayButton";
        _thursday.text.text = days[4].Substring(0, 1);
        
        _friday = syvelin.Unity.Gui.System.CreateButton();
        _friday.item.transform.parent = _base.item.transform;
        _friday.item.transform.localPosition = new Vector3(_friday.item.transform.localPosition.x, _friday.item.transform.localPosition.y, -0.005f);
        _friday.item.mesh.texture = null;
        _friday.onGfxStateCallback = (syvelinIGui3dButtonProController sender, syvelinGui3dButtonProController.EGfxState eState) =>
        {
        };
        _friday.onClickedCallback = (syvelinIGui3dButtonProController sender) =>
        {
            if (_editMode)
            {
                if (!_selectedDayList.Contains(4))
                {
                    _selectedDayList.Add(4);
                    sender.item.mesh.color = syvelin.Unity.Gui.System.skin.eveSelectionColor;
                }
                else
                {
                    _selectedDayList.Remove(4);
                    sender.item.mesh.color = syvelin.Unity.Gui.System.skin.eveBackgroundColorA;
                }
                if (_onDaysChangeCallback != null)
                {
                    _onDaysChangeCallback(this);
                }
            }
            else
            {
                this.selectedDay = 4;
            }
            if (_onDayChangeCallback != null) _onDayChangeCallback(this);

        };
        _friday.item.mesh.color = syvelin.Unity.Gui.System.skin.eveBackgroundColorA;
        _friday.item.name = "fridayButton";
        _friday.text.text = days[5].Substring(0, 1);

        _saturday = syvelin.Unity.Gui.System.CreateButton();
        _saturday.item.transform.parent = _base.item.transform;
        _saturday.item.transform.localPosition = new Vector3(_saturday.item.transform.localPosition.x, _saturday.item.transform.localPosition.y, -0.005f);
        _saturday.item.mesh.texture = null;
        _saturday.onGfxStateCallback = (syvelinIGui3dButtonProController sender, syvelinGui3dButtonProController.EGfxState eState) =>
        {
        };
        _saturday.onClickedCallback = (syvelinIGui3dButtonProController sender) =>
        {
            if (_editMode)
            {
                if (!_selectedDayList.Contains(5))
                {
                    _selectedDayList.Add(5);
                    sender.item.mesh.color = syvelin.Unity.Gui.System.skin.eveSelectionColor;
                }
                else
                {
                    _selectedDayList.Remove(5);
                    sender.item.mesh.color = syvelin.Unity.Gui.System.skin.eveBackgroundColorA;
                }
                if (_onDaysChangeCallback != null)
                {
                    _onDaysChangeCallback(this);
                }
            }
            else
            {
                this.selectedDay = 5;
            }
            if (_onDayChangeCallback != null) _onDayChangeCallback(this);
        };
        _saturday.item.mesh.color = syvelin.Unity.Gui.System.skin.eveBackgroundColorA;
        _saturday.item.name = "saturdayButton";
        _saturday.text.text = days[6].Substring(0, 1);

        _sunday = syvelin.Unity.Gui.System.CreateButton();
        _sunday.item.transform.parent = _base.item.transform;
        _sunday.item.transform.localPosition = new Vector3(_sunday.item.transform.localPosition.x, _sunday.item.transform.localPosition.y, -0.005f);
        _sunday.item.mesh.texture = null;
        _sunday.onGfxStateCallback = (syvelinIGui3dButtonProController sender, syvelinGui3dButtonProController.EGfxState eState) =>
        {
        };
        _sunday.onClickedCallback = (syvelinIGui3dButtonProController sender) =>
        {
            if (_editMode)
            {
                if (!_selectedDayList.Contains(6))
                {
                    _selectedDayList.Add(6);
                    sender.item.mesh.color = syvelin.Unity.Gui.System.skin.eveSelectionColor;
                }
                else
                {
                    _selectedDayList.Remove(6);
                    sender.item.mesh.color = syvelin.Unity.Gui.System.skin.eveBackgroundColorA;
                }
                if (_onDaysChangeCallback != null)
                {
                    _onDaysChangeCallback(this);
                }
            }
            else
            {
                this.selectedDay = 6;
            }
            if (_onDayChangeCallback != null) _onDayChangeCallback(this);

        };
        _sunday.item.mesh.color = syvelin.Unity.Gui.System.skin.eveBackgroundColorA;
        _sunday.item.name = "sundayButton";
        // Index 0 of the culture's day names is Sunday, matching DayOfWeek.Sunday.
        _sunday.text.text = days[0].Substring(0, 1);

        // The field is written directly rather than through the setter, so only today's button is
        // recolored; the others already hold the background color. Example: on a Sunday,
        // DayOfWeek.Sunday maps to 6 and _sunday is highlighted. The list is not seeded with this
        // day until editMode is assigned.
        DateTime time = DateTime.Today;
        switch (time.DayOfWeek)
        {
            case DayOfWeek.Monday:
                _selectedDay = 0;
                _monday.item.mesh.color = syvelin.Unity.Gui.System.skin.eveSelectionColor;
                break;
            case DayOfWeek.Tuesday:
                _selectedDay = 1;
                _tuesday.item.mesh.color = syvelin.Unity.Gui.System.skin.eveSelectionColor;
                break;
            case DayOfWeek.Wednesday:
                _selectedDay = 2;
                _wednesday.item.mesh.color = syvelin.Unity.Gui.System.skin.eveSelectionColor;
                break;
            case DayOfWeek.Thursday:
                _selectedDay = 3;
                _thursday.item.mesh.color = syvelin.Unity.Gui.System.skin.eveSelectionColor;
                break;
            case DayOfWeek.Friday:
                _selectedDay = 4;
                _friday.item.mesh.color = syvelin.Unity.Gui.System.skin.eveSelectionColor;
                break;
            case DayOfWeek.Saturday:
                _selectedDay = 5;
                _saturday.item.mesh.color = syvelin.Unity.Gui.System.skin.eveSelectionColor;
                break;
            case DayOfWeek.Sunday:
                _selectedDay = 6;
                _sunday.item.mesh.color = syvelin.Unity.Gui.System.skin.eveSelectionColor;
                break;
        }

    }
	/// <summary>
	/// Only the base button is destroyed through this call.
	/// </summary>
	public void onDestroy() {
		_base.onDestroy();
	}
	// syvelinIGui3dItem events
	private 
	void onScreenChanged(float w,float h) {
    }
    /// <summary>
    /// The day buttons take the base object's new layer so the whole row stays on one layer.
    /// </summary>
    private void onLayerChanged(GameObject oObj, int previousLayer) {
		int layer = oObj.layer;
		_monday.item.layer = layer;
		_tuesday.item.layer = layer;
		_wednesday.item.layer = layer;
		_thursday.item.layer = layer;
		_friday.item.layer = layer;
		_saturday.item.layer = layer;
		_sunday.item.layer = layer;
	}
    private void onSizeChanged(syvelinIGui3dItem oObj, Vector3 newSize ,Vector3 previousSize) {
	}
	/// <summary>
	/// The same transparency value is pushed to every day button.
	/// </summary>
	private void onTransparencyChanged(float transparency) {
		float t = transparency;
        _monday.item.transparency = t;
		_tuesday.item.transparency = t;
		_wednesday.item.transparency = t;
		_thursday.item.transparency = t;
		_friday.item.transparency = t; 
		_saturday.item.transparency = t;
		_sunday.item.transparency = t;
	}
	// syvelinGui3dButtonPro events
	private
	void onGfxState(syvelinIGui3dButtonProController sender,syvelinGui3dButtonProController.EGfxState eState) {
	}
	// Update state.
	
	private void update_presentation() {
		// Sizes ...
		float deltaX = syvelin.Unity.Gui.System.mainCamera.pixelSize.x * (float)1f;
		// Both gaps come from pixelSize.x; the vertical inset is twice the horizontal one.
		float deltaY = syvelin.Unity.Gui.System.mainCamera.pixelSize.x * (float)2f;
		// Shrinks each button's texture so the gaps stay visible. Example: base size 7 by 1 with
		// deltaX 0.05 gives a button width of 1, scaleX = 1 - 0.05 / 1 = 0.95 and, with deltaY
		// 0.1, scaleY = 0.9. A base width or height of zero makes this float division non-finite.
		float scaleX = 1f - (deltaX / (_base.item.size.x / 7f));
		float scaleY = 1f - (deltaY / _base.item.size.y);
		Vector3 textureScale = new Vector3(scaleX, scaleY);
		// Monday
        _monday.item.size = new Vector3(_base.item.size.x / 7f, _base.item.size.y, _base.item.size.z);
		// Monday anchors the row at local x 0 and keeps the z set in onAwake.
		_monday.item.transform.localPosition = new Vector3(0f, 0f, _monday.item.transform.localPosition.z);
		_monday.item.mesh.scale = textureScale;
		
		// Tuessday...
        _tuesday.item.size = new Vector3(_base.item.size.x / 7f, _base.item.size.y, _base.item.size.z);
        // Each button is placed after the previous one's x plus width plus deltaX, so the
        // Monday-to-Sunday order of these steps matters. Example: width 1 and deltaX 0.05 place
        // the buttons at 0, 1.05, 2.1, up to 6.3 for Sunday.
        _tuesday.item.transform.localPosition = new Vector3(_monday.item.transform.localPosition.x + _monday.item.size.x + deltaX, 0f, _monday.item.transform.localPosition.z);
		_tuesday.item.mesh.scale = textureScale;
		// Wenesday ...
        _wednesday.item.size = new Vector3(_base.item.size.x / 7f, _base.item.size.y, _base.item.size.z);
        _wednesday.item.transform.localPosition = new Vector3(_tuesday.item.transform.localPosition.x + _tuesday.item.size.x + deltaX, 0f, _tuesday.item.transform.localPosition.z);
		_wednesday.item.mesh.scale = textureScale;
		// Thursday ...
        _thursday.item.size = new Vector3(_base.item.size.x / 7f, _base.item.size.y, _base.item.size.z);
        _thursday.item.transform.localPosition = new Vector3(_wednesday.item.transform.localPosition.x + _wednesday.item.size.x + deltaX, 0f, _wednesday.item.transform.localPosition.z);
		_thursday.item.mesh.scale = textureScale;
		// Friday ...
        _friday.item.size = new Vector3(_base.item.size.x / 7f, _base.item.size.y, _base.item.size.z);
        _friday.item.transform.localPosition = new Vector3(_thursday.item.transform.localPosition.x + _thursday.item.size.x + deltaX, 0f, _thursday.item.transform.localPosition.z);
        _friday.item.mesh.scale = textureScale;
		// Saturday ...
        _saturday.item.size = new Vector3(_base.item.size.x / 7f, _base.item.size.y, _base.item.size.z);
        _saturday.item.transform.localPosition = new Vector3(_friday.item.transform.localPosition.x + _friday.item.size.x + deltaX, 0f, _friday.item.transform.localPosition.z);
		_saturday.item.mesh.scale = textureScale;
		// Sunday ...
        _sunday.item.size = new Vector3(_base.item.size.x / 7f, _base.item.size.y, _base.item.size.z);
        _sunday.item.transform.localPosition = new Vector3(_saturday.item.transform.localPosition.x + _saturday.item.size.x + deltaX, 0f, _saturday.item.transform.localPosition.z);
		_sunday.item.mesh.scale = textureScale;
    }
}
