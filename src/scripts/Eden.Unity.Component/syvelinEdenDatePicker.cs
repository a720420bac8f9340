/*
 * Links a date gateway parameter, carried as a "yyyyMMdd" string, to a pop-up year calendar. A
 * click opens the calendar on the current date's month as a modal. Picking a day closes the
 * calendar and then writes the date. Incoming frames that parse replace _value. refresh_gui shows
 * _value as a short date in the GUI locale and lets the component GUI style the button and
 * background. Until a valid frame arrives, _value is the local date when the component was
 * created.
 */
using System;
using System.Globalization;
using UnityEngine;
using syvelin.Eden;

// A plant date picker: a click opens the year calendar, the day picked is written as "yyyyMMdd".
public class syvelinEdenDatePicker : MonoBehaviour
{
	private const string DATE_FORMAT = "yyyyMMdd";

	private syvelinIGui3dButtonController _background = null;
	private syvelinIGui3dButtonController _btn = null;
	private syvelinIGui3dYearCalendarProController _calendar = null;
	private syvelinEdenParameterController _edenController = new syvelinEdenParameterController();
	private syvelinEdenConponentGui _componentGui = new syvelinEdenConponentGui();
	private DateTime _value = DateTime.Today;

	public syvelinIEdenParameterController syvelinIEdenParameterController
	{
		get{ return _edenController; }
	}

	public syvelinIEdenConponentGui syvelinIEdenConponentGui
	{
		get{ return _componentGui; }
	}

	private void Awake()
	{
		useGUILayout = false;

		_edenController.onDataCallback += syvelin_eden_OnData;

		_btn = gameObject.GetComponent<syvelinGui3dButton>().syvelinController;
		_btn.item.selectionCallbacks.onClickedCallback += syvelin_OnClicked;

		_calendar = syvelin.Unity.Gui.System.CreateYearCalendar();
		_calendar.item.transform.parent = transform;
		_calendar.item.transform.position = new Vector3(0, 0, syvelin.Unity.Gui.System.mainCamera.camera.transform.position.z + 1.0f);
		_calendar.titleBar.label = name;
		// Closes the modal and the calendar before writing, so the button is redrawn before
		// set_value sends.
		_calendar.onDaySelectedCallback += (sender, button) =>
		{
			syvelinGui3dSystem.HideModalRegion();
			syvelin_OnLostFocus();
			set_value(sender.selectedDate);
		};
		_calendar.item.isActive = false;

		_background = syvelinGui3dSystem.Create3dButton().syvelinController;
		_background.item.gameObject.name = "_background";
		_background.item.transform.parent = transform;
		_background.item.transform.localPosition = new Vector3(0, 0, 0.01f);
		_background.item.isInteractive = false;
		_background.item.mesh.color = syvelinGui3dSystem.skin.itemBackgroundColor;
		_background.item.mesh.texture = syvelinGui3dSystem.skin.itemBackgroundTexture;
		_btn.item.onSizeChangedCallback += (oObj, newSize, previousSize) =>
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

	private void Start()
	{
		refresh_gui();
	}

	private void OnEnable()
	{
		refresh_status();
	}

	private void syvelin_OnClicked(syvelinSelectionManager.SelectionData oData)
	{
		if (_componentGui.readOnly) return;

		_calendar.item.isActive = true;
		// Opens a 1.5 x 1.5 calendar on the month and year of _value with that day selected,
		// centred on screen at z 0.
		_calendar.item.size = new Vector3(1.5f, 1.5f, 0.0f);
		_calendar.SelectMonthYear(_value);
		_calendar.SelectDays(new DateTime[] { _value });
		_calendar.item.AlignToScreen(syvelinAlignUtility.EMode.Center);
		Vector3 pos = _calendar.item.transform.position;
		pos.z = 0.0f;
		_calendar.item.transform.position = pos;
		_calendar.Update();
		syvelinGui3dSystem.ShowModalRegionUnder(_calendar.item, true, false, syvelin_OnLostFocus);
		syvelinGui3dSystem.SetBlurredBackground(_calendar.item);
	}

	private void syvelin_OnLostFocus()
	{
		_calendar.item.isActive = false;
		refresh_gui();
	}

	private void syvelin_eden_OnData(IFrame iFrame)
	{
		DateTime date;
		// Only an exact "yyyyMMdd" string, parsed with the invariant culture, is accepted.
		// Anything else keeps the previous date, but the view is still refreshed.
		if (DateTime.TryParseExact(iFrame.GetAsString(), DATE_FORMAT, CultureInfo.InvariantCulture, DateTimeStyles.None, out date))
		{
			_value = date;
		}
		refresh_status();
	}

	/// <summary>
	/// Only a changed date is sent, using the same format and culture as the parse, so values
	/// round-trip. Nothing is recorded here.
	/// </summary>
	private void set_value(DateTime value)
	{
		if (value != _value)
		{
			_value = value;
			_edenController.SendValue(_value.ToString(DATE_FORMAT, CultureInfo.InvariantCulture));
			refresh_status();
		}
	}

	private void waiting_state()
	{
		Color c = _btn.item.mesh.color;
		Color t = _btn.text.color;
		c.a = t.a = 0.25f;
		_btn.item.mesh.color = c;
		_btn.text.color = t;
	}

	private void refresh_gui()
	{
		// The "d" pattern gives the short date of the culture named by the text locale, so the way
		// the date looks depends on that setting.
		_btn.text.text = _value.ToString("d", CultureInfo.GetCultureInfo(syvelinGui3dMeshText.locale));
		_btn.text.Update();
		_componentGui.RefreshButton(_btn, _background);
	}

	private void refresh_status()
	{
		if (_edenController.waitingResponse)
			waiting_state();
		else
			refresh_gui();
	}
}
