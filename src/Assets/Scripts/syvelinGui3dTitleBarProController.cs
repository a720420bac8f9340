/*
 * Builds and lays out a title bar on the owning GameObject: a background item, a centred bold text
 * and two square side buttons. onAwake must run first, because it creates every part that the
 * callbacks and update_presentation touch. Size and screen changes re-run the layout, while layer
 * and transparency changes are copied onto the text and both buttons.
 */
using UnityEngine;

public class syvelinGui3dTitleBarProController : syvelinIGui3dBaseController, syvelinIGui3dTitleBarProController
{
	private MonoBehaviour _behaviour;
	private syvelinGui3dItem _baseItem;
	private syvelinGui3dMeshText _textItem;
	private syvelinIGui3dButtonProController _btnLeft;
	private syvelinIGui3dButtonProController _btnRight;

	public syvelinIGui3dItem item { get { return _baseItem; } }
	public syvelinIGui3dMeshText text { get { return _textItem; } }
	/// <summary>
	/// Always 0, so the title bar reports no depth offset of its own.
	/// </summary>
	public float zHeight { get { return 0; } }
	/// <summary>
	/// The text mesh is rebuilt only when the label actually changes; setting the same string again
	/// skips the Update call.
	/// </summary>
	public string label { get { return _textItem.text; } set { if (_textItem.text != value) { _textItem.text = value; _textItem.Update(); } } }
	public syvelinIGui3dButtonProController buttonLeft { get { return _btnLeft; } }
	public syvelinIGui3dButtonProController buttonRight { get { return _btnRight; } }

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
		// Binds the item to this object's BoxCollider and passes this controller along; the four
		// callbacks registered next drive all later layout.
		_baseItem.Init(oObj, oObj.GetComponent<BoxCollider>(), this);
		_baseItem.onScreenChangedCallback += onScreenChanged;
		_baseItem.onLayerChangedCallback += onLayerChanged;
		_baseItem.onSizeChangedCallback += onSizeChanged;
		_baseItem.onTransparencyCallback += onTransparencyChanged;
		_baseItem.mesh.color = syvelin.Unity.Gui.System.skin.backgroundColor;
		_baseItem.mesh.texture = syvelin.Unity.Gui.System.skin.backgroundTexture;
		// Shared local offset for the text and both buttons, placing them 0.001 units off the
		// background along z so they don't sit at its exact depth.
		Vector3 tileBarPosition = new Vector3(0, 0, -0.001f);
		// add mandatory text
		_textItem = new syvelinGui3dMeshText();
		_textItem.Init();;
		_textItem.gameObject.name = "_textItem";
		_textItem.text = "Title";
		_textItem.fontStyle = FontStyle.Bold;
		_textItem.anchor = TextAnchor.MiddleCenter;
		_textItem.color = syvelin.Unity.Gui.System.skin.textColor;
		_textItem.gameObject.transform.parent = oObj.transform;
		_textItem.gameObject.transform.localPosition = tileBarPosition;
		// add buttons
		_btnLeft = syvelin.Unity.Gui.System.CreateButton();
		_btnLeft.item.gameObject.name = "_btnLeft";
		_btnLeft.item.gameObject.transform.parent = oObj.transform;
		_btnLeft.item.gameObject.transform.localPosition = tileBarPosition;
		// Buttons start inactive and unlabelled; buttonLeft and buttonRight expose them so they
		// can be enabled and labelled later.
		_btnLeft.item.isActive = false;
		_btnLeft.label = "";
		_btnRight = syvelin.Unity.Gui.System.CreateButton();
		_btnRight.item.gameObject.name = "_btnRight";
		_btnRight.item.gameObject.transform.parent = oObj.transform;
		_btnRight.item.gameObject.transform.localPosition = tileBarPosition;
		_btnRight.item.isActive = false;
		_btnRight.label = "";
	}

	public void onDestroy ()
	{
		_textItem.Term();
		_baseItem.Term();
	}
		
	private void onScreenChanged(float w, float h)
	{
		update_presentation();
	}

	private void onLayerChanged (GameObject oObj, int previousLayer)
	{
		int iLayer = oObj.layer;
		_textItem.gameObject.layer = iLayer;
		// The new layer is read from the background object and pushed to the text and both
		// buttons, so they render on the same layer.
		_btnLeft.item.layer = _btnRight.item.layer = iLayer;
	}
	
	private void onSizeChanged(syvelinIGui3dItem oObj, Vector3 newSize, Vector3 previousSize)
	{
		update_presentation();
	}

	private void onTransparencyChanged(float transparency)
	{
		// The background's transparency is copied to the text and both buttons so the whole bar
		// fades as one.
		_textItem.transparency = _btnLeft.item.transparency = _btnRight.item.transparency = transparency;		
	}

	private void update_presentation()
	{
		// Fits the text to the whole bar first, then sizes both buttons as squares whose side
		// equals the bar height.
		_textItem.containerSize = _baseItem.size;
		_textItem.Update();
		// update title bar which includes the buttons, too
		Vector3 vSize = Vector3.zero;
		Vector3 vPos = Vector3.zero;
		Vector3 vWindowSize = _baseItem.size;
		// Example: a bar of size (10, 1) gives 1 x 1 buttons; the left one sits at x 0 and the
		// right one at x 10 - 1 = 9, flush with the right edge.
		vSize.x = vSize.y = vWindowSize.y;
		_btnLeft.item.size = vSize;
		// vPos keeps the left button's z, so the right button below is placed at that same depth
		// and also at y 0.
		vPos = _btnLeft.item.transform.localPosition;
		vPos.x = 0;
		vPos.y = 0;
		_btnLeft.item.transform.localPosition = vPos;
		_btnRight.item.size = vSize;
		vPos.x = _baseItem.size.x - vSize.x;
		_btnRight.item.transform.localPosition = vPos;
	}
}
