/*
 * Contract for a remote navigator built around a joystick image control. Commands are reported
 * through command, down and up callbacks, alongside a coroutine-start callback and an end-drag
 * event. Timing is stored per command, axis flags are stored per gesture, and the last command is
 * settable.
 */
using UnityEngine;

public interface syvelinIGui3dEveRemoteNavigatorProController : syvelinIGui3dBaseController
{
    syvelinGui3dEveRemoteNavigatorEvent onEndDrag { get; set; }
    syvelinGui3dEveRemoteNavigatorCommandEvent onCoroutineStart { get; set; }

    syvelinGui3dEveRemoteNavigatorCommandEvent onCommandCallback { get; set; }
    syvelinGui3dEveRemoteNavigatorCommandEvent onCommandDownCallback { get; set; }
    syvelinGui3dEveRemoteNavigatorCommandEvent onCommandUpCallback { get; set; }

    syvelinIGui3dImageProController joystick { get; }

    void setCommandTime(float value, msNavigatorCommand command);
    float getCommandTime(msNavigatorCommand command);
    msNavigatorCommand lastCommand { get; set; }
    /// <summary>
    /// Configures the function button for one command with normal and selected icon, color, offset
    /// and size, and whether it acts as a switch; switchState defaults to false.
    /// </summary>
    void setFunctionButton(Texture2D icon, Color32 color, Vector2 iconOffset, Vector2 iconSize, Texture2D iconSelected,
                            Color32 colorSelected, Vector2 iconSelectedOffset, Vector2 iconSelectedSize, msNavigatorCommand command, bool isSwitch, bool switchState = false);
    void setAxis(msGesture gesture, bool value);
    void setValue(bool value, msNavigatorCommand command);
}
