/*
 * Builds and drives a message box with three buttons. onAwake wraps the game object in a
 * syvelinGui3dItem, adds a non-editable text mesh, and creates left, centre and right buttons as
 * children. The item's size-change callback and the public Update both run update_presentation,
 * which lays the enabled buttons out in a row along the bottom and places the text to suit. A
 * button click goes through select_button, which recolours all three buttons, and then reports the
 * index 0, 1 or 2 to onButtonCallback. onAwake must run before any other member, because the
 * others use the fields it sets without null checks.
 */
using UnityEngine;

public class syvelinGui3dMessageBoxController : syvelinIGui3dBaseController, syvelinIGui3dMessageBoxController
{
	#region MESSAGE_BOX_IMPLEMENTATION
	//--------------------------------------------------------------------------------
	public syvelinIGui3dItem item
	{
		get { 
			return this._baseItem;
		}
	}
	//--------------------------------------------------------------------------------
	public syvelinIGui3dMeshText text
	{
		get { 
			return this._textItem;
		}
	}
	//--------------------------------------------------------------------------------
	public float zHeight
	{
		get { 
			return 0.0f; 
		}
	}
	//--------------------------------------------------------------------------------
	public syvelinIGui3dButtonController buttonLeft
	{
		get { 
			return this._buttonLeft;
		}
	}
	//--------------------------------------------------------------------------------
	public syvelinIGui3dButtonController buttonCenter
	{
		get { 
			return this._buttonCenter;
		}
	}
	//--------------------------------------------------------------------------------
	public syvelinIGui3dButtonController buttonRight
	{
		get { 
			return this._buttonRight;
		}
	}
	//--------------------------------------------------------------------------------
	public byte selectedButton
	{
		get { 
			// The stored index is always 0, 1 or 2: select_button clamps before storing, and the
			// field starts at 0.
			return this._selectedButton;
		}
		set {
			// Goes through select_button, so any value above 2 becomes 2 and the button colours
			// change together with the stored index.
			this.select_button(value);
		}
	}
	//--------------------------------------------------------------------------------
	public int enableButtonsMask
	{
		get { 
			return this._buttonsMask;
		}
		set {
			// Only stores the bits (1 left, 2 centre, 4 right); buttons are shown, hidden and
			// placed on the next Update or size change, not here.
			this._buttonsMask = value;
		}
	}
	//--------------------------------------------------------------------------------
	public syvelinMessageBoxOnButtonCallback onButtonCallback
	{
		get { 
			return this._onButtonCallback;
		}
		set {
			this._onButtonCallback = value;
		}
	}
	//--------------------------------------------------------------------------------
	public void Update()
	{
		// Recomputes the whole layout on every call, so a new enableButtonsMask takes effect here.
		this.update_presentation();
	}
	#endregion // MESSAGE_BOX_IMPLEMENTATION

	// Private members.
	private syvelinGui3dItem 					_baseItem;
	private syvelinGui3dMeshText 				_textItem;
	private syvelinIGui3dButtonController 		_buttonLeft;
	private syvelinIGui3dButtonController 		_buttonCenter;
	private syvelinIGui3dButtonController 		_buttonRight;
	private byte 							_selectedButton;
	private int 							_buttonsMask;
	private syvelinMessageBoxOnButtonCallback	_onButtonCallback;

