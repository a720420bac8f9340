/*
 * Builds a timer calendar screen from a title bar with back and options buttons, a tab per timer
 * and a year calendar, stacked top to bottom within the item's size. Each timer's selected days
 * are kept as "yyyyMMdd" strings in a list whose index matches the timer's tab. Switching tabs
 * loads that timer's days into the calendar and fires onTimerCallback. Selecting days on the
 * calendar copies the calendar's whole selection back into the current timer's list. onAwake must
 * run before any other member, since it creates every child.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using syvelinGui = syvelin.Unity.Gui.System;

public class syvelinGui3dYearTimerCalendarProController : syvelinIGui3dBaseController, syvelinIGui3dYearTimerCalendarProController
{
	MonoBehaviour _behaviour = null;
	syvelinGui3dItem _baseItem = null;
	syvelinGui3dMeshText _textItem = null;
	syvelinIGui3dTitleBarProController _titleBar = null;
	syvelinIGui3dTabProController _timersTab = null;
	syvelinIGui3dYearCalendarProController _calendar = null;

	// the days of each timer, as "yyyyMMdd"
	List<List<string>> _timersDays = new List<List<string>>();

	syvelinGui3dYearTimerCalendarProControllerEvent _onBackCallback = null;
	syvelinGui3dYearTimerCalendarProControllerEvent _onOptionsCallback = null;
	syvelinGui3dYearTimerCalendarProControllerEvent _onTimerCallback = null;

	#region syvelinIGui3dBaseController

	public syvelinIGui3dItem item { get { return _baseItem; } }
	public syvelinIGui3dMeshText text { get { return _textItem; } }
	public float zHeight { get { return 0f; } }

	/// <summary>
	/// Lays out the children again on each call before letting the tab and calendar update.
	/// </summary>
	public void Update()
	{
		update_presentation();
		_timersTab.Update();
		_calendar.Update();
	}

	#endregion

	#region syvelinIGui3dYearTimerCalendarProController

	public syvelinIGui3dTitleBarProController titleBar { get { return _titleBar; } }
	public syvelinIGui3dYearCalendarProController calendar { get { return _calendar; } }
	public string label { get { return _titleBar.label; } set { _titleBar.label = value; } }
	/// <summary>
	/// Setting it also loads that timer's days into the calendar.
	/// </summary>
	public int currentTimer { get { return _timersTab.currentID; } set { _timersTab.currentID = value; show_timer_days(); } }
	public int timersCount { get { return _timersDays.Count; } }

	public void RemoveAllTimers()
	{
		_timersTab.ClearAllTabs();
		_timersDays.Clear();
		show_timer_days();
	}

	/// <summary>
	/// The tab and a new empty day list are appended together, so a timer's id is its index in
	/// both.
	/// </summary>
	public void AddTimer(string name)
	{
		_timersTab.AddTab(name);
		_timersDays.Add(new List<string>());
	}

	public string GetTimerName(int id)
	{
		return _timersTab.GetTabName(id);
	}

	public List<string> GetTimerDays(int id)
	{
		return _timersDays[id];
	}

	/// <summary>
	/// An invalid date throws from the DateTime constructor. A day already present is not added
	/// twice, and the calendar is refreshed only when the timer is the one shown.
	/// </summary>
	public void SetTimerDay(int id, ushort year, byte month, byte day)
	{
		string strDay = new DateTime(year, month, day).ToString("yyyyMMdd");
		if (!_timersDays[id].Contains(strDay))
			_timersDays[id].Add(strDay);
		if (id == currentTimer)
			show_timer_days();
	}

	public void SelectMonthYear(DateTime date)
	{
		_calendar.SelectMonthYear(date);
	}

	public syvelinGui3dYearTimerCalendarProControllerEvent onBackCallback { get { return _onBackCallback; } set { _onBackCallback = value; } }
	public syvelinGui3dYearTimerCalendarProControllerEvent onOptionsCallback { get { return _onOptionsCallback; } set { _onOptionsCallback = value; } }
	public syvelinGui3dYearTimerCalendarProControllerEvent onTimerCallback { get { return _onTimerCallback; } set { _onTimerCallback = value; } }

	#endregion

	#region MonoBehaviour

	public void onAwake(MonoBehaviour behaviour)
	{
		_behaviour = behaviour;
		GameObject obj = _behaviour.gameObject;

		_baseItem = new syvelinGui3dItem();
		// The item reports screen, layer, size and transparency changes, and each is passed on to
		// the children created below.
		_baseItem.Init(obj, obj.GetComponent<BoxCollider>(), this);
		_baseItem.onScreenChangedCallback += onScreenChanged;
		_baseItem.onLayerChangedCallback += onLayerChanged;
		_baseItem.onSizeChangedCallback += onSizeChanged;
		_baseItem.onTransparencyCallback += onTransparencyChanged;
		_baseItem.mesh.color = syvelinGui.skin.backgroundColor;
		_baseItem.mesh.texture = syvelinGui.skin.backgroundTexture;

		// Every child starts 0.01 in front of the background on z; update_presentation keeps that
		// depth and sets only x and y.
		Vector3 local_position = new Vector3(0.0f, 0.0f, -0.01f);

		_textItem = new syvelinGui3dMeshText();
		_textItem.Init();
		_textItem.gameObject.name = "_textItem";
		_textItem.text = string.Empty;
		_textItem.anchor = TextAnchor.MiddleCenter;
		_textItem.color = syvelinGui.skin.textColor;
		_textItem.gameObject.transform.parent = obj.transform;
		_textItem.gameObject.transform.localPosition = local_position;

		//	Title bar: back and options
		_titleBar = syvelinGui.CreateTitleBar();
		_titleBar.label = "TIMER";
		_titleBar.item.name = "_titleBar";
		_titleBar.item.transform.parent = obj.transform;
		_titleBar.item.transform.localPosition = local_position;
		_titleBar.item.mesh.color = Color.black;
		_titleBar.item.mesh.texture = null;
		init_title_button(_titleBar.buttonLeft, "arrow_left").onClickedCallback += delegate(syvelinIGui3dButtonProController sender) {
			if (_onBackCallback != null) _onBackCallback(this);
		};
		init_title_button(_titleBar.buttonRight, "setting").onClickedCallback += delegate(syvelinIGui3dButtonProController sender) {
			if (_onOptionsCallback != null) _onOptionsCallback(this);
		};

		//	Timers tab
		_timersTab = syvelinGui.CreateTab();
		_timersTab.item.name = "_timersTab";
		_timersTab.item.transform.parent = obj.transform;
		_timersTab.item.transform.localPosition = local_position;
		_timersTab.onChangedCallback += onTabChanged;

		//	Calendar
		_calendar = syvelinGui.CreateYearCalendar();
		_calendar.item.name = "_calendar";
		_calendar.item.transform.parent = obj.transform;
		_calendar.item.transform.localPosition = local_position;
		_calendar.onDaySelectedCallback += onDaySelected;
	}

	public void onDestroy()
	{
		_textItem.Term();
		_baseItem.Term();
	}

	#endregion

	#region internal

	/// <summary>
	/// The icon entry is read as uv size in x and y and uv offset in z and w, and the icon is drawn
	/// at half scale. The button is returned so a click handler can be chained on.
	/// </summary>
	syvelinIGui3dButtonProController init_title_button(syvelinIGui3dButtonProController btn, string icon)
	{
		btn.item.isActive = true;
		btn.toggle = false;
		Vector4 uv = syvelinGui.skin.icons.Get(icon);
		btn.item.mesh.textureSize = new Vector3(uv.x, uv.y);
		btn.item.mesh.textureOffset = new Vector3(uv.z, uv.w);
		btn.item.mesh.scale = new Vector3(0.5f, 0.5f, 0.0f);
		return btn;
	}

	void onScreenChanged(float w, float h)
	{
		update_presentation();
	}

	void onLayerChanged(GameObject oObj, int previousLayer)
	{
		_textItem.gameObject.layer =
		_titleBar.item.layer =
		_timersTab.item.layer =
		_calendar.item.layer = oObj.layer;
	}

	void onSizeChanged(syvelinIGui3dItem oObj, Vector3 newSize, Vector3 previousSize)
	{
		update_presentation();
	}

	void onTransparencyChanged(float transparency)
	{
		_textItem.transparency =
		_titleBar.item.transparency =
		_timersTab.item.transparency =
		_calendar.item.transparency = transparency;
	}

	void onTabChanged(syvelinIGui3dTabProController sender)
	{
		show_timer_days();

		if (_onTimerCallback != null) _onTimerCallback(this);
	}

	// a day clicked on the calendar is added to or removed from the current timer
	void onDaySelected(syvelinIGui3dYearCalendarProController sender, syvelinIGui3dButtonProController oButton)
	{
		// With no valid current timer, the calendar selection is not stored anywhere.
		if (currentTimer < 0 || currentTimer >= _timersDays.Count)
			return;

		List<string> days = _timersDays[currentTimer];
		// The list is replaced, not merged, so after a click it mirrors the calendar's full
		// selection.
		days.Clear();
		foreach (DateTime day in _calendar.GetSelectedDays())
			days.Add(day.ToString("yyyyMMdd"));
	}

	void show_timer_days()
	{
		List<DateTime> days = new List<DateTime>();
		// A current timer without a day list sends an empty array of days to the calendar.
		if (currentTimer >= 0 && currentTimer < _timersDays.Count)
		{
			foreach (string strDay in _timersDays[currentTimer])
				days.Add(DateTime.ParseExact(strDay, "yyyyMMdd", null));
		}
		_calendar.SelectDays(days.ToArray());
	}

	void update_presentation()
	{
		_textItem.containerSize = _baseItem.size;
		_textItem.Update();

		// Stacks the children from the top: the title bar at y 0, the tab 0.2 tall just below it,
		// and the calendar filling the rest.
		Vector3 vSize = _baseItem.size;
		Vector3 vLocalPos = _textItem.transform.localPosition;
		vLocalPos.x = 0.0f;
		vLocalPos.y = 0.0f;

		vSize.y = syvelinGui.skin.titelBarHeight;
		_titleBar.item.size = vSize;
		_titleBar.item.transform.localPosition = vLocalPos;

		vLocalPos.y -= vSize.y;
		vSize.y = 0.2f;
		_timersTab.item.size = vSize;
		_timersTab.item.transform.localPosition = vLocalPos;

		vLocalPos.y -= vSize.y;
		// vLocalPos.y is negative here, so this is the item height minus the space used above. For
		// example, height 2 with a 0.1 title bar puts the calendar at y -0.3 with height 1.7.
		vSize.y = _baseItem.size.y - -vLocalPos.y;
		_calendar.item.size = vSize;
		_calendar.item.transform.localPosition = vLocalPos;
	}

	#endregion
}
