/*
 * Declares the contract for an event editor controller. It exposes title bar, day selector and
 * numeric pad sub-controllers, a days mask with hours and minutes, SetNowDateTime, and back and
 * delete callbacks.
 */
using UnityEngine;

/// <summary>
/// Controller interface for the syvelinGui3dEventProController class.
/// </summary>
public interface syvelinIGui3dEventProController : syvelinIGui3dBaseController
{
    // properties
    syvelinIGui3dTitleBarProController titleBar { get; }
    syvelinIGui3dDaysProController days { get; }
    syvelinIGui3dNumericPadProController numericPad { get; }
    int maskDays { set; get; }
    /// <summary>
    /// Hours and minutes are bytes, so each can hold 0 to 255. The interface itself sets no
    /// narrower range.
    /// </summary>
    byte hours { set; get; }
    byte minutes { set; get; }

    // Methods
    void SetNowDateTime();

    // events
    syvelinGui3dEventProControllerEvent onBackCallback { set; get; }
    syvelinGui3dEventProControllerEvent onDeleteCallback { set; get; }
} // syvelinIGui3dEventProController
