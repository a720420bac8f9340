/*
 * Builds and runs an edit panel for one login item in the 3D GUI. onAwake creates a background
 * item and a hidden text item. It also creates caption and editable value text fields, two color
 * swatch buttons, an image button, a hidden color picker and a hidden webcam snapshot, all
 * parented to the behaviour's GameObject. Show copies a login item's properties into those widgets
 * and places the panel under the item's title bar. Hide writes the widget values back into the
 * item and deactivates everything. update_presentation lays out every child from the background
 * size on each Update, screen change and size change. onAwake must run first, because every field
 * starts null.
 */
using UnityEngine;

////////////////////////////////////////////////////////////////////////////////

public class syvelinGui3dLogin2ItemViewController : syvelinIGui3dBaseController, syvelinIGui3dLogin2ItemViewController
{
	#region members
	
	private MonoBehaviour			_behaviour	= null;
	
	/// <summary>
	/// Background item whose size drives the whole layout in update_presentation.
	/// </summary>
	private syvelinGui3dItem			_baseItem	= null;
	private syvelinGui3dMeshText		_textItem	= null;
	
	/// <summary>
	/// Item currently being edited, or null while hidden; Hide uses it to decide whether there is
	/// anything to write back.
	/// </summary>
	private syvelinIGui3dLogin2ItemController _refItem	= null;
	
	/// <summary>
	/// Caption fields (_txtName to _txtImage) hold fixed label text, while the *Value fields below
	/// hold the editable data copied to and from the item.
	/// </summary>
	private syvelinIGui3dTextController	_txtName			= null;
	private syvelinIGui3dTextController	_txtHost			= null;
	private syvelinIGui3dTextController	_txtUser			= null;
	private syvelinIGui3dTextController	_txtPassword		= null;
	private syvelinIGui3dTextController	_txtColor			= null;
	private syvelinIGui3dTextController	_txtImage			= null;
	private syvelinIGui3dTextController	_txtNameValue		= null;
	private syvelinIGui3dTextController	_txtHostValue		= null;
	private syvelinIGui3dTextController	_txtUserValue		= null;
	private syvelinIGui3dTextController	_txtPasswordValue	= null;
	/// <summary>
	/// The swatch meshes themselves store the edited color, name color and texture until Hide
	/// copies them into the item's properties.
	/// </summary>
	private syvelinIGui3dButtonController	_bgColor			= null;
	private syvelinIGui3dButtonController	_bgColorText		= null;
	private syvelinIGui3dButtonController	_bgImage			= null;
	/// <summary>
	/// One picker is shared by both color swatches; onColorPiker rewires its change callback to
	/// whichever swatch was clicked.
	/// </summary>
	private syvelinIGui3dColorController	_colorPiker			= null;
	private syvelinIGui3dWebCameraImageController	_imageSnap			= null;
	
	#endregion
	
	#region properties
	
	public syvelinIGui3dItem item
	{
		get	{ return _baseItem; }
	}

	public syvelinIGui3dMeshText text
	{
		get { return _textItem; }
	}
	
	/// <summary>
	/// Always reports zero.
	/// </summary>
	public float zHeight
	{
		get	{ return 0; }
	}
	
	#endregion
	
	#region unity-overload

	/// <summary>
	/// Relayouts every frame, not only when the callbacks registered in onAwake fire.
	/// </summary>
	public void Update()
	{
		update_presentation ();
	}
	
	#endregion
	
	#region login view
	
	public string title
	{
		// Calling Update after the assignment makes the text controller pick up the new string;
		// the other string setters follow the same pattern.
		set { _txtName.text.text = value; _txtName.Update(); }
		get { return _txtName.text.text; }
	}
	
	public string ipAddress
	{
		set { _txtHost.text.text = value; _txtHost.Update(); }
		get { return _txtHost.text.text; }
	}
	
	public string userName
	{
		set { _txtUser.text.text = value; _txtUser.Update(); }
		get { return _txtUser.text.text; }
	}

	public string password
	{
		set { _txtPassword.text.text = value; _txtPassword.Update(); }
		get { return _txtPassword.text.text; }
	}

	public string titleValue
	{
		set { _txtNameValue.text.text = value; _txtNameValue.Update(); }
		get { return _txtNameValue.text.text; }
	}
	
	public string ipAddressValue
	{
		set { _txtHostValue.text.text = value; _txtHostValue.Update(); }
		get { return _txtHostValue.text.text; }
	}
	
