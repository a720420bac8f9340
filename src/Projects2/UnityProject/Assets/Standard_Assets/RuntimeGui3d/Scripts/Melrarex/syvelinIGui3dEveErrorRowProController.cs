/*
 * Contract for an error row with bar and arrow flags, a percentual area value, an overflow scale
 * and a click callback.
 */
using UnityEngine;

public interface syvelinIGui3dEveErrorRowProController : syvelinIGui3dBaseController
{
	bool isFeedbackBarVisible { get; set; }
	bool isArrowSubMenuVisible { get; set; }
	float PercentualAreaRegion { get; set; }

	syvelinGui3dEveErrorRowProEvent onClickedCallback { get; set; }
	Vector3 overflowScale { get; set; }
}
