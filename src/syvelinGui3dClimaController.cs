/*
 * A climate panel: a background item with a title and a grid of child controls for temperature,
 * humidity, work status, set point, speed point, season, mode and fan speed. A week set point
 * panel stays hidden until its button is pressed. onAwake creates every child on the
 * MonoBehaviour's GameObject and subscribes to screen, layer and size changes. Screen and size
 * changes run update_presentation, which places each child in four rows sized from the item, and
 * layer changes are copied to every child. The controls are exposed as properties, so owners such
 * as the plant thermostat can fill in values and hook their callbacks.
 */
using UnityEngine;

public class syvelinGui3dClimaController : syvelinIGui3dBaseController, syvelinIGui3dClimaController
{
	private MonoBehaviour						_behaviour;
	private syvelinGui3dItem						_baseItem;
	private syvelinGui3dMeshText					_textItem;
	private syvelinIGui3dButtonController			_temperature;
	private syvelinIGui3dButtonController			_humidity;
	private syvelinIGui3dButtonController			_workStatus;
	private syvelinIGui3dTunerController			_setPoint;
	private syvelinIGui3dButtonController			_setPointWeekButton;
	private syvelinIGui3dTunerController			_speedPoint;
	private syvelinIGui3dButtonsBoxController		_season;
	private syvelinIGui3dButtonsBoxController		_mode;
	private syvelinIGui3dButtonsBoxController		_fanSpeed;
	private syvelinIGui3dTunerWeekController		_setPointWeek;

	public syvelinIGui3dItem item { get { return _baseItem; } }
	public syvelinIGui3dMeshText text { get { return _textItem; } }
	public float zHeight { get { return 0; } }

	public syvelinIGui3dButtonController temperature { get { return _temperature; } }
	public syvelinIGui3dButtonController humidity { get { return _humidity; } }
	public syvelinIGui3dTunerController setPoint { get { return _setPoint; } }
	public syvelinIGui3dTunerController speedPoint { get { return _speedPoint; } }
	public syvelinIGui3dButtonController setPointWeekButton { get { return _setPointWeekButton; } }
	public syvelinIGui3dTunerWeekController setPointWeek { get { return _setPointWeek; } }
	public syvelinIGui3dButtonsBoxController season { get { return _season; } }
	public syvelinIGui3dButtonsBoxController fanSpeed { get { return _fanSpeed; } }
	public syvelinIGui3dButtonsBoxController mode { get { return _mode; } }
	public syvelinIGui3dButtonController workStatus { get { return _workStatus; } }

	public void Update()
	{
		update_presentation();
	}

	public void onAwake(MonoBehaviour behaviour)
	{
		_behaviour = behaviour;
		GameObject oObj = _behaviour.gameObject;
		// Each child sits just off the panel's plane; the week panel uses twice this offset so it
		// lies over the other controls.
		Vector3 zOffset = new Vector3(0, 0, -0.01f);

		_baseItem = new syvelinGui3dItem();
		_baseItem.Init(oObj, oObj.GetComponent<BoxCollider>(), this);
		_baseItem.onScreenChangedCallback += onScreenChanged;
		_baseItem.onLayerChangedCallback += onLayerChanged;
		_baseItem.onSizeChangedCallback += onSizeChanged;
		_baseItem.mesh.color = syvelinGui3dSystem.backgroundColorWidget;

		_textItem = new syvelinGui3dMeshText();
		_textItem.Init();
		// The title text cannot be edited.
		_textItem.editable = false;
		_textItem.color = syvelinGui3dSystem.fontColor;
		_textItem.gameObject.transform.parent = oObj.transform;
		_textItem.gameObject.transform.localPosition = zOffset;

		_temperature = create_button("_temperature", oObj, zOffset);
		_humidity = create_button("_humidity", oObj, zOffset);
		_workStatus = create_button("_workStatus", oObj, zOffset);

		_setPoint = syvelinGui3dSystem.Create3dTuner().syvelinController;
		_setPoint.item.gameObject.name = "_setPoint";
		_setPoint.item.transform.parent = oObj.transform;
		_setPoint.item.transform.localPosition = zOffset;

		_setPointWeekButton = create_button("_setPointWeekButton", oObj, zOffset);
		_setPointWeekButton.onClickedCallback += onSetPointWeekClicked;

		_speedPoint = syvelinGui3dSystem.Create3dTuner().syvelinController;
		_speedPoint.item.gameObject.name = "_speedPoint";
		_speedPoint.item.transform.parent = oObj.transform;
		_speedPoint.item.transform.localPosition = zOffset;

		_season = create_box("_season", oObj, zOffset);
		_mode = create_box("_mode", oObj, zOffset);
		_fanSpeed = create_box("_fanSpeed", oObj, zOffset);

		_setPointWeek = syvelinGui3dSystem.Create3dTunerWeek().syvelinController;
		_setPointWeek.item.gameObject.name = "_setPointWeek";
		_setPointWeek.item.transform.parent = oObj.transform;
		// The week panel is hidden at start; onSetPointWeekClicked toggles it.
		_setPointWeek.item.transform.localPosition = zOffset * 2.0f;
		_setPointWeek.item.isActive = false;
	}