	public string userNameValue
	{
		set { _txtUserValue.text.text = value; _txtUserValue.Update(); }
		get { return _txtUserValue.text.text; }
	}

	public string passwordValue
	{
		set { _txtPasswordValue.text.text = value; _txtPasswordValue.Update(); }
		get { return _txtPasswordValue.text.text; }
	}

	/// <summary>
	/// Reads and writes the swatch mesh color directly, so this value is what Hide saves as the
	/// item's color.
	/// </summary>
	public Color color
	{
		set { _bgColor.item.mesh.color = value; }
		get { return _bgColor.item.mesh.color; }
	}

	public Color nameColor
	{
		set { _bgColorText.item.mesh.color = value; }
		get { return _bgColorText.item.mesh.color; }
	}

	public Texture2D image
	{
		set { _bgImage.item.mesh.texture = value; }
		get { return _bgImage.item.mesh.texture; }
	}
	
	public syvelinIGui3dLogin2ItemController currentItem
	{
		get { return _refItem; }
	}
	
	public void Show( syvelinIGui3dLogin2ItemController item )
	{	
		// Hiding first saves and releases any item that was already being edited before switching
		// to the new one.
		Hide();
		
		_refItem		= item;
		
		titleValue		= _refItem.properties.name;
		ipAddressValue	= _refItem.properties.host;
		userNameValue	= _refItem.properties.user;
		passwordValue	= _refItem.properties.password;
		
		color			= _refItem.properties.color;
		nameColor		= _refItem.properties.nameColor;
		image			= _refItem.properties.texture;
		
		// Starts from the current size so z is kept; only x and y are replaced.
		Vector3	oSize			= _baseItem.size;
		
		oSize.x					= _refItem.item.size.x;
		// Height is 2.0 minus the title bar height, e.g. a 0.25 title bar gives a 1.75 tall panel,
		// which update_presentation then divides into rows.
		oSize.y					= 2.0f - _refItem.loginItem.titleBar.item.size.y;
		
		_baseItem.isActive		= true;
		_baseItem.size			= oSize;
		
		// Moves the panel down by exactly one title bar height from the bar's position.
		_baseItem.transform.position	= _refItem.loginItem.titleBar.item.transform.position + new Vector3( 0.0f, -_refItem.loginItem.titleBar.item.size.y, 0.0f );
		
		_refItem.loginItem.SetTitleBarMode( ELogin2TitelBarMode.Edit );
	}
	
	public void Hide()
	{
		if( _refItem != null )
		{
			_refItem.ExitFromEditMode();
			
			// Properties are read into a local, changed and assigned back, which stores the edits
			// whether the properties type is a struct or a class.
			syvelinLogin2ItemProperties	oProp	= _refItem.properties;
			
			oProp.color				= _bgColor.item.mesh.color;
			oProp.texture			= _bgImage.item.mesh.texture;
			oProp.nameColor			= _bgColorText.item.mesh.color;
			
			oProp.name				= _txtNameValue.text.text;
			oProp.host				= _txtHostValue.text.text;
			oProp.user				= _txtUserValue.text.text;
			oProp.password			= _txtPasswordValue.text.text;
			
			_refItem.properties		= oProp;
			
			// Clearing the reference makes a second Hide skip the write-back.
			_refItem				= null;
		}
		
		// The webcam and picker are shut down even when no item was shown.
		_imageSnap.Stop();
		
		_imageSnap.item.isActive	= false;
		_colorPiker.item.isActive	= false;
		
		_baseItem.isActive			= false;
	}
	
	#endregion
	
	#region private/public
	
