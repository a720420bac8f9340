/*
 * Drives a weekly schedule editor made of seven day buttons and twenty-four hour sliders, storing
 * one float per hour of the week in a 168-entry array laid out day by day, with Monday as day 0.
 * onAwake builds every child widget and allocates the array; SelectDay loads the chosen day's row
 * into the sliders, and each slider's change handler writes back into the row of _currentDay. An
 * edit mode lets several days be marked, and when it ends the slider values are copied into every
 * marked day. A static reference shared by all instances carries a copy source between widgets for
 * copy and paste. update_presentation recomputes the whole layout whenever the screen or size
 * changes or a caller invokes Update.
 */
using System;
using UnityEngine;

public class syvelinGui3dTunerWeekController : syvelinIGui3dBaseController, syvelinIGui3dTunerWeekController
{
	/// <summary>
	/// Shared by every instance: the copy dialog sets it to a controller and paste reads it in any
	/// controller. It holds the controller itself, so a paste reads the source's values as they are
	/// at paste time, not as they were when copied.
	/// </summary>
	public static syvelinGui3dTunerWeekController sourceCopy = null;

	private syvelinGui3dItem _baseItem = null;

	private syvelinGui3dMeshText _textItem = null;

	private syvelinIGui3dButtonController _on = null;

	private syvelinIGui3dButtonController _off = null;

	private syvelinIGui3dButtonController _paste = null;

	private syvelinIGui3dButtonController _copy = null;

	private syvelinIGui3dButtonController _edit = null;

	private syvelinGui3dMeshText _textInteract = null;

	/// <summary>
	/// Hour labels "00" to "23" drawn beside the slider columns; index matches _hours.
	/// </summary>
	private syvelinGui3dMeshText[] _textHours = null;

	/// <summary>
	/// One slider per hour of the day; outside edit mode they show the row of _currentDay once
	/// SelectDay has run, and in edit mode they hold the pending values.
	/// </summary>
	private syvelinIGui3dSliderController[] _hours = null;

	/// <summary>
	/// Index 0 is Monday through 6 Sunday, matching the mapping in SelectToday.
	/// </summary>
	private syvelinIGui3dButtonController[] _days = null;

	/// <summary>
	/// 168 values, 24 per day, day-major: hour h of day d sits at d * 24 + h, e.g. day 2 at hour 15
	/// is index 63.
	/// </summary>
	private float[] _weekHours = null;

	/// <summary>
	/// Day whose row the sliders read and write; SelectDay clamps it to 0..6.
	/// </summary>
	private byte _currentDay = 0;

	/// <summary>
	/// Bit mask of days, bit n for day n. Outside edit mode it holds only the current day; in edit
	/// mode it collects the toggled days, and edit_mode(false) clears it before SelectDay sets the
	/// single bit again.
	/// </summary>
	private byte _multiDays = 0;

	private syvelinTunerWeekOnModeChangeCallback _onModeChangeCallback;

	/// <summary>
	/// Flag bits: 1 is read by manual, 4 marks edit mode. Starts with bit 1 set, so manual reads
	/// true before any button is selected, though neither the on nor the off button is highlighted
	/// until select_button runs.
	/// </summary>
	private int _state = 1;

	public syvelinIGui3dItem item
	{
		get
		{
			return _baseItem;
		}
	}

	public syvelinIGui3dMeshText text
	{
		get
		{
			return _textItem;
		}
	}

	public float zHeight
	{
		get
		{
			return 0f;
		}
	}

	public syvelinIGui3dButtonController btnOn
	{
		get
		{
			return _on;
		}
	}

	public syvelinIGui3dButtonController btnOff
	{
		get
		{
			return _off;
		}
	}

	public syvelinIGui3dButtonController btnPaste
	{
		get
		{
			return _paste;
		}
	}

	public syvelinIGui3dButtonController btnCopy
	{
		get
		{
			return _copy;
		}
	}

	public syvelinIGui3dButtonController btnEdit
	{
		get
		{
			return _edit;
		}
	}

	/// <summary>
	/// Returns the live array, not a copy, so writes by a caller change the stored schedule
	/// directly; paste reads another controller's values through this.
	/// </summary>
	public float[] hoursWeekValues
	{
		get
		{
			return _weekHours;
		}
	}

	public bool manual
	{
		get
		{
			return (_state & 1) == 1;
		}
		// Setting true calls select_button(0), which sets bit 1 and highlights the off button;
		// false calls select_button(1). Unlike the button clicks, this setter does not invoke
		// onModeChangeCallback.
		set
		{
			select_button((byte)(value ? 0 : 1));
		}
	}

	public bool edit
	{
		get
		{
			return (_state & 4) == 4;
		}
		// Goes through edit_mode, so leaving edit mode by this setter also writes the slider
		// values into every marked day.
		set
		{
			edit_mode(value);
		}
	}

	/// <summary>
	/// Out-of-range ids are clamped to 6, so any value above 6 returns the Sunday button instead of
	/// throwing.
	/// </summary>
	public syvelinIGui3dButtonController GetDay(byte id)
	{
		if (id > 6)
		{
			id = 6;
		}
		return _days[id];
	}

