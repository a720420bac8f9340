/*
 * A dimmer widget: a title on the top third, off and on buttons side by side on the middle third,
 * and an intensity slider from 0 to 100 across the bottom third. onAwake builds the parts and
 * wires the base item's screen, size, layer and transparency events in the same way as the color
 * picker: it either reruns the layout or copies the value onto every part. Button clicks go
 * through change_switch, which updates the selection of both buttons and fires onSwitchChanged.
 * The slider forwards each change to onIntensityChanged and, on release, its current value to
 * onIntensityChangedEnd.
 */
using UnityEngine;

public class syvelinGui3dDimmerController : syvelinIGui3dBaseController, syvelinIGui3dDimmerController
{
	private syvelinGui3dItem					_baseItem;
	private syvelinGui3dMeshText				_textItem;
	private syvelinIGui3dButtonController		_switchOn;
	private syvelinIGui3dButtonController		_switchOff;
	private syvelinIGui3dSliderController		_intensity;
	/// <summary>
	/// 0 means off and any other value means on. The value is stored exactly as given.
	/// </summary>
	private byte							_selectedSwitch;

	private syvelinDimmerSwitchOnChangedCallback			_onSwitchChanged;
	private syvelinDimmerOnIntensityChangedCallback		_onIntensityChanged;
	private syvelinDimmerOnIntensityChangedEndCallback	_onIntensityChangedEnd;

	public syvelinIGui3dItem item { get { return _baseItem; } }
	public syvelinIGui3dMeshText text { get { return _textItem; } }
	public float zHeight { get { return 0; } }

	public syvelinIGui3dButtonController switchOn { get { return _switchOn; } }
	public syvelinIGui3dButtonController switchOff { get { return _switchOff; } }
	public syvelinIGui3dSliderController intensity { get { return _intensity; } }

	public syvelinDimmerSwitchOnChangedCallback onSwitchChanged { get { return _onSwitchChanged; } set { _onSwitchChanged = value; } }
	public syvelinDimmerOnIntensityChangedCallback onIntensityChanged { get { return _onIntensityChanged; } set { _onIntensityChanged = value; } }
	public syvelinDimmerOnIntensityChangedEndCallback onIntensityChangedEnd { get { return _onIntensityChangedEnd; } set { _onIntensityChangedEnd = value; } }

	public byte selectedSwitch
	{
		get { return _selectedSwitch; }
		set
		{
			_selectedSwitch = value;
			// Exactly one button ends up selected, and a value of 2 selects on just as 1 does.
			// Setting this property fires no callback; only clicks through change_switch do.
			_switchOn.selected = (_selectedSwitch != 0);
			_switchOff.selected = (_selectedSwitch == 0);
			_switchOn.Update();
			_switchOff.Update();
		}
	}

	public void Update()
	{
		update_presentation();
	}

