/*
 * Builds a colour picker out of 3D GUI items: a hue and saturation circle with a draggable handle,
 * a brightness slider, a text item and a 6 by 2 grid of preset buttons, all created in onAwake and
 * parented under the host GameObject. The state is hue, saturation and brightness, each clamped to
 * 0..1, plus the resulting Color. SetColor and SetHSB push that state into the widgets through
 * update_handlers_from_hsb. Dragging the handle, moving the slider or clicking a preset writes
 * back into the state and fires the colour callback when the colour differs. update_presentation
 * relays out the children on every Update, screen change and size change, so onAwake must run
 * before any other member.
 */
using UnityEngine;

public class syvelinGui3dColorProController : syvelinIGui3dBaseController, syvelinIGui3dColorProController
{
	MonoBehaviour						_behaviour				= null;

	syvelinGui3dItem						_baseItem				= null;

	syvelinGui3dMeshText					_textItem				= null;
	syvelinIGui3dSliderProController		_brightnessHandler		= null;
	syvelinGui3dMeshColorCircle				_colorMesh				= null;
	syvelinIGui3dButtonProController		_colorHandler			= null;
	/// <summary>
	/// Local z given to the handle when it is created; dragging and HSB updates reset the handle to
	/// this z so it stays in front of the circle.
	/// </summary>
	float								_colorHandlerZPosition	= 0.0f;
	syvelinIGui3dButtonMatrixProController	_presetsHandler			= null;

	float								_saturation				= 0.0f;
	float								_hue					= 0.0f;

	float								_zHeight				= 0.0f;
	/// <summary>
	/// Handle position for zero saturation, that is the circle centre corrected by half the handle
	/// size; update_presentation sets it and it stays zero until the first layout.
	/// </summary>
	Vector3								_colorHandlerOffset		= Vector3.zero;

	syvelinGui3dColorProEvent				_onColorChangeCallback			= null;
	syvelinGui3dColorProPresetEvent			_onColorPresetChangeCallback	= null;

	/// <summary>
	/// Indexed like the matrix buttons; 12 equals the 6 by 2 matrix built in onAwake, and
	/// SetPresetColor ignores ids outside 0..11.
	/// </summary>
	Color32[]							_presets				= new Color32[ 12 ];

	Color								_color					= Color.white;
	float								_brightness				= 1.0f;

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

	public Color color
	{
		get { return _color; }
	}

	public float hue
	{
		get { return _hue; }
	}
	
	public float saturation
	{
		get { return _saturation; }
	}
	
	public float brightness
	{
		get { return _brightness; }
	}

	/// <summary>
	/// HSB is derived from the new colour and clamped, then the handle and slider are moved before
	/// listeners hear of the change; an equal colour does nothing.
	/// </summary>
	public void SetColor( Color color )
	{
		if ( _color != color )
		{
			_color = color;

			HSBColor hsb = HSBColor.FromColor( _color );

			_hue		= Mathf.Clamp( hsb.h, 0.0f, 1.0f );
			_saturation	= Mathf.Clamp( hsb.s, 0.0f, 1.0f );
			_brightness	= Mathf.Clamp( hsb.b, 0.0f, 1.0f );

			update_handlers_from_hsb();

			if ( _onColorChangeCallback != null )
				_onColorChangeCallback( this, _color );
		}
	}

	/// <summary>
	/// Values are clamped to 0..1 before storing, then the handle and slider follow and the colour
	/// callback fires.
	/// </summary>
	public void SetHSB( float h, float s, float b )
	{
		if ( ( h != _hue ) || ( s != _saturation ) || ( b != _brightness ) )
		{
			_hue		= Mathf.Clamp( h, 0.0f, 1.0f );
			_saturation	= Mathf.Clamp( s, 0.0f, 1.0f );
			_brightness	= Mathf.Clamp( b, 0.0f, 1.0f );

			_color = HSBColor.ToColor( new HSBColor( h, s, b ) );

			update_handlers_from_hsb();

			if ( _onColorChangeCallback != null )
				_onColorChangeCallback( this, _color );
		}
	}
	