	/// <summary>
	/// DayOfWeek counts Sunday as 0 while _days starts at Monday; adding 6 and taking the remainder
	/// by 7 shifts it: Sunday 0 becomes 6, Monday 1 becomes 0, Saturday 6 becomes 5.
	/// </summary>
	public void SelectToday()
	{
		int dayIndex = (int)DateTime.Now.DayOfWeek + 6;
		SelectDay((byte)(dayIndex % 7));
	}

	/// <summary>
	/// Outside edit mode, makes id the only selected day, moves the highlight and loads that day's
	/// 24 values into the sliders. In edit mode it only toggles id in the mask and its highlight
	/// and moves _currentDay without reloading, so the sliders keep the values being edited.
	/// </summary>
	public void SelectDay(byte id)
	{
		if (id > 6)
		{
			id = 6;
		}
		// E.g. id 3 gives mask 8, bit 3.
		byte dayMask = (byte)(1 << id);
		if ((_state & 4) == 4)
		{
			if ((_multiDays & dayMask) == dayMask)
			{
				_multiDays &= (byte)~dayMask;
				_days[id].item.mesh.color = syvelinGui3dSystem.backgroundColor;
			}
			else
			{
				_multiDays |= dayMask;
				_days[id].item.mesh.color = syvelinGui3dSystem.skin.selectionColor;
			}
			_currentDay = id;
			return;
		}
		_multiDays = dayMask;
		// The old day is un-highlighted before _currentDay changes, otherwise its button would
		// stay lit.
		_days[_currentDay].item.mesh.color = syvelinGui3dSystem.backgroundColor;
		_currentDay = id;
		for (int i = 0; i < 24; i++)
		{
			_hours[i].value = _weekHours[_currentDay * 24 + i];
		}
		_days[_currentDay].item.mesh.color = syvelinGui3dSystem.skin.selectionColor;
	}

	/// <summary>
	/// Applies the same range, step, suffix and format callback to all 24 sliders. The font fitting
	/// that uses the format callback runs only in update_presentation, so labels are resized on the
	/// next Update, screen change or size change.
	/// </summary>
	public void SetParameters(float min, float max, float step, string suffix, syvelinSliderFormatInfoCallback onFormatCallBack = null)
	{
		for (int i = 0; i < 24; i++)
		{
			_hours[i].min = min;
			_hours[i].max = max;
			_hours[i].step = step;
			_hours[i].suffix = suffix;
			_hours[i].onFormatInfoCallback = onFormatCallBack;
			_hours[i].moveInfoWithSlider = true;
			_hours[i].Update();
		}
	}

	/// <summary>
	/// Copies 672 bytes, which is 168 floats, so hoursWeek must hold at least 168 entries;
	/// Buffer.BlockCopy throws for a shorter or null array. The sliders are not refreshed here;
	/// callers reload them with SelectDay, as the paste handler does.
	/// </summary>
	public void SetData(float[] hoursWeek)
	{
		Buffer.BlockCopy(hoursWeek, 0, _weekHours, 0, 672);
	}

	public syvelinTunerWeekOnModeChangeCallback onModeChangeCallback
	{
		get
		{
			return _onModeChangeCallback;
		}
		set
		{
			_onModeChangeCallback = value;
		}
	}

	public void Update()
	{
		update_presentation();
	}