	public void onAwake(GameObject oObj)
	{
		Vector3 zOffset = new Vector3(0, 0, -0.01f);

		_baseItem = new syvelinGui3dItem();
		_baseItem.Init(oObj, oObj.GetComponent<BoxCollider>(), this);
		_baseItem.onScreenChangedCallback += onScreenChanged;
		_baseItem.onLayerChangedCallback += onLayerChanged;
		_baseItem.onSizeChangedCallback += onSizeChanged;
		_baseItem.onTransparencyCallback += onTransparencyChanged;
		_baseItem.mesh.color = syvelinGui3dSystem.backgroundColorWidget;

		_textItem = new syvelinGui3dMeshText();
		_textItem.Init();
		_textItem.editable = false;
		// The title anchors to the top center of the whole widget. That keeps it in the first
		// third even though its container is the full size.
		_textItem.anchor = TextAnchor.UpperCenter;
		_textItem.color = syvelinGui3dSystem.fontColor;
		_textItem.gameObject.transform.parent = oObj.transform;
		_textItem.gameObject.transform.localPosition = zOffset;

		_switchOff = syvelinGui3dSystem.Create3dButton().syvelinController;
		_switchOff.item.gameObject.name = "_switchOff";
		_switchOff.item.transform.parent = oObj.transform;
		_switchOff.item.transform.localPosition = zOffset;
		_switchOff.onClickedCallback += onSwitchOffClicked;

		_switchOn = syvelinGui3dSystem.Create3dButton().syvelinController;
		_switchOn.item.gameObject.name = "_switchOn";
		_switchOn.item.transform.parent = oObj.transform;
		_switchOn.item.transform.localPosition = zOffset;
		_switchOn.onClickedCallback += onSwitchOnClicked;

		syvelinGui3dSlider oSlider = syvelinGui3dSystem.Create3dSlider();
		oSlider.name = "_intensity";
		oSlider.transform.parent = oObj.transform;
		oSlider.transform.localPosition = zOffset;
		_intensity = oSlider.syvelinController;
		_intensity.min = 0.0f;
		_intensity.max = 100.0f;
		_intensity.onChangedCallback += onIntensityChange;
		// The end of a drag is caught from the slider item's own pointer-up selection event, not
		// from the slider controller.
		_intensity.item.selectionCallbacks.onUpCallback += onIntensityUp;

		// This must run after both buttons exist, because the setter touches them. It starts the
		// widget switched off without calling onSwitchChanged.
		selectedSwitch = 0;
	}

	public void onDestroy()
	{
		_textItem.Term();
		_baseItem.Term();
	}

	private void onScreenChanged(float w, float h)
	{
		update_presentation();
	}

	private void onLayerChanged(GameObject oObj, int previousLayer)
	{
		int layer = oObj.layer;
		_textItem.gameObject.layer = layer;
		_switchOn.item.layer = _switchOff.item.layer = _intensity.item.layer = layer;
	}

	private void onSizeChanged(syvelinIGui3dItem oObj, Vector3 newSize, Vector3 previousSize)
	{
		update_presentation();
	}

	private void onTransparencyChanged(float transparency)
	{
		_textItem.transparency = _switchOn.item.transparency = _switchOff.item.transparency = _intensity.item.transparency = transparency;
	}

	private void onSwitchOnClicked(syvelinIGui3dButtonController oBtn)
	{
		change_switch(1);
	}

	private void onSwitchOffClicked(syvelinIGui3dButtonController oBtn)
	{
		change_switch(0);
	}

	private void change_switch(byte newValue)
	{
		selectedSwitch = newValue;
		// The callback receives 1 for on or 0 for off, after both buttons have been updated.
		if (_onSwitchChanged != null) _onSwitchChanged(newValue);
	}

	private void onIntensityChange(float newValue)
	{
		if (_onIntensityChanged != null) _onIntensityChanged(newValue);
	}

	private void onIntensityUp(syvelinSelectionManager.SelectionData oData)
	{
		// Reads the slider's value at the moment of release instead of keeping the last value it
		// reported.
		if (_onIntensityChangedEnd != null) _onIntensityChangedEnd(_intensity.value);
	}

	private void update_presentation()
	{
		_baseItem.mesh.Update();

		_textItem.containerSize = _baseItem.size;
		_textItem.Update();

		// title on the first third, switches on the second, intensity on the last
		float fRow = _baseItem.size.y / 3.0f;
		// Example: size (1, 0.9) gives fRow 0.3. Each switch is 0.5 × 0.3 at y -0.3, with off at x
		// 0 and on at x 0.5, and the slider is 1 × 0.3 at y -0.6.
		Vector3 oSize = new Vector3(_baseItem.size.x * 0.5f, fRow, 0);
		Vector3 oPos = new Vector3(0, -fRow, -0.01f);

		_switchOff.item.size = oSize;
		_switchOff.item.transform.localPosition = oPos;
		oPos.x = oSize.x;
		_switchOn.item.size = oSize;
		_switchOn.item.transform.localPosition = oPos;

		oPos.x = 0;
		oPos.y = -fRow * 2.0f;
		_intensity.item.size = new Vector3(_baseItem.size.x, fRow, 0);
		_intensity.item.transform.localPosition = oPos;
	}
}
