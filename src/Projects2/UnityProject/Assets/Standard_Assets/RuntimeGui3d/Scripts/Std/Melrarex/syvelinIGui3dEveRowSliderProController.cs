/// <summary>
/// Contract for a slider row exposing its slider-pro control and base row, with bar and arrow flags
/// and callbacks for value change, slide change and click.
/// </summary>
public interface syvelinIGui3dEveRowSliderProController : syvelinIGui3dBaseController
{
    bool isFeedbackBarVisible { get; set; }
    bool isArrowSubMenuVisible { get; set; }

    syvelinGui3dEveRowSliderProEvent onValueChangeCallback { get; set; }
    syvelinGui3dButtonProEvent onSlideChangeCallback { get; set; }
    syvelinGui3dEveRowProEvent onClick { get; set; }


    syvelinIGui3dSliderProController slider { get; }
    syvelinGui3dEveRowProController baseItemRow { get; }
}
