/*
 * Holds one weekly timer's identity fields and its list of events, fills them from a JSON object
 * through BuildFromJsonData, and writes them back as a JSON string through ToString.
 * BuildEventsFromJson clears the list before adding, so parsing replaces the events rather than
 * merging them. The copy constructor creates new Event objects, so editing the copy's events
 * leaves the source's events unchanged.
 */
using System.Collections.Generic;
using System;
using syvelin;

// A week timer: the events (days mask, time, value) of one timer, as read and written over the logic layer
public class syvelinTimerWeek
{
    public class Event
    {
        public Event(byte hour, byte minutes, byte seconds, byte daysMask, string value)
        {
            this.hour = hour;
            this.minutes = minutes;
            this.seconds = seconds;
            this.daysMask = daysMask;
            this.value = value;
        }
        public byte hour;
        public byte minutes;
        public byte seconds;
        // bits 0..6: the days of the week, bit 7: the event is enabled
        public byte daysMask;
        public string value;

        public override string ToString()
        {
            // The mask is written under the key "days", which is the key BuildEventsFromJson reads
            // it back from.
            return "{\"days\":" + daysMask + ",\"hour\":" + hour + ",\"minutes\":" + minutes +
                ",\"seconds\":" + seconds + ",\"value\":\"" + value + "\"}";
        }
    }

    public syvelinTimerWeek()
    {
    }
    public syvelinTimerWeek(syvelinTimerWeek source)
    {
        name = source.name;
        tid = source.tid;
        pid = source.pid;
        enable = source.enable;
        foreach (Event evt in source.m_events)
        {
            m_events.Add(new Event(evt.hour, evt.minutes, evt.seconds, evt.daysMask, evt.value));
        }
    }
    public syvelinTimerWeek(string strUniqueName, uint timerID, bool bEnable)
    {
        name = strUniqueName;
        tid = timerID;
        enable = bEnable;
    }

    public string name = string.Empty;
    public uint tid;
    public uint pid;
    public bool enable;

    public void BuildFromJsonData(string strJsonData)
    {
        JSONNode jsnTimer = JSON.Parse(strJsonData);
        name = jsnTimer["name"];
        // The int is cast to uint, so a negative value wraps around; for example, -1 becomes
        // 4294967295.
        tid = (uint)jsnTimer["tid"].AsInt;
        pid = (uint)jsnTimer["pid"].AsInt;
        // Any positive integer counts as enabled; zero or a negative value gives false.
        enable = jsnTimer["enable"].AsInt > 0;
        BuildEventsFromJson(jsnTimer["events"].AsArray);
    }
    public void BuildEventsFromJson(JSONArray arrEvents)
    {
        DeleteAllEvents();
        for (int i = 0; i < arrEvents.Count; i++)
        {
            JSONNode jsnEvent = arrEvents[i];
            // Each byte cast keeps only the low 8 bits, so an hour of 300 is stored as 44.
            AddEvent((byte)jsnEvent["hour"].AsInt, (byte)jsnEvent["minutes"].AsInt, (byte)jsnEvent["seconds"].AsInt,
                (byte)jsnEvent["days"].AsInt, jsnEvent["value"]);
        }
    }
    public List<Event> GetEventsByDaysMask(byte daysMask)
    {
        // Masking with 0x7F drops bit 7, so the enabled flag alone never causes a match: an event
        // with mask 0x81 is returned for query 0x01 but not for query 0x80.
        return m_events.FindAll(evt => (evt.daysMask & daysMask & 0x7F) != 0);
    }
    public Event AddEvent(byte hour, byte minutes, byte seconds, byte daysMask, string value)
    {
        Event evt = new Event(hour, minutes, seconds, daysMask, value);
        m_events.Add(evt);
        return evt;
    }
    public void RemoveEvent(Event evt)
    {
        // Event does not override Equals, so this removes only the first entry that is this same
        // object.
        m_events.Remove(evt);
    }
    public void DeleteAllEvents()
    {
        m_events.Clear();
    }
    public override string ToString()
    {
        return "{\"name\":\"" + name + "\",\"tid\":" + tid + ",\"pid\":" + pid + ",\"enable\":" + (enable ? 1 : 0) +
            ",\"events\":[" + string.Join(",", m_events) + "]}";
    }

    private List<Event> m_events = new List<Event>();
}
