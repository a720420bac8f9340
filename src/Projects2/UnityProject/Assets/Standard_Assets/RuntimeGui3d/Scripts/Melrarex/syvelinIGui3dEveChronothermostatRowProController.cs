/// <summary>
/// Contract for a chronothermostat row wrapping a base row controller. It holds a boolean value
/// with get and set, feedback bar and sub-menu arrow flags, and callbacks for value change, pop-up
/// click, state change, setting click and plain click.
/// </summary>
public interface syvelinIGui3dEveChronothermostatRowProController : syvelinIGui3dBaseController
{
    syvelinGui3dEveRowProController baseItemRow { get; }

    syvelinGui3dEveChronothermostatRowProEvent onValueChangeCallback { get; set; }

    bool isFeedbackBarVisible { get; set; }
    bool isArrowSubMenuVisible { get; set; }

    void setValue(bool value);
    bool getValue();

    syvelinGui3dEveChronothermostatRowProEvent onChronothermostatPopUpClick { get; set; }

    syvelinGui3dEveChronothermostatRowProEvent onStateChangeCallback { get; set; }
    syvelinGui3dEveChronothermostatRowProEvent onClickSettingCallback { get; set; }
    syvelinGui3dEveRowProEvent onClick { get; set; }
}
