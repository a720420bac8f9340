/*
 * Drives an image widget. onAwake builds a base item on the behaviour's object with its
 * BoxCollider, plus a centred text label and a non-interactive button that carries the picture.
 * The label and the button sit at small negative z offsets. Selection events from the base item
 * pass through set_state, which tracks the pressed flag and then calls the matching public
 * callback. update_image switches between the normal and the selected image settings.
 * update_presentation sizes the label and the image to the item and can letterbox the image.
 * onAwake must run before any other member.
 */
using UnityEngine;

public class syvelinGui3dEveImageProController : syvelinIGui3dBaseController, syvelinIGui3dEveImageProController, syvelinIGui3dImageProController
{
	private	MonoBehaviour						_behaviour;

	private	syvelinGui3dItem						_baseItem;
	private	syvelinGui3dMeshText					_textItem;
	/// <summary>
	/// Ends at -0.002, the z offset of the image, the deepest of the children.
	/// </summary>
	private	float								_zHeight			= 0.0f;
	
	private	syvelinIGui3dButtonProController		_image;
	private	bool								_letterBox			= false;
	private	bool								_isSwitch			= false;
	private	bool								_switchState		= false;
	private	bool								_pressed			= false;
	/// <summary>
	/// Records which image set is on the mesh right now, so each setter pushes its value only when
	/// its own set is showing.
	/// </summary>
	private	bool								_shownSelected		= false;

	private	Texture2D							_imageTexture;
	private	Color								_imageColor			= Color.white;
	private	Vector3								_imageScale			= Vector3.one;
	private	Vector3								_imageTextureOffset	= Vector3.zero;
	private	Vector3								_imageTextureSize	= Vector3.one;

	private	Texture2D							_imageSelected;
	private	Color								_imageSelectedColor	= Color.white;
	private	Vector3								_imageSelectedScale	= Vector3.one;
	private	Vector3								_imageSelectedTextureOffset	= Vector3.zero;
	private	Vector3								_imageSelectedTextureSize	= Vector3.one;

	private	syvelinGui3dImageProEvent				_onDownCallback;
	private	syvelinGui3dImageProEvent				_onLongDownCallback;
	private	syvelinGui3dImageProEvent				_onClickedCallback;
	private	syvelinGui3dImageProEvent				_onLostClickCallback;
	private	syvelinGui3dImageProEvent				_onUpCallback;
	private	syvelinGui3dImageProEvent				_onSelectCallback;
	private	syvelinGui3dImageProEvent				_onDisableCallback;
	private	syvelinGui3dImageProGfxEvent			_onGfxStateCallback;

	#region syvelinIGui3dController

	public syvelinIGui3dItem item
	{
		get { return _baseItem; }
	}

	public syvelinIGui3dMeshText text
	{
		get { return _textItem; }
	}

	public float zHeight
	{
		get { return _zHeight; }
	}

	public void Update()
	{
		update_presentation();
	}

	#endregion
	
	#region Engine Interface
	
	public	void							onAwake(MonoBehaviour behaviour)
	{
		_behaviour								= behaviour;
		
		GameObject oBehaviourObj = _behaviour.gameObject;
		
		_baseItem								= new syvelinGui3dItem();
		_baseItem.Init(oBehaviourObj, oBehaviourObj.GetComponent<BoxCollider>(), this);
		
		_baseItem.onScreenChangedCallback		+= onScreenChanged;
		_baseItem.onLayerChangedCallback		+= onLayerChanged;
		_baseItem.onSizeChangedCallback			+= onSizeChanged;
		_baseItem.onTransparencyCallback		+= onTransparencyChanged;

		_baseItem.selectionCallbacks.onDownCallback		+= onDown;
		_baseItem.selectionCallbacks.onLongDownCallback	+= onLongDown;
		_baseItem.selectionCallbacks.onClickedCallback	+= onClicked;
		_baseItem.selectionCallbacks.onLostClickCallback	+= onLostClick;
		_baseItem.selectionCallbacks.onUpCallback		+= onUp;
		
		_baseItem.mesh.color					= syvelin.Unity.Gui.System.skin.backgroundColor;

		// Children are spaced along negative z: the text sits at -0.001 and the image at -0.002.
		Vector3 vBlendOffset					= new Vector3(0.0f, 0.0f, -0.001f);

		_textItem								= new syvelinGui3dMeshText();
		_textItem.Init();
		_textItem.gameObject.name				= "_textItem";
		_textItem.text							= "Image";
		_textItem.anchor						= TextAnchor.MiddleCenter;
		_textItem.color							= syvelin.Unity.Gui.System.skin.textColor;

		_textItem.gameObject.transform.parent	= oBehaviourObj.transform;
		_textItem.gameObject.transform.localPosition	= vBlendOffset;

		vBlendOffset.z							+= -0.001f;
		_image									= syvelin.Unity.Gui.System.CreateButton();
		_image.item.name						= "_image";
		_image.text.text						= string.Empty;
		// The image button takes no input, so presses are handled by the base item's selection
		// callbacks.
		_image.item.isInteractive				= false;
		_image.item.transform.parent			= oBehaviourObj.transform;
		_image.onGfxStateCallback				= (syvelinIGui3dButtonProController sender, syvelinGui3dButtonProController.EGfxState eState) =>
		{
			return;
		};
		_image.item.transform.localPosition		= vBlendOffset;
		_image.item.mesh.color					= Color.white;

		_zHeight								= vBlendOffset.z;
	}
	
