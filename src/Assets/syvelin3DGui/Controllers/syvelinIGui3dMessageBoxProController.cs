/*
 * Declares a message box with a message, a selection area with its own color, buttons fetched by
 * id, and callbacks for the area and for buttons. The id of the last button is readable through
 * lastButtonID.
 */
using UnityEngine;

/// <summary>
/// Controller interface for the syvelinIGui3dMessageBoxProController class.
/// </summary>
public interface syvelinIGui3dMessageBoxProController : syvelinIGui3dBaseController
{
    // peroperties
    string message { get; set; }
    Color selectionAreaColor { get; set; }
    int lastButtonID { get; }

    // methods
    syvelinIGui3dButtonProController GetButton(int id);
    /// <summary>
    /// SetButtons configures four buttons in one call. Each button is disabled by default and named
    /// with its index, "0" to "3", unless the caller passes other values.
    /// </summary>
    void SetButtons(bool enable0 = false, string name0 = "0", bool enable1 = false, string name1 = "1", bool enable2 = false, string name2 = "2", bool enable3 = false, string name3 = "3");
    void ExpandFromText();
    void FitToText();

    // callbacks
    syvelinGui3dMessageBoxProControllerEvent onSelectionAreaCallback { set; get; }
    syvelinGui3dMessageBoxProControllerEvent onButtonCallback { set; get; }

} // class syvelinIGui3dMessageBoxProController