	/// <summary>
	/// Must be called once, before Show, Hide or any layout, since it creates every widget the
	/// other members use.
	/// </summary>
	public void	onAwake( MonoBehaviour behaviour )
	{
		_behaviour	= behaviour;
		
		GameObject			oGameObject		= _behaviour.gameObject;
		
		// Children sit 0.01 along negative local z from the background plane; the webcam image is
		// pushed one step further later.
		Vector3				oZedZero		= new Vector3( 0.0f, 0.0f, -0.01f );
		// Scaling white by 0.1 also scales alpha to 0.1, so alpha is reset to 1 below to keep the
		// dark gray background opaque.
		Color				oColorTransV	= Color.white * 0.1f;
		Color				oColorWhite		= Color.white;
		Vector3				oPosition		= Vector3.zero;
		
		float				fFontSize		= syvelinGui3dSystem.fontSize * 0.8f;
		
		oColorTransV.a	= 1.0f;
		
		_baseItem						= new syvelinGui3dItem();
		_baseItem.Init( oGameObject, oGameObject.GetComponent<BoxCollider>(), this );
		// Screen and size changes rerun the layout; layer changes are pushed to all children.
		_baseItem.onScreenChangedCallback	+= onScreenChanged;
		_baseItem.onLayerChangedCallback	+= onLayerChanged;
		_baseItem.onSizeChangedCallback		+= onSizeChanged;
		
		_baseItem.mesh.color	= oColorTransV;
		_baseItem.mesh.Update();
		
		_textItem		= new syvelinGui3dMeshText();
		_textItem.Init();
		_textItem.editable									= false;
		_textItem.gameObject.transform.parent				= oGameObject.transform;
		_textItem.gameObject.transform.localPosition		= oZedZero;
		
		////////////////////////////////////////////////////////////////////////
		
		syvelinIGui3dMeshText	oText		= null;
		// Small x inset applied to the editable value text.
		Vector3				oOffset		= new Vector3( 0.01f, 0.0f, 0.0f );
		
		_txtName										= syvelinGui3dSystem.Create3dText().syvelinController;
		_txtName.item.gameObject.name					= "_txtName";
		_txtName.item.isInteractive						= false;
		_txtName.item.mesh.isTrasparent					= true;
		_txtName.item.transform.parent					= oGameObject.transform;
		_txtName.item.transform.localPosition			= oZedZero;
		oText											= _txtName.text;
		oText.text										= "TITLE";
		oText.color										= oColorWhite;
		oText.fontSize									= fFontSize;
		
		_txtHost										= syvelinGui3dSystem.Create3dText().syvelinController;
		_txtHost.item.gameObject.name					= "_txtHost";
		_txtHost.item.isInteractive						= false;
		_txtHost.item.mesh.isTrasparent					= true;
		_txtHost.item.transform.parent					= oGameObject.transform;
		_txtHost.item.transform.localPosition			= oZedZero;
		oText											= _txtHost.text;
		oText.text										= "IP ADDRESS";
		oText.color										= oColorWhite;
		oText.fontSize									= fFontSize;
		
		_txtUser										= syvelinGui3dSystem.Create3dText().syvelinController;
		_txtUser.item.gameObject.name					= "_txtUser";
		_txtUser.item.isInteractive						= false;
		_txtUser.item.mesh.isTrasparent					= true;
		_txtUser.item.transform.parent					= oGameObject.transform;
		_txtUser.item.transform.localPosition			= oZedZero;
		oText											= _txtUser.text;
		oText.text										= "USERNAME";
		oText.color										= oColorWhite;
		oText.fontSize									= fFontSize;
	
		_txtPassword									= syvelinGui3dSystem.Create3dText().syvelinController;
		_txtPassword.item.gameObject.name				= "_txtPassword";
		_txtPassword.item.isInteractive					= false;
		_txtPassword.item.mesh.isTrasparent				= true;
		_txtPassword.item.transform.parent				= oGameObject.transform;
		_txtPassword.item.transform.localPosition		= oZedZero;
		oText											= _txtPassword.text;
		oText.text										= "PASSWORD";
		oText.color										= oColorWhite;
		oText.fontSize									= fFontSize;

		// In the layout, this caption sits above _bgColor (left column) and _txtImage sits above
		// _bgColorText (right column).
		_txtColor										= syvelinGui3dSystem.Create3dText().syvelinController;
		_txtColor.item.gameObject.name					= "_txtColor";
		_txtColor.item.isInteractive					= false;
		_txtColor.item.mesh.isTrasparent				= true;
		_txtColor.item.transform.parent					= oGameObject.transform;
		_txtColor.item.transform.localPosition			= oZedZero;
		oText											= _txtColor.text;
		oText.text										= "COLOR IMAGE";
		oText.color										= oColorWhite;
		oText.fontSize									= fFontSize;

		_txtImage										= syvelinGui3dSystem.Create3dText().syvelinController;
		_txtImage.item.gameObject.name					= "_txtImage";
		_txtImage.item.isInteractive					= false;
		_txtImage.item.mesh.isTrasparent				= true;
		_txtImage.item.transform.parent					= oGameObject.transform;
		_txtImage.item.transform.localPosition			= oZedZero;
		oText											= _txtImage.text;
		oText.text										= "COLOR TEXT";
		oText.color										= oColorWhite;
		oText.fontSize									= fFontSize;

		_txtNameValue									= syvelinGui3dSystem.Create3dText().syvelinController;
		_txtNameValue.item.gameObject.name				= "_txtNameValue";
		
		_txtNameValue.text.text							= string.Empty;
		_txtNameValue.text.offset						= oOffset;
		// Value fields start empty, so the placeholder text is what first appears.
		_txtNameValue.text.textPlaceholder				= "Account name";		
		_txtNameValue.text.editable						= true;
		_txtNameValue.keyboadAlert						= false;
		_txtNameValue.keyboadSecure						= false;
		_txtNameValue.keyboadAutoCorrection				= true;
		_txtNameValue.keyboadType						= TouchScreenKeyboardType.Default;
		_txtNameValue.item.transform.parent				= oGameObject.transform;
		_txtNameValue.item.transform.localPosition		= oZedZero;
		
		_txtHostValue									= syvelinGui3dSystem.Create3dText().syvelinController;
		_txtHostValue.item.gameObject.name				= "_txtHostValue";
		_txtHostValue.text.text							= string.Empty;
		_txtHostValue.text.offset						= oOffset;
		_txtHostValue.text.textPlaceholder				= "Host name or IP address";		
		_txtHostValue.text.editable						= true;
		_txtHostValue.keyboadAlert						= false;
		_txtHostValue.keyboadSecure						= false;
		_txtHostValue.keyboadAutoCorrection				= false;
		// Host field uses the URL keyboard layout with autocorrection off.
		_txtHostValue.keyboadType						= TouchScreenKeyboardType.URL;
		_txtHostValue.item.transform.parent				= oGameObject.transform;
		_txtHostValue.item.transform.localPosition		= oZedZero;
		
		_txtUserValue									= syvelinGui3dSystem.Create3dText().syvelinController;
		_txtUserValue.item.gameObject.name				= "_txtUserValue";
		_txtUserValue.text.text							= string.Empty;
		_txtUserValue.text.offset						= oOffset;
		_txtUserValue.text.textPlaceholder				= "User's account";		
		_txtUserValue.text.editable						= true;
		_txtUserValue.keyboadAlert						= false;
		_txtUserValue.keyboadSecure						= false;
		_txtUserValue.keyboadAutoCorrection				= false;
		_txtUserValue.keyboadType						= TouchScreenKeyboardType.Default;
		_txtUserValue.item.transform.parent				= oGameObject.transform;
		_txtUserValue.item.transform.localPosition		= oZedZero;
		
		_txtPasswordValue								= syvelinGui3dSystem.Create3dText().syvelinController;
		_txtPasswordValue.item.gameObject.name			= "_txtPasswordValue";
		_txtPasswordValue.text.text						= string.Empty;
		_txtPasswordValue.text.offset					= oOffset;
		_txtPasswordValue.text.textPlaceholder			= "User's password";		
		_txtPasswordValue.text.editable					= true;
		// Only the password field masks its text and requests a secure keyboard.
		_txtPasswordValue.text.password					= true;
		_txtPasswordValue.keyboadAlert					= true;
		_txtPasswordValue.keyboadSecure					= true;
		_txtPasswordValue.keyboadAutoCorrection			= false;
		_txtPasswordValue.keyboadType					= TouchScreenKeyboardType.Default;
		_txtPasswordValue.item.transform.parent			= oGameObject.transform;
		_txtPasswordValue.item.transform.localPosition	= oZedZero;
		
		////////////////////////////////////////////////////////////////////////
		
		_bgColor										= syvelinGui3dSystem.Create3dButton().syvelinController;
		_bgColor.item.gameObject.name					= "_bgColor";
		
		_bgColor.item.mesh.color						= syvelinGui3dSystem.backgroundColorWidget;
		_bgColor.item.mesh.cornerResolution				= syvelinGui3dSystem.cornerResolutionWidget;
		_bgColor.item.mesh.cornerRadius					= syvelinGui3dSystem.cornerRadiusWidget;
		_bgColor.item.mesh.Update();
		
		_bgColor.item.selectionCallbacks.lostClickIfDragged	= true;
		// Both swatches share one handler, which tells them apart by the button it receives.
		_bgColor.onClickedCallback				+= onColorPiker;

		_bgColor.item.transform.parent					= oGameObject.transform;
		_bgColor.item.transform.localPosition			= oZedZero;
		
		_bgColorText									= syvelinGui3dSystem.Create3dButton().syvelinController;
		_bgColorText.item.gameObject.name				= "_bgColorText";
		
		_bgColorText.item.mesh.color					= syvelinGui3dSystem.backgroundColorWidget;
		_bgColorText.item.mesh.cornerResolution			= syvelinGui3dSystem.cornerResolutionWidget;
		_bgColorText.item.mesh.cornerRadius				= syvelinGui3dSystem.cornerRadiusWidget;
		_bgColorText.item.mesh.Update();
		
		_bgColorText.item.selectionCallbacks.lostClickIfDragged	= true;
		_bgColorText.onClickedCallback			+= onColorPiker;

		_bgColorText.item.transform.parent				= oGameObject.transform;
		_bgColorText.item.transform.localPosition		= oZedZero;
		
		_bgImage										= syvelinGui3dSystem.Create3dButton().syvelinController;
		_bgImage.item.gameObject.name					= "_bgImage";
		
		_bgImage.item.mesh.color						= syvelinGui3dSystem.backgroundColorWidget;
		_bgImage.item.mesh.cornerResolution				= syvelinGui3dSystem.cornerResolutionWidget;
		_bgImage.item.mesh.cornerRadius					= syvelinGui3dSystem.cornerRadiusWidget;
		_bgImage.item.mesh.Update();
		
		_bgImage.item.transform.parent					= oGameObject.transform;
		_bgImage.item.transform.localPosition			= oZedZero;
		
		_bgImage.item.selectionCallbacks.lostClickIfDragged	= true;
		// The image button hooks the selection callback rather than onClickedCallback, so its
		// handler receives SelectionData instead of a button.
		_bgImage.item.selectionCallbacks.onClickedCallback	+= onImagePiker;
		
		_colorPiker										= syvelinGui3dSystem.Create3dColor().syvelinController;
		_colorPiker.item.gameObject.name				= "_colorPiker";
		// Picker starts hidden and is toggled by the swatch buttons.
		_colorPiker.item.isActive						= false;
		_colorPiker.item.transform.parent				= oGameObject.transform;
		_colorPiker.item.transform.localPosition		= oZedZero;
		// Applies the extra z step only to widgets created after this point.
		oZedZero.z										= oZedZero.z - 0.01f;
		
		_imageSnap										= syvelinGui3dSystem.Create3dWebCameraImage().syvelinController;
		_imageSnap.item.gameObject.name					= "_imageSnap";
		_imageSnap.Resize( 320, 240, 30 );
		_imageSnap.colorBars							= Color.black * 0.9f;
		_imageSnap.item.isActive						= false;
		_imageSnap.item.transform.parent				= oGameObject.transform;
		_imageSnap.item.transform.localPosition			= oZedZero;
	}
	
