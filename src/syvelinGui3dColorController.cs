/*
 * A color picker widget: a hue and saturation wheel over a bottom row that holds a white and a
 * black button. onAwake builds the base item and its parts and subscribes to the item's screen,
 * layer, size, transparency and pointer events. Size and screen changes rerun the layout, while
 * layer and transparency changes are copied onto every part. Picks on the wheel and clicks on the
 * buttons both end in change_color, which stores the color and fires onChangeCallback, with
 * onChangeDownCallback and onChangeUpCallback marking the start and end of the gesture. SetColor
 * only stores the value and fires nothing.
 */
using UnityEngine;

public class syvelinGui3dColorController : syvelinIGui3dBaseController, syvelinIGui3dColorController
{
	private syvelinGui3dItem					_baseItem;
	private syvelinGui3dMeshText				_textItem;
	private syvelinGui3dMeshColorCircle		_colorMesh;
	private syvelinIGui3dButtonController		_white;
	private syvelinIGui3dButtonController		_black;
	/// <summary>
	/// This is the value every callback reports. It starts white, and GetColor returns it unchanged
	/// until a pick, a button click or SetColor.
	/// </summary>
	private Color							_color			= Color.white;

	private syvelinColorOnChangeCallback		_onChangeUpCallback;
	private syvelinColorOnChangeCallback		_onChangeDownCallback;
	private syvelinColorOnChangeCallback		_onChangeCallback;

	public syvelinIGui3dItem item { get { return _baseItem; } }
	public syvelinIGui3dMeshText text { get { return _textItem; } }
	public float zHeight { get { return 0; } }

	public syvelinColorOnChangeCallback onChangeUpCallback { get { return _onChangeUpCallback; } set { _onChangeUpCallback = value; } }
	public syvelinColorOnChangeCallback onChangeDownCallback { get { return _onChangeDownCallback; } set { _onChangeDownCallback = value; } }
	public syvelinColorOnChangeCallback onChangeCallback { get { return _onChangeCallback; } set { _onChangeCallback = value; } }

	public syvelinIGui3dButtonController white { get { return _white; } }
	public syvelinIGui3dButtonController black { get { return _black; } }

	public Color GetColor()
	{
		return _color;
	}

	public void SetColor(Color color)
	{
		_color = color;
	}

	public void Update()
	{
		update_presentation();
	}

	public void onAwake(GameObject oObj)
	{
		// Every part is nudged 0.01 toward negative z from the base item so that it sits in front
		// of the base item's background mesh.
		Vector3 zOffset = new Vector3(0, 0, -0.01f);

		_baseItem = new syvelinGui3dItem();
		_baseItem.Init(oObj, oObj.GetComponent<BoxCollider>(), this);
		_baseItem.onScreenChangedCallback += onScreenChanged;
		_baseItem.onLayerChangedCallback += onLayerChanged;
		_baseItem.onSizeChangedCallback += onSizeChanged;
		_baseItem.onTransparencyCallback += onTransparencyChanged;
		// Pointer events on the base item drive the wheel: down and move pick a color, and up only
		// reports the current one.
		_baseItem.selectionCallbacks.onDownCallback += onColorDown;
		_baseItem.selectionCallbacks.onMoveCallback += onColorMove;
		_baseItem.selectionCallbacks.onUpCallback += onColorUp;
		_baseItem.mesh.color = syvelinGui3dSystem.backgroundColorWidget;

		_textItem = new syvelinGui3dMeshText();
		_textItem.Init();
		_textItem.editable = false;
		// The text stays empty, but update_presentation still sizes and updates it.
		_textItem.text = string.Empty;
		_textItem.gameObject.transform.parent = oObj.transform;
		_textItem.gameObject.transform.localPosition = zOffset;

		_colorMesh = new syvelinGui3dMeshColorCircle();
		_colorMesh.Init();
		_colorMesh.gameObject.name = "_colorMesh";
		_colorMesh.gameObject.transform.parent = oObj.transform;
		_colorMesh.gameObject.transform.localPosition = zOffset;
		_colorMesh.color = Color.white;

		// Each button keeps its color in its mesh color, and the button handlers read it back from
		// there as the color to report or apply.
		_white = create_button("_white", oObj, zOffset, Color.white);
		_black = create_button("_black", oObj, zOffset, Color.black);
	}

	public void onDestroy()
	{
		// Terminates the meshes that onAwake built with Init.
		_colorMesh.Term();
		_textItem.Term();
		_baseItem.Term();
	}

	private syvelinIGui3dButtonController create_button(string name, GameObject oParent, Vector3 position, Color color)
	{
		syvelinIGui3dButtonController oBtn = syvelinGui3dSystem.Create3dButton().syvelinController;
		oBtn.item.gameObject.name = name;
		oBtn.item.transform.parent = oParent.transform;
		oBtn.item.transform.localPosition = position;
		oBtn.item.mesh.color = color;
		oBtn.text.text = string.Empty;
		oBtn.onDownCallback += onButtonDown;
		oBtn.onClickedCallback += onButtonClicked;
		oBtn.onUpCallback += onButtonUp;
		return oBtn;
	}

	private void onScreenChanged(float w, float h)
	{
		update_presentation();
	}

	private void onLayerChanged(GameObject oObj, int previousLayer)
	{
		int layer = oObj.layer;
		// The children follow the base item's layer so that the same cameras keep drawing them
		// with it.
		_textItem.gameObject.layer = _colorMesh.gameObject.layer = layer;
		_white.item.layer = _black.item.layer = layer;
	}

	private void onSizeChanged(syvelinIGui3dItem oObj, Vector3 newSize, Vector3 previousSize)
	{
		update_presentation();
	}