	/// <summary>
	/// Builds the widget under oObj: the background item with its change callbacks, title text,
	/// five buttons, day buttons, hour sliders with their labels, and the hidden value pop-up. The
	/// schedule array starts as 168 zeros, while each slider starts at 1 until a day is selected
	/// and SelectDay loads its row.
	/// </summary>
	public void onAwake(GameObject oObj)
	{
		_baseItem = new syvelinGui3dItem();
		_baseItem.Init(oObj, oObj.GetComponent<BoxCollider>(), this);
		_baseItem.onScreenChangedCallback += onScreenChanged;
		_baseItem.onLayerChangedCallback += onLayerChanged;
		_baseItem.onSizeChangedCallback += onSizeChanged;
		_baseItem.mesh.color = syvelinGui3dSystem.skin.backgroundColor;
		_baseItem.mesh.texture = syvelinGui3dSystem.skin.backgroundTexture;
		_baseItem.mesh.cornerResolution = syvelinGui3dSystem.cornerResolutionWidget;
		_baseItem.mesh.cornerRadius = syvelinGui3dSystem.cornerRadiusWidget;
		_textItem = new syvelinGui3dMeshText();
		_textItem.Init();
		_textItem.gameObject.name = "_textItem";
		_textItem.editable = false;
		_textItem.anchor = TextAnchor.UpperCenter;
		_textItem.color = syvelinGui3dSystem.skin.textColor;
		_textItem.gameObject.transform.parent = oObj.transform;
		_textItem.gameObject.transform.localPosition = new Vector3(0f, 0f, -0.01f);
		_on = init_btn(oObj, "_on", string.Empty);
		_on.item.mesh.cornerResolution = syvelinGui3dSystem.cornerResolutionWidget;
		_on.item.mesh.cornerRadius = syvelinGui3dSystem.cornerRadiusWidget;
		_on.item.selectionCallbacks.onClickedCallback += on_on_Clicked;
		_off = init_btn(oObj, "_off", string.Empty);
		_off.item.mesh.cornerResolution = syvelinGui3dSystem.cornerResolutionWidget;
		_off.item.mesh.cornerRadius = syvelinGui3dSystem.cornerRadiusWidget;
		_off.item.selectionCallbacks.onClickedCallback += on_off_Clicked;
		_paste = init_btn(oObj, "_paste", string.Empty);
		_paste.item.mesh.cornerResolution = syvelinGui3dSystem.cornerResolutionWidget;
		_paste.item.mesh.cornerRadius = syvelinGui3dSystem.cornerRadiusWidget;
		_paste.item.selectionCallbacks.onClickedCallback += paste_Clicked;
		_copy = init_btn(oObj, "_copy", string.Empty);
		_copy.item.mesh.cornerResolution = syvelinGui3dSystem.cornerResolutionWidget;
		_copy.item.mesh.cornerRadius = syvelinGui3dSystem.cornerRadiusWidget;
		_copy.item.selectionCallbacks.onClickedCallback += copy_Clicked;
		_edit = init_btn(oObj, "_edit", string.Empty);
		_edit.item.mesh.cornerResolution = syvelinGui3dSystem.cornerResolutionWidget;
		_edit.item.mesh.cornerRadius = syvelinGui3dSystem.cornerRadiusWidget;
		_edit.item.selectionCallbacks.onClickedCallback += on_edit_Clicked;
		_days = init_days(oObj);
		_hours = init_hours(oObj);
		_textHours = init_hours_text(oObj);
		_textInteract = new syvelinGui3dMeshText();
		_textInteract.Init();
		_textInteract.gameObject.name = "_textInteract";
		_textInteract.text = string.Empty;
		// The pop-up uses double the system font size and z -0.1, further along -z than the other
		// children at -0.01, and stays hidden until a slider is pressed.
		_textInteract.fontSize = syvelinGui3dSystem.fontSize * 2f;
		_textInteract.editable = false;
		_textInteract.anchor = TextAnchor.UpperLeft;
		_textInteract.color = syvelinGui3dSystem.fontColor;
		_textInteract.gameObject.transform.parent = oObj.transform;
		_textInteract.gameObject.transform.localPosition = new Vector3(0f, 0f, -0.1f);
		_textInteract.Update();
		_textInteract.gameObject.SetActive(false);
		// Allocated only after the sliders exist; their change handlers index into it.
		_weekHours = new float[168];
		update_presentation();
	}

	/// <summary>
	/// Removes the hit handler that edit mode adds; removing a delegate that was never added does
	/// nothing in C#, so this runs the same whether or not edit mode is active.
	/// </summary>
	public void onDestroy()
	{
		syvelinGui3dSystem.mainSelectionManager.onHitCallback -= on_selection_manager;
		_baseItem.Term();
	}

	private void onScreenChanged(float w, float h)
	{
		update_presentation();
	}

	private void onLayerChanged(GameObject oObj, int previousLayer)
	{
		// Pushes the parent's new layer onto every child widget so all parts stay on the parent's
		// layer.
		_textItem.gameObject.layer = (_textInteract.gameObject.layer = (_edit.item.layer = (_paste.item.layer = (_copy.item.layer = (_off.item.layer = (_on.item.layer = oObj.layer))))));
		foreach (syvelinIGui3dButtonController day in _days)
		{
			day.item.layer = oObj.layer;
		}
		foreach (syvelinIGui3dSliderController hour in _hours)
		{
			hour.item.layer = oObj.layer;
		}
		foreach (syvelinGui3dMeshText textHour in _textHours)
		{
			textHour.gameObject.layer = oObj.layer;
		}
	}

	private void onSizeChanged(syvelinIGui3dItem oObj, Vector3 newSize, Vector3 previousSize)
	{
		update_presentation();
	}

	/// <summary>
	/// The on button clears bit 1 through select_button(1), then reports the whole _state value,
	/// edit bit included, to the mode-change callback.
	/// </summary>
	private void on_on_Clicked(syvelinSelectionManager.SelectionData oData)
	{
		select_button(1);
		if (_onModeChangeCallback != null)
		{
			_onModeChangeCallback(_state);
		}
	}

	/// <summary>
	/// Highlights the paste button and, if some controller has been copied, asks for confirmation
	/// naming the source's parent object, or the source itself when it has no parent;
	/// on_paste_messagebox handles the answer.
	/// </summary>
	private void paste_Clicked(syvelinSelectionManager.SelectionData oData)
	{
		_paste.item.mesh.alphaColor = syvelinGui3dSystem.skin.selectionColor;
		if (sourceCopy != null)
		{
			GameObject sourceObject = sourceCopy.item.gameObject;
			string parentName = (sourceObject.transform.parent != null) ? sourceObject.transform.parent.name : sourceObject.name;
			syvelinGui3dSystem.ShowMessageBox("Paste Setting from " + parentName + " ?", false, 5, "OK", string.Empty, "Cancel", on_paste_messagebox);
		}
	}