	/// <summary>
	/// Only the background item is terminated here.
	/// </summary>
	public void	onDestroy()
	{
		_baseItem.Term();
		
	}

	
	#endregion
	
	#region event
	
	void onScreenChanged( float w, float h )
	{	
		update_presentation ();
	}
	
	/// <summary>
	/// Copies the background's new layer to every child and to the text item, so the whole panel
	/// stays on one layer.
	/// </summary>
	void onLayerChanged( GameObject oObj, int previousLayer )
	{
		GameObject	oTextObj		= _textItem.gameObject;
		
		int			iLayer			= oObj.layer;
		
		////////////////////////////////////////////////////////////////////////
		
		_colorPiker.item.layer		= iLayer;
		
		_bgImage.item.layer			= iLayer;
		_bgColorText.item.layer		= iLayer;
		_bgColor.item.layer			= iLayer;
		
		////////////////////////////////////////////////////////////////////////
		
		_txtPasswordValue.item.layer	= iLayer;
		_txtUserValue.item.layer		= iLayer;
		_txtHostValue.item.layer		= iLayer;
		_txtNameValue.item.layer		= iLayer;
		
		_txtImage.item.layer			= iLayer;
		_txtColor.item.layer			= iLayer;
		_txtPassword.item.layer			= iLayer;
		_txtUser.item.layer				= iLayer;
		_txtHost.item.layer				= iLayer;
		_txtName.item.layer				= iLayer;
		
		oTextObj.layer					= iLayer;
	}
	
