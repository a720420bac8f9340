/*
 * Builds a 3D GUI button with an optional icon to the left of its text, and keeps a second icon
 * that can be swapped in when the button is pressed. The controller puts a base button and a child
 * image together: onAwake wires the base button's press events and the item's screen, layer, size
 * and transparency events, then creates the icon. update_presentation lays the button out again
 * after each Update and each screen or size change: it makes the icon a square of the button's
 * height, places the text and widens the button to fit. In switch mode each click swaps between
 * the first icon and icon2. In pulse mode icon2 shows only while the button is held. Both modes
 * then call the user callbacks.
 */
using UnityEngine;
using syvelin.Unity.Gui;


public class syvelinGui3dEveRemoteControlButtonPro : MonoBehaviour
{
	
	//#	===============================================================
	//#	Public Properties
	//#	===============================================================
	public syvelinIGui3dEveRemoteControlButtonProController		syvelinController				{ get { return(_controller); } }
	
	
	//#	===============================================================
	//#	Global Variables
	//#	===============================================================
	syvelinGui3dEveRemoteControlButtonProController	_controller		= new syvelinGui3dEveRemoteControlButtonProController();
	
	
	//#	===============================================================
	//#	Global Methods
	//#	===============================================================
	void	Awake()
	{
		//#	Disable the Unity GUI Layout
		useGUILayout		= false;
		
		//#	Initialize thine controller :-)
		_controller.onAwake( this );
	}
	
	void	OnDestroy()
	{
		_controller.onDestroy();
	}
};

public class syvelinGui3dEveRemoteControlButtonProController : syvelinIGui3dBaseController, syvelinIGui3dEveRemoteControlButtonProController
{
	//#	===============================================================
	//#	Public Properties
	//#	===============================================================
	public syvelinIGui3dButtonProController			button							{ get { return(_base); } }
	/// <summary>
	/// Stays null until onAwake creates the icon, so this property and the icon texture properties
	/// need onAwake to run first.
	/// </summary>
	public syvelinIGui3dImageProController			icon							{ get { return(_icon); } }
	public float								minWidth						{ get { return(_minWidth); } set { _minWidth = value; } }
	public 	int									ID								{ get { return(id); } set { id = value; } }
	
	public syvelinGui3dEveRemoteControlButtonProEvent		onClickedCallback			{ get { return(_onClickedCallback); } set { _onClickedCallback = value; } }
	public syvelinGui3dEveRemoteControlButtonProEvent		onUpCallback				{ get { return(_onUpCallback); } set { _onUpCallback = value; } }
	public syvelinGui3dEveRemoteControlButtonProEvent		onDownCallback				{ get { return(_onDownCallback); } set { _onDownCallback = value; } }
	public Texture2D							icon2							{ get { return(_icon2); } set { _icon2 = value; } }
	public Vector3								iconTextureSize2				{ get { return(_iconTextureSize2); } set { _iconTextureSize2 = value; } }
	public Vector3								iconTextureOffset2				{ get { return(_iconTextureOffset2); } set { _iconTextureOffset2 = value; } }
	/// <summary>
	/// The setter also updates the saved copy, so restoring the first icon in OnClicked or OnUp
	/// keeps the new size.
	/// </summary>
	public Vector3								iconTextureSize					{ get { return(_icon.imageTextureSize); } set { _icon.imageTextureSize = value; _iconTextureSize = value; } }
	public Vector3								iconTextureOffset				{ get { return(_icon.imageTextureOffset); } set { _icon.imageTextureOffset = value; _iconTextureOffset = value; } }
	public Color32								iconColor2						{ get { return(_iconColor2); } set { _iconColor2 = value; } }
	public bool									isPulse							{ get { return(_isPulse); } set { _isPulse = value; } }
	public syvelinIGui3dItem						item							{ get { return(_base.item); } }
	public syvelinIGui3dMeshText					text							{ get { return(_base.text); } }
	/// <summary>
	/// onAwake sets _zHeight to the base height minus 0.001, so a base of 0.01 gives 0.01 + 0.009 =
	/// 0.019.
	/// </summary>
	public float								zHeight							{ get { return(_base.zHeight + _zHeight); } }
	
	
	//#	===============================================================
	//#	Global Variables
	//#	===============================================================
	syvelinGui3dButtonProController					_base					= new syvelinGui3dButtonProController();
	syvelinIGui3dImageProController					_icon					= null;
	float										_minWidth				= 0f;
	