	/// <summary>
	/// Id 0 copies the source's 168 values into this controller and reloads the current day's
	/// sliders. Any id hides the box and removes the paste highlight.
	/// </summary>
	private void on_paste_messagebox(byte id)
	{
		switch (id)
		{
		case 0:
			SetData(sourceCopy.hoursWeekValues);
			SelectDay(_currentDay);
			break;
		}
		syvelinGui3dSystem.HideMessageBox(false);
		_paste.item.mesh.alphaColor = new Color(0f, 0f, 0f, 0f);
	}

	/// <summary>
	/// Copy only marks this controller as the source after confirmation; no values are taken until
	/// a paste.
	/// </summary>
	private void copy_Clicked(syvelinSelectionManager.SelectionData oData)
	{
		_copy.item.mesh.alphaColor = syvelinGui3dSystem.skin.selectionColor;
		syvelinGui3dSystem.ShowMessageBox("Copy Setting ?", false, 5, "OK", string.Empty, "Cancel", on_copy_messagebox);
	}

	/// <summary>
	/// Id 0 makes this the shared source, id 2 clears the shared source for every instance, and
	/// other ids leave it unchanged.
	/// </summary>
	private void on_copy_messagebox(byte id)
	{
		switch (id)
		{
		case 0:
			sourceCopy = this;
			break;
		case 2:
			sourceCopy = null;
			break;
		}
		syvelinGui3dSystem.HideMessageBox(false);
		_copy.item.mesh.alphaColor = new Color(0f, 0f, 0f, 0f);
	}

	/// <summary>
	/// Sets bit 1 via select_button(0), so manual becomes true, then reports _state.
	/// </summary>
	private void on_off_Clicked(syvelinSelectionManager.SelectionData oData)
	{
		select_button(0);
		if (_onModeChangeCallback != null)
		{
			_onModeChangeCallback(_state);
		}
	}

	private void on_edit_Clicked(syvelinSelectionManager.SelectionData oData)
	{
		if ((_state & 4) == 4)
		{
			edit_mode(false);
		}
		else
		{
			edit_mode(true);
		}
	}

	/// <summary>
	/// Each day handler maps its button to its index, Monday 0 to Sunday 6.
	/// </summary>
	private void on_monday_clicked(syvelinSelectionManager.SelectionData oData)
	{
		SelectDay(0);
	}

	private void on_tuesday_clicked(syvelinSelectionManager.SelectionData oData)
	{
		SelectDay(1);
	}

	private void on_wednesday_clicked(syvelinSelectionManager.SelectionData oData)
	{
		SelectDay(2);
	}

	private void on_thursday_clicked(syvelinSelectionManager.SelectionData oData)
	{
		SelectDay(3);
	}

	private void on_friday_clicked(syvelinSelectionManager.SelectionData oData)
	{
		SelectDay(4);
	}

	private void on_saturday_clicked(syvelinSelectionManager.SelectionData oData)
	{
		SelectDay(5);
	}

	private void on_sunday_clicked(syvelinSelectionManager.SelectionData oData)
	{
		SelectDay(6);
	}

	/// <summary>
	/// Subscribed only in edit mode, while the sliders' own selection is disabled: a hit on one of
	/// the 24 sliders moves its value to the hit point while a touch is down and shows the value
	/// pop-up; with no touch the pop-up is hidden. Hits on anything else are ignored.
	/// </summary>
	private void on_selection_manager(RaycastHit hit)
	{
		syvelinIGui3dSliderController slider = get_from_raycast(hit);
		if (slider != null)
		{
			if (syvelinHIDManager.touchCount > 0)
			{
				slider.SetValueFromRayCast(hit);
				_textInteract.gameObject.SetActive(true);
			}
			else
			{
				_textInteract.gameObject.SetActive(false);
			}
		}
	}

	/// <summary>
	/// Entering starts the mark with only the current day, highlights the edit button, routes
	/// slider input through the selection manager's hit callback and turns off the sliders' own
	/// selection. Leaving copies the 24 current slider values into every marked day's row, resets
	/// those highlights, then reselects the current day so the sliders reload from stored data.
	/// </summary>
	private void edit_mode(bool bEdit)
	{
		if (bEdit)
		{
			_state |= 4;
			_multiDays = (byte)(1 << _currentDay);
			_edit.item.mesh.alphaColor = syvelinGui3dSystem.skin.selectionColor;
			syvelinGui3dSystem.mainSelectionManager.onHitCallback += on_selection_manager;
			enable_hours_edit(false);
			return;
		}
		// -5 is ~4, so only the edit bit is cleared.
		_state &= -5;
		_edit.item.mesh.alphaColor = new Color(0f, 0f, 0f, 0f);
		syvelinGui3dSystem.mainSelectionManager.onHitCallback -= on_selection_manager;
		enable_hours_edit(true);
		for (int i = 0; i < 7; i++)
		{
			byte dayMask = (byte)(1 << i);
			if ((_multiDays & dayMask) == dayMask)
			{
				_days[i].item.mesh.color = syvelinGui3dSystem.backgroundColor;
				for (int j = 0; j < 24; j++)
				{
					// E.g. with days 0 and 2 marked, slider j is written to indexes j and 48 + j.
					_weekHours[i * 24 + j] = _hours[j].value;
				}
			}
		}
		// Cleared before SelectDay, which then sets the mask to the current day alone.
		_multiDays = 0;
		_days[_currentDay].item.mesh.color = syvelinGui3dSystem.skin.selectionColor;
		SelectDay(_currentDay);
	}

