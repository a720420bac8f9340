public interface syvelinIGui3dEveRemoteControlProController: syvelinIGui3dBaseController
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
}