	public void SetPresetColor( int id, Color color )
	{
		// Presets are stored as Color32 with 8 bits per channel, so the stored value is cast back
		// to Color before comparing.
		if ( ( id > -1 ) && ( id < _presets.Length ) && ( (Color)_presets[ id ] != color ) )
		{
			_presets[ id ] = color;

			syvelinIGui3dButtonProController button = _presetsHandler.GetButton( id );

			button.item.mesh.color = _presets[ id ];

			if ( _onColorPresetChangeCallback != null )
				_onColorPresetChangeCallback( this, id, _presets[ id ] );
		}
	}

	public syvelinGui3dColorProEvent onColorChangeCallback
	{
		set { _onColorChangeCallback = value; }
		get { return _onColorChangeCallback; }
	}

	public syvelinGui3dColorProPresetEvent onColorPresetChangeCallback
	{
		set { _onColorPresetChangeCallback = value; }
		get { return _onColorPresetChangeCallback; }
	}

	//
	// Init
	//
	public void onAwake( MonoBehaviour behaviour )
	{
		_behaviour = behaviour;
	
		GameObject go = _behaviour.gameObject;

		// item
		_baseItem = new syvelinGui3dItem();
		_baseItem.Init( go, go.GetComponent< BoxCollider >(), this );

		_baseItem.onScreenChangedCallback		+= onScreenChanged;
		_baseItem.onLayerChangedCallback		+= onLayerChanged;
		_baseItem.onSizeChangedCallback			+= onSizeChanged;
		_baseItem.onTransparencyCallback		+= onTransparencyChanged;

		_baseItem.mesh.color = syvelin.Unity.Gui.System.skin.backgroundColor;
	
		Vector3 position = new Vector3( 0.0f, 0.0f, -0.001f );

		// text
		{
			_textItem = new syvelinGui3dMeshText();
			_textItem.Init();
			
			_textItem.gameObject.name	= "_textItem";
			_textItem.text				= string.Empty;
			_textItem.anchor			= TextAnchor.MiddleCenter;
			_textItem.color				= syvelin.Unity.Gui.System.skin.textColor;
			_textItem.gameObject.transform.parent			= go.transform;
			_textItem.gameObject.transform.localPosition	= position;
		}

		position.z += -0.001f;

		// brightness handler
		{
			_brightnessHandler = syvelin.Unity.Gui.System.CreateSlider();
			_brightnessHandler.item.name						= "_brightnessHandler";
			_brightnessHandler.item.transform.parent			= go.transform;
			_brightnessHandler.item.transform.localPosition		= position;
			
			_brightnessHandler.text.text						= string.Empty;

			_brightnessHandler.text.anchor						= TextAnchor.UpperLeft;
			_brightnessHandler.text.Update();
			
			// The 0..1 range matches brightness, so the slider position is used directly as
			// brightness in onBrightnessChange.
			_brightnessHandler.min								= 0.0f;
			_brightnessHandler.max								= 1.0f;
			_brightnessHandler.step								= 0.0f;
			
			_brightnessHandler.item.mesh.isEmpty				= true;

			_brightnessHandler.onChangeCallback					+= onBrightnessChange;
		}
		
		// color mesh
		{
			_colorMesh = new syvelinGui3dMeshColorCircle();
			_colorMesh.Init();
			
			_colorMesh.gameObject.name						= "_colorMesh";
			_colorMesh.gameObject.transform.parent			= go.transform;
			_colorMesh.gameObject.transform.localPosition	= position;
		
			_colorMesh.steps								= 64;
			_colorMesh.thickness							= 0.2f;
			_colorMesh.Rebuild();

			_colorMesh.color								= Color.white;
			_colorMesh.texture								= syvelin.Unity.Gui.System.skin.borderTexture;
		}

		position.z += -0.001f;

		// color handler
		{
			_colorHandler = syvelin.Unity.Gui.System.CreateButton();
			_colorHandler.item.name						= "_colorHandler";
			_colorHandler.item.transform.parent			= go.transform;
			_colorHandler.item.transform.localPosition	= position;
		
			_colorHandlerZPosition						= position.z;

			_colorHandler.label							= string.Empty;
			_colorHandler.onGfxStateCallback			= onGfxColorHandler;

			_colorHandler.item.mesh.texture				= syvelin.Unity.Gui.System.skin.itemBackgroundTexture;
			_colorHandler.item.mesh.color				= Color.white;

			_colorHandler.onClickedCallback				+= onHandlerColorClicked;
			_colorHandler.item.isDraggable				= true;
			_colorHandler.item.selectionCallbacks.onDragCallback			+= onHandlerColorDrag;
		}

		// presets handler
		{
			_presetsHandler = syvelin.Unity.Gui.System.CreateButtonMatrix();
			_presetsHandler.item.name						= "_presetsHandler";
			_presetsHandler.item.transform.parent			= go.transform;
			_presetsHandler.item.transform.localPosition	= position;
			
			// 6 columns by 2 rows gives the 12 buttons that the loop below pairs with _presets by
			// index.
			_presetsHandler.CreateMatrix( 6, 2 );
			
			_presetsHandler.item.mesh.isEmpty				= true;
			
			for ( int i = 0; i < _presetsHandler.count; i++ )
			{
				syvelinIGui3dButtonProController button = _presetsHandler.GetButton( i );
				
				button.text.text					= string.Empty;
				button.item.mesh.texture			= syvelin.Unity.Gui.System.skin.itemBackgroundTexture;
				button.item.mesh.color				= Color.black;
			
				// A long press stores the current colour in the preset (onPresetSave); a plain
				// click applies the preset (onPresetClicked).
				button.longDown						= true;
				button.onLongDownCallback			+= onPresetSave;
				button.onClickedCallback			+= onPresetClicked;
				button.onGfxStateCallback			= onGfxPreset;
				
				_presets[ i ] = Color.black;
			}
		}

		// Ends at -0.003, the frontmost offset of any child.
		_zHeight = position.z;
	}
	