	/// <summary>
	/// Id 0 sets bit 1, highlights the off button and tints the sliders with the placeholder color;
	/// id 1 clears bit 1, highlights the on button and tints the sliders with the selection color.
	/// Any other id only refreshes the two button texts.
	/// </summary>
	private void select_button(byte id)
	{
		switch (id)
		{
		case 0:
		{
			_state |= 1;
			_off.item.mesh.alphaColor = syvelinGui3dSystem.skin.selectionColor;
			_on.item.mesh.alphaColor = new Color(0f, 0f, 0f, 0f);
			for (int j = 0; j < 24; j++)
			{
				_hours[j].slider.mesh.color = syvelinGui3dSystem.fontColorPlaceholder;
			}
			break;
		}
		case 1:
		{
			// -2 is ~1, clearing only bit 1.
			_state &= -2;
			_on.item.mesh.alphaColor = syvelinGui3dSystem.skin.selectionColor;
			_off.item.mesh.alphaColor = new Color(0f, 0f, 0f, 0f);
			for (int i = 0; i < 24; i++)
			{
				_hours[i].slider.mesh.color = syvelinGui3dSystem.skin.selectionColor;
			}
			break;
		}
		}
		_on.text.Update();
		_off.text.Update();
	}

	private void select_multi_days(byte id)
	{
	}

	/// <summary>
	/// Recomputes every child's size and position from the background size: a top row of square
	/// buttons under the title, with off and on at the left and copy, paste, edit at the right, a
	/// bottom row of seven day buttons, and 24 slider columns between them.
	/// </summary>
	private void update_presentation()
	{
		_baseItem.mesh.Update();
		Vector3 containerSize = _baseItem.size;
		_textInteract.containerSize = containerSize;
		_textItem.containerSize = containerSize;
		_textItem.offset = new Vector3(0f, -_baseItem.mesh.cornerRadius, 0f);
		_textItem.Update();
		float fontSize = syvelinGui3dSystem.fontSize;
		float margin = _baseItem.mesh.cornerRadius * 0.5f;
		float gap = 0.01f;
		float halfGap = gap * 0.5f;
		float rowHeight = 0.15f;
		// Square buttons 1.5 row heights wide, 0.225 with the fixed 0.15 row height.
		Vector3 size = new Vector3(rowHeight * 1.5f, rowHeight * 1.5f, 0f);
		Vector3 position = new Vector3(margin, -_textItem.textBounds.size.y, -0.01f);
		_off.item.size = size;
		_off.item.transform.localPosition = position;
		_on.item.size = size;
		position.x = margin + gap + size.x;
		_on.item.transform.localPosition = position;
		_copy.item.size = size;
		// The right-hand buttons step back from the right edge by button width plus margin plus
		// half gap each: with width 2 and margin 0.05 that step is 0.28, placing copy at 1.16,
		// paste at 1.44 and edit at 1.72.
		position.x = _baseItem.size.x - (size.x + margin + halfGap) * 3f;
		_copy.item.transform.localPosition = position;
		_paste.item.size = size;
		position.x = _baseItem.size.x - (size.x + margin + halfGap) * 2f;
		_paste.item.transform.localPosition = position;
		_edit.item.size = size;
		position.x = _baseItem.size.x - (size.x + margin + halfGap);
		_edit.item.transform.localPosition = position;
		size = new Vector3((_baseItem.size.x - margin * 2f) / 7f, rowHeight);
		// Seven equal columns across the inner width; y, measured downward from the top, puts the
		// row one margin plus one row height above the bottom edge.
		position = new Vector3(margin, -(_baseItem.size.y - (margin + size.y)), -0.01f);
		// Each day box is one gap narrower than its column, leaving a gap between neighbours; with
		// inner width 1.9 a column is about 0.271 and a box about 0.261.
		Vector3 dayBoxSize = new Vector3(size.x - gap, size.y, size.z);
		for (int i = 0; i < 7; i++)
		{
			position.x = margin + halfGap + size.x * i;
			_days[i].item.size = dayBoxSize;
			_days[i].item.transform.localPosition = position;
		}
		// Sliders are turned 90 degrees in init_hours, so size.x is their on-screen height, the
		// space left after the title and 3.5 row heights, and size.y is the width of one of 24
		// columns.
		size.x = _baseItem.size.y - (_textItem.textBounds.size.y + rowHeight * 3.5f);
		size.y = (_baseItem.size.x - margin * 2f) / 24f;
		// Raises the slider row above the day row by half a row plus a gap.
		position.y += gap + rowHeight * 0.5f;
		for (int j = 0; j < 24; j++)
		{
			position.x = margin + halfGap + size.y * j;
			_hours[j].item.size = new Vector3(size.x, size.y - gap, size.z);
			_hours[j].item.transform.localPosition = position;
			// Only the first slider is measured, and the font size found is reused for all 24: the
			// longer of the formatted min and max is measured, and if wider than a column the font
			// is scaled down in proportion. E.g. base size 0.1, column 0.08 and text width 0.16
			// give 0.05, then 0.0375 after the 0.75 factor.
			if (j == 0 && _hours[j].onFormatInfoCallback != null)
			{
				float max = _hours[j].max;
				string text = _hours[j].onFormatInfoCallback(_hours[j].max);
				string minText = _hours[j].onFormatInfoCallback(_hours[j].min);
				if (minText.Length > text.Length)
				{
					text = minText;
					max = _hours[j].min;
				}
				Vector3 textSize = _hours[j].text.MeasureText(_hours[j].onFormatInfoCallback(max));
				if (textSize.x > _hours[j].item.size.y)
				{
					fontSize = syvelinGui3dSystem.fontSize * (_hours[j].item.size.y / textSize.x);
				}
			}
			// Without a format callback the labels keep 0.75 times the system font size.
			_hours[j].text.fontSize = fontSize * 0.75f;
			_hours[j].text.color = syvelinGui3dSystem.skin.textSelectedColor;
			_hours[j].Update();
			_textHours[j].containerSize = _baseItem.size;
			// Each hour label is offset from its slider column by margin plus gap in x and two
			// gaps lower in y.
			_textHours[j].offset = new Vector3(position.x + margin + gap, position.y - gap * 2f);
			_textHours[j].color = syvelinGui3dSystem.skin.textColor;
			_textHours[j].Update();
		}
	}

