/// <summary>
/// Contract for a shutter row whose value is read as an int and set either as an int or as the
/// nested eStateShutter enum, numbered 1 to 3. Bar and arrow flags, a base row, and value, shutter
/// and click callbacks complete it.
/// </summary>
public interface syvelinIGui3dEveRowShutterProController: syvelinIGui3dBaseController
{
    enum eStateShutter
    {
        clickDown = 1,
        clickStop = 2,
        clickUp = 3
    }

    bool isFeedbackBarVisible { get; set; }
    bool isArrowSubMenuVisible { get; set; }

    int GetValue();

    void SetValue(int newValue);
    void SetValue(eStateShutter newValue);

    syvelinGui3dEveRowShutterProEvent onValueChangeCallback { get; set; }
    syvelinGui3dEveRowShutterProEvent onShutterChangeCallback { get; set; }
    syvelinGui3dEveRowProEvent onClick { get; set; }

    syvelinGui3dEveRowProController baseItemRow { get; }
}