	//
	// Term
	//
	public void onDestroy()
	{
		_colorMesh.Term();
		_textItem.Term();
		
		_baseItem.Term();
	}
	
	void onScreenChanged( float w, float h )
	{
		update_presentation();
	}
	
	void onLayerChanged( GameObject oObj, int previousLayer )
	{
		int layer = oObj.layer;

		_textItem				.gameObject	.layer = layer;
		_colorMesh				.gameObject	.layer = layer;														
		_colorHandler			.item		.layer = layer;					
		_brightnessHandler		.item		.layer = layer;
		_presetsHandler			.item		.layer = layer;
	}
	
	void onSizeChanged( syvelinIGui3dItem oObj, Vector3 newSize, Vector3 previousSize )
	{
		update_presentation();
	}
	
	void onTransparencyChanged( float transparency )
	{
		_textItem				.transparency	= transparency;
		_colorMesh				.transparency	= transparency;
		_colorHandler			.item.transparency= transparency;
		_brightnessHandler		.item.transparency= transparency;
		_presetsHandler			.item.transparency= transparency;
	}
	
	/// <summary>
	/// A sender that is not in the matrix gives -1 and is ignored; states other than Selected and
	/// NotSelected leave the colour as it is.
	/// </summary>
	void onGfxPreset( syvelinIGui3dButtonProController sender, syvelinGui3dButtonProController.EGfxState eState )
	{
		int id = _presetsHandler.GetButtonID( sender );

		if ( id == -1 )
			return;

		switch( eState )
		{
			case syvelinGui3dButtonProController.EGfxState.Selected			: sender.item.mesh.color = syvelin.Unity.Gui.System.skin.selectionColor; break;
			case syvelinGui3dButtonProController.EGfxState.NotSelected		: sender.item.mesh.color = _presets[ id ]; break;
		}
	}
	
	void onPresetClicked( syvelinIGui3dButtonProController sender )
	{
		int id = _presetsHandler.GetButtonID( sender );
		
		if ( id == -1 )
			return;

		// Going through SetColor moves the handle and slider and raises the colour callback.
		SetColor( _presets[ id ] );
	}

