/// <summary>
/// Contract for a row wrapping a base row and a drop-down, with a read-only flag, bar and arrow
/// flags, and value-change and click callbacks.
/// </summary>
public interface syvelinIGui3dEveRowDropDownProController : syvelinIGui3dBaseController
{
    syvelinIGui3dDropDownProController dropDown { get; }

    bool isFeedbackBarVisible { get; set; }
    bool isArrowSubMenuVisible { get; set; }

    syvelinGui3dEveRowProController baseItemRow { get; }
    bool isReadOnly { get; set; }

    syvelinGui3dDropDownProEvent onDropDownValueChangeCallback { get; set; }
    syvelinGui3dEveRowProEvent onClick { get; set; }
}
