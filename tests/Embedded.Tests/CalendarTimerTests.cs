/*
 * Checks the year calendar and the days widget through taps on a booted harness, and checks the
 * week timer collection's JSON reading, which needs no harness.
 */
using System;
using System.Globalization;
using System.Linq;
using syvelin;
using UnityEngine;
using Xunit;

// The year calendar, the days widget and the week timers behind them.
public class CalendarTimerTests
{
	[Fact]
	public void YearCalendarShowsTheMonthOfADateAndAClickSelectsADay()
	{
		GuiHarness.Boot<msTest>();
		var calendar = syvelin.Unity.Gui.System.CreateYearCalendar();
		calendar.item.size = new Vector3(2.8f, 1.8f, 0f);
		calendar.item.AlignToScreen(syvelinAlignUtility.EMode.Center);
		calendar.Update();
		calendar.SelectMonthYear(new DateTime(2024, 2, 10));
		// Any date in a month selects that month, kept as its first day. The title uses the
		// current culture's month names, where MonthNames[1] is February.
		Assert.Equal(new DateTime(2024, 2, 1), calendar.currentMonthYear);
		Assert.Equal(DateTimeFormatInfo.CurrentInfo.MonthNames[1] + " 2024", calendar.titleBar.label);

		// under a row of week day names, Monday first: 1 February 2024 is a Thursday
		var days = calendar.item.transform.Cast<Transform>().Where(t => t.gameObject.activeSelf && int.TryParse(t.name, out int i) && i >= 7)
			.Select(t => t.GetComponent<syvelinGui3dButtonPro>().syvelinController).ToArray();
		Assert.Equal(Enumerable.Range(1, 29).Select(d => d.ToString("D2")), days.Select(d => d.label));
		// With Monday first, a Thursday sits in column 3, so 1 February lands in cell 7 + 3 = 10.
		// Because 2024 is a leap year, there are 29 labels.
		Assert.Equal("10", days[0].item.name);

		syvelinIGui3dButtonProController clicked = null;
		calendar.onDaySelectedCallback += (sender, day) => clicked = day;
		Widgets.Tap(days[13].item);
		Assert.Same(days[13], clicked);
		Assert.Equal(new DateTime(2024, 2, 14), calendar.selectedDate);
		Assert.Equal(new[] { new DateTime(2024, 2, 14) }, calendar.GetSelectedDays());
	}

	[Fact]
	public void DaysWidgetTogglesDaysAndKeepsOneSelected()
	{
		GuiHarness.Boot<msTest>();
		// as msTest.create_days sets it up
		var days = syvelin.Unity.Gui.System.CreateDays();
		int changes = 0;
		days.onChangeCallback += sender => changes++;
		days.toggle = true;
		days.alwaysOneSelected = true;
		// 0x4a is binary 1001010, setting bits 1, 3 and 6. This matches the selected flags below,
		// with bit 0 as the first day.
		days.maskDays = 0x4a;
		days.item.size = new Vector3(2.8f, 0.4f);
		days.item.AlignToScreen(syvelinAlignUtility.EMode.Center);
		days.Update();
		Assert.Equal(new[] { false, true, false, true, false, false, true }, days.days.Select(d => d.selected));

		Widgets.Tap(days.days[0].item);
		// Tapping day 0 sets bit 0, so 0x4a | 1 = 0x4b. Tapping day 1 then clears bit 1, so 0x4b &
		// ~2 = 0x49.
		Assert.Equal(0x4b, days.maskDays);
		Widgets.Tap(days.days[1].item);
		Assert.Equal(0x49, days.maskDays);
		Assert.Equal(3, changes);   // the mask set up, then two clicks

		days.maskDays = 0x01;
		// Day 0 is the only day set, so this tap would empty the mask. alwaysOneSelected keeps the
		// mask at 0x01, and the day stays selected.
		Widgets.Tap(days.days[0].item);
		Assert.Equal(0x01, days.maskDays);
		Assert.True(days.days[0].selected);
	}

	const string Timers = "{\"timers\":[" +
		"{\"name\":\"Heating\",\"tid\":12,\"pid\":100,\"enable\":1,\"events\":[" +
			"{\"days\":133,\"hour\":6,\"minutes\":30,\"seconds\":0,\"value\":\"1\"}," +    // Monday and Wednesday, enabled
			"{\"days\":31,\"hour\":22,\"minutes\":0,\"seconds\":0,\"value\":\"0\"}]}," +    // Monday to Friday, disabled
		"{\"name\":\"Garden\",\"tid\":13,\"pid\":100,\"enable\":0,\"events\":[]}]}";

	[Fact]
	public void WeekTimerCollectionParsesItsJsonIntoEvents()
	{
		var timers = new syvelinTimerWeekCollection();
		timers.BuildFromJsonData(Timers);
		Assert.Equal(new[] { "Heating", "Garden" }, timers.GetAllTimersWeekNames());
		Assert.Equal(new uint[] { 12, 13 }, timers.GetAllTimersWeekIDs());
		syvelinTimerWeek heating = timers.GetTimerWeekByID(12);
		Assert.True(heating.enable);
		// Each day is queried by its own bit, 1 << d. The heating masks 133 = 128 + 4 + 1 and 31 =
		// bits 0 to 4 give the events expected for each day.
		Func<int, string> day = d => string.Join(" ", heating.GetEventsByDaysMask((byte)(1 << d)).Select(e => e.hour + ":" + e.minutes + "=" + e.value));
		Assert.Equal("6:30=1 22:0=0", day(0));
		Assert.Equal("22:0=0", day(1));
		Assert.Equal("6:30=1 22:0=0", day(2));
		Assert.Equal("", day(5));
		// Both texts go through the same parse and print, so only their content has to match the
		// collection's own ToString, not their spacing.
		Assert.Equal(JSON.Parse(Timers).ToString(), JSON.Parse(timers.ToString()).ToString());

		// Cut-off text leaves no timers at all, rather than the two read before.
		timers.BuildFromJsonData("{\"timers\":[{\"name\":\"Heating\",\"events\":[{\"days\":");
		Assert.Equal(0, timers.TimerWeekCount);
	}
}