	/// <summary>
	/// Linear scan of the 24 sliders comparing the hit collider's object with each slider's object;
	/// returns null when the hit is not on a slider.
	/// </summary>
	private syvelinIGui3dSliderController get_from_raycast(RaycastHit hit)
	{
		foreach (syvelinIGui3dSliderController slider in _hours)
		{
			if (slider.item.gameObject == hit.collider.gameObject)
			{
				return slider;
			}
		}
		return null;
	}

	/// <summary>
	/// Creates a button parented to oParent at z -0.01 with the given label; update_presentation
	/// sets its size and position later.
	/// </summary>
	private syvelinIGui3dButtonController init_btn(GameObject oParent, string name, string text)
	{
		syvelinGui3dButton button = syvelinGui3dSystem.Create3dButton();
		button.name = name;
		button.transform.parent = oParent.transform;
		Vector3 localPosition = new Vector3(0f, 0f, -0.01f);
		button.transform.localPosition = localPosition;
		button.syvelinController.text.text = text;
		button.syvelinController.text.color = syvelinGui3dSystem.fontColor;
		return button.syvelinController;
	}

	/// <summary>
	/// Only the Monday and Sunday buttons get rounded corners, bottom-left and bottom-right, so
	/// only the row's two outer bottom corners are rounded.
	/// </summary>
	private syvelinIGui3dButtonController[] init_days(GameObject oParent)
	{
		syvelinIGui3dButtonController[] array = new syvelinIGui3dButtonController[7];
		array[0] = init_btn(oParent, "_monday", "Mon");
		array[0].item.mesh.cornerMask = syvelinGui3dMesh.Corners.BottomLeft;
		array[0].item.mesh.cornerResolution = syvelinGui3dSystem.cornerResolutionWidget;
		array[0].item.mesh.cornerRadius = syvelinGui3dSystem.cornerRadiusWidget;
		array[0].item.selectionCallbacks.onClickedCallback += on_monday_clicked;
		array[1] = init_btn(oParent, "_tuesday", "Tue");
		array[1].item.selectionCallbacks.onClickedCallback += on_tuesday_clicked;
		array[2] = init_btn(oParent, "_wednesday", "Wed");
		array[2].item.selectionCallbacks.onClickedCallback += on_wednesday_clicked;
		array[3] = init_btn(oParent, "_thursday", "Thu");
		array[3].item.selectionCallbacks.onClickedCallback += on_thursday_clicked;
		array[4] = init_btn(oParent, "_friday", "Fri");
		array[4].item.selectionCallbacks.onClickedCallback += on_friday_clicked;
		array[5] = init_btn(oParent, "_saturday", "Sat");
		array[5].item.selectionCallbacks.onClickedCallback += on_saturday_clicked;
		array[6] = init_btn(oParent, "_sunday", "Sun");
		array[6].item.selectionCallbacks.onClickedCallback += on_sunday_clicked;
		array[6].item.mesh.cornerMask = syvelinGui3dMesh.Corners.BottomRight;
		array[6].item.mesh.cornerResolution = syvelinGui3dSystem.cornerResolutionWidget;
		array[6].item.mesh.cornerRadius = syvelinGui3dSystem.cornerRadiusWidget;
		return array;
	}

