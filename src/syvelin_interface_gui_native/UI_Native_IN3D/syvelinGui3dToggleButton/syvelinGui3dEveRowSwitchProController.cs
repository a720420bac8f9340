/*
 * Builds a table row whose right end holds a circular toggle button, on top of a base row
 * controller that supplies the item, text and events. onAwake must run first: it sets up the base
 * row, creates the switch and subscribes to the row's screen, layer, size and transparency events.
 * Those events keep the switch on the same layer and transparency and re-run the layout. A click
 * flips the stored state, shows it on the button (inverted when reversed) and notifies the
 * value-change callback. SetValue changes the state without that notification.
 */
using UnityEngine;
using System;

//==============================================================
// delegates 


public class syvelinGui3dEveRowSwitchProController : syvelinIGui3dBaseController, syvelinIGui3dEveRowSwitchProController
{
	//==============================================================
	// variables

	private MonoBehaviour _behaviour = null;

	/// <summary>
	/// The base row supplies the item, text and change events this controller follows; its visuals
	/// exist only after onAwake forwards the behaviour to it.
	/// </summary>
	private syvelinGui3dEveRowProController _baseItem = new syvelinGui3dEveRowProController();
	/// <summary>
	/// Created in onAwake; Update, the event handlers and SetValue all use it, so none may run
	/// before onAwake.
	/// </summary>
	private syvelinIGui3dButtonProController _switch;

	private float _zHeight = 0.0f;

	/// <summary>
	/// The logical value returned by GetValue; kept apart from the button's selected flag, which is
	/// its inverse when _isReversed is true.
	/// </summary>
	private bool _switchState = false;
	/// <summary>
	/// Only changes how later state changes map to the selected flag; setting it does not repaint
	/// the current state.
	/// </summary>
	private bool _isReversed = false;
	
	private syvelinGui3dEveRowSwitchProEvent _onValueChangeCallback = null;
	private syvelinGui3dEveRowProEvent _onClickedCallback = null;

	//==============================================================
	// getters & setters
	public syvelinGui3dEveRowProController baseItemRow { get { return _baseItem; } }
	public syvelinIGui3dItem item { get { return _baseItem.item; } }
	public syvelinIGui3dMeshText text { get { return _baseItem.text; } }
	public float zHeight { get { return _zHeight; } }

	public bool isReversed { get { return _isReversed; } set { _isReversed = value; } }
	public bool isFeedbackBarVisible { get { return _baseItem.isFeedbackBarVisible; } set { _baseItem.isFeedbackBarVisible = value; } }
	public bool isArrowSubMenuVisible { get { return _baseItem.isArrowSubMenuVisible; } set { _baseItem.isArrowSubMenuVisible = value; } }

	public syvelinGui3dEveRowSwitchProEvent onValueChangeCallback { get { return _onValueChangeCallback; } set { _onValueChangeCallback = value; } }
	/// <summary>
	/// The previous handler is removed from the base row before the new one is added, so setting
	/// this repeatedly does not stack handlers.
	/// </summary>
	public syvelinGui3dEveRowProEvent onClickedCallback { get { return _onClickedCallback; } set { _baseItem.onClickedCallback -= _onClickedCallback; _onClickedCallback = value; _baseItem.onClickedCallback += _onClickedCallback; } }
	/// <summary>
	/// Alias of onValueChangeCallback; both read and write the same field.
	/// </summary>
	public syvelinGui3dEveRowSwitchProEvent onSwitchCallback { get { return _onValueChangeCallback; } set { _onValueChangeCallback = value; } }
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

		// These subscriptions make the switch follow the row's screen, layer, size and
		// transparency changes.
		_baseItem.item.onScreenChangedCallback += new syvelinOnScreenChangedCallback(onScreenChanged);

		_baseItem.item.onLayerChangedCallback += new syvelinOnLayerChangedCallback(onLayerChanged);

		_baseItem.item.onSizeChangedCallback += new syvelinOnSizeChangedCallback(onSizeChanged);

		_baseItem.item.onTransparencyCallback += new syvelinOnTransparencyCallback(onTransparencyChanged);

		// A small negative z places the switch just in front of the row; the same z is exposed as
		// zHeight.
		Vector3 transformLocalOffset = new Vector3(0.0f, 0.0f, -0.001f);

		//==============================================================
		// buttons & payload

