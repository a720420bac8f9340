/// <summary>
/// Contract for a remote-control row on the abstract row base class, combining navigator and
/// numeric keypad input. Init takes a RemoteControllerModel. The setValue overloads update state
/// for a navigator command, or for a keypad number and KeyPadType, each tagged with an integer
/// source, while SetValue takes a source alone. Per-command timing and per-gesture axis flags are
/// set through setCommandTime and setAxis, and separate callback groups report element, navigator
/// and numeric-pad events.
/// </summary>
public interface syvelinIGui3dEveRemoteControlProController: syvelin.Unity.Gui.syvelinAbstractGui3dEveRowProController
{
    syvelinGui3dEveRemoteControlProEvent onDownElementClick { get; set; }
    syvelinGui3dEveRemoteControlProEvent onDownElementPointerDown { get; set; }
    syvelinGui3dEveRemoteControlProEvent onDownElementPointerUp {get; set;}

    syvelinGui3dEveRemoteControlNavigatorProEvent onNavigatorDownEvent { get; set; }
    syvelinGui3dEveRemoteControlNavigatorProEvent onNavigatorUpEvent { get; set; }
    syvelinGui3dEveRemoteControlNavigatorProEvent onNavigatorEvent { get; set; }

    syvelinGui3dEveRemoteControlNumericPadProEvent onNumberCallback { get; set; }
    syvelinGui3dEveRemoteControlNumericPadProEvent onNumberUpCallback { get; set; }
    syvelinGui3dEveRemoteControlNumericPadProEvent onNumberDownCallback { get; set; }

    void setCommandTime(float value,msNavigatorCommand command);
    float getCommandTime(msNavigatorCommand command);
    void setAxis(msGesture gesture, bool value);
    void Init(RemoteControllerModel remote);
    void setValue(bool value, int source, msNavigatorCommand command);
    void setValue(bool value, int source, int number, KeyPadType keyPad);    
    void SetValue(int source);

    syvelinGui3dEveRowProEvent onSwitchClickCallback { get; set; }
    syvelinGui3dEveRowProEvent onPickClickCallback { get; set; }
    syvelinGui3dEveRowProEvent onSwitchValueChangeCallback { get; set; }
}
