/*
 * Builds a row with a three-way shutter selector. It wraps a syvelinGui3dEveRowProController for
 * the row itself and adds three toggle buttons (left arrow, hand, right arrow) parented to the
 * host behaviour's GameObject. onAwake must run first, because it creates the buttons that Update,
 * the row-item callbacks and Get/SetValue all dereference. SetValue keeps the choice exclusive: it
 * selects one button, clears the other two and swaps their textures between the normal and
 * selected icon atlases, while GetValue reads the choice back as 1, 2 or 3. Clicks report through
 * one value-change callback, and every frame, size or screen change re-lays the buttons along the
 * right end of the row.
 */
using UnityEngine;
using syvelin.Unity;

public class syvelinGui3dEveRowShutterProController : syvelinIGui3dBaseController, syvelinIGui3dEveRowShutterProController
{
	
	/// <summary>
	/// Host behaviour stored by onAwake; its GameObject becomes the parent of the three buttons.
	/// </summary>
	private MonoBehaviour				_behaviour				= null;
	
	/// <summary>
	/// Row this controller wraps; most public properties forward to it, and onAwake initialises it
	/// before any button is created.
	/// </summary>
	private syvelinGui3dEveRowProController	_baseItem				= new syvelinGui3dEveRowProController();
	
	private syvelinIGui3dButtonProController _arrowLeft				= null;
	
	private syvelinIGui3dButtonProController _arrowRight			= null;
	
	private syvelinIGui3dButtonProController _hand					= null;
	
	/// <summary>
	/// Z offset given to the buttons; it stays 0 until onAwake sets it to -0.001.
	/// </summary>
	private float						_zHeight				= 0.0f;
	
	/// <summary>
	/// Backing field shared by onValueChangeCallback and onShutterChangeCallback, so assigning
	/// either one replaces what the other returns.
	/// </summary>
	private syvelinGui3dEveRowShutterProEvent	_onValueChangeCallback	= null;
	
	/// <summary>
	/// Handler attached to the row through onClickedCallback, remembered so the setter can detach
	/// it before attaching a new one.
	/// </summary>
	private syvelinGui3dEveRowProEvent		_onClickedCallback		= null;
	
	public syvelinGui3dEveRowProController baseItemRow
	{
		get	{ return ( _baseItem ); }
	}
	
	public syvelinIGui3dItem					item
	{
		get	{ return ( _baseItem.item ); }
	}	
	
	public syvelinIGui3dMeshText				text
	{
		get	{ return ( _baseItem.text ); }
	}	
	
	public float							zHeight
	{
		get	{ return ( _zHeight ); }
	}
	
	public bool								isFeedbackBarVisible
	{
		get	{ return ( _baseItem.isFeedbackBarVisible ); }
		set	{ _baseItem.isFeedbackBarVisible = value; }
	}
	
	public bool								isArrowSubMenuVisible
	{
		get	{ return ( _baseItem.isArrowSubMenuVisible ); }
		set	{ _baseItem.isArrowSubMenuVisible = value; }
	}
	
	public syvelinGui3dEveRowShutterProEvent		onValueChangeCallback
	{
		get	{ return ( _onValueChangeCallback ); }
		set	{ _onValueChangeCallback = value; }
	}
	
	public syvelinGui3dEveRowProEvent				onClickedCallback
	{
		get	{ return ( _onClickedCallback ); }
		// Removing the old handler before adding the new one makes reassignment replace it rather
		// than stack it; other handlers on the row are left attached.
		set	{ _baseItem.onClickedCallback -= _onClickedCallback; _onClickedCallback = value; _baseItem.onClickedCallback += _onClickedCallback; }
	}
	
	public syvelinGui3dEveRowShutterProEvent		onShutterChangeCallback
	{
		get	{ return ( _onValueChangeCallback ); }
		set	{ _onValueChangeCallback = value; }
	}
	
	public syvelinGui3dEveRowProEvent				onClick
	{
		get	{ return ( _baseItem.onClickedCallback ); }
		// Passes straight through to the row's onClickedCallback with a plain assignment, not the
		// remove-then-add done by onClickedCallback.
		set	{ _baseItem.onClickedCallback = value; }
	}
	
	/// <summary>
	/// Re-lays the buttons every frame as well as on size and screen changes, so onAwake must have
	/// created them first.
	/// </summary>
	public void Update()
	{
		update_presentation();
	}
	