	private void	onSizeChanged( syvelinIGui3dItem oObj, Vector3 newSize, Vector3 previousSize )
	{
		update_presentation();
	}
	
	/// <summary>
	/// A swatch click first commits any live webcam frame to the image button, then toggles the
	/// picker. The picker's callback is cleared before every toggle, so at most one swatch receives
	/// color changes.
	/// </summary>
	private void	onColorPiker( syvelinIGui3dButtonController oBtn )
	{
		if ( _imageSnap.item.isActive )
		{
			_bgImage.item.mesh.texture	= _imageSnap.CreateTexture2D( true );
			_imageSnap.Stop();
			_imageSnap.item.isActive	= false;
		}
		
		_colorPiker.onChangeCallback		= null;
		
		if ( _colorPiker.item.isActive )
		{
			_colorPiker.item.isActive		= false;
		}
		else
		{
			_colorPiker.item.isActive		= true;
			
			Vector3	oPos;
			
			// Picker is a square 80% of the panel width, e.g. a width of 2 gives 1.6 by 1.6.
			_colorPiker.item.size			= new Vector3( _baseItem.size.x * 0.8f, _baseItem.size.x * 0.8f, 0.0f );
			_colorPiker.item.AlignToScreen( syvelinAlignUtility.EMode.Center );
			oPos							= _colorPiker.item.transform.position;
			// After centering on screen, only y is replaced, placing the picker above the clicked
			// button by its own height plus 0.01.
			oPos.y							= oBtn.item.transform.position.y + _colorPiker.item.size.y + 0.01f;
			
			_colorPiker.item.transform.position	= oPos;
			
			if ( oBtn == _bgColor )
			_colorPiker.onChangeCallback	+= onChangeColorImage;
			else
			if ( oBtn == _bgColorText )
			_colorPiker.onChangeCallback	+= onChangeColorText;
			
			// Seeds the picker with the swatch's current color so editing starts from it.
			_colorPiker.SetColor( oBtn.item.mesh.color );
			_colorPiker.Update();
		}
	}
	