	void onPresetSave( syvelinIGui3dButtonProController sender )
	{
		int id = _presetsHandler.GetButtonID( sender );
		
		if ( id == -1 )
			return;

		if ( _presets[ id ] != _color )
		{
			_presets[ id ] = _color;
	
			sender.item.mesh.color = _presets[ id ];

			if ( _onColorPresetChangeCallback != null )
				_onColorPresetChangeCallback( this, id, _presets[ id ] );
		}
	}

	/// <summary>
	/// Hue and saturation are kept and the handle is tinted even when the colour is unchanged; the
	/// slider is not set back here, since it is the source of the value.
	/// </summary>
	void onBrightnessChange( syvelinIGui3dSliderProController sender )
	{
		_brightness = sender.position;

		_brightness = Mathf.Clamp( _brightness, 0.0f, 1.0f );
	
		Color color = HSBColor.ToColor( new HSBColor( _hue, _saturation, _brightness, 1.0f ) );

		_colorHandler.item.mesh.color = color;

		if ( _color != color )
		{
			_color = color;

			if ( _onColorChangeCallback != null )
				_onColorChangeCallback( this, _color );
		}
	}
	
	void onGfxColorHandler( syvelinIGui3dButtonProController sender, syvelinGui3dButtonProController.EGfxState eState )
	{
	}

	/// <summary>
	/// Clicking the handle resets to hue 0, saturation 0 and brightness 1 (white), which puts the
	/// handle back at the circle centre.
	/// </summary>
	void onHandlerColorClicked( syvelinIGui3dButtonProController sender )
	{
		_hue		= 0.0f;
		_saturation	= 0.0f;
		_brightness	= 1.0f;

		Color color = HSBColor.ToColor( new HSBColor( _hue, _saturation, _brightness, 1.0f ) );

		if ( _color != color )
		{
			_color = color;
			
			update_handlers_from_hsb();

			if ( _onColorChangeCallback != null )
				_onColorChangeCallback( this, _color );
		}
	}

	/// <summary>
	/// The handle has already been moved by dragging; this keeps it inside the circle and turns its
	/// position into hue and saturation. Example: circle width 1.0 and handle width 0.25 give r =
	/// 0.375; a drag 0.5 from the centre is pulled back to 0.375 along the same direction, and
	/// saturation is 0.5 / 0.375, clamped to 1.
	/// </summary>
	void onHandlerColorDrag( syvelinSelectionManager.SelectionData oData )
	{
		Vector3 position = _colorHandler.item.transform.localPosition;

		Vector3 delta = position - _colorHandlerOffset;
		
		Vector3 dir	= delta.normalized;

		float r			= _colorMesh.size.x - _colorHandler.item.size.x;		// size between our color circle edges and the handler size

		r *= 0.5f;

		// dist is taken before the handle is clamped, so saturation can exceed 1 here until the
		// clamp below.
		float dist		= delta.magnitude;
		
		if ( dist > r )
		{
			Vector3 pos = dir * r;
			
			pos.z		= position.z;
			position	= pos + _colorHandlerOffset;
		}
		
		position.z = _colorHandlerZPosition;
		
		_colorHandler.item.transform.localPosition = position;

		float dotY	= Vector3.Dot( Vector3.up, dir );
		float dotX	= Vector3.Dot( Vector3.left, dir );

		// This inverts the angle used in update_handlers_from_hsb: right gives hue 1 (the same as
		// 0), up gives 0.75 and left gives 0.5, because atan2 gets y and the negated x.
		_hue		= ( Mathf.PI + Mathf.Atan2( dotY, dotX ) ) / ( Mathf.PI * 2.0f );
		_saturation	= dist / r;

		_hue		= Mathf.Clamp( _hue, 0.0f, 1.0f );
		_saturation	= Mathf.Clamp( _saturation, 0.0f, 1.0f );

		Color color = HSBColor.ToColor( new HSBColor( _hue, _saturation, _brightness, 1.0f ) );

		_colorHandler.item.mesh.color = color;

		if ( _color != color )
		{
			_color = color;

			if ( _onColorChangeCallback != null )
				_onColorChangeCallback( this, _color );
		}
	}