	public	void							onDestroy()
	{
		_textItem.Term();
		
		_baseItem.Term();
	}

	#endregion

	#region Public

	public bool letterBox
	{
		get { return _letterBox; }
		set { _letterBox = value; }
	}

	public	Color							backgroundColor
	{
		get { return _baseItem.mesh.color; }
		set { _baseItem.mesh.color = value; }
	}

	public	Color							imageColor
	{
		get { return _imageColor; }
		// While the selected image shows, the new value is only stored; it reaches the mesh when
		// update_image switches back.
		set { _imageColor = value; if (!_shownSelected) show_image(false); }
	}

	public Vector3 imageScale
	{
		get { return _imageScale; }
		// The new scale is used only at the next update_presentation, which runs on Update, a
		// screen change or a size change.
		set { _imageScale = value; }
	}

	public Texture2D image
	{
		get { return _imageTexture; }
		set { _imageTexture = value; if (!_shownSelected) show_image(false); }
	}

	public Vector3 imageTextureOffset
	{
		get { return _imageTextureOffset; }
		set { _imageTextureOffset = value; if (!_shownSelected) show_image(false); }
	}

	public Vector3 imageTextureSize
	{
		get { return _imageTextureSize; }
		set { _imageTextureSize = value; if (!_shownSelected) show_image(false); }
	}

	public	Color							imageSelectedColor
	{
		get { return _imageSelectedColor; }
		set { _imageSelectedColor = value; if (_shownSelected) show_image(true); }
	}

	public Vector3 imageSelectedScale
	{
		get { return _imageSelectedScale; }
		set { _imageSelectedScale = value; }
	}

	public Texture2D imageSelected
	{
		get { return _imageSelected; }
		// update_image runs first: a texture set while pressed or while the switch is on brings in
		// the selected set, and null falls back to the normal set. Then, if the selected set is
		// still showing, it is refreshed.
		set { _imageSelected = value; update_image(); if (_shownSelected) show_image(true); }
	}

	public Vector3 imageSelectedTextureOffset
	{
		get { return _imageSelectedTextureOffset; }
		set { _imageSelectedTextureOffset = value; if (_shownSelected) show_image(true); }
	}

	public Vector3 imageSelectedTextureSize
	{
		get { return _imageSelectedTextureSize; }
		set { _imageSelectedTextureSize = value; if (_shownSelected) show_image(true); }
	}

	public bool isSwitch
	{
		get { return _isSwitch; }
		// Turning the switch off while it is on drops the selected image at once.
		set { _isSwitch = value; update_image(); }
	}

	/// <summary>
	/// Changes the state without firing onSelectCallback; only a click does that.
	/// </summary>
	public void SetSwitchState(bool state)
	{
		_switchState = state;
		update_image();
	}

	public syvelinIGui3dButtonProController imageItem
	{
		get { return _image; }
	}

	public syvelinGui3dImageProEvent onDownCallback { get { return _onDownCallback; } set { _onDownCallback = value; } }
	public syvelinGui3dImageProEvent onLongDownCallback { get { return _onLongDownCallback; } set { _onLongDownCallback = value; } }
	public syvelinGui3dImageProEvent onClickedCallback { get { return _onClickedCallback; } set { _onClickedCallback = value; } }
	public syvelinGui3dImageProEvent onLostClickCallback { get { return _onLostClickCallback; } set { _onLostClickCallback = value; } }
	public syvelinGui3dImageProEvent onUpCallback { get { return _onUpCallback; } set { _onUpCallback = value; } }
	public syvelinGui3dImageProEvent onSelectCallback { get { return _onSelectCallback; } set { _onSelectCallback = value; } }
	public syvelinGui3dImageProEvent onDisableCallback { get { return _onDisableCallback; } set { _onDisableCallback = value; } }
	public syvelinGui3dImageProGfxEvent onGfxStateCallback { get { return _onGfxStateCallback; } set { _onGfxStateCallback = value; } }

	#endregion
	
	#region Local

	void onDown(syvelinSelectionManager.SelectionData oData)
	{
		set_state(syvelinGui3dEveButtonPresetProController.EGfxState.Selected);
		if (_onDownCallback != null)
		{
			_onDownCallback(this);
		}
	}

