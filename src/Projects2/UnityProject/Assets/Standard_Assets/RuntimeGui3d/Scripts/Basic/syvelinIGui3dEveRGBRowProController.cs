using UnityEngine;

public interface syvelinIGui3dEveRGBRowProController: syvelinIGui3dBaseController
{
	void setColor(Color32 color);
	Color32 getBrightness();

	syvelinGui3dEveRGBRowProEvent onColorPopUpClick { get; set; }
	syvelinGui3dEveRGBRowProEvent onBrightnessValueChange { get; set; }
    syvelinGui3dEveRGBRowProEvent onSwitchChangeValue { get; set; }

	bool isFeedbackBarVisible { get; set; }
	bool isArrowSubMenuVisible { get; set; }
    bool SwitchValue { get; }

	syvelinGui3dEveRowProController baseItemRow { get; }
}