	/// <summary>
	/// Stays -1 until the ID setter assigns a value.
	/// </summary>
	private int id = -1;
	
	syvelinGui3dEveRemoteControlButtonProEvent				_onClickedCallback		= null;
	syvelinGui3dEveRemoteControlButtonProEvent				_onUpCallback			= null;
	syvelinGui3dEveRemoteControlButtonProEvent				_onDownCallback			= null;
	
	Texture2D					_icon2					= null;
	
	/// <summary>
	/// _iconTexture, _iconColor, _iconTextureOffset and _iconTextureSize hold the first icon's
	/// state while icon2 is shown, so that it can be put back later.
	/// </summary>
	Texture2D					_iconTexture			= null;

	Vector3						_iconTextureSize2		= Vector3.zero;
	Vector3						_iconTextureOffset2		= Vector3.zero;
	Vector3						_iconTextureSize		= Vector3.zero;
	Vector3						_iconTextureOffset		= Vector3.zero;

	Color32						_iconColor2				= new Color32( 0, 0, 0, 0 );
	Color32						_iconColor				= new Color32( 0, 0, 0, 0 );
	bool						_isPulse				= false;
	/// <summary>
	/// True while a switch-mode click has left icon2 showing.
	/// </summary>
	bool						_switchState			= false;
	
	/// <summary>
	/// A default Vector3 has z = 0, so this is 0 until onAwake sets it.
	/// </summary>
	float						_zHeight				= new Vector3().z;
	
	
	//#	===============================================================
	//#	Global Methods
	//#	===============================================================
	public void		Update()
	{
		_base.Update();
		
		// The layout is rebuilt on every Update.
		update_presentation();
	}
	
	
	public void		onAwake( MonoBehaviour behaviour )
	{
		_base.onAwake( behaviour );
		
		_base.onGfxStateCallback		+= onGfxState;
		
		//	Initialize widget text
		_base.text.text					= "text";
		_base.text.Update();
		
		//# Initialize item mesh.
		_base.item.mesh.texture			= null;
		_base.item.mesh.color			= syvelin.Unity.Gui.System.skin.eveBackgroundColorB;
		_base.item.mesh.texture			= syvelin.Unity.Gui.System.skin.eveBackgroundTexture;
		_base.item.mesh.Update();
		
		_base.onClickedCallback			+= OnClicked;
		_base.onDownCallback			+= OnDown;
		_base.onUpCallback				+= OnUp;
		
		item.onScreenChangedCallback	+= onScreenChanged;
		item.onLayerChangedCallback		+= onLayerChanged;
		item.onSizeChangedCallback		+= onSizeChanged;
		item.onTransparencyCallback		+= onTransparencyChanged;

		Vector3						iBasePosition	= Vector3.zero;

		// The offset of 0.001 from the base height keeps the icon at a different depth from the
		// base mesh.
		iBasePosition.z		= _base.zHeight - 0.001f;
		
		
		_icon								= syvelin.Unity.Gui.System.CreateImage();
		// Parenting to the base item makes the icon move with the button.
		_icon.item.transform.parent			= _base.item.transform;
		_icon.item.name						= "_icon";
		_icon.text.text						= string.Empty;
		_icon.text.fontSize					= msUtility.CalculateHeightRow( 0f ) * 0.3f;
		_icon.text.Update();
		_icon.item.mesh.texture				= null;
		_icon.item.mesh.color				= new Color( 0.0f, 0.0f, 0.0f, 0.0f );
		
		_icon.image							= syvelin.Unity.Gui.System.skin.itemBackgroundTexture;
		_icon.letterBox						= true;
		_icon.item.isInteractive			= false;
		// This click handler only forwards to _onClickedCallback and does not swap the icon.
		_icon.item.selectionCallbacks.onClickedCallback	+= (syvelinSelectionManager.SelectionData oData) =>
		{
			if( (_onClickedCallback != null))
			{
				_onClickedCallback( this );
			}
		};
		
		_zHeight						= iBasePosition.z;
	}
	
