/*
 * Builds and drives a weekly schedule editor out of nested GUI-3D widgets: a day selector, a
 * bottom bar with an on/off switch and copy, paste and edit buttons, and a vertical list of 24
 * hour sliders. The schedule lives in chrValues as seven 24-entry arrays, and currentDay picks
 * which array the sliders show. Sliders write back to that array when released, day changes reload
 * it through RefreshSliders, and SetValue and GetTemperaturesValue move the whole week in and out
 * as one flat 168-entry array. onAwake must run first, since it creates every child and the seven
 * arrays. After that, Update reruns the layout each frame.
 */
#pragma warning disable 109

using System;
using System.Collections.Generic;
using UnityEngine;

public class syvelinGui3dEveChronothermostatProController : syvelinIGui3dBaseController, syvelinIGui3dEveChronothermostatProController {
	syvelinGui3dButtonProController _base = new syvelinGui3dButtonProController();
	syvelinIGui3dEveDaysProController _days;
	syvelinIGui3dButtonProController _containerSwitch;
	syvelinIGui3dButtonProController _copyButton;
	syvelinIGui3dButtonProController _pasteButton;
	syvelinIGui3dButtonProController _editButton;
	syvelinIGui3dButtonProController _switch;
	syvelinIGui3dListProController _list;

	/// <summary>
	/// Mirrors the on/off switch. It is flipped by clicks on _switch or set directly by
	/// SetValue(bool), and GetStateValue returns it.
	/// </summary>
	bool switchState = false;
	/// <summary>
	/// Seven arrays of 24 floats indexed [day][hour], allocated in onAwake. Day 0 is the first
	/// 24-value block of the flat arrays used by SetValue and GetTemperaturesValue.
	/// </summary>
	List<float[]> chrValues = new List<float[]>(7);
	/// <summary>
	/// Index into chrValues of the day the sliders currently show. Slider releases and SetValue use
	/// it to decide which array is live.
	/// </summary>
	int currentDay = 0;

	syvelinGui3dEveChronothermostatTemperaturesChangeProEvent _onTemperaturesChangeCallback;
	syvelinGui3dEveChronothermostatTemperatureChangeProEvent _onTemperatureChangeCallback;
	syvelinGui3dEveChronothermostatStateChangeProEvent _onStateChangeCallback;

	public syvelinGui3dEveChronothermostatTemperaturesChangeProEvent onTemperaturesChangeCallback {
		get { return _onTemperaturesChangeCallback; }
		set { _onTemperaturesChangeCallback = value; }
	}

	public syvelinGui3dEveChronothermostatTemperatureChangeProEvent onTemperatureChangeCallback {
		get { return _onTemperatureChangeCallback; }
		set { _onTemperatureChangeCallback = value; }
	}

	public syvelinGui3dEveChronothermostatStateChangeProEvent onStateChangeCallback {
		get { return _onStateChangeCallback; }
		set { _onStateChangeCallback = value; }
	}

    float _valueMin = 0.0F;
	/// <summary>
	/// Each of the three range setters pushes min, max and step together to every hour slider, so
	/// changing one keeps the other two consistent. Sliders created later in onAwake read these
	/// fields directly.
	/// </summary>
	public float valueMin {
		get{
			return _valueMin;
		}
		set {
			_valueMin = value;
			if (_list != null && _list.children.Count > 0) {
				foreach (syvelinIGui3dBaseController item in _list.children) {
					syvelinIGui3dSliderProController slider = (item as syvelinIGui3dEveChronothermostatSliderProController).Slider;
					slider.min = _valueMin;
					slider.max = _valueMax;
					slider.step = _valueStep;
				}
			}
		}
	}
    
    float _valueMax = 1.0F;
	/// <summary>
	/// Same propagation as valueMin: all three bounds are rewritten on every slider in the list.
	/// </summary>
	public float valueMax {
        get{
			return _valueMax;
		}
		set{
			_valueMax = value;
			if (_list != null && _list.children.Count > 0) {
				foreach(syvelinIGui3dBaseController item in _list.children) {
					syvelinIGui3dSliderProController slider = (item as syvelinIGui3dEveChronothermostatSliderProController).Slider;
					slider.min = _valueMin;
					slider.max = _valueMax;
					slider.step = _valueStep;
				}
			}
		}
	}