	//--------------------------------------------------------------------------------
	public void onAwake(GameObject oObj)
	{
		// The text and all three buttons start at this offset; update_presentation later replaces
		// each button's x and y but keeps this z as its depth.
		Vector3 localPos = new Vector3(0.0f, 0.0f, -0.01f);

		this._baseItem = new syvelinGui3dItem();
		this._baseItem.Init(oObj, oObj.GetComponent<BoxCollider>(), this);
		// These subscriptions keep the children in step with the box: screen changes refit the
		// text, layer changes are copied to every child, and size changes rerun the layout.
		this._baseItem.onScreenChangedCallback	+= this.onScreenChanged;
		this._baseItem.onLayerChangedCallback	+= this.onLayerChanged;
		this._baseItem.onSizeChangedCallback	+= this.onSizeChanged;
		this._baseItem.mesh.color				 = syvelinGui3dSystem.backgroundColor;
		this._baseItem.mesh.cornerResolution	 = syvelinGui3dSystem.cornerResolutionWidget;
		this._baseItem.mesh.cornerRadius		 = syvelinGui3dSystem.cornerRadiusWidget;
		this._baseItem.mesh.Update();

		this._textItem = new syvelinGui3dMeshText();
		this._textItem.Init();
		// The text starts empty and top-centred; update_presentation switches it to MiddleCenter
		// whenever no button is enabled.
		this._textItem.editable									 = false;
		this._textItem.anchor									 = TextAnchor.UpperCenter;
		this._textItem.text										 = string.Empty;
		this._textItem.color									 = syvelinGui3dSystem.fontColor;
		this._textItem.gameObject.transform.parent				 = oObj.transform;
		this._textItem.gameObject.transform.localPosition		 = localPos;
		this._textItem.Update();

		syvelinGui3dButton newButton;
		//
		newButton					 		  = syvelinGui3dSystem.Create3dButton();
		newButton.name 						  = "_buttonLeft";
		newButton.transform.parent	 		  = oObj.transform;
		newButton.transform.localPosition	  = localPos;
		this._buttonLeft					  = newButton.syvelinController;
		// Only the outer buttons get a corner mask and the widget corner settings, TOP_LEFT here
		// and TOP_RIGHT for the right button; the centre button keeps whatever Create3dButton gave
		// it.
		this._buttonLeft.item.mesh.cornerMask 		 = (int)syvelinGui3dMesh.eMeshCorner.TOP_LEFT;
		this._buttonLeft.item.mesh.cornerResolution  = syvelinGui3dSystem.cornerResolutionWidget;
		this._buttonLeft.item.mesh.cornerRadius		 = syvelinGui3dSystem.cornerRadiusWidget;
		this._buttonLeft.text.color 		 		  = syvelinGui3dSystem.fontColor;
		// Each button has its own handler, so the index sent to onButtonCallback comes from which
		// handler ran, not from the oBtn argument.
		this._buttonLeft.onClickedCallback			 += this.onL_Clicked;
		//
		newButton 							   = syvelinGui3dSystem.Create3dButton();
		newButton.name 						   = "_buttonCenter";
		newButton.transform.parent		   	   = oObj.transform;
		newButton.transform.localPosition	   = localPos;
		this._buttonCenter					   = newButton.syvelinController;
		this._buttonCenter.text.color 		   = syvelinGui3dSystem.fontColor;
		this._buttonCenter.onClickedCallback	  += this.onC_Clicked;
		//
		newButton 							  = syvelinGui3dSystem.Create3dButton();
		newButton.name 						  = "_buttonRight";
		newButton.transform.parent		  	  = oObj.transform;
		newButton.transform.localPosition	  = localPos;
		this._buttonRight					  = newButton.syvelinController;
		this._buttonRight.item.mesh.cornerMask 		 = (int)syvelinGui3dMesh.eMeshCorner.TOP_RIGHT;
		this._buttonRight.item.mesh.cornerResolution = syvelinGui3dSystem.cornerResolutionWidget;
		this._buttonRight.item.mesh.cornerRadius	 = syvelinGui3dSystem.cornerRadiusWidget;
		this._buttonRight.text.color 		 		 = syvelinGui3dSystem.fontColor;
		this._buttonRight.onClickedCallback		  	+= this.onR_Clicked;
	}

	//--------------------------------------------------------------------------------
	public void onDestroy()
	{
		this._baseItem.Term();
	}

	//--------------------------------------------------------------------------------
	private void onScreenChanged(float w, float h)
	{
		// Only the text needs refitting on a screen change; the button layout depends on the box
		// size and is redone by onSizeChanged.
		this._textItem.containerSize = this._baseItem.size;
		this._textItem.Update();
	}

	//--------------------------------------------------------------------------------
	private void onLayerChanged(GameObject oObj, int previousLayer)
	{
		GameObject textItem = this._textItem.gameObject;
		// The box's current layer is copied to all three buttons and the text so every child
		// renders on the same layer as the box.
		int layer = oObj.layer;
		this._buttonRight.item.layer = layer;
		this._buttonCenter.item.layer = layer;
		this._buttonLeft.item.layer = layer;
		textItem.layer = layer;
	}

	//--------------------------------------------------------------------------------
	private void onSizeChanged(syvelinIGui3dItem oObj, Vector3 newSize, Vector3 previousSize)
	{
		this.update_presentation();
	}

	//--------------------------------------------------------------------------------
	private void onL_Clicked(syvelinIGui3dButtonController oBtn)
	{
		// The selection is applied before the callback, so the handler already sees the new
		// selectedButton and colours.
		this.select_button(0);
		if (this._onButtonCallback != null) {
			this._onButtonCallback(0);
		}
	}

	//--------------------------------------------------------------------------------
	private void onC_Clicked(syvelinIGui3dButtonController oBtn)
	{
		this.select_button(1);
		if (this._onButtonCallback != null) {
			this._onButtonCallback(1);
		}
	}

	//--------------------------------------------------------------------------------
	private void onR_Clicked(syvelinIGui3dButtonController oBtn)
	{
		this.select_button(2);
		if (this._onButtonCallback != null) {
			this._onButtonCallback(2);
		}
	}

