/*
 * Contract for an information row showing a color set through SetColor, with bar and arrow flags,
 * a base row, and value-change and click callbacks.
 */
using UnityEngine;

public interface syvelinIGui3dEveRowInfoColorProController : syvelinIGui3dBaseController
{
    bool isFeedbackBarVisible { get; set; }
    bool isArrowSubMenuVisible { get; set; }

    void SetColor(Color newColor);

    syvelinGui3dEveRowInfoColorProEvent onValueChangeCallback { get; set; }

    syvelinGui3dEveRowProController baseItemRow { get; }
    syvelinGui3dEveRowProEvent onClick { get; set; }
}