	/// <summary>
	/// Each slider is named by its two-digit hour, starts at range 0 to 100 with step 0.5 and value
	/// 1, and is turned 90 degrees while its label gets the opposite turn. Press and release on any
	/// slider show and hide the value pop-up; the change handlers are attached afterwards, one per
	/// hour, each writing its own fixed hour index.
	/// </summary>
	private syvelinIGui3dSliderController[] init_hours(GameObject oParent)
	{
		syvelinIGui3dSliderController[] array = new syvelinIGui3dSliderController[24];
		for (int i = 0; i < 24; i++)
		{
			syvelinGui3dSlider slider = syvelinGui3dSystem.Create3dSlider();
			slider.name = i.ToString().PadLeft(2, '0');
			slider.transform.parent = oParent.transform;
			slider.transform.localPosition = new Vector3(0f, 0f, -0.01f);
			syvelinIGui3dSliderController controller = slider.syvelinController;
			controller.text.transform.Rotate(0f, 0f, -90f);
			controller.min = 0f;
			controller.max = 100f;
			controller.step = 0.5f;
			controller.value = 1f;
			controller.item.transform.Rotate(0f, 0f, 90f);
			controller.item.selectionCallbacks.onUpCallback += onSliderAnyUp;
			controller.item.selectionCallbacks.onDownCallback += onSliderAnyDown;
			array[i] = controller;
		}
		array[0].onChangedCallback += onSlider00Change;
		array[1].onChangedCallback += onSlider01Change;
		array[2].onChangedCallback += onSlider02Change;
		array[3].onChangedCallback += onSlider03Change;
		array[4].onChangedCallback += onSlider04Change;
		array[5].onChangedCallback += onSlider05Change;
		array[6].onChangedCallback += onSlider06Change;
		array[7].onChangedCallback += onSlider07Change;
		array[8].onChangedCallback += onSlider08Change;
		array[9].onChangedCallback += onSlider09Change;
		array[10].onChangedCallback += onSlider10Change;
		array[11].onChangedCallback += onSlider11Change;
		array[12].onChangedCallback += onSlider12Change;
		array[13].onChangedCallback += onSlider13Change;
		array[14].onChangedCallback += onSlider14Change;
		array[15].onChangedCallback += onSlider15Change;
		array[16].onChangedCallback += onSlider16Change;
		array[17].onChangedCallback += onSlider17Change;
		array[18].onChangedCallback += onSlider18Change;
		array[19].onChangedCallback += onSlider19Change;
		array[20].onChangedCallback += onSlider20Change;
		array[21].onChangedCallback += onSlider21Change;
		array[22].onChangedCallback += onSlider22Change;
		array[23].onChangedCallback += onSlider23Change;
		return array;
	}

	/// <summary>
	/// Edit mode disables the sliders' own selection so that input reaches them only through
	/// on_selection_manager.
	/// </summary>
	private void enable_hours_edit(bool bEnable)
	{
		for (int i = 0; i < 24; i++)
		{
			_hours[i].item.selectable.enabled = bEnable;
		}
	}

	private syvelinGui3dMeshText[] init_hours_text(GameObject oParent)
	{
		syvelinGui3dMeshText[] array = new syvelinGui3dMeshText[24];
		for (int i = 0; i < 24; i++)
		{
			syvelinGui3dMeshText meshText = new syvelinGui3dMeshText();
			meshText.Init();
			string text = i.ToString().PadLeft(2, '0');
			meshText.gameObject.name = text;
			meshText.text = text;
			meshText.editable = false;
			meshText.anchor = TextAnchor.UpperLeft;
			meshText.color = syvelinGui3dSystem.fontColor;
			meshText.gameObject.transform.parent = oParent.transform;
			meshText.gameObject.transform.localPosition = new Vector3(0f, 0f, -0.01f);
			meshText.Update();
			array[i] = meshText;
		}
		return array;
	}

	/// <summary>
	/// Each hour handler stores the new value at its hour in the current day's row, e.g. hour 0 on
	/// day 4 lands at index 96, then shows the slider's formatted text in the pop-up.
	/// </summary>
	private void onSlider00Change(float value)
	{
		_weekHours[_currentDay * 24] = value;
		onSliderAnyChange(_hours[0].text.text);
	}

	private void onSlider01Change(float value)
	{
		_weekHours[_currentDay * 24 + 1] = value;
		onSliderAnyChange(_hours[1].text.text);
	}

	private void onSlider02Change(float value)
	{
		_weekHours[_currentDay * 24 + 2] = value;
		onSliderAnyChange(_hours[2].text.text);
	}

	private void onSlider03Change(float value)
	{
		_weekHours[_currentDay * 24 + 3] = value;
		onSliderAnyChange(_hours[3].text.text);
	}

	private void onSlider04Change(float value)
	{
		_weekHours[_currentDay * 24 + 4] = value;
		onSliderAnyChange(_hours[4].text.text);
	}

	private void onSlider05Change(float value)
	{
		_weekHours[_currentDay * 24 + 5] = value;
		onSliderAnyChange(_hours[5].text.text);
	}

	private void onSlider06Change(float value)
	{
		_weekHours[_currentDay * 24 + 6] = value;
		onSliderAnyChange(_hours[6].text.text);
	}

	private void onSlider07Change(float value)
	{
		_weekHours[_currentDay * 24 + 7] = value;
		onSliderAnyChange(_hours[7].text.text);
	}

	private void onSlider08Change(float value)
	{
		_weekHours[_currentDay * 24 + 8] = value;
		onSliderAnyChange(_hours[8].text.text);
	}

