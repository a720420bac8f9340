/*
 * Holds week timers in a dictionary keyed by unique name, along with the name and id of one
 * default timer. Timers come from AddTimerWeek or from JSON with a "timers" array; each element is
 * parsed by its own syvelinTimerWeek and stored under that timer's name. ToString writes the same
 * shape back. Lookups by name use the dictionary key, while lookups by index or timer id walk the
 * dictionary in enumeration order. Both removal paths delete a timer's events before dropping it.
 */
using System.Collections.Generic;
using System;
using syvelin;

public class syvelinTimerWeekCollection
{
    public syvelinTimerWeekCollection()
    {
    }
    /// <summary>
    /// Each timer is duplicated through syvelinTimerWeek's copy constructor under the same key, and
    /// the default name and id are carried over.
    /// </summary>
    public syvelinTimerWeekCollection(syvelinTimerWeekCollection source)
    {
        // copy content
        foreach (var strTimer in source.m_timers)
        {
            m_timers.Add(strTimer.Key, new syvelinTimerWeek(strTimer.Value));
        }
        m_defaultTimer = source.m_defaultTimer;
        m_defaultTimerID = source.m_defaultTimerID;
    }
    /// <summary>
    /// On finalization, the events of every timer still held are deleted.
    /// </summary>
    ~syvelinTimerWeekCollection()
    {
        // delete all entries
        DeleteAllTimersWeek();
    }
    public void BuildFromJsonData(string strJsonData)
    {
        try
        {
            // Existing timers are cleared before parsing and cleared again on any exception, so a
            // failed load leaves no timers rather than a partial set.
            DeleteAllTimersWeek();
            JSONNode jsnTimers = JSON.Parse(strJsonData);
            if (jsnTimers != null)
            {
                // Each element is serialized again and parsed by a new syvelinTimerWeek. A
                // repeated name makes Dictionary.Add throw, which lands in the catch. The default
                // name and id are not changed here.
                JSONArray arrTimers = jsnTimers["timers"].AsArray;
                for (int i = 0; i < arrTimers.Count; i++)
                {
                    JSONNode jsnTimer = arrTimers[i];
                    syvelinTimerWeek timerWeek = new syvelinTimerWeek();
                    timerWeek.BuildFromJsonData(jsnTimer.ToString());
                    m_timers.Add(timerWeek.name, timerWeek);
                }
            }
        }
        catch(System.Exception e)
        {
            DeleteAllTimersWeek();
            syvelin.Console.WriteLine(e);
        }
    }

    public int TimerWeekCount { get { return m_timers.Count; } }
    public void SetParameterID(uint paramterID)
    {
        // Every timer gets the same parameter id.
        foreach (var entry in m_timers)
        {
            syvelinTimerWeek timerWeek = entry.Value;
            timerWeek.pid = paramterID;
        }   
    }
    public syvelinTimerWeek AddTimerWeek(string strUniqueName, uint timerID, bool bDefault = false)
    {
        syvelinTimerWeek newTimerWeek = null;
        // create new timer week only if it doesn't exist
        if (!m_timers.ContainsKey(strUniqueName))
        {
            newTimerWeek = new syvelinTimerWeek(strUniqueName,timerID,true);
            m_timers.Add(strUniqueName, newTimerWeek);
            // A new default replaces any previous default name and id.
            if (bDefault)
            {
                m_defaultTimer = strUniqueName;
                m_defaultTimerID = timerID;
            }
        }
        return newTimerWeek;
    }
    public bool IsDefaultTimerWeek(string strUniqueName)
    {
        return m_defaultTimer == strUniqueName;
    }
    public bool IsDefaultTimerWeek(syvelinTimerWeek timerWeek)
    {
        return m_defaultTimer == timerWeek.name;
    }
    public bool IsDefaultTimerWeek(int index)
    {
        // An out-of-range index gives null, so the result is false.
        syvelinTimerWeek timerWeek = GetTimerWeekByIndex(index);
        return timerWeek != null && m_defaultTimer == timerWeek.name;
    }
    public uint GetDefaultTimerID()
    {
        return m_defaultTimerID;
    }
    public syvelinTimerWeek GetTimerWeekByName(string strUniqueName)
    {
        syvelinTimerWeek timerWeek = null;
        if (m_timers.ContainsKey(strUniqueName))
        {
            timerWeek = m_timers[strUniqueName];
        }
        return timerWeek;
    }
    public syvelinTimerWeek GetTimerWeekByIndex(int index)
    {
        syvelinTimerWeek timerWeek = null;
        // The dictionary is walked in enumeration order up to the given position, so cost grows
        // with the index; an out-of-range index gives null.
        if(index >= 0 && index < m_timers.Count)
        {
            int i = 0;
            foreach (var entry in m_timers)
            {
                if (i == index)
                {
                    return entry.Value;
                }
                i++;
            }
        }
        return timerWeek;
    }
    public syvelinTimerWeek GetTimerWeekByID(uint tid)
    {
        syvelinTimerWeek timerWeek = null;
        // Returns the first timer whose tid matches, in enumeration order, or null if none does.
        foreach (var entry in m_timers)
        {
            if (entry.Value.tid == tid)
            {
                return entry.Value;
            }
        }
        return timerWeek;
    }
    public uint[] GetAllTimersWeekIDs()
    {
        // Ids and names come out in the same enumeration order that GetTimerWeekByIndex walks, so
        // position i in either array matches index i there.
        uint[] timersIDs = new uint[m_timers.Count];
        int i = 0;
        foreach (var entry in m_timers)
        {
            timersIDs[i] = entry.Value.tid;
            i++;
        }
        return timersIDs;
    }
    public string[] GetAllTimersWeekNames()
    {
        string[] timerNames = new string[m_timers.Count];
        int i = 0;
        foreach (var entry in m_timers)
        {
            timerNames[i] = entry.Key;
            i++;
        }
        return timerNames;
    }
    public void RemoveTimerWeek(string strUniqueName)
    {
        // check if timer week exists
        if (m_timers.ContainsKey(strUniqueName))
        {
            syvelinTimerWeek timerWeek = m_timers[strUniqueName];
            // delete all timers weeks events
            timerWeek.DeleteAllEvents();
            // remove timer from timers
            m_timers.Remove(strUniqueName);
        }
    }
    public void DeleteAllTimersWeek()
    {
        // go thru all timer weeks and delete there events
        foreach (var entry in m_timers)
        {
            syvelinTimerWeek timerWeek = entry.Value;
            timerWeek.DeleteAllEvents();

        }
        // remove all timers from timers
        m_timers.Clear();
    }
    public override string ToString()
    {
        // The JSON is built by hand from each timer's ToString text, with a comma after all but
        // the last. Two timers A and B give {"timers":[A,B]}, and no timers give {"timers":[]}.
        string strResult = "{\"timers\":[";

        int iLast = m_timers.Count - 1;
        int i = 0;
        foreach (var entry in m_timers)
        {
            syvelinTimerWeek timerWeek = entry.Value;
            if (i == iLast)
            {
                strResult += timerWeek;
            }
            else
            {
                strResult += timerWeek + ",";
            }
            i++;
        }
        strResult += "]}";
        return strResult;
    }

    /// <summary>
    /// The default id is stored next to the name, so GetDefaultTimerID needs no lookup.
    /// </summary>
    private uint m_defaultTimerID;
    private Dictionary<string, syvelinTimerWeek> m_timers = new Dictionary<string, syvelinTimerWeek>();
    private string m_defaultTimer = string.Empty;
}
