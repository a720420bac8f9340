/*
 * A bar of three text buttons, left, center and right, laid over a background item with its own
 * text. onAwake takes the MonoBehaviour's GameObject, builds the item and text, creates the
 * buttons as children at the bar's depth and subscribes to the item's callbacks. Screen and size
 * changes run the layout again, and layer and transparency are passed on to the text and each
 * button. update_presentation splits the width into one quarter, one half and one quarter.
 */
using UnityEngine;

public class syvelinGui3dBarController : syvelinIGui3dBaseController, syvelinIGui3dBarController
{
	private MonoBehaviour _behaviour;
	private syvelinGui3dItem _baseItem;
	private syvelinGui3dMeshText _textItem;
	private syvelinIGui3dButtonController _btnLeft;
	private syvelinIGui3dButtonController _btnCenter;
	private syvelinIGui3dButtonController _btnRight;

	public syvelinIGui3dItem item { get { return _baseItem; } }
	public syvelinIGui3dMeshText text { get { return _textItem; } }
	public float zHeight { get { return 0; } }
	public syvelinIGui3dButtonController left { get { return _btnLeft; } }
	public syvelinIGui3dButtonController center { get { return _btnCenter; } }
	public syvelinIGui3dButtonController right { get { return _btnRight; } }

	public void Update()
	{
		update_presentation();
	}

	public void onAwake (MonoBehaviour behaviour)
	{
		_behaviour = behaviour;
		GameObject oObj = _behaviour.gameObject;
		// setup base item
		_baseItem = new syvelinGui3dItem();
		_baseItem.Init(oObj, oObj.GetComponent<BoxCollider>(), this);
		_baseItem.onScreenChangedCallback += onScreenChanged;
		_baseItem.onLayerChangedCallback += onLayerChanged;
		_baseItem.onSizeChangedCallback += onSizeChanged;
		_baseItem.onTransparencyCallback += onTransparencyChanged;
		_baseItem.mesh.color = syvelinGui3dSystem.backgroundColor;
		// The text and the buttons share this position, just off the item's plane at -0.001 z.
		Vector3 barPosition = new Vector3(0, 0, -0.001f);
		_textItem = new syvelinGui3dMeshText();
		_textItem.Init();
		_textItem.gameObject.name = "_textItem";
		_textItem.text = string.Empty;
		_textItem.color = syvelinGui3dSystem.fontColor;
		_textItem.gameObject.transform.parent = oObj.transform;
		_textItem.gameObject.transform.localPosition = barPosition;
		// add buttons
		_btnLeft = create_button("_btnLeft", oObj, barPosition, TextAnchor.MiddleLeft);
		_btnCenter = create_button("_btnCenter", oObj, barPosition, TextAnchor.MiddleCenter);
		// Only the center button's label is bold.
		_btnCenter.text.fontStyle = FontStyle.Bold;
		_btnRight = create_button("_btnRight", oObj, barPosition, TextAnchor.MiddleRight);
	}

	public void onDestroy ()
	{
		_textItem.Term();
		_baseItem.Term();
	}

	private syvelinIGui3dButtonController create_button(string name, GameObject oParent, Vector3 position, TextAnchor eAnchor)
	{
		syvelinIGui3dButtonController oBtn = syvelinGui3dSystem.Create3dButton().syvelinController;
		oBtn.item.gameObject.name = name;
		oBtn.item.gameObject.transform.parent = oParent.transform;
		oBtn.item.gameObject.transform.localPosition = position;
		// The buttons show only their labels; the bar's own mesh supplies the background colour.
		oBtn.item.mesh.isTrasparent = true;
		// A press that turns into a drag is not counted as a click.
		oBtn.item.selectionCallbacks.lostClickIfDragged = true;
		oBtn.text.text = string.Empty;
		oBtn.text.editable = false;
		// Each label is anchored toward its button's side of the bar.
		oBtn.text.anchor = eAnchor;
		oBtn.text.color = syvelinGui3dSystem.fontColor;
		oBtn.text.Update();
		return oBtn;
	}

	private void onScreenChanged(float w, float h)
	{
		update_presentation();
	}

	private void onLayerChanged (GameObject oObj, int previousLayer)
	{
		int iLayer = oObj.layer;
		_textItem.gameObject.layer = iLayer;
		_btnLeft.item.layer = _btnCenter.item.layer = _btnRight.item.layer = iLayer;
	}
	
	private void onSizeChanged(syvelinIGui3dItem oObj, Vector3 newSize, Vector3 previousSize)
	{
		update_presentation();
	}

	private void onTransparencyChanged(float transparency)
	{
		_textItem.transparency = _btnLeft.item.transparency = _btnCenter.item.transparency = _btnRight.item.transparency = transparency;
	}

	private void update_presentation()
	{
		_baseItem.mesh.Update();
		_textItem.containerSize = _baseItem.size;
		_textItem.Update();
		// the side buttons take a quarter of the bar each, the center one the rest
		Vector3 vSize = new Vector3(_baseItem.size.x * 0.25f, _baseItem.size.y, 0);
		// The current local z is kept, so the layout changes only x and y.
		Vector3 vPos = _btnLeft.item.transform.localPosition;
		vPos.x = 0;
		vPos.y = 0;
		_btnLeft.item.size = vSize;
		_btnLeft.item.transform.localPosition = vPos;
		vPos.x = _baseItem.size.x - vSize.x;
		_btnRight.item.size = vSize;
		_btnRight.item.transform.localPosition = vPos;
		vPos.x = vSize.x;
		// For a bar 4.0 wide: left is 1.0 wide at x 0, right is 1.0 wide at x 3.0, and center is
		// 2.0 wide at x 1.0.
		vSize.x = _baseItem.size.x - vSize.x * 2.0f;
		_btnCenter.item.size = vSize;
		_btnCenter.item.transform.localPosition = vPos;
	}
}