	//
	// Block Creation
	//
	
	public void onAwake( MonoBehaviour behaviour )
	{
		_behaviour = behaviour;
		
		GameObject	oObj	= _behaviour.gameObject;
		
		// The row is awakened first because its item is needed just below, both for subscribing
		// and as the reference size for layout.
		_baseItem.onAwake( behaviour );
		
		// Callbacks
		
		{
			syvelinIGui3dItem		oItem;
						
			oItem = _baseItem.item;
			// These subscriptions carry the row's screen, layer, size and transparency changes on
			// to the three buttons.
			oItem.onScreenChangedCallback		+= onScreenChanged;
			oItem.onLayerChangedCallback		+= onLayerChanged;
			oItem.onSizeChangedCallback			+= onSizeChanged;
			oItem.onTransparencyCallback		+= onTransparencyChanged;
		}
		
		// Creation
		
		const float			kkZ				= -0.001f;
		
		// Only the z of this vector is used: it puts each button at -0.001 from the row in local
		// space and becomes zHeight.
		Vector3				sizeContours	= new Vector3( 0.0f, 0.0f, kkZ );
		
		Vector4				transformUV;
		
		_arrowLeft = syvelin.Unity.Gui.System.CreateButton();
		{
			_arrowLeft.item.gameObject.transform.parent = oObj.transform;
			// Keeps whatever x and y the new button already has; update_presentation positions it
			// later.
			_arrowLeft.item.gameObject.transform.localPosition = new Vector3( _arrowLeft.item.gameObject.transform.localPosition.x, _arrowLeft.item.gameObject.transform.localPosition.y, sizeContours.z );
			_arrowLeft.text.text = string.Empty;
			_arrowLeft.item.mesh.texture = syvelin.Unity.Gui.System.skin.eveIcons.texture;
			// Get returns a Vector4 whose x,y are used as the icon's UV size and z,w as its UV
			// offset, as the next two lines show.
			transformUV = syvelin.Unity.Gui.System.skin.eveIcons.Get( "arrow" );
			_arrowLeft.item.mesh.textureSize = new Vector2( transformUV.x, transformUV.y );
			_arrowLeft.item.mesh.textureOffset = new Vector2( transformUV.z, transformUV.w );
			// As toggles, the buttons keep a selected flag, and that flag is what SetValue writes
			// and GetValue reads as the shutter state.
			_arrowLeft.toggle = true;
			// When this button is drawn selected, it takes the selected arrow icon and tint,
			// resets the other two buttons to the normal icons in white and raises the
			// value-change callback; their selected flags are not touched, and nothing happens
			// when this button is not selected.
			_arrowLeft.onGfxStateCallback = delegate( syvelinIGui3dButtonProController sender, syvelinGui3dButtonProController.EGfxState eState ) 
			{
				if( sender.selected )
				{
					sender.item.mesh.texture = syvelin.Unity.Gui.System.skin.eveIconsSelected.texture;
					// transformUV is the onAwake local captured by the delegate; each value is
					// read right after the Get that produced it.
					transformUV = syvelin.Unity.Gui.System.skin.eveIconsSelected.Get( "arrow" );
					sender.item.mesh.textureSize = new Vector2( transformUV.x, transformUV.y );
					sender.item.mesh.textureOffset = new Vector2( transformUV.z, transformUV.w );
					sender.item.mesh.color = syvelin.Unity.Gui.System.skin.eveSelectionColor;
					
					_arrowRight.item.mesh.texture = syvelin.Unity.Gui.System.skin.eveIcons.texture;
					transformUV = syvelin.Unity.Gui.System.skin.eveIcons.Get( "arrow" );
					_arrowRight.item.mesh.textureSize = new Vector2( transformUV.x, transformUV.y );
					_arrowRight.item.mesh.textureOffset = new Vector2( transformUV.z, transformUV.w );
					_arrowRight.item.mesh.color = Color.white;
					
					_hand.item.mesh.texture = syvelin.Unity.Gui.System.skin.eveIcons.texture;
					transformUV = syvelin.Unity.Gui.System.skin.eveIcons.Get( "hand" );
					_hand.item.mesh.textureSize = new Vector2( transformUV.x, transformUV.y );
					_hand.item.mesh.textureOffset = new Vector2( transformUV.z, transformUV.w );
					_hand.item.mesh.color = Color.white;
					
					if( _onValueChangeCallback != null )
					{
						_onValueChangeCallback( this );
					}
				}
			};
			_arrowLeft.item.mesh.color = Color.white;
			// The toggle is followed by SetValue(1), which sets this button selected and the other
			// two deselected, so every click leaves the left arrow as the chosen state before the
			// callback fires.
			_arrowLeft.onClickedCallback += delegate( syvelinIGui3dButtonProController sender ) 
			{
				sender.selected = !sender.selected;
				SetValue( 1 ); // Sending left and no hand

				if( _onValueChangeCallback != null )
				{
					_onValueChangeCallback( this );
				}
			};
		}
		
		_arrowRight = syvelin.Unity.Gui.System.CreateButton();
		{
			_arrowRight.item.gameObject.transform.parent = oObj.transform;
			_arrowRight.item.gameObject.transform.localPosition = new Vector3( _arrowRight.item.gameObject.transform.localPosition.x, _arrowRight.item.gameObject.transform.localPosition.y, sizeContours.z );
			_arrowRight.text.text = string.Empty;
			_arrowRight.item.mesh.texture = syvelin.Unity.Gui.System.skin.eveIcons.texture;
			transformUV = syvelin.Unity.Gui.System.skin.eveIcons.Get( "arrow" );
			_arrowRight.item.mesh.textureSize = new Vector2( transformUV.x, transformUV.y );
			_arrowRight.item.mesh.textureOffset = new Vector2( transformUV.z, transformUV.w );
			_arrowRight.toggle = true;
			_arrowRight.onGfxStateCallback = delegate( syvelinIGui3dButtonProController sender, syvelinGui3dButtonProController.EGfxState eState ) 
			{
				if( sender.selected )
				{
					sender.item.mesh.texture = syvelin.Unity.Gui.System.skin.eveIconsSelected.texture;
					transformUV = syvelin.Unity.Gui.System.skin.eveIconsSelected.Get( "arrow" );
					sender.item.mesh.textureSize = new Vector2( transformUV.x, transformUV.y );
					sender.item.mesh.textureOffset = new Vector2( transformUV.z, transformUV.w );
					sender.item.mesh.color = syvelin.Unity.Gui.System.skin.eveSelectionColor;

					_arrowLeft.item.mesh.texture = syvelin.Unity.Gui.System.skin.eveIcons.texture;
					transformUV = syvelin.Unity.Gui.System.skin.eveIcons.Get( "arrow" );
					_arrowLeft.item.mesh.textureSize = new Vector2( transformUV.x, transformUV.y );
					_arrowLeft.item.mesh.textureOffset = new Vector2( transformUV.z, transformUV.w );
					_arrowLeft.item.mesh.color = Color.white;
					
					_hand.item.mesh.texture = syvelin.Unity.Gui.System.skin.eveIcons.texture;
					transformUV = syvelin.Unity.Gui.System.skin.eveIcons.Get( "hand" );
					_hand.item.mesh.textureSize = new Vector2( transformUV.x, transformUV.y );
					_hand.item.mesh.textureOffset = new Vector2( transformUV.z, transformUV.w );
					_hand.item.mesh.color = Color.white;
					
					if( _onValueChangeCallback != null )
					{
						_onValueChangeCallback( this );
					}
				}
			};
			// Rotates this button's UV mapping by 180 degrees so the shared arrow icon faces the
			// opposite way to the left arrow.
			_arrowRight.item.mesh.RotateUV( 180.0f );
			_arrowRight.item.mesh.color = Color.white;
			_arrowRight.onClickedCallback += delegate( syvelinIGui3dButtonProController sender ) 
			{
				sender.selected = !sender.selected;
				// Value 3 selects the right arrow, with the same toggle-then-SetValue sequence as
				// the left arrow's click.
				SetValue( 3 );

				if( _onValueChangeCallback != null )
				{
					_onValueChangeCallback( this );
				}
			};
		}
		
		_hand = syvelin.Unity.Gui.System.CreateButton();
		{
			_hand.item.gameObject.transform.parent = oObj.transform;
			_hand.item.gameObject.transform.localPosition = new Vector3( _hand.item.gameObject.transform.localPosition.x, _hand.item.gameObject.transform.localPosition.y, sizeContours.z );
			_hand.text.text = string.Empty;
			_hand.item.mesh.texture = syvelin.Unity.Gui.System.skin.eveIcons.texture;
			transformUV = syvelin.Unity.Gui.System.skin.eveIcons.Get( "hand" );
			_hand.item.mesh.textureSize = new Vector2( transformUV.x, transformUV.y );
			_hand.item.mesh.textureOffset = new Vector2( transformUV.z, transformUV.w );
			_hand.toggle = true;
			// Same redraw as the arrows' versions, except the hand's version does not raise the
			// value-change callback.
			_hand.onGfxStateCallback = delegate( syvelinIGui3dButtonProController sender, syvelinGui3dButtonProController.EGfxState eState ) 
			{
				if( sender.selected )
				{
					sender.item.mesh.texture = syvelin.Unity.Gui.System.skin.eveIconsSelected.texture;
					transformUV = syvelin.Unity.Gui.System.skin.eveIconsSelected.Get( "hand" );
					sender.item.mesh.textureSize = new Vector2( transformUV.x, transformUV.y );
					sender.item.mesh.textureOffset = new Vector2( transformUV.z, transformUV.w );
					sender.item.mesh.color = syvelin.Unity.Gui.System.skin.eveSelectionColor;

					_arrowLeft.item.mesh.texture = syvelin.Unity.Gui.System.skin.eveIcons.texture;
					transformUV = syvelin.Unity.Gui.System.skin.eveIcons.Get( "arrow" );
					_arrowLeft.item.mesh.textureSize = new Vector2( transformUV.x, transformUV.y );
					_arrowLeft.item.mesh.textureOffset = new Vector2( transformUV.z, transformUV.w );
					_arrowLeft.item.mesh.color = Color.white;
					
					_arrowRight.item.mesh.texture = syvelin.Unity.Gui.System.skin.eveIcons.texture;
					transformUV = syvelin.Unity.Gui.System.skin.eveIcons.Get( "arrow" );
					_arrowRight.item.mesh.textureSize = new Vector2( transformUV.x, transformUV.y );
					_arrowRight.item.mesh.textureOffset = new Vector2( transformUV.z, transformUV.w );
					_arrowRight.item.mesh.color = Color.white;
				}
			};
			_hand.item.mesh.color = Color.white;
			// A click makes the hand the chosen state (value 2) through SetValue and then reports
			// it.
			_hand.onClickedCallback += delegate( syvelinIGui3dButtonProController sender ) 
			{
				sender.selected = !sender.selected;
				SetValue( 2 ); // Only hand, no left, no right

				if( _onValueChangeCallback != null )
				{
					_onValueChangeCallback( this );
				}
			};
		}
				
		// Exposes the -0.001 offset given to the buttons.
		_zHeight = sizeContours.z;
	}
	