    float _valueStep = 0.1F;
	/// <summary>
	/// Same propagation as valueMin: all three bounds are rewritten on every slider in the list.
	/// </summary>
	public float valueStep {
        get{
			return _valueStep;
		}set{
			_valueStep = value;
			if (_list != null && _list.children.Count > 0) {
				foreach (syvelinIGui3dBaseController item in _list.children) {
                    syvelinIGui3dSliderProController slider = (item as syvelinIGui3dEveChronothermostatSliderProController).Slider;
					slider.min = _valueMin;
					slider.max = _valueMax;
					slider.step = _valueStep;
				}
			}
		}
	}
    
	public syvelinIGui3dItem item {
		get { return _base.item; }
	}

	public syvelinIGui3dMeshText text {
		get { return _base.text; }
	}

	/// <summary>
	/// Depth offset recorded at the end of onAwake. With _base.zHeight at 0 it ends at -0.006: one
	/// -0.001 base step, one extra -0.001, and four more for the switch and the three small
	/// buttons.
	/// </summary>
	float _zHeight;

	/// <summary>
	/// _zHeight was derived from _base.zHeight during onAwake, so a nonzero base depth enters both
	/// terms. For example, base 0.01 gives 0.01 + 0.004 = 0.014.
	/// </summary>
	public float zHeight {
		get { return _base.zHeight + _zHeight; }
	}

	public string label {
		get {
			return _base.text.text;
		}
		set {
			_base.text.text = value;
		}
	}

	/// <summary>
	/// Runs the base button first, then redoes the layout. update_presentation also calls Update on
	/// the day selector, each list row and the list.
	/// </summary>
	public void Update() {
		_base.Update();

		update_presentation();
	}

