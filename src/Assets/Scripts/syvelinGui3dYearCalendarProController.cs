/*
 * Drives a month-view calendar made of 3D GUI items: a title bar with previous and next arrows,
 * and a 7×7 grid of buttons whose first row holds weekday headers and whose other 42 cells hold
 * the days of the shown month. onAwake builds every piece and then shows the current month.
 * set_current_month_year relabels the title and calls update_daysPerMonth, which lays the month
 * onto the grid. update_presentation sizes and places the cells whenever the screen or the item
 * size changes. Clicking a day toggles it in a set of dates keyed by day; that set outlives month
 * changes and is applied to the cells again on each rebuild, while optional callbacks report
 * navigation and toggles and can take over the drawing of day cells.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Globalization;


public class syvelinGui3dYearCalendarProController : syvelinIGui3dBaseController, syvelinIGui3dYearCalendarProController
{
	MonoBehaviour _behaviour = null;
	syvelinGui3dItem _baseItem = null;
	syvelinGui3dMeshText _textItem = null;
	syvelinIGui3dTitleBarProController _titleBar = null;

	/// <summary>
	/// Date of the last clicked day cell; it starts as today's date.
	/// </summary>
	DateTime _dateTimeSelected = new DateTime();
	/// <summary>
	/// Midnight on the first day of the month on show; the date of every cell is built from its
	/// year and month.
	/// </summary>
	DateTime _dateTime = new DateTime();
	/// <summary>
	/// All 49 grid buttons: indices 0–6 are the weekday headers and 7–48 are the day cells, in six
	/// week rows of seven.
	/// </summary>
	List<syvelinIGui3dButtonProController> _daysPerMonth = new List<syvelinIGui3dButtonProController>();
	/// <summary>
	/// Toggled days keyed by "yyyyMMdd", so the time of day is ignored when matching; for
	/// four-digit years the keys sort in date order.
	/// </summary>
	SortedDictionary<string, DateTime> _dates = new SortedDictionary<string, DateTime>();
	/// <summary>
	/// Navigation bounds, checked only when stepping with the arrow buttons.
	/// </summary>
	DateTime _dateTimeMin = DateTime.MinValue;
	DateTime _dateTimeMax = DateTime.MaxValue;
	bool _bottomTitleBar = false;

	syvelinGui3dYearCalendarProControllerEvent _onPreviousCallback = null;
	syvelinGui3dYearCalendarProControllerEvent _onNextCallback = null;
	syvelinGui3dYearCalendarProControllerEvent _onChangeMonthCallback = null;
	syvelinGui3dYearCalendarProControllerDaySelectedEvent _onDaySelectedCallback = null;
	syvelinGui3dYearCalendarProControllerGfxEvent _onGfxStateCallback = null;
	/// <summary>
	/// Grid index of day 1 of the shown month: 7 for a month starting on Monday, 13 for one
	/// starting on Sunday.
	/// </summary>
	int _startDayIndex = 0;
	int _endDayIndex = 0;
	/// <summary>
	/// Grid index of today's cell, or -1 when the shown month is not the current month.
	/// </summary>
	int _todayDayIndex = -1;

	#region internal

	void onScreenChanged(float w, float h)
	{
		update_presentation();
	}
	void onLayerChanged(GameObject oObj, int previousLayer)
	{
		// Copies the root object's new layer to every cell, the text item and the title bar, so
		// the whole calendar stays on one layer.
		for (int i = 0; i < _daysPerMonth.Count; ++i)
		{
			_daysPerMonth[i].item.layer = oObj.layer;
		}

		_textItem.gameObject.layer =
			_titleBar.item.layer = oObj.layer;
	}
	void onSizeChanged(syvelinIGui3dItem oObj, Vector3 newSize, Vector3 previousSize)
	{
		update_presentation();
	}
	void onTransparencyChanged(float transparency)
	{
		for (int i = 0; i < _daysPerMonth.Count; ++i)
		{
			_daysPerMonth[i].item.transparency = transparency;
		}

		_textItem.transparency =
			_titleBar.item.transparency = transparency;
	}

	void onDayClicked(syvelinIGui3dButtonProController sender)
	{
		// The search starts at the first day cell, so header buttons never match. Index minus
		// start gives the day: cell 12 with start 9 is day 4.
		int nIndex = _daysPerMonth.FindIndex(_startDayIndex, (obj) => { return obj == sender; });
		int nDayOfMonth = nIndex - _startDayIndex + 1;

		_dateTimeSelected = new DateTime(_dateTime.Year, _dateTime.Month, nDayOfMonth);

		string strDateTime = _dateTimeSelected.ToString("yyyyMMdd");
		// The set follows the button's selected flag, adding the day when it is set and removing
		// it when it is cleared. The ContainsKey checks keep Add from throwing on a duplicate key.
		if (sender.selected)
		{
			if (!_dates.ContainsKey(strDateTime))
				_dates.Add(strDateTime, _dateTimeSelected);
		}
		else if (_dates.ContainsKey(strDateTime))
			_dates.Remove(strDateTime);


		if (_onDaySelectedCallback != null) _onDaySelectedCallback(this, sender);

		if (_onGfxStateCallback != null)
		{
			bool bToday = false;
			// Recovers today's day of month from its grid index and compares it with the clicked
			// day, so the callback can tell today apart.
			if (_todayDayIndex != -1)
			{
				int nFind = _todayDayIndex - _startDayIndex + 1;
				if (nFind == nDayOfMonth) bToday = true;
			}

			DateTime dt = new DateTime(_dateTimeSelected.Year, _dateTimeSelected.Month, nDayOfMonth);
			_onGfxStateCallback(this, bToday, dt, sender, (sender.selected) ? (syvelinGui3dButtonProController.EGfxState.Selected) : (syvelinGui3dButtonProController.EGfxState.NotSelected));
		}
	}

	void set_current_month_year(DateTime dateTime)
	{
		// Compares the full value, so any date other than midnight on the first of the shown month
		// gets through and the grid is rebuilt.
		if (_dateTime == dateTime) return;

		// Normalised to the first of the month, so the bound checks and later comparisons work on
		// month starts.
		_dateTime = new DateTime(dateTime.Year, dateTime.Month, 1);

		// The title is the current culture's month name followed by the year.
		string strDateTime = DateTimeFormatInfo.CurrentInfo.MonthNames[_dateTime.Month - 1] + " " + _dateTime.Year;
		_titleBar.label = strDateTime;

		update_daysPerMonth();

		// Fires after the grid is rebuilt, so handlers already see the new cells.
		if (_onChangeMonthCallback != null) _onChangeMonthCallback(this);
	}
	void select_date(DateTime dateTime)
	{
		set_current_month_year(dateTime);
	}
	void add_month()
	{
		// The bound is compared with the first of the shown month, not with the month stepped to.
		if (_dateTime < _dateTimeMax)
			set_current_month_year(_dateTime.AddMonths(1));
	}
	void remove_month()
	{
		if (_dateTime > _dateTimeMin)
			set_current_month_year(_dateTime.AddMonths(-1));
	}
	void update_daysPerMonth()
	{
		DateTime dt = new DateTime(_dateTime.Year, _dateTime.Month, 1);
		int nDayOfWeek = (int)dt.DayOfWeek;
		// DayOfWeek gives 0 for Sunday; mapping it to 7 yields Monday 1 to Sunday 7, which matches
		// the Monday-first header row.
		if (nDayOfWeek == 0) nDayOfWeek = 7;

		// Day 1 goes in the first week row (cells 7–13) at its weekday column, and the cells
		// before it are hidden.
		_startDayIndex = 7 + (nDayOfWeek - 1);
		for (int i = 7; i < _startDayIndex; ++i)
		{
			_daysPerMonth[i].item.isActive = false;
		}

		int nDaysInMonth = System.DateTime.DaysInMonth(_dateTime.Year, _dateTime.Month);
		int nDayOfMonth = 1;
		// nLastIndex ends one past the last day cell: it starts at 14 plus the month length and
		// drops by one for each day placed in the first row. For a 31-day month starting on
		// Wednesday, start is 9, the first loop puts days 1–5 in cells 9–13, nLastIndex becomes
		// 40, and the second loop puts days 6–31 in cells 14–39.
		int nLastIndex = 14 + nDaysInMonth;
		for (int i = _startDayIndex; i < 14; ++i)
		{
			_daysPerMonth[i].item.isActive = true;
			_daysPerMonth[i].onGfxStateCallback = onGfxDay;
			_daysPerMonth[i].label = nDayOfMonth.ToString("D2");
			DateTime dateTime = new DateTime(_dateTime.Year, _dateTime.Month, nDayOfMonth);
			string strDateTime = dateTime.ToString("yyyyMMdd");
			// Selection is read from the date set, so days toggled while another month was shown
			// reappear when their month is shown again.
			_daysPerMonth[i].selected = _dates.ContainsKey(strDateTime);
			_daysPerMonth[i].Draw();

			nDayOfMonth++;
			nLastIndex--;
		}

		for (int i = 14; i < nLastIndex; ++i)
		{
			_daysPerMonth[i].item.isActive = true;
			_daysPerMonth[i].onGfxStateCallback = onGfxDay;
			_daysPerMonth[i].label = nDayOfMonth.ToString("D2");
			DateTime dateTime = new DateTime(_dateTime.Year, _dateTime.Month, nDayOfMonth);
			string strDateTime = dateTime.ToString("yyyyMMdd");
			_daysPerMonth[i].selected = _dates.ContainsKey(strDateTime);
			_daysPerMonth[i].Draw();

			nDayOfMonth++;
		}

		// Cells after the last day are hidden. A 31-day month starting on Sunday is the longest
		// case and reaches cell 43.
		for (int i = nLastIndex; i < _daysPerMonth.Count; ++i)
		{
			_daysPerMonth[i].item.isActive = false;
		}

		_endDayIndex = nLastIndex - 1;
		_todayDayIndex = -1;
		DateTime now = DateTime.Now;
		if (_dateTime.Year == now.Year &&
			_dateTime.Month == now.Month)
		{
			// Today's cell is its day of month minus one, plus the start index; the 10th with
			// start 9 is cell 18.
			_todayDayIndex = now.Day;
			if (_todayDayIndex == 0) _todayDayIndex = 7;
			_todayDayIndex--;
			_todayDayIndex += _startDayIndex;

			var oToday = _daysPerMonth[_todayDayIndex];
			// The loops above gave this cell onGfxDay, so the today handler is assigned here and
			// the cell is redrawn. The next rebuild assigns onGfxDay to it again.
			oToday.onGfxStateCallback = onGfxToday;
			oToday.Draw();
		}
	}

	void onGfxDay(syvelinIGui3dButtonProController sender, syvelinGui3dButtonProController.EGfxState eState)
	{
		// When an outside gfx callback is set, it gets the cell's date and state with the today
		// flag false, and the built-in styling below is skipped.
		if (_onGfxStateCallback != null)
		{
			int nIndex = _daysPerMonth.FindIndex(_startDayIndex, (obj) => { return obj == sender; });
			int nDayOfMonth = nIndex - _startDayIndex + 1;

			DateTime dt = new DateTime(_dateTime.Year, _dateTime.Month, nDayOfMonth);
			_onGfxStateCallback(this, false, dt, sender, eState);

			return;
		}

		sender.text.fontStyle = FontStyle.Normal;

		// Selected fills the cell with the skin's selection colours, NotSelected makes the mesh
		// transparent with plain colours, and LongDown halves the normal colours.
		switch (eState)
		{
			case syvelinGui3dButtonProController.EGfxState.Selected:
				sender.item.mesh.isTrasparent = false;
				sender.item.mesh.color = syvelin.Unity.Gui.System.skin.backgroundSelectedColor;
				sender.text.color = syvelin.Unity.Gui.System.skin.textSelectedColor;
				sender.text.Update();
				break;

			case syvelinGui3dButtonProController.EGfxState.LongDown:
				sender.item.mesh.color = syvelin.Unity.Gui.System.skin.backgroundColor * 0.5f;
				sender.text.color = syvelin.Unity.Gui.System.skin.textColor * 0.5f;
				sender.text.Update();
				break;

			case syvelinGui3dButtonProController.EGfxState.NotSelected:
				sender.item.mesh.isTrasparent = true;
				sender.item.mesh.color = syvelin.Unity.Gui.System.skin.backgroundColor;
				sender.text.color = syvelin.Unity.Gui.System.skin.textColor;
				sender.text.Update();
				break;

			case syvelinGui3dButtonProController.EGfxState.Disable:
				sender.item.mesh.color = syvelin.Unity.Gui.System.skin.backgroundDisabledColor;
				sender.text.color = syvelin.Unity.Gui.System.skin.textDisabledColor;
				sender.text.Update();
				break;

			default:
				break;
		}
	}
	void onGfxToday(syvelinIGui3dButtonProController sender, syvelinGui3dButtonProController.EGfxState eState)
	{
		if (_onGfxStateCallback != null)
		{
			int nIndex = _daysPerMonth.FindIndex(_startDayIndex, (obj) => { return obj == sender; });
			int nDayOfMonth = nIndex - _startDayIndex + 1;

			DateTime dt = new DateTime(_dateTime.Year, _dateTime.Month, nDayOfMonth);
			_onGfxStateCallback(this, true, dt, sender, eState);

			return;
		}

		// Same states as onGfxDay, but bold text and the skin's alert colour mark today in both
		// the selected and the unselected look.
		sender.text.fontStyle = FontStyle.Bold;

		switch (eState)
		{
			case syvelinGui3dButtonProController.EGfxState.Selected:
				sender.item.mesh.isTrasparent = false;
				sender.item.mesh.color = syvelin.Unity.Gui.System.skin.backgroundSelectedColor;
				sender.text.color = syvelin.Unity.Gui.System.skin.alertColor;
				sender.text.Update();
				break;

			case syvelinGui3dButtonProController.EGfxState.LongDown:
				sender.item.mesh.color = syvelin.Unity.Gui.System.skin.backgroundColor * 0.5f;
				sender.text.color = syvelin.Unity.Gui.System.skin.textColor * 0.5f;
				sender.text.Update();
				break;

			case syvelinGui3dButtonProController.EGfxState.NotSelected:
				sender.item.mesh.isTrasparent = true;
				sender.item.mesh.color = syvelin.Unity.Gui.System.skin.backgroundColor;
				sender.text.color = syvelin.Unity.Gui.System.skin.alertColor;
				sender.text.Update();
				break;

			case syvelinGui3dButtonProController.EGfxState.Disable:
				sender.item.mesh.color = syvelin.Unity.Gui.System.skin.backgroundDisabledColor;
				sender.text.color = syvelin.Unity.Gui.System.skin.textDisabledColor;
				sender.text.Update();
				break;

			default:
				break;
		}
	}

	void update_presentation()
	{
		_textItem.containerSize = _baseItem.size;
		_textItem.Update();

		Vector3 scale = Vector3.one;
		Vector3 newSize = _baseItem.size;
		Vector3 newPos = _textItem.transform.localPosition;

		float fRatio;

		if (_bottomTitleBar)
		{
			// The height left after the title bar is split into seven rows (headers plus six
			// weeks) and the width into seven columns.
			newSize.y = _baseItem.size.y - syvelin.Unity.Gui.System.skin.titelBarHeight;
			newSize.x = newSize.x / 7;
			newSize.y = newSize.y / 7;

			// Keeps each cell mesh square. A 2×1 cell gives ratio 2 and scale.x 0.5, which becomes
			// (0.45, 0.9, 0.9) after the 0.9 margin.
			fRatio = newSize.x / newSize.y;
			if (fRatio >= 1) scale.x /= fRatio;
			else scale.y *= fRatio;

			scale *= 0.9f;

			// y starts one row high because the first pass of the loop steps down a row. Row 0
			// lands at y 0 and each later row one cell height lower.
			newPos.y = newSize.y;
			for (int i = 0; i < _daysPerMonth.Count; ++i)
			{
				if ((i % 7) == 0)
				{
					newPos.y -= newSize.y;
					newPos.x = 0;
				}
				else
				{
					newPos.x += newSize.x;
				}

				_daysPerMonth[i].item.mesh.scale = scale;
				_daysPerMonth[i].item.size = newSize;
				_daysPerMonth[i].item.transform.localPosition = newPos;
			}

			// The bottom bar goes one row below the last grid row and spans the full width.
			newPos.x = 0;
			newPos.y = newPos.y - newSize.y;
			newSize = _baseItem.size;
			newSize.x = newSize.x;
			newSize.y = syvelin.Unity.Gui.System.skin.titelBarHeight;
			_titleBar.item.size = newSize;
			_titleBar.item.transform.localPosition = newPos;
		}
		else
		{
			// The top bar sits at the origin and the grid starts one title-bar height below it.
			newPos.x = 0;
			newPos.y = 0;

			newSize.y = syvelin.Unity.Gui.System.skin.titelBarHeight;
			_titleBar.item.size = newSize;
			_titleBar.item.transform.localPosition = newPos;

			newSize.y = _baseItem.size.y - syvelin.Unity.Gui.System.skin.titelBarHeight;
			newSize.x = newSize.x / 7;
			newSize.y = newSize.y / 7;

			fRatio = newSize.x / newSize.y;
			if (fRatio >= 1) scale.x /= fRatio;
			else scale.y *= fRatio;

			scale *= 0.9f;

			// Chosen so that after the first step down, row 0 lands at minus the title-bar height.
			newPos.y = newSize.y - syvelin.Unity.Gui.System.skin.titelBarHeight;
			for (int i = 0; i < _daysPerMonth.Count; ++i)
			{
				if ((i % 7) == 0)
				{
					newPos.y -= newSize.y;
					newPos.x = 0;
				}
				else
				{
					newPos.x += newSize.x;
				}

				_daysPerMonth[i].item.mesh.scale = scale;
				_daysPerMonth[i].item.size = newSize;
				_daysPerMonth[i].item.transform.localPosition = newPos;
			}
		}
	}

	#endregion

	#region syvelinIGui3dBaseController

	public syvelinIGui3dItem item
	{
		get { return _baseItem; }
	}
	public syvelinIGui3dMeshText text
	{
		get { return _textItem; }
	}
	public float zHeight { get { return 0f; } }
	#endregion

	#region syvelinIGui3dYearCalendarProController

	public syvelinIGui3dTitleBarProController titleBar
	{
		get { return _titleBar; }
	}

	/// <summary>
	/// The setter only stores the flag; the layout uses it at the next update_presentation, such as
	/// through Update or a size change.
	/// </summary>
	public bool bottomTitleBar
	{
		get
		{
			return _bottomTitleBar;
		}
		set
		{
			_bottomTitleBar = value;
		}
	}

	public DateTime min
	{
		get
		{
			return _dateTimeMin;
		}
		set
		{
			_dateTimeMin = value;
		}
	}

	public DateTime max
	{
		get
		{
			return _dateTimeMax;
		}
		set
		{
			_dateTimeMax = value;
		}
	}

	public DateTime currentMonthYear
	{
		get
		{
			return _dateTime;
		}
	}

	public DateTime selectedDate
	{
		get
		{
			return _dateTimeSelected;
		}
	}
	/// <summary>
	/// min and max are not applied here; any month can be shown this way.
	/// </summary>
	public void SelectMonthYear(DateTime date)
	{
		if (_dateTime != date)
			select_date(date);
	}

	/// <summary>
	/// Replaces the whole selection. When a day appears twice, the first instance and its time of
	/// day are kept. The grid is then refilled so the visible cells show the new set.
	/// </summary>
	public void SelectDays(DateTime[] days)
	{
		_dates.Clear();
		for (int i = 0; i < days.Length; ++i)
		{
			string strDateTime = days[i].ToString("yyyyMMdd");
			if (!_dates.ContainsKey(strDateTime))
				_dates.Add(strDateTime, days[i]);
		}

		update_daysPerMonth();
	}
	/// <summary>
	/// Values come out in key order, which is chronological, each with the time of day it was
	/// stored with.
	/// </summary>
	public DateTime[] GetSelectedDays()
	{
		DateTime[] ret = new DateTime[_dates.Count];
		int i = 0;
		foreach (KeyValuePair<string, DateTime> pair in _dates)
		{
			ret[i] = pair.Value;
			++i;
		}

		return ret;
	}

	public void Draw()
	{
		// Draw refills the day cells from the current month and date set, while Update only lays
		// out the geometry again.
		update_daysPerMonth();
	}

	public void Update()
	{
		update_presentation();
	}

	public syvelinGui3dYearCalendarProControllerEvent onPreviousCallback
	{
		get
		{
			return _onPreviousCallback;
		}
		set { _onPreviousCallback = value; }
	}
	public syvelinGui3dYearCalendarProControllerEvent onNextCallback
	{
		get
		{
			return _onNextCallback;
		}
		set { _onNextCallback = value; }
	}
	public syvelinGui3dYearCalendarProControllerEvent onChangeMonthCallback
	{
		get
		{
			return _onChangeMonthCallback;
		}
		set { _onChangeMonthCallback = value; }
	}
	public syvelinGui3dYearCalendarProControllerDaySelectedEvent onDaySelectedCallback
	{
		get
		{
			return _onDaySelectedCallback;
		}
		set { _onDaySelectedCallback = value; }
	}
	public syvelinGui3dYearCalendarProControllerGfxEvent onGfxStateCallback
	{
		get
		{
			return _onGfxStateCallback;
		}
		set { _onGfxStateCallback = value; }
	}
	#endregion

	#region MonoBehaviour

	public void onAwake(MonoBehaviour behaviour)
	{
		// Builds in this order: base item and its change handlers, text item, title bar with
		// arrows, 7 headers, then 42 day toggles. set_current_month_year comes last because it
		// needs the title bar and all 49 buttons.
		_behaviour = behaviour;
		GameObject obj = _behaviour.gameObject;

		DateTime now = DateTime.Now;
		_dateTime = new DateTime(now.Year, now.Month, 1);
		_dateTimeSelected = new DateTime(now.Year, now.Month, now.Day);

		_baseItem = new syvelinGui3dItem();
		_baseItem.Init(obj, obj.GetComponent<BoxCollider>(), this);
		_baseItem.onScreenChangedCallback += onScreenChanged;
		_baseItem.onLayerChangedCallback += onLayerChanged;
		_baseItem.onSizeChangedCallback += onSizeChanged;
		_baseItem.onTransparencyCallback += onTransparencyChanged;
		{
			_baseItem.mesh.color = syvelin.Unity.Gui.System.skin.backgroundColor;
			_baseItem.mesh.texture = syvelin.Unity.Gui.System.skin.backgroundTexture;
		}
		_baseItem.isInteractive = false;

		Vector3 transformPos = new Vector3(0, 0, -0.001f);

		_textItem = new syvelinGui3dMeshText();
		_textItem.Init();
		_textItem.gameObject.name = "_textItem";
		_textItem.text = string.Empty;
		_textItem.anchor = TextAnchor.MiddleCenter;
		_textItem.color = syvelin.Unity.Gui.System.skin.textColor;
		_textItem.gameObject.transform.parent = obj.transform;
		_textItem.gameObject.transform.localPosition = transformPos;

		_titleBar = syvelin.Unity.Gui.System.CreateTitleBar();
		_titleBar.label = string.Empty;
		_titleBar.item.gameObject.name = "_titleBar";
		_titleBar.item.gameObject.transform.parent = obj.transform;
		_titleBar.item.gameObject.transform.localPosition = transformPos;
		_titleBar.item.mesh.color = Color.black;
		_titleBar.item.mesh.texture = null;
		syvelinIGui3dButtonProController btnLeft = _titleBar.buttonLeft;
		btnLeft.item.isActive = true;
		btnLeft.toggle = false;
		// The icon entry's x and y become the texture size and its z and w the offset into the
		// icon atlas.
		Vector4 iconsize = syvelin.Unity.Gui.System.skin.icons.Get("arrow_left");
		btnLeft.item.mesh.textureSize = new Vector3(iconsize.x, iconsize.y);
		btnLeft.item.mesh.textureOffset = new Vector3(iconsize.z, iconsize.w);
		btnLeft.item.mesh.scale = new Vector3(0.5f, 0.5f, 0.0f);
		// Arrow styling swaps between the normal and selected icon atlases; the size and offset
		// set above keep the same icon region.
		btnLeft.onGfxStateCallback += delegate(syvelinIGui3dButtonProController sender, syvelinGui3dButtonProController.EGfxState eState)
		{
			switch (eState)
			{
				case syvelinGui3dButtonProController.EGfxState.Selected:
					sender.item.mesh.color = syvelin.Unity.Gui.System.skin.backgroundSelectedColor;
					sender.item.mesh.texture = syvelin.Unity.Gui.System.skin.iconsSelected.texture;
					break;

				case syvelinGui3dButtonProController.EGfxState.LongDown:
					sender.item.mesh.color = syvelin.Unity.Gui.System.skin.backgroundColor * 0.5f;
					sender.text.color = syvelin.Unity.Gui.System.skin.textColor * 0.5f;
					sender.text.Update();
					break;

				case syvelinGui3dButtonProController.EGfxState.NotSelected:
					sender.item.mesh.color = syvelin.Unity.Gui.System.skin.backgroundSelectedColor;
					sender.item.mesh.texture = syvelin.Unity.Gui.System.skin.icons.texture;
					break;

				case syvelinGui3dButtonProController.EGfxState.Disable:
					sender.item.mesh.color = syvelin.Unity.Gui.System.skin.backgroundDisabledColor;
					sender.item.mesh.texture = syvelin.Unity.Gui.System.skin.icons.texture;
					break;

				default:
					break;
			}
		};
		// Steps back a month and then fires the previous callback, even when the min bound kept
		// the month unchanged.
		btnLeft.onClickedCallback += delegate(syvelinIGui3dButtonProController sender)
		{
			remove_month();

			if (_onPreviousCallback != null) _onPreviousCallback(this);
		};

		syvelinIGui3dButtonProController btnRight = _titleBar.buttonRight;
		btnRight.item.isActive = true;
		btnRight.toggle = false;
		iconsize = syvelin.Unity.Gui.System.skin.icons.Get("arrow_right");
		btnRight.item.mesh.textureSize = new Vector3(iconsize.x, iconsize.y);
		btnRight.item.mesh.textureOffset = new Vector3(iconsize.z, iconsize.w);
		btnRight.item.mesh.scale = new Vector3(0.5f, 0.5f, 0.0f);
		btnRight.onGfxStateCallback += delegate(syvelinIGui3dButtonProController sender, syvelinGui3dButtonProController.EGfxState eState)
		{
			switch (eState)
			{
				case syvelinGui3dButtonProController.EGfxState.Selected:
					sender.item.mesh.color = syvelin.Unity.Gui.System.skin.backgroundSelectedColor;
					sender.item.mesh.texture = syvelin.Unity.Gui.System.skin.iconsSelected.texture;
					break;

				case syvelinGui3dButtonProController.EGfxState.LongDown:
					sender.item.mesh.color = syvelin.Unity.Gui.System.skin.backgroundColor * 0.5f;
					sender.text.color = syvelin.Unity.Gui.System.skin.textColor * 0.5f;
					sender.text.Update();
					break;

				case syvelinGui3dButtonProController.EGfxState.NotSelected:
					sender.item.mesh.color = syvelin.Unity.Gui.System.skin.backgroundSelectedColor;
					sender.item.mesh.texture = syvelin.Unity.Gui.System.skin.icons.texture;
					break;

				case syvelinGui3dButtonProController.EGfxState.Disable:
					sender.item.mesh.color = syvelin.Unity.Gui.System.skin.backgroundDisabledColor;
					sender.item.mesh.texture = syvelin.Unity.Gui.System.skin.icons.texture;
					break;

				default:
					break;
			}
		};
		// Steps forward a month and then fires the next callback, even when the max bound kept the
		// month unchanged.
		btnRight.onClickedCallback += delegate(syvelinIGui3dButtonProController sender)
		{
			add_month();

			if (_onNextCallback != null) _onNextCallback(this);
		};

		// Header labels start at DayNames[1] and wrap to index 0, giving a Monday-first row of
		// two-letter uppercase names in the current culture.
		string[] dayNames = DateTimeFormatInfo.CurrentInfo.DayNames;
		int idx = 1;
		for (int i = 0; i < 7; ++i)
		{
			syvelinIGui3dButtonProController btn = syvelin.Unity.Gui.System.CreateButton();
			btn.label = string.Empty;
			btn.item.name = i.ToString();
			btn.item.gameObject.transform.parent = obj.transform;
			btn.item.gameObject.transform.localPosition = transformPos;
			btn.item.isInteractive = false;
			btn.item.mesh.isEmpty = true;
			btn.text.lineSpacing = 0.8f;
			btn.label = dayNames[idx].Substring(0, 2).ToUpper();
			idx++;
			if (idx == 7) idx = 0;

			_daysPerMonth.Add(btn);
		}

		for (int i = 7; i < 49; ++i)
		{
			syvelinIGui3dButtonProController btn = syvelin.Unity.Gui.System.CreateButton();
			btn.label = string.Empty;
			// Day cells are toggle buttons that report clicks to onDayClicked; update_daysPerMonth
			// later assigns onGfxDay to each cell it shows.
			btn.toggle = true;
			btn.selected = false;
			btn.onClickedCallback = onDayClicked;
			btn.item.name = i.ToString();
			btn.item.gameObject.transform.parent = obj.transform;
			btn.item.gameObject.transform.localPosition = transformPos;
			btn.item.mesh.texture = syvelin.Unity.Gui.System.skin.itemBackgroundTexture;
			btn.text.lineSpacing = 0.8f;
			btn.onGfxStateCallback += delegate(syvelinIGui3dButtonProController sender, syvelinGui3dButtonProController.EGfxState eState)
			{
				switch (eState)
				{
					case syvelinGui3dButtonProController.EGfxState.Selected:
						sender.item.mesh.isTrasparent = false;
						sender.item.mesh.color = syvelin.Unity.Gui.System.skin.backgroundSelectedColor;
						sender.text.color = syvelin.Unity.Gui.System.skin.textSelectedColor;
						sender.text.Update();
						break;

					case syvelinGui3dButtonProController.EGfxState.LongDown:
						sender.item.mesh.color = syvelin.Unity.Gui.System.skin.backgroundColor * 0.5f;
						sender.text.color = syvelin.Unity.Gui.System.skin.textColor * 0.5f;
						sender.text.Update();
						break;

					case syvelinGui3dButtonProController.EGfxState.NotSelected:
						sender.item.mesh.isTrasparent = true;
						sender.item.mesh.color = syvelin.Unity.Gui.System.skin.backgroundColor;
						sender.text.color = syvelin.Unity.Gui.System.skin.textColor;
						sender.text.Update();
						break;

					case syvelinGui3dButtonProController.EGfxState.Disable:
						sender.item.mesh.color = syvelin.Unity.Gui.System.skin.backgroundDisabledColor;
						sender.text.color = syvelin.Unity.Gui.System.skin.textDisabledColor;
						sender.text.Update();
						break;

					default:
						break;
				}
			};

			_daysPerMonth.Add(btn);
		}

		// DateTime.Now carries the time and day, so it differs from the month start set above, and
		// this call fills in the title and the grid.
		set_current_month_year(DateTime.Now);
	}
	public void onDestroy()
	{
		// Ends the text and base items that onAwake created.
		_textItem.Term();
		_baseItem.Term();
	}

	#endregion
}