	private void onSlider09Change(float value)
	{
		_weekHours[_currentDay * 24 + 9] = value;
		onSliderAnyChange(_hours[9].text.text);
	}

	private void onSlider10Change(float value)
	{
		_weekHours[_currentDay * 24 + 10] = value;
		onSliderAnyChange(_hours[10].text.text);
	}

	private void onSlider11Change(float value)
	{
		_weekHours[_currentDay * 24 + 11] = value;
		onSliderAnyChange(_hours[11].text.text);
	}

	private void onSlider12Change(float value)
	{
		_weekHours[_currentDay * 24 + 12] = value;
		onSliderAnyChange(_hours[12].text.text);
	}

	private void onSlider13Change(float value)
	{
		_weekHours[_currentDay * 24 + 13] = value;
		onSliderAnyChange(_hours[13].text.text);
	}

	private void onSlider14Change(float value)
	{
		_weekHours[_currentDay * 24 + 14] = value;
		onSliderAnyChange(_hours[14].text.text);
	}

	private void onSlider15Change(float value)
	{
		_weekHours[_currentDay * 24 + 15] = value;
		onSliderAnyChange(_hours[15].text.text);
	}

	private void onSlider16Change(float value)
	{
		_weekHours[_currentDay * 24 + 16] = value;
		onSliderAnyChange(_hours[16].text.text);
	}

	private void onSlider17Change(float value)
	{
		_weekHours[_currentDay * 24 + 17] = value;
		onSliderAnyChange(_hours[17].text.text);
	}

	private void onSlider18Change(float value)
	{
		_weekHours[_currentDay * 24 + 18] = value;
		onSliderAnyChange(_hours[18].text.text);
	}

	private void onSlider19Change(float value)
	{
		_weekHours[_currentDay * 24 + 19] = value;
		onSliderAnyChange(_hours[19].text.text);
	}

	private void onSlider20Change(float value)
	{
		_weekHours[_currentDay * 24 + 20] = value;
		onSliderAnyChange(_hours[20].text.text);
	}

	private void onSlider21Change(float value)
	{
		_weekHours[_currentDay * 24 + 21] = value;
		onSliderAnyChange(_hours[21].text.text);
	}

	private void onSlider22Change(float value)
	{
		_weekHours[_currentDay * 24 + 22] = value;
		onSliderAnyChange(_hours[22].text.text);
	}

	private void onSlider23Change(float value)
	{
		_weekHours[_currentDay * 24 + 23] = value;
		onSliderAnyChange(_hours[23].text.text);
	}

	/// <summary>
	/// Places the value pop-up above the pointer: the pointer's screen position becomes a world
	/// point, the pop-up is centred on it horizontally and raised by twice its text height, keeps
	/// its own z, and x is clamped to the background's horizontal extent. E.g. background x 0,
	/// width 2, text width 0.4 and pointer at 1.9 give x 1.7, and since 1.7 + 0.4 exceeds 2 it is
	/// clamped to 1.6.
	/// </summary>
	private void onSliderAnyChange(string strValue)
	{
		_textInteract.text = strValue;
		_textInteract.Update();
		Vector3 position = syvelin.Unity.Gui.System.mainCamera.camera.ScreenToWorldPoint(new Vector3(syvelinHIDManager.position.x, syvelinHIDManager.position.y, 0f));
		position.x -= _textInteract.textBounds.size.x * 0.5f;
		position.y += _textInteract.textBounds.size.y * 2f;
		position.z = _textInteract.gameObject.transform.position.z;
		Vector3 basePosition = _baseItem.transform.position;
		float x = basePosition.x;
		if (position.x + _textInteract.textBounds.size.x > x + _baseItem.size.x)
		{
			position.x = x + _baseItem.size.x - _textInteract.textBounds.size.x;
		}
		else if (position.x < x)
		{
			position.x = x;
		}
		_textInteract.gameObject.transform.position = position;
	}

	/// <summary>
	/// Release on any slider hides the pop-up.
	/// </summary>
	private void onSliderAnyUp(syvelinSelectionManager.SelectionData oData)
	{
		_textInteract.gameObject.SetActive(false);
	}

	/// <summary>
	/// Shows the pop-up and places it with the same rules as onSliderAnyChange, using the text it
	/// last held; the change handler refreshes the text.
	/// </summary>
	private void onSliderAnyDown(syvelinSelectionManager.SelectionData oData)
	{
		_textInteract.gameObject.SetActive(true);
		Vector3 position = syvelin.Unity.Gui.System.mainCamera.camera.ScreenToWorldPoint(new Vector3(syvelinHIDManager.position.x, syvelinHIDManager.position.y, 0f));
		position.x -= _textInteract.textBounds.size.x * 0.5f;
		position.y += _textInteract.textBounds.size.y * 2f;
		position.z = _textInteract.gameObject.transform.position.z;
		Vector3 basePosition = _baseItem.transform.position;
		float x = basePosition.x;
		if (position.x + _textInteract.textBounds.size.x > x + _baseItem.size.x)
		{
			position.x = x + _baseItem.size.x - _textInteract.textBounds.size.x;
		}
		else if (position.x < x)
		{
			position.x = x;
		}
		_textInteract.gameObject.transform.position = position;
	}
}