	/// <summary>
	/// Builds the whole widget tree once. Every other member dereferences the children and the
	/// chrValues arrays created here, so none of them may be used before this runs.
	/// </summary>
	public void onAwake(MonoBehaviour behaviour) {
		_base.onAwake(behaviour);

		// Base graphic-state changes go to an empty handler. Screen and size changes rerun the
		// layout, and layer and transparency changes are copied to all children.
		_base.onGfxStateCallback += onGfxState;

		item.onScreenChangedCallback += onScreenChanged;
		item.onLayerChangedCallback += onLayerChanged;
		item.onSizeChangedCallback += onSizeChanged;
		item.onTransparencyCallback += onTransparencyChanged;

		_base.text.text = string.Empty;
		_base.item.name = "eveChronothermostat";

		// Allocates the seven daily arrays, with all hours starting at 0.
		for (int d = 0; d < 7; d++) {
			chrValues.Add(new float[24]);
		}

		Vector3 lPos = Vector3.zero;
		// lPos.z accumulates a small negative depth per layer, and its final value becomes
		// _zHeight. The list gets its own fixed depth and takes only x and y from lPos.
		lPos.z = _base.zHeight + (float)(-0.001);

		lPos.z -= 0.001f;
		//Day selector
		_days = msTest.create_eveDay();
		_days.item.transform.parent = _base.item.transform;
        _days.item.transform.localPosition = new Vector3(0, 0, -0.006f);
		
		// Reloads the sliders from the chosen day's stored array, then makes that day live so
		// later slider releases write there.
		_days.onDayChangeCallback = delegate(syvelinIGui3dEveDaysProController sender) {
			RefreshSliders (sender.selectedDay);
			currentDay = sender.selectedDay;
		};

		_days.onDaysChangeCallback = delegate(syvelinIGui3dEveDaysProController sender) {

		};

		//Container with switch and small buttons
		_containerSwitch = syvelin.Unity.Gui.System.CreateButton();
		_containerSwitch.item.transform.parent = _base.item.transform;
        // Keeps the container's current x and y; update_presentation moves it to the bottom on
        // every layout pass.
        _containerSwitch.item.transform.localPosition = new Vector3(_containerSwitch.item.transform.localPosition.x, _containerSwitch.item.transform.localPosition.y, -0.005f);
        _containerSwitch.item.mesh.texture = null;
		_containerSwitch.onGfxStateCallback = delegate(syvelinIGui3dButtonProController sender, syvelinGui3dButtonProController.EGfxState eState) {};
		_containerSwitch.item.name = "buttomContainer";
		_containerSwitch.text.text = string.Empty;

		//Switch
		_switch = syvelin.Unity.Gui.System.CreateButton();
        _switch.item.transform.parent = _containerSwitch.item.transform;
        _switch.item.transform.localPosition = new Vector3(_switch.item.transform.localPosition.x, _switch.item.transform.localPosition.y, _containerSwitch.item.transform.localPosition.z-0.001f);

        _switch.toggle = true;
        
		_switch.onGfxStateCallback = delegate(syvelinIGui3dButtonProController sender, syvelinGui3dButtonProController.EGfxState eState) {};
        // A click flips switchState and notifies listeners before the circle icon is swapped
        // between the selected and plain skin atlases. Unlike SetValue(bool), this path leaves the
        // sliders' fill colour unchanged.
        _switch.onClickedCallback = delegate (syvelinIGui3dButtonProController sender) {
            switchState = !switchState;

            if (_onStateChangeCallback != null)
            {
                _onStateChangeCallback(this);
            }

            if (switchState)
            {                
                _switch.item.mesh.texture = syvelin.Unity.Gui.System.skin.eveIconsSelected.texture;
                Vector4 lUD = syvelin.Unity.Gui.System.skin.eveIconsSelected.Get("circle");
                _switch.item.mesh.textureSize = new Vector2(lUD.x, lUD.y);
                _switch.item.mesh.textureOffset = new Vector2(lUD.z, lUD.w);
                _switch.item.mesh.color = syvelin.Unity.Gui.System.skin.eveSelectionColor;

            }
            else {
                _switch.item.mesh.texture = syvelin.Unity.Gui.System.skin.eveIcons.texture;
                Vector4 lUD = syvelin.Unity.Gui.System.skin.eveIcons.Get("circle");
                _switch.item.mesh.textureSize = new Vector2(lUD.x, lUD.y);
                _switch.item.mesh.textureOffset = new Vector2(lUD.z, lUD.w);
                _switch.item.mesh.color = Color.white;
            }            
        };
        
        lPos.z += -0.001f;
        
        _switch.item.name = "buttomContainer";
		_switch.text.text = string.Empty;

        // The initial look matches the off state that switchState starts with.
        _switch.item.mesh.texture = syvelin.Unity.Gui.System.skin.eveIcons.texture;
        Vector4 lUD2 = syvelin.Unity.Gui.System.skin.eveIcons.Get("circle");
        _switch.item.mesh.textureSize = new Vector2(lUD2.x, lUD2.y);
        _switch.item.mesh.textureOffset = new Vector2(lUD2.z, lUD2.w);
        _switch.item.mesh.color = Color.white;

        _switch.toggle = true;

        //Copy
        _copyButton = syvelin.Unity.Gui.System.CreateButton();
        _copyButton.item.transform.parent = _containerSwitch.item.transform;
        _copyButton.item.transform.localPosition = new Vector3(_switch.item.transform.localPosition.x, _switch.item.transform.localPosition.y, _containerSwitch.item.transform.localPosition.z - 0.001f);

        _copyButton.onGfxStateCallback = delegate (syvelinIGui3dButtonProController sender, syvelinGui3dButtonProController.EGfxState eState) { };
        // The down and up handlers tint the button with the selection colour while it is pressed.
        _copyButton.onDownCallback += delegate (syvelinIGui3dButtonProController sender) {
            _copyButton.item.mesh.color = syvelin.Unity.Gui.System.skin.eveSelectionColor;
        };

        _copyButton.onClickedCallback = delegate (syvelinIGui3dButtonProController sender) {
            // Stores the whole week as a flat 168-value array in msUtility.chronotermostatCopy,
            // which the paste button reads back.
            msUtility.chronotermostatCopy = GetTemperaturesValue();
        };

        _copyButton.onUpCallback += delegate (syvelinIGui3dButtonProController sender) {
            _copyButton.item.mesh.color = Color.white;
        };

        lPos.z += -0.001f;

        _copyButton.item.name = "copyButton";
        _copyButton.text.text = string.Empty;

        _copyButton.item.mesh.texture = syvelin.Unity.Gui.System.skin.eveCopyTexture;        
        _copyButton.item.mesh.color = Color.white;
        _copyButton.item.mesh.scale = new Vector3(0.7f, 0.7f);

        //Paste
        _pasteButton = syvelin.Unity.Gui.System.CreateButton();
        _pasteButton.item.transform.parent = _containerSwitch.item.transform;
        _pasteButton.item.transform.localPosition = new Vector3(_switch.item.transform.localPosition.x, _switch.item.transform.localPosition.y, _containerSwitch.item.transform.localPosition.z - 0.001f);

        _pasteButton.item.mesh.scale = new Vector3(0.7f, 0.7f);

        _pasteButton.onGfxStateCallback = delegate (syvelinIGui3dButtonProController sender, syvelinGui3dButtonProController.EGfxState eState) { };
        _pasteButton.onDownCallback += delegate (syvelinIGui3dButtonProController sender) {
            _pasteButton.item.mesh.color = syvelin.Unity.Gui.System.skin.eveSelectionColor;
        };

        _pasteButton.onClickedCallback = delegate (syvelinIGui3dButtonProController sender) {
            // Only a non-empty copy is applied. SetValue then writes it across the days from day 0
            // and refreshes the visible sliders.
            if (msUtility.chronotermostatCopy.Length > 0)
            { 
                SetValue(msUtility.chronotermostatCopy);
            }
        };
        _pasteButton.onUpCallback += delegate (syvelinIGui3dButtonProController sender) {
            _pasteButton.item.mesh.color = Color.white;
        };

        lPos.z += -0.001f;

        _pasteButton.item.name = "pasteButton";
        _pasteButton.text.text = string.Empty;

        _pasteButton.item.mesh.texture = syvelin.Unity.Gui.System.skin.evePasteTexture;
        _pasteButton.item.mesh.color = Color.white;

        //Edit
        _editButton = syvelin.Unity.Gui.System.CreateButton();
        _editButton.item.transform.parent = _containerSwitch.item.transform;
        _editButton.item.transform.localPosition = new Vector3(_switch.item.transform.localPosition.x, _switch.item.transform.localPosition.y, _containerSwitch.item.transform.localPosition.z - 0.001f);

        _editButton.onGfxStateCallback = delegate (syvelinIGui3dButtonProController sender, syvelinGui3dButtonProController.EGfxState eState) { };
        // Toggles edit mode on the day selector. Entering only highlights the button. While in
        // edit mode, slider releases do not touch chrValues, so the slider positions act as a
        // draft until the button is pressed again.
        _editButton.onClickedCallback = delegate (syvelinIGui3dButtonProController sender) {
            if (_days.editMode)
            {
                _editButton.item.mesh.color = Color.white;
                //Apply values to all edited days
                float[] lTemperaturesValue = new float[168];

                for (int i = 0; i < 7; i++) {                
                    if (_days.GetSelectedDayList.Contains(i))
                    {
                        //Edited day
                        for (int j = 0; j < 24; j++)
                        {
                            lTemperaturesValue[i * 24 + j] = (_list.children[j] as syvelinIGui3dEveChronothermostatSliderProController).Slider.value;
                        }
                    }
                    else
                    {
                        for (int j = 0; j < 24; j++)
                        {
                            lTemperaturesValue[i * 24 + j] = chrValues[i][j];
                        }
                    }
                }
                //Set values for gui
                SetValue(lTemperaturesValue);

                //Exit edit mode
                _days.editMode = false;
                // Returns the selector to the day that was live before editing.
                _days.selectedDay = currentDay;                
            }
            else {                
                _days.editMode = true;
                _editButton.item.mesh.color = syvelin.Unity.Gui.System.skin.eveSelectionColor;
            }            
        };

        lPos.z += -0.001f;

        _editButton.item.name = "editButton";
        _editButton.text.text = string.Empty;

        _editButton.item.mesh.texture = syvelin.Unity.Gui.System.skin.eveEditTexture;
        _editButton.item.mesh.color = Color.white;
        _editButton.item.mesh.scale = new Vector3(0.7f, 0.7f);
        
        //Temperature list
        _list = syvelin.Unity.Gui.System.CreateList();                
        _list.item.mesh.color = syvelin.Unity.Gui.System.skin.eveBackgroundColorB;

        _list.horizontal = false;
        _list.scrollBar.item.isActive = true;
        _list.outline = false;
        _list.item.name = "list";

        _list.item.transform.parent = _base.item.transform;
		_list.item.transform.localPosition = new Vector3(lPos.x, lPos.y, -0.001f);
		_list.item.selectable.parentNotify = false;

        string lTootLabel = string.Empty;

        // Creates the 24 hour rows in order, so a row's list child index equals its hour and its
        // sliderID. SetValue, RefreshSliders and the edit merge all rely on that.
        for (int i = 0; i < 24; i++) {
            //Create slider where put sliders
            syvelinIGui3dEveChronothermostatSliderProController slider = msTest.create_chronothermostatSlider();
            

            //Set slider custom time format
            if (i < 10) {
                // Labels are two-digit hours: hour 7 becomes "07", while hour 15 stays "15".
                lTootLabel = "0";
                lTootLabel += TimeSpan.FromHours((i)).Hours.ToString();
            } else {
                lTootLabel = TimeSpan.FromHours((i)).Hours.ToString();
            }

            slider.text.text = lTootLabel;

            //Set slider values
            slider.Slider.min = _valueMin;
            slider.Slider.max = _valueMax;
            slider.Slider.step = _valueStep;
            slider.sliderID = i;

            // slider is declared inside the loop, so each closure keeps its own row. On release
            // outside edit mode, the value is stored in chrValues[currentDay]. The per-hour
            // callback fires in either mode, with the value passed through msUtility.RoundWithStep
            // using the slider's step.
            slider.Slider.handler.onUpCallback = delegate (syvelinIGui3dButtonProController sender) {
                if (!_days.editMode) {
                    chrValues[currentDay][slider.sliderID] = slider.Slider.value;
                }
                if (_onTemperatureChangeCallback != null) {
                    _onTemperatureChangeCallback(this, currentDay, slider.sliderID, (float)msUtility.RoundWithStep(slider.Slider.value, slider.Slider.step, 1));
                }
            };

            _list.AddItem(slider, null);
        }

        // Syncs the live day with the day the selector starts on, then records the accumulated
        // depth.
        currentDay = _days.selectedDay;
        _zHeight = lPos.z;
	}