	private void	onChangeColorImage( Color color )
	{
		_bgColor.item.mesh.color		= color;
	}
	
	private void	onChangeColorText( Color color )
	{
		_bgColorText.item.mesh.color	= color;
	}
	
	/// <summary>
	/// Closes the color picker, then toggles the webcam: a first click starts the live preview, and
	/// a second click captures the frame into the image button and stops it.
	/// </summary>
	private void	onImagePiker( syvelinSelectionManager.SelectionData oData )
	{
		if ( _colorPiker.item.isActive )
		{
			_colorPiker.item.isActive		= false;
		}
		
		if ( _imageSnap.item.isActive )
		{
			_bgImage.item.mesh.texture	= _imageSnap.CreateTexture2D( true );
			_imageSnap.Stop();
			_imageSnap.item.isActive	= false;
		}
		else
		{
			_imageSnap.item.isActive	= true;
			
			// Sizing uses _refItem, so this handler needs an item set by Show.
			_imageSnap.item.size		= new Vector3( _refItem.item.size.x, 1.0f, 0.0f );
			_imageSnap.item.AlignToScreen( syvelinAlignUtility.EMode.Center );
			
			// Visible area height matches the edited item's height.
			_imageSnap.visibleArea		= new Vector2( 0.0f, _refItem.item.size.y );
			
			_imageSnap.Update();
			_imageSnap.Play();
		}
	}
	
	#endregion

	#region private/public
	
