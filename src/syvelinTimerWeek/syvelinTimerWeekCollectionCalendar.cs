// The week timers of a plant shown on a year calendar: its own copy of the plant's collection
public class syvelinTimerWeekCollectionCalendar : syvelinTimerWeekCollection
{
    public syvelinTimerWeekCollectionCalendar(syvelinTimerWeekCollection source) : base(source)
    {
    }
}