	/// <summary>
	/// Delegates teardown to the base controller alone.
	/// </summary>
	public void onDestroy() {
		_base.onDestroy();
	}

	void onScreenChanged(float w, float h) {
		update_presentation();
	}

	void onLayerChanged(GameObject oObj, int previousLayer) {
        // Copies the new layer onto the base and every child item in one chained assignment.
        _editButton.item.layer = _list.item.layer = _switch.item.layer = _pasteButton.item.layer = _copyButton.item.layer = _containerSwitch.item.layer = _days.item.layer = _base.item.layer = oObj.layer;
    }

	void onSizeChanged(syvelinIGui3dItem oObj, Vector3 newSize, Vector3 previousSize) {
		update_presentation();
	}

	void onTransparencyChanged(float transparency) {
        _editButton.item.transparency = _list.item.transparency = _switch.item.transparency = _pasteButton.item.transparency = _copyButton.item.transparency = _containerSwitch.item.transparency = _days.item.transparency = _base.item.transparency = transparency;
    }
    
    /// <summary>
    /// Left empty, so base graphic-state changes have no effect on this widget.
    /// </summary>
    void onGfxState(syvelinIGui3dButtonProController sender, syvelinGui3dButtonProController.EGfxState eState) {}

	/// <summary>
	/// Recomputes the layout from the base size on every call. The day strip takes the top
	/// half-row, the bar takes a 0.8-row strip at the bottom, and the list fills the height between
	/// them.
	/// </summary>
	void update_presentation() {
		//Day selector        
        _days.item.size = new Vector3(_base.item.size.x, msUtility.CalculateHeightRow(0) / 2, 0);
        _days.item.transform.localPosition = new Vector3(0, 0, -0.006f);
        _days.Update();
        //Container with switch and small buttons
        _containerSwitch.item.size = new Vector3(_base.item.size.x, msUtility.CalculateHeightRow(0) * 0.8f, _base.item.size.z);
        // Moves the bar down by the base height minus its own. For example, a base height of 10
        // and a bar height of 1 put it at y -9.
        _containerSwitch.item.transform.localPosition = new Vector3(0, -(_base.item.size.y - _containerSwitch.item.size.y), _containerSwitch.item.transform.localPosition.z);
        //Switch
        _switch.item.size = new Vector3(_containerSwitch.item.size.y / 2, _containerSwitch.item.size.y / 2, _base.item.size.z);
        _switch.item.transform.localPosition = new Vector3((_containerSwitch.item.size.x - _switch.item.size.x) / 2, -(_containerSwitch.item.size.y - _switch.item.size.y) / 2, _switch.item.transform.localPosition.z);
        //Small button paste
        _pasteButton.item.size = new Vector3(_containerSwitch.item.size.y, _containerSwitch.item.size.y, _base.item.size.z);
        // Paste, copy and edit are bar-height squares packed leftward from x = bar width minus one
        // square. With width 10 and height 1, paste sits at 9, copy at 8 and edit at 7.
        _pasteButton.item.transform.localPosition = new Vector3((_containerSwitch.item.size.x - _pasteButton.item.size.x), 0, _switch.item.transform.localPosition.z);
        //Small button copy
        _copyButton.item.size = new Vector3(_containerSwitch.item.size.y, _containerSwitch.item.size.y, _base.item.size.z);
        _copyButton.item.transform.localPosition = new Vector3((_containerSwitch.item.size.x - _pasteButton.item.size.x - _copyButton.item.size.x), 0, _switch.item.transform.localPosition.z);
        //Small button edit
        _editButton.item.size = new Vector3(_containerSwitch.item.size.y, _containerSwitch.item.size.y, _base.item.size.z);
        _editButton.item.transform.localPosition = new Vector3((_containerSwitch.item.size.x - _pasteButton.item.size.x - _copyButton.item.size.x - _editButton.item.size.x), 0, _switch.item.transform.localPosition.z);

        //Temperature list
        _list.item.size = new Vector3(_base.item.size.x, _base.item.size.y - _days.item.size.y - _containerSwitch.item.size.y, _base.item.size.z);
        _list.item.transform.localPosition = new Vector3(0, -_days.item.size.y, _list.item.transform.localPosition.z);

        int i = 0;

        foreach (syvelinIGui3dBaseController item in _list.children) {
            // Each row is stretched to the list width but keeps its own height.
            item.item.size = new Vector3(_list.item.size.x, item.item.size.y, _list.item.size.z);
            i++;
            item.Update();
        }
        _list.Update();
    }
    
