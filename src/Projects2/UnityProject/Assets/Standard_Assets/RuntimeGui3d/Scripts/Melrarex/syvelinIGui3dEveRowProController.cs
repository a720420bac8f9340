/*
 * Contract for a basic row with bar and arrow flags, a percentual area value, an overflow scale,
 * an integer index, a float value and a click callback.
 */
using UnityEngine;

public interface syvelinIGui3dEveRowProController : syvelinIGui3dBaseController
{
	bool isFeedbackBarVisible { get; set; }
	bool isArrowSubMenuVisible { get; set; }
	float PercentualAreaRegion { get; set; }

	syvelinGui3dEveRowProEvent onClickedCallback { get; set; }
	Vector3 overflowScale { get; set; }

	int Index { get; set; }
	float Value { get; set; }
}
