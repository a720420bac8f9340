/*
 * Declares a summary of one event. It has a value button and the same days mask, hour and minute
 * fields as the event editor. It adds a disable flag and callbacks for editing the time, editing
 * the value and changing state.
 */
using UnityEngine;

/// <summary>
/// Controller inteface for the syvelinGui3dEventSummaryProController class.
/// </summary>
public interface syvelinIGui3dEventSummaryProController : syvelinIGui3dBaseController
{
    // properties
    syvelinIGui3dButtonProController valueController { get; }
    int maskDays { set; get; }
    byte hours { set; get; }
    byte minutes { set; get; }
    bool disable { set; get; }

    // events
    syvelinGui3dEventSummaryProControllerEvent onEditTimeCallback { set; get; }
    syvelinGui3dEventSummaryProControllerEvent onEditValueCallback { set; get; }
    syvelinGui3dEventSummaryProControllerEvent onStateCallback { set; get; }


} // class syvelinIGui3dEventSummaryProController