    /// <summary>
    /// Copies a flat array into chrValues day by day from day 0, 24 values per day, and pushes
    /// values that land on currentDay into its sliders. Arrays longer than 168 are ignored whole,
    /// while shorter ones overwrite only a prefix: 30 values fill day 0 and hours 0-5 of day 1. The
    /// temperatures callback fires in every case.
    /// </summary>
    public void SetValue(float[] values) {
        //169 = (24*7)+1
        if (values.Length < 169)
        {
            int lDay = 0, lHour = 0;


            //Distribute values to correct day : hour
            for (int i = 0; i < values.Length; i++) {
                chrValues[lDay][lHour] = values[i];
                //Set slider value for current day
                if (lDay == currentDay)
                {
                    (_list.children[lHour] as syvelinIGui3dEveChronothermostatSliderProController).Slider.SetValue(values[i]);
                }
                //Change day ;
                if (lHour == 23)
                {
                    lDay++;
                    // Set to -1 so the increment below starts the next day at hour 0.
                    lHour = -1;
                }
                //Hour counter    
                lHour++;
            }
        }

        if (_onTemperaturesChangeCallback != null) {
            _onTemperaturesChangeCallback(this);
        }
    }

    /// <summary>
    /// Sets the switch state without raising onStateChangeCallback and updates the circle icon as a
    /// click does. It also tints every slider's filled area with the selection colour when on, or
    /// gray when off.
    /// </summary>
    public void SetValue(bool newState) {
        switchState = newState;

        if (switchState)
        {
            _switch.item.mesh.texture = syvelin.Unity.Gui.System.skin.eveIconsSelected.texture;
            Vector4 lUD = syvelin.Unity.Gui.System.skin.eveIconsSelected.Get("circle");
            _switch.item.mesh.textureSize = new Vector2(lUD.x, lUD.y);
            _switch.item.mesh.textureOffset = new Vector2(lUD.z, lUD.w);
            _switch.item.mesh.color = syvelin.Unity.Gui.System.skin.eveSelectionColor;
        }
        else {
            _switch.item.mesh.texture = syvelin.Unity.Gui.System.skin.eveIcons.texture;
            Vector4 lUD = syvelin.Unity.Gui.System.skin.eveIcons.Get("circle");
            _switch.item.mesh.textureSize = new Vector2(lUD.x, lUD.y);
            _switch.item.mesh.textureOffset = new Vector2(lUD.z, lUD.w);
            _switch.item.mesh.color = Color.white;
        }

        foreach (syvelinIGui3dEveChronothermostatSliderProController item in _list.children)
        {
            if (switchState)
            {
                item.Slider.filledAreaColor = syvelin.Unity.Gui.System.skin.eveSelectionColor;
            }
            else {
                item.Slider.filledAreaColor = Color.gray;
            }
        }
    }

