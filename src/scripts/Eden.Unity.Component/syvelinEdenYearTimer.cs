/*
 * Shows a plant year calendar that assigns week timers to days, as a 3D button that opens the
 * calendar in a modal region. The gateway value is kept as the raw JSON string _value. A click
 * parses it and fills the calendar with one row per week timer from the collection set through the
 * property. Back rebuilds the JSON from the calendar and sends it when it differs. Calendar rows
 * are indexed like the collection, so the collection must stay the same between opening and Back.
 * Redraws go through refresh_status, which fades the button while a gateway reply is pending.
 */
using System.Collections.Generic;
using System.Text;
using UnityEngine;
using syvelin;
using syvelin.Eden;

// A plant week-timer calendar: which week timer runs on which day. The value is JSON
// {"<timer id>":["yyyyMMdd",...],...}; a click opens the year calendar of the timers, Back writes it.
public class syvelinEdenYearTimer : MonoBehaviour
{
	private syvelinIGui3dButtonController _background = null;
	private syvelinIGui3dButtonController _btn = null;
	private syvelinIGui3dYearTimerCalendarProController _calendar = null;
	private syvelinEdenParameterController _edenController = new syvelinEdenParameterController();
	private syvelinEdenConponentGui _componentGui = new syvelinEdenConponentGui();
	private syvelinTimerWeekCollectionCalendar _timers = null;
	/// <summary>
	/// Starts as an empty object, so a click before any gateway data opens the calendar with no
	/// days set.
	/// </summary>
	private string _value = "{}";

	public syvelinIEdenParameterController syvelinIEdenParameterController
	{
		get{ return _edenController; }
	}

	public syvelinIEdenConponentGui syvelinIEdenConponentGui
	{
		get{ return _componentGui; }
	}

	/// <summary>
	/// This must be set before a click can open the calendar; until then clicks are ignored.
	/// </summary>
	public syvelinTimerWeekCollectionCalendar syvelinTimerWeekCollectionCalendar
	{
		set{ _timers = value; }
	}

	private void Awake()
	{
		useGUILayout = false;

		_edenController.onDataCallback += (iFrame) => { _value = iFrame.GetAsString(); refresh_status(); };

		_btn = gameObject.GetComponent<syvelinGui3dButton>().syvelinController;
		_btn.item.selectionCallbacks.onClickedCallback += syvelin_OnClicked;

		_calendar = syvelin.Unity.Gui.System.CreateYearTimerCalendar();
		_calendar.item.transform.parent = transform;
		_calendar.item.transform.position = new Vector3(0, 0, syvelin.Unity.Gui.System.mainCamera.camera.transform.position.z + 1.0f);
		// Back hides the modal region and runs the same hiding as a focus loss, so the calendar is
		// closed before the edited days are sent.
		_calendar.onBackCallback += (sender) =>
		{
			syvelinGui3dSystem.HideModalRegion();
			syvelin_OnLostFocus();
			send_days();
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
		if (_componentGui.readOnly || _timers == null) return;

		// Timers from an earlier opening are removed so the rows match the collection's indices
		// again.
		_calendar.RemoveAllTimers();
		_calendar.label = name;
		JSONNode days = JSON.Parse(_value);
		for (int i = 0; i < _timers.TimerWeekCount; i++)
		{
			syvelinTimerWeek tw = _timers.GetTimerWeekByIndex(i);
			_calendar.AddTimer(tw.name);
			// Days are looked up by the timer's tid as text; a timer without an entry gets no
			// days.
			JSONNode timerDays = days[tw.tid.ToString()];
			for (int d = 0; timerDays != null && d < timerDays.Count; d++)
			{
				string day = timerDays[d];
				// Each day is "yyyyMMdd": characters 0 to 3 are the year, 4 and 5 the month, and 6
				// and 7 the day.
				_calendar.SetTimerDay(i, ushort.Parse(day.Substring(0, 4)), byte.Parse(day.Substring(4, 2)), byte.Parse(day.Substring(6, 2)));
			}
		}
		_calendar.currentTimer = 0;

		Vector3 camSize = syvelin.Unity.Gui.System.mainCamera.worldViewDelta;
		_calendar.item.isActive = true;
		// This panel is slightly wider than the others, at the view width less 0.1, and 2.0 high.
		_calendar.item.size = new Vector3(camSize.x - 0.1f, 2.0f, 0.0f);
		_calendar.item.AlignToScreen(syvelinAlignUtility.EMode.Center);
		Vector3 pos = _calendar.item.transform.position;
		pos.z = 0.0f;
		_calendar.item.transform.position = pos;
		// The calendar opens on the current month.
		_calendar.SelectMonthYear(System.DateTime.Today);
		_calendar.Update();
		syvelinGui3dSystem.ShowModalRegionUnder(_calendar.item, true, false, syvelin_OnLostFocus);
		syvelinGui3dSystem.SetBlurredBackground(_calendar.item);
	}

	private void syvelin_OnLostFocus()
	{
		_calendar.item.isActive = false;
		refresh_gui();
	}

	private void send_days()
	{
		StringBuilder sb = new StringBuilder("{");
		for (int i = 0; i < _calendar.timersCount; i++)
		{
			List<string> days = _calendar.GetTimerDays(i);
			// The keys are the tids of the collection timers at the same indices; timers with tids
			// 3 and 7, with one day on the first, give {"3":["yyyyMMdd"],"7":[]}.
			sb.Append(i > 0 ? "," : "").Append("\"").Append(_timers.GetTimerWeekByIndex(i).tid).Append("\":[");
			for (int d = 0; d < days.Count; d++)
			{
				sb.Append(d > 0 ? "," : "").Append("\"").Append(days[d]).Append("\"");
			}
			sb.Append("]");
		}
		string value = sb.Append("}").ToString();

		// The values are compared as text, so a difference in spacing or key order from the
		// gateway's own value also counts as a change and is sent once.
		if (value != _value)
		{
			_value = value;
			_edenController.SendValue(_value);
			refresh_status();
		}
	}

	private void waiting_state()
	{
		Color c = _btn.item.mesh.color;
		// Only the icon's alpha drops to 0.25; the text keeps its colour.
		c.a = 0.25f;
		_btn.item.mesh.color = c;
	}

	private void refresh_gui()
	{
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