	private void onTransparencyChanged(float transparency)
	{
		_textItem.transparency = _colorMesh.transparency = _white.item.transparency = _black.item.transparency = transparency;
	}

	private void onColorDown(syvelinSelectionManager.SelectionData oData)
	{
		// The down callback fires only when the press lands inside the wheel. A press on the
		// button row or in a corner outside the circle changes nothing and reports nothing.
		if (pick_color(oData) && _onChangeDownCallback != null) _onChangeDownCallback(_color);
	}

	private void onColorMove(syvelinSelectionManager.SelectionData oData)
	{
		// Dragging outside the wheel keeps the last picked color. Inside the wheel, change_color
		// fires onChangeCallback on every move.
		pick_color(oData);
	}

	private void onColorUp(syvelinSelectionManager.SelectionData oData)
	{
		// Fires on every pointer up that the base item reports, with whatever _color holds, even
		// when the press missed the wheel.
		if (_onChangeUpCallback != null) _onChangeUpCallback(_color);
	}

	private void onButtonDown(syvelinIGui3dButtonController oBtn)
	{
		// Reports the button's own color rather than _color, because the color only changes on the
		// click.
		if (_onChangeDownCallback != null) _onChangeDownCallback(oBtn.item.mesh.color);
	}

	private void onButtonClicked(syvelinIGui3dButtonController oBtn)
	{
		change_color(oBtn.item.mesh.color);
	}

	private void onButtonUp(syvelinIGui3dButtonController oBtn)
	{
		if (_onChangeUpCallback != null) _onChangeUpCallback(_color);
	}

	// the hue is the one drawn by the color circle at the angle of the point, the saturation grows up to the ring
	private bool pick_color(syvelinSelectionManager.SelectionData oData)
	{
		// The pointer position comes from syvelinHIDManager, not from oData. It is projected to
		// the screen depth of the circle's origin and then brought into the circle's local space.
		Camera camera = oData.camera;
		Transform circle = _colorMesh.gameObject.transform;
		Vector3 screenPos = camera.WorldToScreenPoint(circle.position);
		Vector3 worldPos = camera.ScreenToWorldPoint(new Vector3(syvelinHIDManager.position.x, syvelinHIDManager.position.y, screenPos.z));
		Vector3 localPos = circle.InverseTransformPoint(worldPos);

		Vector2 radius = new Vector2(_colorMesh.size.x * 0.5f, _colorMesh.size.y * 0.5f);
		// A zero or negative size, for example before the first layout, would divide by zero
		// below, so nothing is picked.
		if (radius.x <= 0.0f || radius.y <= 0.0f)
			return false;

		// The circle's local origin is its top left corner, so its center is at (radius.x,
		// -radius.y), and delta is the offset from that center measured in radii. Example: a size
		// of 0.8 gives a radius of 0.4, and the local point (0.6, -0.4) gives delta (0.5, 0) and
		// dist 0.5.
		Vector2 delta = new Vector2((localPos.x - radius.x) / radius.x, (localPos.y + radius.y) / radius.y);
		float dist = delta.magnitude;
		if (dist > 1.0f)
			return false;

		// Atan2 returns -PI..PI, and adding 2 PI maps it to 0..2PI, so 1 - angle/2PI falls in
		// 0..1. A point to the right of the center gives angle 0 and hue 1; a point straight up
		// gives PI/2 and hue 0.75.
		float angle = Mathf.Atan2(delta.y, delta.x);
		if (angle < 0.0f) angle += Mathf.PI * 2.0f;

		float hue = 1.0f - angle / (Mathf.PI * 2.0f);
		// Saturation reaches 1 at the inner edge of the ring. With thickness 0.2, dist 0.4 gives
		// 0.5 and dist 0.9 clamps to 1. Brightness and alpha are always 1.
		float saturation = Mathf.Clamp01(dist / (1.0f - _colorMesh.thickness));

		change_color(HSBColor.ToColor(new HSBColor(hue, saturation, 1.0f, 1.0f)));
		return true;
	}

	private void change_color(Color color)
	{
		SetColor(color);
		if (_onChangeCallback != null) _onChangeCallback(_color);
	}

	private void update_presentation()
	{
		_baseItem.mesh.Update();

		_textItem.containerSize = _baseItem.size;
		_textItem.Update();

		// the color circle over a row with the white and black buttons
		float fRow = _baseItem.size.y * 0.15f;
		// The circle is square, with a side equal to the widget's width or to the height the row
		// leaves, whichever is less, and it is centered horizontally. Example: size (2, 1) gives
		// fRow 0.15, fSide 0.85 and x 0.575.
		float fSide = Mathf.Min(_baseItem.size.x, _baseItem.size.y - fRow);

		Vector3 oPos = _colorMesh.gameObject.transform.localPosition;
		oPos.x = (_baseItem.size.x - fSide) * 0.5f;
		oPos.y = 0;
		_colorMesh.gameObject.transform.localPosition = oPos;
		_colorMesh.size = new Vector3(fSide, fSide, 0);
		_colorMesh.Update();

		Vector3 oSize = new Vector3(_baseItem.size.x * 0.5f, fRow, 0);
		// Each button takes half the width and the height of the row, at y = fRow - height.
		// Example: size (2, 1) makes both buttons 1 × 0.15 at y -0.85, with black starting at x 1.
		oPos = new Vector3(0, fRow - _baseItem.size.y, -0.01f);
		_white.item.size = oSize;
		_white.item.transform.localPosition = oPos;
		oPos.x = oSize.x;
		_black.item.size = oSize;
		_black.item.transform.localPosition = oPos;
	}
}