	public void onDestroy()
	{
		_baseItem.onDestroy();
	}
	
	//
	// Callback
	//
	
	private void onScreenChanged( float w, float h )
	{
		update_presentation();
	}
	
	private void onLayerChanged( GameObject oObj, int previousLayer )
	{
		// Reads the new layer from the row's GameObject, so previousLayer is not needed; the three
		// buttons follow it.
		int		layer = oObj.layer;

		_arrowLeft.item.layer = layer;
		_arrowRight.item.layer = layer;
		_hand.item.layer = layer;
	}
	
	private void onSizeChanged( syvelinIGui3dItem oObj, Vector3 newSize, Vector3 previousSize )
	{
		update_presentation();
	}
	
	private void onTransparencyChanged( float transparency )
	{
		// The row's transparency is passed unchanged to all three buttons.
		float		localTransparency = transparency;
	
		_arrowLeft.item.transparency = localTransparency;
		_arrowRight.item.transparency = localTransparency;
		_hand.item.transparency = localTransparency;
	}
	
	/// <summary>
	/// Lays the buttons right to left at the row's right end, each a square half of
	/// msUtility.CalculateHeightRow(0); the 0.06-of-width sizes are overwritten before any position
	/// is computed. Example: row size (10, 2) and row height 1 give 0.5-wide icons, right arrow x =
	/// 10 - 0.5 - 0.25 = 9.25, hand x = 8.75, left arrow x = 10 - 0.5 - 0.25 - 1.0 = 8.25, all at y
	/// = -1 + 0.25 = -0.75.
	/// </summary>
	private void update_presentation()
	{
		Vector3	newSize 					= _baseItem.item.size;
		
		// Arrow
		
		_arrowLeft.item.size = new Vector3( newSize.x * 0.06f, newSize.x * 0.06f, 0.0f );
		_arrowRight.item.size = new Vector3( newSize.x * 0.06f, newSize.x * 0.06f, 0.0f );
		
		Vector3 newPosRight = _arrowRight.item.gameObject.transform.localPosition;
		_arrowRight.item.size = new Vector3( msUtility.CalculateHeightRow( 0.0f ) / 2.0f, msUtility.CalculateHeightRow( 0.0f ) / 2.0f, 0.0f );
		// Places the right arrow one and a half icon widths in from the row's right end.
		newPosRight.x = newSize.x - _arrowRight.item.size.x - _arrowRight.item.size.x * 0.5f;
		newPosRight.y = -newSize.y / 2.0f + _arrowRight.item.size.y / 2.0f;
		_arrowRight.item.gameObject.transform.localPosition = newPosRight;
		
		_hand.item.size = new Vector3( newSize.x * 0.06f, newSize.x * 0.06f, 0.0f );
		
		Vector3 newPosHand = _hand.item.gameObject.transform.localPosition;
		_hand.item.size = new Vector3( msUtility.CalculateHeightRow( 0.0f ) / 2.0f, msUtility.CalculateHeightRow( 0.0f ) / 2.0f, 0.0f );
		// Subtracts one right-arrow width more, putting the hand next to the right arrow.
		newPosHand.x = newSize.x - _hand.item.size.x - _hand.item.size.x * 0.5f - _arrowRight.item.size.x;
		newPosHand.y = -newSize.y / 2.0f + _hand.item.size.y / 2.0f;
		_hand.item.gameObject.transform.localPosition = newPosHand;
		
		Vector3 newPosLeft = _arrowLeft.item.gameObject.transform.localPosition;
		_arrowLeft.item.size = new Vector3( msUtility.CalculateHeightRow( 0.0f ) / 2.0f, msUtility.CalculateHeightRow( 0.0f ) / 2.0f, 0.0f );
		// Subtracts two hand widths, which puts the left arrow one icon width left of the hand
		// when all icons share one size.
		newPosLeft.x = newSize.x - _arrowLeft.item.size.x - _arrowLeft.item.size.x * 0.5f - _hand.item.size.x * 2.0f;
		newPosLeft.y = -newSize.y / 2.0f + _arrowLeft.item.size.y / 2.0f;
		_arrowLeft.item.gameObject.transform.localPosition = newPosLeft;
	}
	
