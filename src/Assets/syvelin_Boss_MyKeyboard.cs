/*
 * Declares a left or right keypad choice and an item controller interface that adds a feedback-bar
 * visibility flag and a label to the base 3D GUI controller.
 */
using UnityEngine;

///////////////////////////////////////////////////////////
//*---------------- DECLARE ENUM -------------------------
///////////////////////////////////////////////////////////
public enum KeyPadType
{
	KeyPadLeft, KeyPadRight
}
#region syvelinIMyKeyboardController
public interface IMyItemController : syvelinIGui3dBaseController
{
	bool isFeedbackBarVisible {get;set;}
	string label{get;set;}
}
#endregion
