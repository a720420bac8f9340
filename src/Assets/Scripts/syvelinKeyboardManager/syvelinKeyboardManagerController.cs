/*
 * Binds the platform touch-screen keyboard to one text controller at a time. OpenKeyboard closes
 * any earlier session, stores the target and opens the keyboard with the current option fields.
 * on_keyboard then copies each reported text into the target and refreshes it. While the action is
 * Active the session stays open; any other action ends it and calls the text controller's callback
 * first, then this controller's own callback.
 */
using UnityEngine;
using syvelin.Unity;

/// <summary>
/// Sends the typed text to the text field it was opened on (through syvelinSystem's keyboard).
/// </summary>
public class syvelinKeyboardManagerController : syvelinIKeyboardManagerController
{
	public enum EKeybordAction
	{
		Active,
		DoneWithoutConfirm,
		Done,
		Cancel
	}

	private bool _secure;
	private bool _alert;
	private bool _multiLine;
	private bool _autocorrection;
	private TouchScreenKeyboardType _eType = TouchScreenKeyboardType.Default;
	private syvelinIGui3dTextProController _textController;
	private syvelinKeyboardManagerEvent _onKeyboardCallback;

	public bool secure { get { return _secure; } set { _secure = value; } }
	public bool alert { get { return _alert; } set { _alert = value; } }
	public bool multiLine { get { return _multiLine; } set { _multiLine = value; } }
	public bool autocorrection { get { return _autocorrection; } set { _autocorrection = value; } }
	public TouchScreenKeyboardType eType { get { return _eType; } set { _eType = value; } }

	public syvelinKeyboardManagerEvent onKeyboardCallback
	{
		get { return _onKeyboardCallback; }
		set { _onKeyboardCallback = value; }
	}

	public void OpenKeyboard(syvelinIGui3dTextProController textController, bool bForceReopen = false)
	{
		// Opening on the current target does nothing unless bForceReopen is set, so a repeated
		// open on the focused field does not close and reopen the keyboard.
		if (_textController == textController && !bForceReopen)
			return;

		CloseKeyboard();
		_textController = textController;
		syvelinSystem.OpenTouchScreenKeyboard(on_keyboard, textController.textValue, textController.placeholderValue, _eType, _secure, _alert, _multiLine, _autocorrection);
	}

	public void CloseKeyboard(bool bLostFocus = false)
	{
		if (_textController != null)
		{
			syvelinSystem.CloseTouchScreenKeyboard(bLostFocus);
			_textController = null;
		}
	}

	private void on_keyboard(syvelinSystem.EKeybordAction eAction, string strText)
	{
		// Kept in a local because _textController is cleared below and the callbacks may open a
		// keyboard on another field.
		syvelinIGui3dTextProController textController = _textController;
		if (textController == null)
			return;

		textController.textValue = strText;
		textController.Update();

		if (eAction == syvelinSystem.EKeybordAction.Active)
			return;

		_textController = null;
		// The cast maps by numeric value, so both enums must keep the same member order.
		EKeybordAction eKeyboardAction = (EKeybordAction)eAction;
		if (textController.onKeyboardCallback != null)
		{
			textController.onKeyboardCallback(this, eKeyboardAction, textController);
		}
		if (_onKeyboardCallback != null)
		{
			_onKeyboardCallback(this, eKeyboardAction, textController);
		}
	}
}