	/// <summary>
	/// Places the handle from hue and saturation at angle hue·2π + π/2, measured with sin for x and
	/// cos for y. Example: hue 0.25 gives angle π, which points straight down; with saturation 0.5
	/// and r 0.375 the handle sits 0.1875 below the centre. It also tints the handle and moves the
	/// brightness slider.
	/// </summary>
	void update_handlers_from_hsb()
	{
		Vector3 position = _colorHandler.item.transform.localPosition;

		float a = ( _hue * Mathf.PI * 2.0f ) + ( Mathf.PI * 0.5f );

		Vector3 dir = new Vector3( Mathf.Sin( a ), Mathf.Cos( a ), position.z );

		float r	= _colorMesh.size.x - _colorHandler.item.size.x;		// size between our color circle edges and the handler size
		
		r *= 0.5f;

		Vector3 pos = dir * r * _saturation;

		position = pos + _colorHandlerOffset;
		
		position.z = _colorHandlerZPosition;
		
		_colorHandler.item.transform.localPosition = position;

		_colorHandler.item.mesh.color = _color;

		_brightnessHandler.SetPosition( _brightness );
	}

	void update_presentation()
	{
		float sizeFactor_brightnessHandleHeight	= 0.15f;	// percentage of the height
		float sizeFactor_colorCircleSize		= 0.65f;	// width of pre map

		_textItem.containerSize = _baseItem.size;
		_textItem.Update();

		// The slider spans the full width and 15% of the height.
		_brightnessHandler.item.size = new Vector3( _baseItem.size.x, _baseItem.size.y * sizeFactor_brightnessHandleHeight );
		
		float brightnessHandlerHeight = _brightnessHandler.item.size.y;

		// color mesh
		{
			// The square from LetterBox is scaled to 65%, then shrunk by the slider height on both
			// axes.
			Vector3 colorMeshMapSize	= syvelinMathUtility.LetterBox( _baseItem.size, new Vector3( _baseItem.size.x, _baseItem.size.x ) );

			colorMeshMapSize			*= sizeFactor_colorCircleSize;
			
			colorMeshMapSize.x			-= brightnessHandlerHeight;
			colorMeshMapSize.y			-= brightnessHandlerHeight;
		
			Vector3 position			= _colorMesh.transform.localPosition;
			position.x					= ( _baseItem.size.x - colorMeshMapSize.x ) * 0.5f;
			position.y					= ( _baseItem.size.y - colorMeshMapSize.y ) * -0.5f;
			// This replaces the centred y from the line above, so the top edge of the circle sits
			// just below the slider band.
			position.y					= -brightnessHandlerHeight;
			Vector3 colorMeshPosition	= position;
			
			_colorMesh.transform.localPosition	= position;
			_colorMesh.size						= colorMeshMapSize;
			_colorMesh.Update();

			position	= _colorHandler.item.transform.localPosition;
			position.x	= colorMeshPosition.x + ( colorMeshMapSize.x * 0.5f );
			// Centre of the circle. The handle is a quarter of the circle size and is shifted by
			// half its own size, so zero saturation centres it. Example: a circle 0.5 wide at
			// (0.25, -0.15) has its centre at (0.5, -0.4), and a 0.125 handle gives the offset
			// (0.4375, -0.3375).
			position.y	= colorMeshPosition.y + ( colorMeshMapSize.y * -0.5f );

			Vector3 scale		= _colorMesh.size * 0.25f;

			position.x			-= scale.x * 0.5f;
			position.y			+= scale.y * 0.5f;

			_colorHandlerOffset	= position;

			_colorHandler.item.transform.localPosition	= position;
			_colorHandler.item.size						= scale;

			// The offset has just changed, so the handle is placed again from the current HSB.
			update_handlers_from_hsb();
		}

		// The presets take the height left below the slider and the circle, and their top edge is
		// set at the bottom edge of the circle.
		_presetsHandler.item.size = new Vector3( _baseItem.size.x, _baseItem.size.y - ( _brightnessHandler.item.size.y + _colorMesh.size.y ) );

		Vector3 presetsHandlerPosition = _presetsHandler.item.transform.localPosition;

		presetsHandlerPosition.y = _colorMesh.transform.localPosition.y + -_colorMesh.size.y;

		_presetsHandler.item.transform.localPosition = presetsHandlerPosition;
	}
}
