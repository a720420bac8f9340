using UnityEngine;

namespace syvelin.Unity
{
	/// <summary>
	/// Screen, input and frame rate of the application; notices a screen size change and calls back.
	/// </summary>
	public class syvelinSystem : MonoBehaviour
	{
		public delegate void PtrOnScreenChanged();
		public delegate void PtrOnTouchScreenKeyboard(EKeybordAction eAction, string strText);

		public enum EKeybordAction
		{
			Active,
			DoneWithoutConfirm,
			Done,
			Cancel
		}

		static int							_frameRate					= 60;
		static bool							_forceDesktopInput			= false;
		static int							_width						= 0;
		static int							_height						= 0;
		static PtrOnScreenChanged			_onScreenChangedCallback	= null;
		static PtrOnTouchScreenKeyboard		_onKeyboardCallback			= null;
		static string						_keyboardText				= string.Empty;
		static string						_keyboardOriginalText		= string.Empty;
		static bool							_keyboardMultiLine			= false;

		public static int frameRate
		{
			get { return _frameRate; }
			set { _frameRate = value; }
		}

		public static bool forceDesktopInput
		{
			get { return _forceDesktopInput; }
			set { _forceDesktopInput = value; }
		}

		public static float dpi { get { return Screen.dpi; } }
		public static int width { get { return Screen.width; } }
		public static int height { get { return Screen.height; } }
		/// <summary>
		/// The float cast avoids integer division; a height of 0 gives infinity, or NaN when the
		/// width is 0 too.
		/// </summary>
		public static float aspect { get { return Screen.width / (float)Screen.height; } }
		public static DeviceType type { get { return DeviceType.Desktop; } }
		/// <summary>
		/// Touch input is reported only on a mobile platform, and only while desktop input is not
		/// forced.
		/// </summary>
		public static bool isTouch { get { return !_forceDesktopInput && Application.isMobilePlatform; } }

		public static syvelinIGui3dOrthogonalCameraProController mainCamera { get { return syvelin.Unity.Gui.System.mainCamera; } }
		public static syvelinIGui3dSkinPro skin { get { return syvelin.Unity.Gui.System.skin; } }

		public static PtrOnScreenChanged onScreenChangedCallback
		{
			get { return _onScreenChangedCallback; }
			set { _onScreenChangedCallback = value; }
		}

		/// <summary>
		/// Opens the keyboard on strText: the typed text (Input.inputString) is handed back with Active on every change,
		/// with Done on return (a new line when bMultiLine) and with the text it had on escape (Cancel).
		/// </summary>
		public static void OpenTouchScreenKeyboard(PtrOnTouchScreenKeyboard callback, string strText, string strPlaceholder, TouchScreenKeyboardType eType, bool bSecure, bool bAlert, bool bMultiLine, bool bAutocorrection)
		{
			// An open keyboard is closed first, and its callback gets its text with
			// DoneWithoutConfirm.
			CloseTouchScreenKeyboard(true);
			_keyboardText			= strText ?? string.Empty;
			_keyboardOriginalText	= _keyboardText;
			_keyboardMultiLine		= bMultiLine;
			_onKeyboardCallback		= callback;
		}

		/// <summary>
		/// Closes the keyboard; with bNotify the text so far is handed back with DoneWithoutConfirm.
		/// </summary>
		public static void CloseTouchScreenKeyboard(bool bNotify)
		{
			PtrOnTouchScreenKeyboard callback = _onKeyboardCallback;
			// Cleared before the call, so a callback that opens a new keyboard keeps its new
			// callback.
			_onKeyboardCallback = null;
			if (bNotify && callback != null)
			{
				callback(EKeybordAction.DoneWithoutConfirm, _keyboardText);
			}
		}

		void Awake()
		{
			Application.targetFrameRate = _frameRate;
			// the first Update sees the screen as changed: what is laid out on a change is laid out at start
			_width	= 0;
			_height	= 0;
		}

		void Update()
		{
			// Awake zeroes the stored size, so the first frame always reports a change.
			if (_width != Screen.width || _height != Screen.height)
			{
				_width	= Screen.width;
				_height	= Screen.height;
				if (_onScreenChangedCallback != null)
				{
					_onScreenChangedCallback();
				}
			}

			if (_onKeyboardCallback != null && Input.inputString.Length > 0)
			{
				foreach (char c in Input.inputString)
				{
					// Read again for each character, because a callback may close or replace the
					// keyboard. After Done or Cancel the rest of the frame's input is dropped;
					// after a reopen it goes to the new callback.
					PtrOnTouchScreenKeyboard callback = _onKeyboardCallback;
					if (callback == null)
						break;

					switch (c)
					{
						case '\b':
							// A backspace on empty text still reports Active with the text
							// unchanged.
							if (_keyboardText.Length > 0)
								_keyboardText = _keyboardText.Substring(0, _keyboardText.Length - 1);
							callback(EKeybordAction.Active, _keyboardText);
							break;
						case '\n':
						case '\r':
							if (_keyboardMultiLine)
							{
								_keyboardText += '\n';
								callback(EKeybordAction.Active, _keyboardText);
								break;
							}
							// Cleared before the call, for the same reason as in
							// CloseTouchScreenKeyboard.
							_onKeyboardCallback = null;
							callback(EKeybordAction.Done, _keyboardText);
							break;
						// Escape hands back the text the keyboard was opened with, not the typed
						// text.
						case (char)27:
							_onKeyboardCallback = null;
							callback(EKeybordAction.Cancel, _keyboardOriginalText);
							break;
						default:
							_keyboardText += c;
							callback(EKeybordAction.Active, _keyboardText);
							break;
					}
				}
			}
		}
	}
}