    /// <summary>
    /// Flattens chrValues into a new 168-entry array indexed day*24+hour, growing it one element at
    /// a time. This is the layout SetValue reads, so copy and paste round-trip exactly.
    /// </summary>
    public float[] GetTemperaturesValue() {
        int i = 0, j = 0;
        float[] lValueTemp = new float[0];
        //Get arrays
        float[] lMon = chrValues[0];
        float[] lTue = chrValues[1];
        float[] lWed = chrValues[2];
        float[] lThu = chrValues[3];
        float[] lFri = chrValues[4];
        float[] lSat = chrValues[5];
        float[] lSun = chrValues[6];
        //Monday
        for (int k = 0; k < 24; k++)
        {
            Array.Resize<float>(ref lValueTemp, lValueTemp.Length + 1);
            lValueTemp[j] = lMon[i];
            i++;
            j++;
        }
        //Tuesday
        i = 0;
        for (int k = 0; k < 24; k++)
        {
            Array.Resize<float>(ref lValueTemp, lValueTemp.Length + 1);
            lValueTemp[j] = lTue[i];
            i++;
            j++;
        }
        //Wednesday
        i = 0;
        for (int k = 0; k < 24; k++)
        {
            Array.Resize<float>(ref lValueTemp, lValueTemp.Length + 1);
            lValueTemp[j] = lWed[i];
            i++;
            j++;
        }
        //Thursday
        i = 0;
        for (int k = 0; k < 24; k++)
        {
            Array.Resize<float>(ref lValueTemp, lValueTemp.Length + 1);
            lValueTemp[j] = lThu[i];
            i++;
            j++;
        }
        //Friday
        i = 0;
        for (int k = 0; k < 24; k++)
        {
            Array.Resize<float>(ref lValueTemp, lValueTemp.Length + 1);
            lValueTemp[j] = lFri[i];
            i++;
            j++;
        }
        //Saturday
        i = 0;
        for (int k = 0; k < 24; k++)
        {
            Array.Resize<float>(ref lValueTemp, lValueTemp.Length + 1);
            lValueTemp[j] = lSat[i];
            i++;
            j++;
        }
        //Sunday
        i = 0;
        for (int k = 0; k < 24; k++)
        {
            Array.Resize<float>(ref lValueTemp, lValueTemp.Length + 1);
            lValueTemp[j] = lSun[i];
            i++;
            j++;
        }

        return lValueTemp;
    }

    public bool GetStateValue() {
        return switchState;
    }

    /// <summary>
    /// Loads a day's 24 stored values into the sliders in list order; called when the selector
    /// changes day.
    /// </summary>
    void RefreshSliders(int day) {
        //Get right array of values
        int i = 0;

        foreach (syvelinIGui3dEveChronothermostatSliderProController slider in _list.children)
        {
            //Set values stored in every days
            slider.Slider.SetValue(chrValues[day][i]);
            i++;
        }
    }
}
