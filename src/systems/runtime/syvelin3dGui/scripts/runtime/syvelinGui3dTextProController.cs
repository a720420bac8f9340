/*
 * Turns a GameObject with a BoxCollider into a 3D GUI text field. onAwake builds a base item for
 * the background mesh and clicks, then a child mesh-text object styled from the GUI skin.
 * Callbacks on the base item keep the text in step: size and screen changes resize the text to the
 * base item, and layer and transparency changes are copied to it. onAwake must run before any
 * property or Update is used.
 */
using UnityEngine;

public class syvelinGui3dTextProController : syvelinIGui3dBaseController, syvelinIGui3dTextProController
{
	private MonoBehaviour		_behaviour;
	private syvelinGui3dItem		_baseItem;

	private syvelinGui3dMeshText	_textItem;
	private float				_zHeight;

	private syvelinKeyboardManagerEvent	_onKeyboardCallback;

	//////////////////////////////////////////////////////////////////
	public syvelinIGui3dItem				item				{ get {	return _baseItem; }				}
	public syvelinIGui3dMeshText			text				{ get {	return _textItem; }				}
	public float						zHeight				{ get {	return _zHeight; }				}
	//////////////////////////////////////////////////////////////////

	///=========================================================
	public void Update ()
	{
		// Runs on every call, so the text container follows the base item's size even when no size
		// event fires.
		update_presentation();
	}

	///=========================================================
	public Color backgroundColor
	{
		get { return _baseItem.mesh.color; }
		set { _baseItem.mesh.color = value; }
	}

	///=========================================================
	public Color	textColor
	{
		get {	return _textItem.color; }
		set {	_textItem.color = value; }
	}

	///=========================================================
	public string	textValue
	{
		get {	return _textItem.text; }
		set {	_textItem.text = value; }
	}

	///=========================================================
	public Color	placeholderColor
	{
		get {	return _textItem.colorPlaceholder; }
		set {	_textItem.colorPlaceholder = value; }
	}

	///=========================================================
	public string	placeholderValue
	{
		get {	return _textItem.textPlaceholder; }
		set {	_textItem.textPlaceholder = value; }
	}

	///=========================================================
	public bool		editable
	{
		get {	return _textItem.editable; }
		set {	_textItem.editable = value; }
	}

	///=========================================================
	public syvelinKeyboardManagerEvent	onKeyboardCallback
	{
		get
		{
			return _onKeyboardCallback;
		}
		
		set
		{
			_onKeyboardCallback = value;
		}
	}

	/////////////////////////////////////////////////////////////
	public void onAwake(MonoBehaviour behaviour)
	{
		_behaviour = behaviour;
		GameObject go = _behaviour.gameObject;

		///-- the base item
		_baseItem = new syvelinGui3dItem();
		// The base item gets the object's BoxCollider and this controller as its owner.
		_baseItem.Init(go, go.GetComponent<BoxCollider>(), this);

		///-- add base callbacks
		_baseItem.onScreenChangedCallback	+= onScreenChanged;
		_baseItem.onLayerChangedCallback	+= onLayerChanged;
		_baseItem.onSizeChangedCallback		+= onSizeChanged;
		_baseItem.onTransparencyCallback	+= onTransparencyChanged;

		//-- skin background color as background color
		_baseItem.mesh.color = syvelin.Unity.Gui.System.skin.backgroundColor;

		///-- be notified of clic events
		_baseItem.selectionCallbacks.onClickedCallback	+= onClicked;

		///-- the text item
		Vector3 textPos = new Vector3(0.0f, 0.0f, -0.001f);
		_textItem = new syvelinGui3dMeshText();
		_textItem.Init();

		_textItem.gameObject.name		= "_textItem";
		_textItem.text					= string.Empty;
		_textItem.overflow				= false;
		_textItem.editable				= false;
		_textItem.anchor				= TextAnchor.MiddleCenter;
		_textItem.color					= syvelin.Unity.Gui.System.skin.textColor;
		// Unity's Color times a float scales all four channels, alpha included, so a skin color of
		// (1,1,1,1) gives a placeholder of (0.5,0.5,0.5,0.5).
		_textItem.colorPlaceholder		= syvelin.Unity.Gui.System.skin.textColor * 0.5f;
		// Parenting comes before setting localPosition, so the offset is measured from the field's
		// own transform.
		_textItem.gameObject.transform.parent	= go.transform;
		_textItem.gameObject.transform.localPosition	= textPos;

		// Keeps the text's local z offset (-0.001) for the read-only zHeight property.
		_zHeight = textPos.z;
	}

	///=========================================================
	public void onDestroy()
	{
		_onKeyboardCallback = null;
		// Terminates the text item first, then the base item, after dropping the keyboard
		// callback.
		_textItem.Term();
		_baseItem.Term();
	}

	///=========================================================
	private void onScreenChanged (float w, float h)
	{
		update_presentation();
	}

	///=========================================================
	private void	onLayerChanged(GameObject oObj, int previousLayer)
	{
		// Copies the layer of the object passed by the event; previousLayer is not used.
		_textItem.gameObject.layer = oObj.layer;
	}

	///=========================================================
	private void onSizeChanged(syvelinIGui3dItem oObj, Vector3 newSize, Vector3 previousSize)
	{
		update_presentation();
	}

	///=========================================================
	private void	onTransparencyChanged(float	transparency)
	{
		_textItem.transparency = transparency;
	}

	///=========================================================
	private void onClicked(syvelinSelectionManager.SelectionData oData)
	{
		// Clicks on a field that is not editable do nothing. An editable field passes this
		// controller to ShowKeyboard.
		if (_textItem.editable)
		{
			syvelin.Unity.Gui.System.ShowKeyboard(this);
		}
	}

	/////////////////////////////////////////////////////////////
	private void update_presentation ()
	{
		// Sizes the text's container to the base item, then lets the text item lay itself out
		// again.
		_textItem.containerSize = _baseItem.size;
		_textItem.Update();
	}

}
