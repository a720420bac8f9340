/*
 * Contract for a color row built on the abstract row base class. It sets a Color32 color, reads a
 * Color32 brightness and reports pop-up, pick, brightness and switch interactions through row
 * events.
 */
using UnityEngine;

public interface syvelinIGui3dEveRGBRowProController: syvelin.Unity.Gui.syvelinAbstractGui3dEveRowProController
{
	void setColor(Color32 color);
	void SetColor(Color32 color);
	Color32 getBrightness();

	syvelinGui3dEveRGBRowProEvent onColorPopUpClick { get; set; }
	syvelinGui3dEveRGBRowProEvent onBrightnessValueChange { get; set; }
    syvelinGui3dEveRGBRowProEvent onSwitchChangeValue { get; set; }
	syvelinGui3dEveRGBRowProEvent onPopUpClickCallback { get; set; }
	syvelinGui3dEveRGBRowProEvent onPickClickCallback { get; set; }
	syvelinGui3dEveRGBRowProEvent onBrightnessClickCallback { get; set; }
	syvelinGui3dEveRGBRowProEvent onSwitchClickCallback { get; set; }
	syvelinGui3dEveRowProEvent onClick { get; set; }
	syvelinGui3dEveRowProEvent onClickCallback { get; set; }

	/// <summary>
	/// Visibility flags for the feedback bar and the sub-menu arrow, which recur across the row
	/// contracts.
	/// </summary>
	bool isFeedbackBarVisible { get; set; }
	bool isArrowSubMenuVisible { get; set; }
    bool SwitchValue { get; }

	/// <summary>
	/// Underlying base row controller that this color row wraps.
	/// </summary>
	syvelinGui3dEveRowProController baseItemRow { get; }
}