	public void		onDestroy()
	{
		_base.onDestroy();
	}

	void 	onScreenChanged(float w, float h)
	{
		update_presentation();
	}
	
	void 	onLayerChanged(GameObject oObj, int previousLayer)
	{
		// One layer value is given to both the base item and the icon.
		_base.item.layer = _icon.item.layer = oObj.layer;
	}
	
	void 	onSizeChanged(syvelinIGui3dItem oObj , Vector3 newSize, Vector3 previousSize)
	{
		update_presentation();
	}
	
	void 	onTransparencyChanged(float transparency)
	{
		// Transparency goes to the base item and the icon together.
		_base.item.transparency                 = _icon.item.transparency     =         transparency;
	}
	private void onGfxState(
		syvelinIGui3dButtonProController sender,
		syvelinGui3dButtonProController.EGfxState eState ){}
	
	void	update_presentation()
	{
		float width, x1, y1;
		
		// The button's height is the icon's side length, because the icon is kept square.
		width = _base.item.size.y;
		
		_icon.item.size = new Vector3(  width, width );
		
		_icon.item.transform.localPosition = new Vector3(0 , 0 , _base.item.transform.localPosition.z - 0.001f);

		// With no image, the icon is made fully transparent and the text is centred. Width is set
		// to 0, so when there is text only the text width counts.
		if( _icon.image == null )
		{
			_icon.imageColor		= new Color( 0.0f, 0.0f, 0.0f, 0.0f );
			
			_base.text.offset = new Vector3(0 , 0);
			_base.text.anchor = TextAnchor.MiddleCenter;
			
			width = 0.0f;
		}
		else
		{
			_base.text.offset = new Vector3(_icon.item.size.x , 0);
			_base.text.anchor = TextAnchor.MiddleLeft;
		}
		
		_base.text.Update();
		// With empty text, width becomes the height again, so the button is at least square and
		// the icon is centred. For example, height 0.1, text width 0 and minWidth 0.3 give a
		// button width of 0.3 and an icon x of (0.3 - 0.1) / 2 = 0.1.
		if(	_base.text.text == string.Empty)
		{
			width = _base.item.size.y;
			
			if(width + _base.text.textBounds.size.x < _minWidth)
			{
				_base.item.size		= new Vector3( _minWidth, _base.item.size.y );
			}
			else
			{
				_base.item.size		= new Vector3( width + _base.text.textBounds.size.x, _base.item.size.y );
			}
			
			_icon.item.transform.localPosition = new Vector3((_base.item.size.x - _icon.item.size.x) / 2 , _icon.item.transform.localPosition.y , _icon.item.transform.localPosition.z);
		}
		else
		{
			
			// With text, 0.05 of padding is added. For example, an icon of 0.1, text width 0.4 and
			// minWidth 0.3 give a width of 0.55.
			if(width + _base.text.textBounds.size.x + 0.05f < _minWidth)
			{
				_base.item.size		= new Vector3( _minWidth, _base.item.size.y );
			}
			else
			{
				_base.item.size		= new Vector3( width + _base.text.textBounds.size.x + 0.05f, _base.item.size.y );
			}
		}
		//	Item scale calculations
		{
			var bLetterBoxOffset		= new Vector2();
			
			bLetterBoxOffset	= syvelin.Unity.Gui.System.mainCamera.pixelSize;
			// The y offset is twice the x offset, and multiplying x by 1 leaves it unchanged.
			bLetterBoxOffset.y	= bLetterBoxOffset.x * 2f;
			bLetterBoxOffset.x	*= 1f;
			
			// The mesh scale shrinks in proportion to the item's size. For example, an x offset of
			// 0.002 on a 0.5 by 0.1 item gives x1 = 1 - 0.004 = 0.996 and y1 = 1 - 0.004 / 0.1 =
			// 0.96.
			x1			= 1 - (bLetterBoxOffset.x / _base.item.size.x);
			y1			= 1 - (bLetterBoxOffset.y / _base.item.size.y);
			
			_base.item.mesh.scale	= new Vector3( x1, y1 );
			_base.item.mesh.Update();
		}
	}
	