	void onLongDown(syvelinSelectionManager.SelectionData oData)
	{
		set_state(syvelinGui3dEveButtonPresetProController.EGfxState.LongDown);
		if (_onLongDownCallback != null)
		{
			_onLongDownCallback(this);
		}
	}

	/// <summary>
	/// The switch flips before set_state, so update_image there already sees the new state.
	/// onSelectCallback fires only for switches, and before onClickedCallback.
	/// </summary>
	void onClicked(syvelinSelectionManager.SelectionData oData)
	{
		if (_isSwitch)
		{
			_switchState = !_switchState;
			if (_onSelectCallback != null)
			{
				_onSelectCallback(this);
			}
		}
		set_state(syvelinGui3dEveButtonPresetProController.EGfxState.NotSelected);
		if (_onClickedCallback != null)
		{
			_onClickedCallback(this);
		}
	}

	void onLostClick(syvelinSelectionManager.SelectionData oData)
	{
		set_state(syvelinGui3dEveButtonPresetProController.EGfxState.NotSelected);
		if (_onLostClickCallback != null)
		{
			_onLostClickCallback(this);
		}
	}

	void onUp(syvelinSelectionManager.SelectionData oData)
	{
		set_state(syvelinGui3dEveButtonPresetProController.EGfxState.NotSelected);
		if (_onUpCallback != null)
		{
			_onUpCallback(this);
		}
	}

	/// <summary>
	/// Only Selected sets _pressed. A long press therefore clears it, and the normal image shows
	/// again unless the switch is on. The graphic state callback runs before the image is updated.
	/// </summary>
	void set_state(syvelinGui3dEveButtonPresetProController.EGfxState eState)
	{
		_pressed = eState == syvelinGui3dEveButtonPresetProController.EGfxState.Selected;
		if (_onGfxStateCallback != null)
		{
			_onGfxStateCallback(this, eState);
		}
		update_image();
	}
	
	void onScreenChanged(float w, float h)
	{
		update_presentation();
	}
	
	void onLayerChanged(GameObject oObj, int previousLayer)
	{
		// The children follow the base item onto its new layer.
		_image.item.layer = oObj.layer;
		_textItem.gameObject.layer = oObj.layer;
	}
	
	void onSizeChanged(syvelinIGui3dItem oObj, Vector3 newSize, Vector3 previousSize)
	{
		update_presentation();
	}
	
	void onTransparencyChanged(float transparency)
	{
		_image.item.transparency = transparency;
		_textItem.transparency = transparency;
	}

	// the selected image shows while pressed, or while a switch is on
	void update_image()
	{
		// With no selected texture this is always false, so the normal image stays whatever the
		// press or switch state.
		bool bSelected = (_pressed || (_isSwitch && _switchState)) && _imageSelected != null;
		// show_image runs only when the shown set changes, not on every press.
		if (bSelected != _shownSelected)
		{
			_shownSelected = bSelected;
			show_image(bSelected);
		}
	}

	void show_image(bool bSelected)
	{
		_image.item.mesh.texture			= bSelected ? _imageSelected : _imageTexture;
		_image.item.mesh.color				= bSelected ? _imageSelectedColor : _imageColor;
		_image.item.mesh.textureOffset		= bSelected ? _imageSelectedTextureOffset : _imageTextureOffset;
		_image.item.mesh.textureSize		= bSelected ? _imageSelectedTextureSize : _imageTextureSize;
		_image.item.mesh.Update();
	}

	void update_presentation()
	{
        Vector3 vItemSize					= _baseItem.size;
        
		// The scale follows the set shown at this moment; switching sets alone does not change it
		// until this runs again.
		_image.item.mesh.scale				= _shownSelected ? _imageSelectedScale : _imageScale;
		_textItem.containerSize				= vItemSize;
		_image.item.size					= vItemSize;
        _textItem.Update();

		// Without letterbox the image fills the item size and its position is left as it was.
		if (_letterBox)
		{
			Vector3 vImageSize;
			vImageSize							= Vector3.one;
			// Uses the texture on the image mesh now; with none, the image size is taken as 1 by
			// 1.
			Texture2D oImage					= _image.item.mesh.texture;
			if (oImage != null)
			{
				vImageSize.x					= oImage.width;
				vImageSize.y					= oImage.height;
			}
			
			_image.item.size					= syvelinMathUtility.LetterBox(vItemSize, vImageSize);

			Vector3 vPos						= _image.item.transform.localPosition;
			// Centres the image in the item, which spans down negative y: with item (200, 100) and
			// image (100, 100), the position is (50, 0), and z is kept.
			vPos.x								= (_baseItem.size.x - _image.item.size.x) * 0.5f;
			vPos.y								= (_baseItem.size.y - _image.item.size.y) * -0.5f;
			_image.item.transform.localPosition	= vPos;
		}
	}
	#endregion
}