	/// <summary>
	/// Stacks four caption/value row pairs from the top-left corner inset downward. Two half-width
	/// caption and swatch columns follow, then the image button fills what is left. Rows are one
	/// sixteenth of the panel height with a one-thirty-second gap, e.g. height 1.75 gives 0.109375
	/// rows and 0.0546875 gaps.
	/// </summary>
	private void	update_presentation()
	{
		_baseItem.mesh.Update();
	
		_textItem.containerSize						= _baseItem.size;
		_textItem.Update();
		
		float		fBgCr			= _baseItem.mesh.cornerRadius;
		
		float		fTitleHeight	= _baseItem.size.y / 8;		
		float		fHalfTitleHeight= fTitleHeight * 0.5f;
		
		float		fHalfDevHeight	= fHalfTitleHeight * 0.5f;
		
		// Row width is the panel width minus a corner radius on each side.
		Vector3		oSize			= new Vector3( _baseItem.size.x - _baseItem.mesh.cornerRadius * 2, fHalfTitleHeight, 0.0f );
		
		// Start at the corner radius inset from the top-left; y decreases as rows go down.
		Vector3		oLocalPos		= new Vector3( fBgCr, -fBgCr, -0.01f );
		
		_txtPassword.item.size			= oSize;
		_txtPasswordValue.item.size		= oSize;
		_txtUser.item.size				= oSize;
		_txtUserValue.item.size			= oSize;
		_txtHost.item.size				= oSize;
		_txtHostValue.item.size			= oSize;
		_txtName.item.size				= oSize;
		_txtNameValue.item.size			= oSize;
		
		_txtName.item.transform.localPosition			= oLocalPos;
		
		oLocalPos.y						= oLocalPos.y - _txtName.item.size.y;
		
		_txtNameValue.item.transform.localPosition		= oLocalPos;
		
		oLocalPos.y						= oLocalPos.y - _txtNameValue.item.size.y;		
		// A gap separates each caption/value pair from the next.
		oLocalPos.y						= oLocalPos.y - fHalfDevHeight;
		
		
		
		_txtHost.item.transform.localPosition			= oLocalPos;
		
		oLocalPos.y						= oLocalPos.y - _txtHost.item.size.y;
		
		_txtHostValue.item.transform.localPosition		= oLocalPos;
		
		oLocalPos.y						= oLocalPos.y - _txtHostValue.item.size.y;
		oLocalPos.y						= oLocalPos.y - fHalfDevHeight;		
		
		_txtUser.item.transform.localPosition			= oLocalPos;
		
		oLocalPos.y						= oLocalPos.y - _txtUser.item.size.y;
		
		_txtUserValue.item.transform.localPosition		= oLocalPos;
		
		oLocalPos.y						= oLocalPos.y - _txtUserValue.item.size.y;
		oLocalPos.y						= oLocalPos.y - fHalfDevHeight;		

		
		
		_txtPassword.item.transform.localPosition		= oLocalPos;
		
		oLocalPos.y						= oLocalPos.y - _txtPassword.item.size.y;
		
		_txtPasswordValue.item.transform.localPosition	= oLocalPos;
		
		oLocalPos.y						= oLocalPos.y - _txtPasswordValue.item.size.y;		
		
		////////////////////////////////////////////////////////////////////////
		
		oSize.x /= 2;
		
		_txtColor.item.size				= oSize;
		
		_txtImage.item.size				= oSize;
		
		// Each swatch loses half a corner radius, so two swatches plus one corner radius gap
		// exactly fill the row: 2(w/2 - r/2) + r = w.
		oSize.x							= oSize.x - (fBgCr * 0.5f);
		
		oLocalPos.y						= oLocalPos.y - fHalfDevHeight;

		_txtColor.item.transform.localPosition			= oLocalPos;
		
		oLocalPos.y						= oLocalPos.y - _txtColor.item.size.y;
		
		_bgColor.item.transform.localPosition			= oLocalPos;
		_bgColor.item.size								= oSize;

		// Returns to the caption row and steps right past the left swatch and the gap to start the
		// right column.
		oLocalPos.y						= oLocalPos.y + _txtColor.item.size.y;
		oLocalPos.x						= oLocalPos.x + oSize.x + fBgCr;
		
		_txtImage.item.transform.localPosition			= oLocalPos;
		
		oLocalPos.y						= oLocalPos.y - _txtImage.item.size.y;
		
		_bgColorText.item.transform.localPosition		= oLocalPos;
		_bgColorText.item.size							= oSize;
		
		// Back to the left column, then down past the swatch row and one gap to place the image
		// button.
		oLocalPos.x						= oLocalPos.x - (oSize.x + fBgCr);
		
		oLocalPos.y						= oLocalPos.y - (oSize.y + fHalfDevHeight);
		
		_bgImage.item.transform.localPosition			= oLocalPos;
		
		oSize.x							= _baseItem.size.x - _baseItem.mesh.cornerRadius * 2;
		// Because oLocalPos.y is negative, this fills the remaining height and leaves one corner
		// radius margin at the bottom, e.g. height 1.75, y -1.2, radius 0.05 gives 0.5.
		oSize.y							= _baseItem.size.y + oLocalPos.y - fBgCr;

		_bgImage.item.size				= oSize;
		
		// onColorPiker replaces this size with its own square whenever the picker is opened.
		_colorPiker.item.size			= _baseItem.size;
	}
	
	#endregion
}