		_switch = syvelin.Unity.Gui.System.CreateButton();
		_switch.item.gameObject.transform.parent = gameObject.transform;
		_switch.item.gameObject.transform.localPosition = new Vector3(_switch.item.gameObject.transform.localPosition.x,
			_switch.item.gameObject.transform.localPosition.y, transformLocalOffset.z);
		_switch.text.text = string.Empty;
		_switch.item.mesh.texture = syvelin.Unity.Gui.System.skin.eveIcons.texture;
		// The atlas entry "circle" packs the size in x,y and the offset in z,w, which are copied
		// below.
		Vector4 transformUV = syvelin.Unity.Gui.System.skin.eveIcons.Get("circle");

		_switch.item.mesh.textureSize = new Vector2(transformUV.x, transformUV.y);
		_switch.item.mesh.textureOffset = new Vector2(transformUV.z, transformUV.w);

		_switch.toggle = true;

		// Repaints from the sender's selected flag rather than eState, switching atlas and tint
		// whenever the selection changes.
		_switch.onGfxStateCallback = delegate(syvelinIGui3dButtonProController sender, syvelinGui3dButtonProController.EGfxState eState)
		{
			if (sender.selected == true)
			{
				_switch.item.mesh.texture = syvelin.Unity.Gui.System.skin.eveIconsSelected.texture;
				transformUV = syvelin.Unity.Gui.System.skin.eveIconsSelected.Get("circle");
				_switch.item.mesh.textureSize = new Vector2(transformUV.x, transformUV.y);
				_switch.item.mesh.textureOffset = new Vector2(transformUV.z, transformUV.w);
				_switch.item.mesh.color = syvelin.Unity.Gui.System.skin.eveSelectionColor;
			}
			else
			{
				_switch.item.mesh.texture = syvelin.Unity.Gui.System.skin.eveIcons.texture;
				transformUV = syvelin.Unity.Gui.System.skin.eveIcons.Get("circle");
				_switch.item.mesh.textureSize = new Vector2(transformUV.x, transformUV.y);
				_switch.item.mesh.textureOffset = new Vector2(transformUV.z, transformUV.w);
				_switch.item.mesh.color = Color.white;
			}
		};

		_switch.onClickedCallback += delegate(syvelinIGui3dButtonProController sender)
		{
			// Example: with _isReversed true, a first click moves the state from false to true and
			// sets selected to false, so the icon looks unselected while GetValue returns true.
			_switchState = !_switchState;
			sender.selected = _isReversed ? !_switchState : _switchState;
			if (_onValueChangeCallback != null)
				_onValueChangeCallback(this);
		};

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
		// The switch takes the row's new layer.
		_switch.item.layer = oObj.layer;
	}

	private void onSizeChanged(syvelinIGui3dItem oObj, Vector3 newSize, Vector3 previousSize)
	{
		update_presentation();
	}

	private void onTransparencyChanged(float transparency)
	{
		_switch.item.transparency = transparency;
	}

	//==============================================================
	// methods

	private void update_presentation()
	{

		Vector3 actualSize = _baseItem.item.size;

		//==============================================================
		// button

		_switch.item.size = new Vector3(actualSize.x * 0.06f, actualSize.x * 0.06f, 0.0f);

		Vector3 transformLocalOffset = _switch.item.gameObject.transform.localPosition;

		_switch.item.size = new Vector3( msUtility.CalculateHeightRow(0.0f) / 2.0f, msUtility.CalculateHeightRow(0.0f) / 2.0f, 0.0f);
		// Example: a row 10 wide with a switch size of 0.5 gives x = 10 − 0.5 − 0.25 = 9.25,
		// leaving half a button before the right edge; y = −h/2 + 0.25 offsets the switch half its
		// size up from the row's lower bound.
		_switch.item.gameObject.transform.localPosition = new Vector3(actualSize.x - _switch.item.size.x - (_switch.item.size.x * 0.5f), -actualSize.y / 2.0f + _switch.item.size.y / 2.0f, transformLocalOffset.z);

	}

	/// <summary>
	/// Sets the value.
	/// </summary>
	/// <param name="newValue">New value.</param>
	public void SetValue(bool newValue)
	{
		// Unlike a click, this does not call _onValueChangeCallback.
		_switchState = newValue;
		if (_isReversed)
			_switch.selected = !_switchState;
		else 
			_switch.selected = _switchState;
	}

	/// <summary>
	/// Gets the value.
	/// </summary>
	/// <returns>The value.</returns>
	public bool GetValue()
	{
		return _switchState;
	}

}
