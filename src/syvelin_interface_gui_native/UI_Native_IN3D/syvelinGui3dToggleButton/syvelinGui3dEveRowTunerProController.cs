/*
 * Builds a table row showing a number between a minus and a plus button, on top of a base row
 * controller that supplies the item, text and events. The value is held both in _actualValue and
 * in the displayed text. SetValue parses a string, clamps it to [minValue, maxValue] and writes it
 * back with the unit. Pressing a button steps the value once and fires the mouse-down callback;
 * releasing fires the mouse-up and value-change callbacks. The MonoBehaviour wrapper at the end
 * links those mouse callbacks to coroutines that, while the button stays held, keep stepping the
 * value, and that stop on release. onAwake must run before anything else.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Globalization;

//==============================================================
// delegates 


public class syvelinGui3dEveRowTunerProController : syvelinIGui3dBaseController, syvelinIGui3dEveRowTunerProController
{
	//==============================================================
	// variables
	private MonoBehaviour _behaviour = null;

	/// <summary>
	/// The base row supplies the item, text and change events this controller follows; it is set up
	/// by onAwake.
	/// </summary>
	private syvelinGui3dEveRowProController _baseItem = new syvelinGui3dEveRowProController();
	private syvelinIGui3dButtonProController _buttonLeft;
	private syvelinIGui3dButtonProController _buttonRight;
	/// <summary>
	/// A button used only to hold text: null texture, fully transparent mesh and an empty gfx
	/// callback. Its text is the display, and GetValue and the plus button parse it.
	/// </summary>
	private syvelinIGui3dButtonProController _textValue;
	/// <summary>
	/// The last clamped value from SetValue; the minus button steps from this, while the plus
	/// button re-parses the text.
	/// </summary>
	private float _actualValue = 0.0f;

	/// <summary>
	/// With these defaults SetValue clamps to [5, 30], and each press moves the value by 0.1.
	/// </summary>
	private float _maxValue = 30.0f;
	private float _minValue = 5.0f;
	private float _increment = 0.1f;
	/// <summary>
	/// Passed to RoundWithStep by the button handlers and used as the "F" format precision by the
	/// hold coroutines; getValue always rounds with 2.
	/// </summary>
	private int _numberOfDigit = 1;
	/// <summary>
	/// Appended after the number. getValue stops at the first character that is not a digit, '.' or
	/// '-', so a unit must not start with one of those characters.
	/// </summary>
	private string _measurementUnit = string.Empty;
	/// <summary>
	/// The button handlers call these four without a null check, so each needs a handler before any
	/// press; the wrapper sets all four in Awake.
	/// </summary>
	private syvelinGui3dEvePlusTunerProEvent _onMouseDownPlusCallback = null;
	private syvelinGui3dEvePlusTunerProEvent _onMouseUpPlusCallback = null;
	private syvelinGui3dEveMinusTunerProEvent _onMouseDownMinusCallback = null;
	private syvelinGui3dEveMinusTunerProEvent _onMouseUpMinusCallback = null;
	private float _zHeight = 0.0f;

	private syvelinGui3dEveRowTunerProEvent _onValueChangeCallback = null;
	private syvelinGui3dEveRowProEvent _onClickedCallback = null;

	//==============================================================
	// getters & setters
	public syvelinIGui3dMeshText textValue { get { return _textValue.text; } }
	public int numberOfDigit { get { return _numberOfDigit; } set { _numberOfDigit = value; } }
	public float maxValue { get { return _maxValue; } set { _maxValue = value; } }
	public float minValue { get { return _minValue; } set { _minValue = value; } }
	public float increment { get { return _increment; } set { _increment = value; } }
	public string measurementUnit { get { return _measurementUnit; } set { _measurementUnit = value;} }
	public syvelinGui3dEvePlusTunerProEvent onMouseDownPlusCallback { get { return _onMouseDownPlusCallback; } set { _onMouseDownPlusCallback = value; } }
	public syvelinGui3dEvePlusTunerProEvent onMouseUpPlusCallback { get { return _onMouseUpPlusCallback; } set { _onMouseUpPlusCallback = value; } }
	public syvelinGui3dEveMinusTunerProEvent onMouseDownMinusCallback { get { return _onMouseDownMinusCallback; } set { _onMouseDownMinusCallback = value; } }
	public syvelinGui3dEveMinusTunerProEvent onMouseUpMinusCallback { get { return _onMouseUpMinusCallback; } set { _onMouseUpMinusCallback = value; } }

	public syvelinGui3dEveRowProController baseItemRow { get { return _baseItem; } }
	public syvelinIGui3dItem item { get { return _baseItem.item; } }
	public syvelinIGui3dMeshText text { get { return _baseItem.text; } }
	public float zHeight { get { return _zHeight; } }
	public bool isFeedbackBarVisible { get { return _baseItem.isFeedbackBarVisible; } set { _baseItem.isFeedbackBarVisible = value; } }
	public bool isArrowSubMenuVisible { get { return _baseItem.isArrowSubMenuVisible; } set { _baseItem.isArrowSubMenuVisible = value; } }

	public syvelinGui3dEveRowTunerProEvent onValueChangeCallback { get { return _onValueChangeCallback; } set { _onValueChangeCallback = value; } }
	/// <summary>
	/// The previous handler is removed from the base row before the new one is added, so setting
	/// this repeatedly does not stack handlers.
	/// </summary>
	public syvelinGui3dEveRowProEvent onClickedCallback { get { return _onClickedCallback; } set { _baseItem.onClickedCallback -= _onClickedCallback; _onClickedCallback = value; _baseItem.onClickedCallback += _onClickedCallback; } }
	/// <summary>
	/// Alias of onValueChangeCallback; both read and write the same field.
	/// </summary>
	public syvelinGui3dEveRowTunerProEvent onTunerChangeCallback { get { return _onValueChangeCallback; } set { _onValueChangeCallback = value; } }
	/// <summary>
	/// Replaces the base row's whole delegate, which also drops any handler added through
	/// onClickedCallback.
	/// </summary>
	public syvelinGui3dEveRowProEvent onClick { get { return _baseItem.onClickedCallback; } set { _baseItem.onClickedCallback = value; } }

	//==============================================================
	// builds

	public void Update()
	{
		update_presentation();
	}

	//==============================================================
	// protocols
	public void onAwake(MonoBehaviour behaviour)
	{
		_behaviour = behaviour;
		GameObject gameObject = _behaviour.gameObject;

		//==============================================================
		// base item row

		_baseItem.onAwake(behaviour);

		_baseItem.item.onScreenChangedCallback += new syvelinOnScreenChangedCallback(onScreenChanged);

		_baseItem.item.onLayerChangedCallback += new syvelinOnLayerChangedCallback(onLayerChanged);

		_baseItem.item.onSizeChangedCallback += new syvelinOnSizeChangedCallback(onSizeChanged);

		_baseItem.item.onTransparencyCallback += new syvelinOnTransparencyCallback(onTransparencyChanged);

		// The buttons sit at z −0.001, just in front of the row; the text holder later goes to
		// −0.002.
		Vector3 transformLocalOffset = new Vector3(0.0f, 0.0f, -0.001f);

		//==============================================================
		// buttons & payload

		_buttonLeft = syvelin.Unity.Gui.System.CreateButton();
		_buttonLeft.item.name = "_buttonLeft";
		_buttonLeft.item.gameObject.transform.parent = gameObject.transform;
		_buttonLeft.item.gameObject.transform.localPosition = new Vector3(_buttonLeft.item.gameObject.transform.localPosition.x,
			_buttonLeft.item.gameObject.transform.localPosition.y, transformLocalOffset.z);
		_buttonLeft.text.text = string.Empty;
		_buttonLeft.item.mesh.texture = syvelin.Unity.Gui.System.skin.eveIcons.texture;

		// The atlas entry packs the size in x,y and the offset in z,w.
		Vector4 transformUV = syvelin.Unity.Gui.System.skin.eveIcons.Get("less");

		_buttonLeft.item.mesh.textureSize = new Vector2(transformUV.x, transformUV.y);
		_buttonLeft.item.mesh.textureOffset = new Vector2(transformUV.z, transformUV.w);
		_buttonLeft.item.mesh.scale = new Vector3(0.7f,0.7f,0.0f);

		// Reacts to eState; any state other than Selected or NotSelected leaves the mesh
		// unchanged.
		_buttonLeft.onGfxStateCallback = delegate(syvelinIGui3dButtonProController sender, syvelinGui3dButtonProController.EGfxState eState)
		{
			if (eState == syvelinGui3dButtonProController.EGfxState.Selected)
			{
				_buttonLeft.item.mesh.texture = syvelin.Unity.Gui.System.skin.eveIconsSelected.texture;
				transformUV = syvelin.Unity.Gui.System.skin.eveIconsSelected.Get("less");
				_buttonLeft.item.mesh.textureSize = new Vector2(transformUV.x, transformUV.y);
				_buttonLeft.item.mesh.textureOffset = new Vector2(transformUV.z, transformUV.w);
				_buttonLeft.item.mesh.color = syvelin.Unity.Gui.System.skin.eveSelectionColor;
			}
			else if (eState == syvelinGui3dButtonProController.EGfxState.NotSelected)
			{
				_buttonLeft.item.mesh.texture = syvelin.Unity.Gui.System.skin.eveIcons.texture;
				transformUV = syvelin.Unity.Gui.System.skin.eveIcons.Get("less");
				_buttonLeft.item.mesh.textureSize = new Vector2(transformUV.x, transformUV.y);
				_buttonLeft.item.mesh.textureOffset = new Vector2(transformUV.z, transformUV.w);
				_buttonLeft.item.mesh.color = Color.white;
			}
		};

		_buttonLeft.onDownCallback = delegate(syvelinIGui3dButtonProController sender)
		{
			// Example: _actualValue 20, increment 0.1, one digit gives 19.9, rounded with that
			// step; the unit is then appended, and SetValue re-parses and clamps it, so the value
			// stays at minValue or above.
			_actualValue -= _increment;
			this.SetValue(msUtility.RoundWithStep(_actualValue, _increment, _numberOfDigit) + measurementUnit);
			_onMouseDownMinusCallback();
			
		};
		
		_buttonLeft.onUpCallback = delegate(syvelinIGui3dButtonProController sender)
		{
			_onMouseUpMinusCallback();
			// A value change is reported only on release, so a held press that steps many times
			// fires a single notification.
			if (_onValueChangeCallback != null)
				_onValueChangeCallback(this);
			
		};

		//==============================================================
		// right button

		_buttonRight = syvelin.Unity.Gui.System.CreateButton();
		_buttonRight.item.name = "_buttonRight";
		_buttonRight.item.gameObject.transform.parent = gameObject.transform;
		_buttonRight.item.gameObject.transform.localPosition = new Vector3(_buttonRight.item.gameObject.transform.localPosition.x,
			_buttonRight.item.gameObject.transform.localPosition.y, transformLocalOffset.z);
		_buttonRight.text.text = string.Empty;
		_buttonRight.item.mesh.texture = syvelin.Unity.Gui.System.skin.eveIcons.texture;

		transformUV = syvelin.Unity.Gui.System.skin.eveIcons.Get("plus");

		_buttonRight.item.mesh.textureSize = new Vector2(transformUV.x, transformUV.y);
		_buttonRight.item.mesh.textureOffset = new Vector2(transformUV.z, transformUV.w);
		_buttonRight.onGfxStateCallback = delegate(syvelinIGui3dButtonProController sender, syvelinGui3dButtonProController.EGfxState eState)
		{
			if (eState == syvelinGui3dButtonProController.EGfxState.Selected)
			{
				_buttonRight.item.mesh.texture = syvelin.Unity.Gui.System.skin.eveIconsSelected.texture;
				transformUV = syvelin.Unity.Gui.System.skin.eveIconsSelected.Get("plus");
				_buttonRight.item.mesh.textureSize = new Vector2(transformUV.x, transformUV.y);
				_buttonRight.item.mesh.textureOffset = new Vector2(transformUV.z, transformUV.w);
				_buttonRight.item.mesh.color = syvelin.Unity.Gui.System.skin.eveSelectionColor;
			}
			else if (eState == syvelinGui3dButtonProController.EGfxState.NotSelected)
			{
				_buttonRight.item.mesh.texture = syvelin.Unity.Gui.System.skin.eveIcons.texture;
				transformUV = syvelin.Unity.Gui.System.skin.eveIcons.Get("plus");
				_buttonRight.item.mesh.textureSize = new Vector2(transformUV.x, transformUV.y);
				_buttonRight.item.mesh.textureOffset = new Vector2(transformUV.z, transformUV.w);
				_buttonRight.item.mesh.color = Color.white;
			}
		};

		_buttonRight.item.mesh.scale = new Vector3(0.7f,0.7f,0.0f);

		_buttonRight.onDownCallback = delegate(syvelinIGui3dButtonProController sender)
		{
			// The plus path reads the displayed text instead of _actualValue, then follows the
			// same round, append and SetValue steps as the minus path.
			float checkValue = getValue(_textValue.text.text);
			checkValue += this.increment;
			this.SetValue(msUtility.RoundWithStep(checkValue, _increment, _numberOfDigit) + measurementUnit); 
			_onMouseDownPlusCallback();
			
		};
		
		
		_buttonRight.onUpCallback = delegate(syvelinIGui3dButtonProController sender)
		{
			_onMouseUpPlusCallback();
			if (_onValueChangeCallback != null)
				_onValueChangeCallback(this);
			
		};

		//==============================================================
		// text

		_textValue = syvelin.Unity.Gui.System.CreateButton();
		_textValue.item.name = "_textValue";
		_textValue.item.gameObject.transform.parent = gameObject.transform;
		// Starts at the left button's x and y, in front of the buttons at z −0.002;
		// update_presentation later moves it beside the right button.
		_textValue.item.gameObject.transform.localPosition = new Vector3(_buttonLeft.item.gameObject.transform.localPosition.x,
		                                                                        _buttonLeft.item.gameObject.transform.localPosition.y, -0.002f);

		_textValue.text.text = string.Empty;
		_textValue.item.mesh.texture = null;
		_textValue.item.mesh.color = new Color32(0, 0, 0, 0);

		// Starting text; its unit letter follows msUtility.UseFahrenheit, not measurementUnit, and
		// it parses as 0.
		if (msUtility.UseFahrenheit==true)
			_textValue.text.text = "0°F";
		else
			_textValue.text.text = "0°C";
		_textValue.text.color = syvelin.Unity.Gui.System.skin.eveSelectionColor;
		_textValue.text.anchor = TextAnchor.MiddleLeft;
		// An empty handler, so state changes never repaint the transparent text holder.
		_textValue.onGfxStateCallback = delegate {};
		_textValue.item.mesh.texture = null;
		_textValue.item.mesh.color = new Color32(0, 0, 0, 0);

		_zHeight = transformLocalOffset.z;
	}

	public void onDestroy()
	{
		_baseItem.onDestroy();
	}

	//==============================================================
	// events

	private void onScreenChanged(float w, float h)
	{
		update_presentation();
	}

	private void onLayerChanged(GameObject oObj, int previousLayer)
	{
		// All three child controls take the row's new layer.
		_buttonLeft.item.layer = _textValue.item.gameObject.layer = _buttonRight.item.layer = oObj.layer;
	}

	private void onSizeChanged(syvelinIGui3dItem oObj, Vector3 newSize, Vector3 previousSize)
	{
		update_presentation();
	}

	private void onTransparencyChanged(float transparency)
	{
		// All three child controls take the row's transparency.
		_buttonLeft.item.transparency = _textValue.item.transparency = _buttonRight.item.transparency = transparency;
	}

	//==============================================================
	// methods

	private void update_presentation()
	{
		Vector3 actualSize = _baseItem.item.size;

		//==============================================================
		// button

		_buttonRight.item.size = new Vector3(actualSize.x * 0.06f, actualSize.x * 0.06f, 0.0f);

		Vector3 transformLocalOffset = _buttonRight.item.gameObject.transform.localPosition;

		_buttonRight.item.size = new Vector3( msUtility.CalculateHeightRow(0.0f) / 2.0f, msUtility.CalculateHeightRow(0.0f) / 2.0f, 0.0f);
		// The same placement as a single switch: the right button ends half a button width before
		// the row's right edge.
		_buttonRight.item.gameObject.transform.localPosition = new Vector3(actualSize.x - _buttonRight.item.size.x - (_buttonRight.item.size.x * 0.5f), -actualSize.y / 2.0f + _buttonRight.item.size.y / 2.0f, transformLocalOffset.z);

		//==============================================================
		// text

		_textValue.text.fontSize = msUtility.CalculateHeightRow(0.0f) * 0.3f;
		_textValue.text.anchor = TextAnchor.MiddleCenter;
		_textValue.item.size = new Vector3(msUtility.CalculateHeightRow(0.0f), msUtility.CalculateHeightRow(0.0f) / 2.0f, 0.0f);
		// The text sits directly left of the right button: x = right button x − text width.
		_textValue.item.gameObject.transform.localPosition = new Vector3(_buttonRight.item.transform.localPosition.x - _textValue.item.size.x, -actualSize.y / 2.0f + _textValue.item.size.y / 2.0f, transformLocalOffset.z);
		_textValue.text.Update();
		

		//==============================================================
		// button left

		_buttonLeft.item.size = new Vector3(actualSize.x * 0.06f, actualSize.x * 0.06f, 0.0f);

		transformLocalOffset = _buttonLeft.item.gameObject.transform.localPosition;

		_buttonLeft.item.size = new Vector3( msUtility.CalculateHeightRow(0.0f) / 2.0f, msUtility.CalculateHeightRow(0.0f) / 2.0f, 0.0f);
		// Example: a row 10 wide with a button size of 0.5 puts the right button at 9.25, the text
		// (width 1) at 8.25 and the left button at 10 − 0.5 − 0.25 − 1.5 = 7.75, so the three line
		// up left to right.
		_buttonLeft.item.gameObject.transform.localPosition = new Vector3(actualSize.x - _buttonLeft.item.size.x - (_buttonLeft.item.size.x * 0.5f) - (_buttonLeft.item.size.x * 3), -actualSize.y / 2.0f + _buttonLeft.item.size.y / 2.0f, transformLocalOffset.z);
	}

	/// <summary>
	/// Sets the value.
	/// </summary>
	/// <param name="newValue">New value.</param>
	public void SetValue(string newValue)
	{
		// The parsed value is rounded to the increment step before clamping; e.g. "3°C" with min 5
		// becomes 5, and the text is rewritten as the minimum plus measurementUnit.
		_actualValue = getValue(newValue);
		if (_actualValue < minValue)
		{
			_actualValue = minValue;
			_textValue.text.text = minValue + measurementUnit;
			_textValue.text.Update();
		}
		else if (_actualValue > maxValue)
		{
			_actualValue = maxValue;
			_textValue.text.text = maxValue + measurementUnit;
			_textValue.text.Update();
		}
		else
		{
			_textValue.text.text = _actualValue + measurementUnit;
			_textValue.text.Update();
		}
	}

	/// <summary>
	/// Gets the value.
	/// </summary>
	/// <returns>The value.</returns>
	private float getValue(string actualvalue)
	{
		string number = string.Empty;
		for (int i = 0; i < actualvalue.Length; i++)
		{
			if (actualvalue[i] >= '0' && actualvalue[i] <= '9' || actualvalue[i] == '.' || actualvalue[i] == '-')
			{
				number += actualvalue[i];
			}
			else
				break;
		}
		// The invariant culture makes '.' the decimal separator whatever the device locale.
		float value = (float)msUtility.RoundWithStep(Convert.ToDouble(number, CultureInfo.InvariantCulture),increment,2);
		return value;
	}


	/// <summary>
	/// Gets the value.
	/// </summary>
	/// <returns>The value.</returns>
	public float GetValue()
	{
		// Re-parses the displayed text instead of returning _actualValue.
		return getValue(this.textValue.text);

	}

}

/// <summary>
/// A MonoBehaviour host that drives the controller and runs the hold-to-repeat coroutines.
/// </summary>
public class syvelinGui3dEveRowTunerPro : MonoBehaviour
{
	private syvelinGui3dEveRowTunerProController _controller = new syvelinGui3dEveRowTunerProController();

	public syvelinIGui3dEveRowTunerProController syvelinController { get { return _controller; } }

	// Use this for initialization
	private void Awake()
	{
		// Turns off Unity's OnGUI layout pass for this behaviour.
		useGUILayout = false;
		_controller.onAwake(this);
		
		_controller.onMouseDownMinusCallback += new syvelinGui3dEveMinusTunerProEvent(OnMouseDownMinus);
		_controller.onMouseDownPlusCallback += new syvelinGui3dEvePlusTunerProEvent(OnMouseDownPlus);
		// Both releases go to OnMouseUp, which stops every coroutine on this behaviour, whichever
		// button started it.
		_controller.onMouseUpMinusCallback += new syvelinGui3dEveMinusTunerProEvent(OnMouseUp);
		_controller.onMouseUpPlusCallback += new syvelinGui3dEvePlusTunerProEvent(OnMouseUp);
	}

	private void OnDestroy()
	{
		_controller.onDestroy();
	}

	/// <summary>
	/// Raises the mouse down minus event.
	/// </summary>
	public void OnMouseDownMinus()
	{
		// Started by name, so StopAllCoroutines in OnMouseUp ends it; the single step on press
		// comes from the controller's down handler, not from here.
		StartCoroutine("co_Decrement");
	}

	/// <summary>
	/// Raises the mouse down plus event.
	/// </summary>
	public void OnMouseDownPlus()
	{
		StartCoroutine("co_Increment");
	}

	/// <summary>
	/// Raises the mouse up event.
	/// </summary>
	public void OnMouseUp()
	{
		StopAllCoroutines();
	}

	/// <summary>
	/// Coroutine the decrement.
	/// </summary>
	private IEnumerator co_Decrement()
	{
		// After this 1-second wait a short press yields only the single step from the down
		// handler.
		yield return new WaitForSeconds(1);
		while (true)
		{
			String textTunerTrimmed = string.Empty;
			for (int i = 0; i < _controller.textValue.text.Length; i++)
			{
				if (_controller.textValue.text[i] >= '0' && _controller.textValue.text[i] <= '9' ||
					_controller.textValue.text[i] == '.' || _controller.textValue.text[i] == '-')
				{
					textTunerTrimmed += _controller.textValue.text[i];
				}
				else
					break;
			}
			float value = (float)Convert.ToDouble(textTunerTrimmed, CultureInfo.InvariantCulture);
			// Steps by 1 while that stays above the minimum, otherwise by increment. Example: min
			// 5, increment 0.1 goes 7 → 6, then 6 → 5.9 (because 5 < 5 is false), then down by 0.1
			// until value − 0.1 > 4.9 fails at 5.
			if (_controller.minValue < value - 1)
			{
				value -= 1;
				// Formats with numberOfDigit decimals in the invariant culture and appends the
				// unit; SetValue then re-parses, rounds and clamps it.
				_controller.textValue.text = value.ToString("F" + _controller.numberOfDigit, CultureInfo.InvariantCulture);
				_controller.textValue.text += _controller.measurementUnit;
				_controller.textValue.Update();
				_controller.SetValue(_controller.textValue.text);
			}
			else if (value - _controller.increment > _controller.minValue - _controller.increment)
			{
				value -= _controller.increment;
				_controller.textValue.text = value.ToString("F" + _controller.numberOfDigit, CultureInfo.InvariantCulture);
				_controller.textValue.text += _controller.measurementUnit;
				_controller.textValue.Update();
				_controller.SetValue(_controller.textValue.text);

			}
			// Repeats every 0.1 s until OnMouseUp stops it.
			yield return new WaitForSeconds(0.1f);
		}
	}

	/// <summary>
	/// Coroutine the increment.
	/// </summary>
	private IEnumerator co_Increment()
	{
		yield return new WaitForSeconds(1);
		while (true)
		{
			string textTunerTrimmed = string.Empty;
			for (int i = 0; i < _controller.textValue.text.Length; i++)
			{
				if (_controller.textValue.text[i] >= '0' && _controller.textValue.text[i] <= '9' ||
					_controller.textValue.text[i] == '.' || _controller.textValue.text[i] == '-')
				{
					textTunerTrimmed += _controller.textValue.text[i];
				}
				else
					break;
			}
			float value = (float)Convert.ToDouble(textTunerTrimmed, CultureInfo.InvariantCulture);
			// Mirrors the decrement. Example: max 30 goes 28 → 29, then 29 → 29.1 (because 30 > 30
			// is false), then up by 0.1 until value − 0.1 < 29.9 fails at 30.
			if (_controller.maxValue > value + 1)
			{
				value += 1;
				_controller.textValue.text = value.ToString("F" + _controller.numberOfDigit, CultureInfo.InvariantCulture);
				_controller.textValue.text += _controller.measurementUnit;
				_controller.textValue.Update();
				_controller.SetValue(_controller.textValue.text);
			}
			else if (value - _controller.increment < _controller.maxValue - _controller.increment)
			{
				value += _controller.increment;
				_controller.textValue.text = value.ToString("F" + _controller.numberOfDigit, CultureInfo.InvariantCulture);
				_controller.textValue.text += _controller.measurementUnit;
				_controller.textValue.Update();
				_controller.SetValue(_controller.textValue.text);
			}
			// Repeats every 0.1 s until OnMouseUp stops it.
			yield return new WaitForSeconds(0.1f);
		}
	}
}