	void	OnClicked( syvelinIGui3dButtonProController sender )
	{
		// Switch mode: the first click saves the current icon and shows icon2, and the next click
		// restores it. If icon2 is null, nothing is swapped and _switchState does not change.
		if( _isPulse == false )
		{
			if(_switchState == true)
			{
				if(icon2 != null)
				{
					// The icon property returns _icon, so this writes the same image.
					icon.image					= _iconTexture;
					icon.imageColor				= _iconColor;
					icon.imageTextureOffset		= _iconTextureOffset;
					icon.imageTextureSize		= _iconTextureSize;
					_switchState				= false;
				}
			}
			else
			{
				if(icon2 != null)
				{
					_iconTexture				= _icon.image;
					_iconColor					= _icon.imageColor;
					_iconTextureOffset			= _icon.imageTextureOffset;
					_iconTextureSize			= _icon.imageTextureSize;
					_icon.image					= _icon2;
					_icon.imageColor			= _iconColor2;
					_icon.imageTextureOffset	= _iconTextureOffset2;
					_icon.imageTextureSize		= _iconTextureSize2;
					_switchState				= true;
				}
				
			}
		}
		
		// The callback runs in both modes, after any icon swap.
		if( (_onClickedCallback != null))
		{
			_onClickedCallback( this );
		}
	}
	
	void	OnDown( syvelinIGui3dButtonProController sender )
	{
		// Pulse mode: pressing saves the current icon and shows icon2, and OnUp puts the saved
		// icon back. _switchState is not touched.
		if( _isPulse == true )
		{
			if(icon2 != null)
			{
				_iconTexture		= _icon.image;
				_iconColor			= _icon.imageColor;
				_iconTextureOffset	= _icon.imageTextureOffset;
				_iconTextureSize	= _icon.imageTextureSize;
				_icon.image			= _icon2;
				_icon.imageColor	= _iconColor2;
				_icon.imageTextureOffset = _iconTextureOffset2;
				_icon.imageTextureSize = _iconTextureSize2;
			}
		}
		
		if( (_onDownCallback != null))
		{
			_onDownCallback( this );
		}
	}
	
	void	OnUp( syvelinIGui3dButtonProController sender )
	{
		if( _isPulse == true )
		{
			if(icon2 != null)
			{
				// This restores the state saved in OnDown, so it depends on OnDown having run
				// first.
				icon.image 					= _iconTexture;
				icon.imageColor 			= _iconColor;
				icon.imageTextureOffset 	= _iconTextureOffset;
				icon.imageTextureSize 		= _iconTextureSize;
			}
		}
		
		if( (_onUpCallback != null))
		{
			_onUpCallback( this );
		}
	}
	
	/// <summary>
	/// Takes selection data rather than a button and only forwards to _onClickedCallback, leaving
	/// the icon state as it is.
	/// </summary>
	void	OnClicked( syvelinSelectionManager.SelectionData oData )
	{
		if( (_onClickedCallback != null))
		{
			_onClickedCallback( this );
		}
	}
}