	public void onDestroy()
	{
		_textItem.Term();
		_baseItem.Term();
	}

	private syvelinIGui3dButtonController create_button(string name, GameObject oParent, Vector3 position)
	{
		syvelinIGui3dButtonController oBtn = syvelinGui3dSystem.Create3dButton().syvelinController;
		oBtn.item.gameObject.name = name;
		oBtn.item.transform.parent = oParent.transform;
		oBtn.item.transform.localPosition = position;
		oBtn.text.text = string.Empty;
		// Child buttons start with an empty, centred label for their owners to fill.
		oBtn.text.anchor = TextAnchor.MiddleCenter;
		return oBtn;
	}

	private syvelinIGui3dButtonsBoxController create_box(string name, GameObject oParent, Vector3 position)
	{
		// Buttons boxes are positioned through their own transform rather than through their item.
		syvelinGui3dButtonsBox oBox = syvelinGui3dSystem.Create3dButtonsBox();
		oBox.name = name;
		oBox.transform.parent = oParent.transform;
		oBox.transform.localPosition = position;
		return oBox.syvelinController;
	}

	private void onScreenChanged(float w, float h)
	{
		update_presentation();
	}

	private void onLayerChanged(GameObject oObj, int previousLayer)
	{
		int layer = oObj.layer;
		_textItem.gameObject.layer = layer;
		_temperature.item.layer = _humidity.item.layer = _workStatus.item.layer = layer;
		_setPoint.item.layer = _setPointWeekButton.item.layer = _speedPoint.item.layer = layer;
		_season.item.layer = _mode.item.layer = _fanSpeed.item.layer = layer;
		_setPointWeek.item.layer = layer;
	}

	private void onSizeChanged(syvelinIGui3dItem oObj, Vector3 newSize, Vector3 previousSize)
	{
		update_presentation();
	}

	// the week set point opens on a click and closes on a second one
	private void onSetPointWeekClicked(syvelinIGui3dButtonController oBtn)
	{
		_setPointWeek.item.isActive = !_setPointWeek.item.isActive;
		// The button's selected state mirrors whether the week panel is open.
		_setPointWeekButton.selected = _setPointWeek.item.isActive;
		_setPointWeekButton.Update();
		if (_setPointWeek.item.isActive)
		{
			// The week panel is redrawn only when it opens.
			_setPointWeek.Update();
		}
	}

	private void place(syvelinIGui3dItem oItem, float x, float y, float w, float h)
	{
		// The size is set before the position; x and y come from the row layout, while z keeps the
		// offset given at creation.
		oItem.size = new Vector3(w, h, 0);
		Vector3 oPos = oItem.transform.localPosition;
		oPos.x = x;
		oPos.y = y;
		oItem.transform.localPosition = oPos;
	}

	private void update_presentation()
	{
		_baseItem.mesh.Update();

		_textItem.containerSize = _baseItem.size;
		_textItem.Update();

		// four rows: values and status, set point, speed point, season/mode/fan speed
		float w = _baseItem.size.x;
		// A panel of 3.0 by 2.0 gives rows 0.5 high and columns 1.0 wide.
		float h = _baseItem.size.y * 0.25f;
		float third = w / 3.0f;

		place(_temperature.item, 0, 0, third, h);
		place(_humidity.item, third, 0, third, h);
		place(_workStatus.item, third * 2.0f, 0, third, h);

		place(_setPoint.item, 0, -h, w - h, h);
		// The week button is square and one row high; in the example, the set point tuner is 2.5
		// wide and the button sits at x 2.5.
		place(_setPointWeekButton.item, w - h, -h, h, h);

		place(_speedPoint.item, 0, -h * 2.0f, w, h);

		place(_season.item, 0, -h * 3.0f, third, h);
		place(_mode.item, third, -h * 3.0f, third, h);
		// Each row lies one row height below the previous one; in the example, the fourth row is
		// at y -1.5.
		place(_fanSpeed.item, third * 2.0f, -h * 3.0f, third, h);

		// the week set point opens over the rows under its button
		place(_setPointWeek.item, 0, -h * 2.0f, w, h * 2.0f);
	}
}
