/*
 * Year timer calendar contract that wraps a title bar and a year calendar. Timers are added by
 * name and addressed by int id. SetTimerDay takes a ushort year and a byte month and day, and
 * GetTimerDays returns that timer's days as strings. Back, options and timer callbacks share one
 * event type.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public interface syvelinIGui3dYearTimerCalendarProController : syvelinIGui3dBaseController {

    syvelinIGui3dTitleBarProController  titleBar{get;}
    syvelinIGui3dYearCalendarProController calendar {get;}
    
    string  label           {get;set;}
    int     currentTimer    {get;set;}
    int     timersCount     {get;}

    void                RemoveAllTimers();
    void                AddTimer(string name);
    string              GetTimerName(int id);
    List<string>        GetTimerDays(int id);
    void                SetTimerDay(int id, ushort year, byte month, byte day);

    void                SelectMonthYear(DateTime date);
    
    syvelinGui3dYearTimerCalendarProControllerEvent   onBackCallback {get;set;}
    syvelinGui3dYearTimerCalendarProControllerEvent   onOptionsCallback{get;set;}
    syvelinGui3dYearTimerCalendarProControllerEvent   onTimerCallback{get;set;}


}