	/// <summary>
	/// Reads the state back by priority: right arrow (3), then hand (2), then left arrow (1);
	/// returns -1 when no button is selected.
	/// </summary>
	public int GetValue( )
	{
		int				value	= -1;
		
		if( _arrowRight.selected )
		{
			value = 3;
		}
		else if( _hand.selected )
		{
			value = 2;
		}
		else if( _arrowLeft.selected )
		{
			value = 1;
		}
		
		return ( value );
	}
	
	
	/// <summary>
	/// The enum is cast to int, so only members whose value is 1, 2 or 3 have an effect.
	/// </summary>
	public void SetValue( syvelinIGui3dEveRowShutterProController.eStateShutter newValue )
	{
		SetValue( (int)newValue );
	}
	
	/// <summary>
	/// Makes the chosen button the only selected one and paints it with the selected icon and
	/// selection colour, and the others with the normal icon in white. Any value other than 1, 2 or
	/// 3 matches no case and changes nothing. This method contains no call to
	/// onValueChangeCallback; the click handlers make that call after SetValue returns.
	/// </summary>
	public void SetValue( int newValue )
	{
		int				value = newValue;
		Vector4			transformUV;
		
		transformUV = syvelin.Unity.Gui.System.skin.eveIcons.Get( "arrow" );
		
		// 3  - ( ArrowRight = selected )
		// 2  - ( Hand = selected )
		// 1  - ( ArrowLeft = selected )
		
		switch( value )
		{
		case 3:
			_arrowRight.selected = true;
			_hand.selected = false;
			_arrowLeft.selected = false;

			_arrowRight.item.mesh.texture = syvelin.Unity.Gui.System.skin.eveIconsSelected.texture;
			transformUV = syvelin.Unity.Gui.System.skin.eveIconsSelected.Get( "arrow" );
			_arrowRight.item.mesh.textureSize = new Vector2( transformUV.x, transformUV.y );
			_arrowRight.item.mesh.textureOffset = new Vector2( transformUV.z, transformUV.w );
			_arrowRight.item.mesh.color = syvelin.Unity.Gui.System.skin.eveSelectionColor;
			
			_arrowLeft.item.mesh.texture = syvelin.Unity.Gui.System.skin.eveIcons.texture;
			transformUV = syvelin.Unity.Gui.System.skin.eveIcons.Get( "arrow" );
			_arrowLeft.item.mesh.textureSize = new Vector2( transformUV.x, transformUV.y );
			_arrowLeft.item.mesh.textureOffset = new Vector2( transformUV.z, transformUV.w );
			_arrowLeft.item.mesh.color = Color.white;
			
			_hand.item.mesh.texture = syvelin.Unity.Gui.System.skin.eveIcons.texture;
			transformUV = syvelin.Unity.Gui.System.skin.eveIcons.Get( "hand" );
			_hand.item.mesh.textureSize = new Vector2( transformUV.x, transformUV.y );
			_hand.item.mesh.textureOffset = new Vector2( transformUV.z, transformUV.w );
			_hand.item.mesh.color = Color.white;
			
			break;
		case 2:
			_arrowRight.selected = false;
			_hand.selected = true;
			_arrowLeft.selected = false;

			_hand.item.mesh.texture = syvelin.Unity.Gui.System.skin.eveIconsSelected.texture;
			transformUV = syvelin.Unity.Gui.System.skin.eveIconsSelected.Get( "hand" );
			_hand.item.mesh.textureSize = new Vector2( transformUV.x, transformUV.y );
			_hand.item.mesh.textureOffset = new Vector2( transformUV.z, transformUV.w );
			_hand.item.mesh.color = syvelin.Unity.Gui.System.skin.eveSelectionColor;
			
			_arrowLeft.item.mesh.texture = syvelin.Unity.Gui.System.skin.eveIcons.texture;
			transformUV = syvelin.Unity.Gui.System.skin.eveIcons.Get( "arrow" );
			_arrowLeft.item.mesh.textureSize = new Vector2( transformUV.x, transformUV.y );
			_arrowLeft.item.mesh.textureOffset = new Vector2( transformUV.z, transformUV.w );
			_arrowLeft.item.mesh.color = Color.white;
			
			_arrowRight.item.mesh.texture = syvelin.Unity.Gui.System.skin.eveIcons.texture;
			transformUV = syvelin.Unity.Gui.System.skin.eveIcons.Get( "arrow" );
			_arrowRight.item.mesh.textureSize = new Vector2( transformUV.x, transformUV.y );
			_arrowRight.item.mesh.textureOffset = new Vector2( transformUV.z, transformUV.w );
			_arrowRight.item.mesh.color = Color.white;
			break;
		case 1:
			_arrowRight.selected = false;
			_hand.selected = false;
			_arrowLeft.selected = true;

			_arrowLeft.item.mesh.texture = syvelin.Unity.Gui.System.skin.eveIconsSelected.texture;
			transformUV = syvelin.Unity.Gui.System.skin.eveIconsSelected.Get( "arrow" );
			_arrowLeft.item.mesh.textureSize = new Vector2( transformUV.x, transformUV.y );
			_arrowLeft.item.mesh.textureOffset = new Vector2( transformUV.z, transformUV.w );
			_arrowLeft.item.mesh.color = syvelin.Unity.Gui.System.skin.eveSelectionColor;
			
			_arrowRight.item.mesh.texture = syvelin.Unity.Gui.System.skin.eveIcons.texture;
			transformUV = syvelin.Unity.Gui.System.skin.eveIcons.Get( "arrow" );
			_arrowRight.item.mesh.textureSize = new Vector2( transformUV.x, transformUV.y );
			_arrowRight.item.mesh.textureOffset = new Vector2( transformUV.z, transformUV.w );
			_arrowRight.item.mesh.color = Color.white;
			
			_hand.item.mesh.texture = syvelin.Unity.Gui.System.skin.eveIcons.texture;
			transformUV = syvelin.Unity.Gui.System.skin.eveIcons.Get( "hand" );
			_hand.item.mesh.textureSize = new Vector2( transformUV.x, transformUV.y );
			_hand.item.mesh.textureOffset = new Vector2( transformUV.z, transformUV.w );
			_hand.item.mesh.color = Color.white;
			break;
		}
	}
}