	//--------------------------------------------------------------------------------
	private void select_button(byte id)
	{
		// Clamp to the last button: a byte can't be negative, so any value above 2 maps to the
		// right button, e.g. 7 selects index 2.
		if (id > 2) {
			id = 2;
		}
		this._selectedButton = id;
		// Each case gives the chosen button the skin selection colour and the selection font
		// colour, and resets the other two to the normal background and font colours, so exactly
		// one button looks selected.
		switch (id) {
			case 0:
				this._buttonLeft.item.mesh.color		= syvelinGui3dSystem.skin.selectionColor;
				this._buttonLeft.text.color 			= syvelinGui3dSystem.selectionFontColor;
				this._buttonCenter.text.color 			=
				this._buttonRight.text.color 			= syvelinGui3dSystem.fontColor;
				this._buttonCenter.item.mesh.color 		=
				this._buttonRight.item.mesh.color 		= syvelinGui3dSystem.backgroundColor;
			break;

			case 1:
				this._buttonCenter.item.mesh.color		= syvelinGui3dSystem.skin.selectionColor;
				this._buttonCenter.text.color 			= syvelinGui3dSystem.selectionFontColor;
				this._buttonLeft.text.color 			=
				this._buttonRight.text.color 			= syvelinGui3dSystem.fontColor;
				this._buttonLeft.item.mesh.color 		=
				this._buttonRight.item.mesh.color 		= syvelinGui3dSystem.backgroundColor;
			break;

			case 2:
				this._buttonRight.item.mesh.color		= syvelinGui3dSystem.skin.selectionColor;
				this._buttonRight.text.color 			= syvelinGui3dSystem.selectionFontColor;
				this._buttonCenter.text.color 			=
				this._buttonLeft.text.color 			= syvelinGui3dSystem.fontColor;
				this._buttonLeft.item.mesh.color 		=
				this._buttonCenter.item.mesh.color 		= syvelinGui3dSystem.backgroundColor;
			break;
		}
		// Each button's text mesh is refreshed so the new font colours show.
		this._buttonLeft.text.Update();
		this._buttonCenter.text.Update();
		this._buttonRight.text.Update();
	}

	//--------------------------------------------------------------------------------
	private void update_presentation()
	{
		// Update messages.
		this._textItem.containerSize			 = this._baseItem.size;
		this._textItem.Update();

		// Update buttons.
		float corn = this._baseItem.mesh.cornerRadius * 0.5f;
		// Three equal slots across the width less half a corner radius of margin on each side,
		// each 0.15 high. With width 3 and corner radius 0.2, corn is 0.1 and each button is (3 -
		// 0.2) / 3 ≈ 0.933 wide.
		Vector3 size = new Vector3((this._baseItem.size.x - corn*2) / 3, 0.15f, 0);
		// The row starts corn in from the left, with y = -(height - (corn + 0.15)); a height of 2
		// with corn 0.1 gives -1.75.
		Vector3 localPos = new Vector3(corn, -(this._baseItem.size.y - (corn + size.y)), 0);

		// Left button.
		if ((this._buttonsMask & 1) == 1) {
			this._buttonLeft.item.gameObject.SetActive(true);
			this._buttonLeft.item.size			 = size;
			// Keep the button's own depth; only x and y come from the layout.
			localPos.z						 	 = this._buttonLeft.item.gameObject.transform.localPosition.z;
			this._buttonLeft.item.gameObject.transform.localPosition = localPos;
		} else {
			this._buttonLeft.item.gameObject.SetActive(false);
		}
		
		// Center button.
		if ((this._buttonsMask & 2) == 2) {
			this._buttonCenter.item.gameObject.SetActive(true);
			this._buttonCenter.item.size		 = size;
			// Slots stay fixed whichever buttons are enabled. The centre button sits at corn + one
			// width (≈1.033 in the example) even if the left button is hidden, and the right
			// button at corn + two widths (≈1.967).
			localPos.x							 = corn + size.x;
			localPos.z						 	 = this._buttonCenter.item.gameObject.transform.localPosition.z;
			this._buttonCenter.item.gameObject.transform.localPosition = localPos;
		} else {
			this._buttonCenter.item.gameObject.SetActive(false);
		}
		
		// Right button.
		if ((this._buttonsMask & 4) == 4) {
			this._buttonRight.item.gameObject.SetActive(true);
			this._buttonRight.item.size			 = size;
			localPos.x							 = corn + size.x*2;
			localPos.z						 	 = this._buttonRight.item.gameObject.transform.localPosition.z;
			this._buttonRight.item.gameObject.transform.localPosition = localPos;
		} else {
			this._buttonRight.item.gameObject.SetActive(false);
		}
		
		// Center text into text containner.
		if (this._buttonsMask != 0) {
			this._textItem.anchor				 = TextAnchor.UpperCenter;
			this._textItem.offset				 = new Vector3(0, -corn, 0);
		} else {
			this._textItem.anchor				 = TextAnchor.MiddleCenter;
			this._textItem.offset				 = new Vector3(0, 0, 0);
		}
		this._textItem.Update();
	}
}
