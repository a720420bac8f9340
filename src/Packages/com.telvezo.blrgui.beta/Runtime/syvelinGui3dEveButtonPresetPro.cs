/*
 * Drives a 3D GUI button that can act as a push button or a toggle. onAwake builds three things: a
 * base item on the host GameObject's BoxCollider, a shade mesh parented under it, and a centred
 * text mesh. It also subscribes to the item's screen, layer, size, transparency and press events.
 * Each press event, each selected or disable change, and each resize works out one EGfxState and
 * passes it to set_state. set_state stores that state and then either hands it to
 * onGfxStateCallback or recolours the background and text from the skin. With toggle on, a click
 * flips selected and the other handlers show the current selection; with toggle off, the button
 * shows Selected only while held. onAwake must run before any member that touches the base item,
 * shade or text, and onDestroy terminates all three.
 */
using UnityEngine;
//---------------------------------------------------------------------------
public class syvelinGui3dEveButtonPresetProController : syvelinIGui3dBaseController, syvelinIGui3dEveButtonPresetProController
//---------------------------------------------------------------------------
{
	#region syvelinGui3dItemProController implementation

	/// <summary>
	/// The visual states set_state can apply; LongDown draws the normal skin colours at half
	/// strength.
	/// </summary>
	public enum EGfxState
	{
		Selected,
		NotSelected,
		LongDown,
		Disable
	}

	/// <summary>
	/// Host component whose GameObject carries the base item and its BoxCollider.
	/// </summary>
	MonoBehaviour _behaviour;

	syvelinGui3dItem _baseItem;
	/// <summary>
	/// Overlay mesh under the base item, exposed as secondImage; update_presentation keeps its size
	/// and scale matched to the base.
	/// </summary>
	syvelinGui3dMesh _shade;
	syvelinGui3dMeshText _textItem;
	/// <summary>
	/// Local z offset of the text from the base, set to -0.001 in onAwake.
	/// </summary>
	float _zHeight;

	/// <summary>
	/// Chooses toggle or push behaviour in every press handler and in update_presentation.
	/// </summary>
	bool _toggle = false;
	bool _selected = false;
	/// <summary>
	/// Last state passed to set_state; Draw reapplies it without recomputing it.
	/// </summary>
	EGfxState _eGfxState = EGfxState.NotSelected;

	#region syvelinIGui3dItemProController properties
	//--------------------------------
	public syvelinGui3dMesh secondImage
	{
		get { return _shade; }
		set { _shade = value; }
	}
	//--------------------------------
	public float shadeAlpha
	{
		set
		{
			// Replaces the whole colour with white at the given alpha, so any tint on the shade is
			// dropped; the getter reads alpha only.
			_shade.color = new Color( 1.0f, 1.0f, 1.0f, value );
			_shade.Update();
		}

		get
		{
			return _shade.color.a;
		}
	}
	//--------------------------------
	public syvelinIGui3dItem item
	{
		get { return _baseItem; }
	}
	//--------------------------------
	public syvelinIGui3dMeshText text
	{
		get { return _textItem; }
	}
	//--------------------------------
	public float zHeight
	{
		get { return _zHeight; }
	}
	//--------------------------------
	public void Update()
	{
		update_presentation();
	}
	//--------------------------------
	public string label
	{
		get { return _textItem.text; }
		set
		{
			// Skips the text mesh rebuild when the label is unchanged.
			if( _textItem.text != value )
			{
				_textItem.text = value;
				_textItem.Update();
			}
		}
	}
	//--------------------------------
	public bool toggle
	{
		get { return _toggle; }
		set { _toggle = value; }
	}
	//--------------------------------
	public bool selected
	{
		get { return _selected; }
		set 
		{
			// onSelect runs only on a real change, so assigning the current value fires no
			// onSelectCallback.
			if( _selected != value )
			{
				_selected = value;

				onSelect();
			}
		}
	}
	//--------------------------------
	public bool disable
	{
		// Disable is held inverted, as the base item's isInteractive flag.
		get { return !_baseItem.isInteractive; }
		set
		{
			// Example: setting disable true on an interactive button compares true with false,
			// sets isInteractive false, and onDisable shows Disable.
			if( _baseItem.isInteractive != !value )
			{
				_baseItem.isInteractive = !value;

				onDisable();
			}
		}
	}
	//--------------------------------
	public bool longDown
	{
		get { return _baseItem.selectionCallbacks.enableLongDown; }
		set
		{
			// Clearing before adding keeps onLongDown attached at most once when longDown is set
			// true repeatedly, and also removes any other handler on that slot.
			_baseItem.selectionCallbacks.enableLongDown = value;
			_baseItem.selectionCallbacks.onLongDownCallback = null;

			if( value == true )
			{
				_baseItem.selectionCallbacks.onLongDownCallback += onLongDown;
			}
		}
	}
	//--------------------------------
	public void Draw()
	{
		update_gfx();
	}
	//--------------------------------
	#endregion

	#region syvelinIGui3dItemProController callback properties
	syvelinGui3dButtonPresetProEvent _onDownCallback;
	/// <summary>
	/// Each event below is invoked with this controller after the internal state handling; a null
	/// event is skipped.
	/// </summary>
	public syvelinGui3dButtonPresetProEvent onDownCallback
	{
		get { return _onDownCallback; }
		set { _onDownCallback = value; }
	}
	syvelinGui3dButtonPresetProEvent _onLongDownCallback;
	public syvelinGui3dButtonPresetProEvent onLongDownCallback
	{
		get { return _onLongDownCallback; }
		set { _onLongDownCallback = value; }
	}
	syvelinGui3dButtonPresetProEvent _onClickedCallback;
	public syvelinGui3dButtonPresetProEvent onClickedCallback
	{
		get { return _onClickedCallback; }
		set { _onClickedCallback = value; }
	}
	syvelinGui3dButtonPresetProEvent _onLostClickCallback;
	public syvelinGui3dButtonPresetProEvent onLostClickCallback
	{
		get { return _onLostClickCallback; }
		set { _onLostClickCallback = value; }
	}
	syvelinGui3dButtonPresetProEvent _onUpCallback;
	public syvelinGui3dButtonPresetProEvent onUpCallback
	{
		get { return _onUpCallback; }
		set { _onUpCallback = value; }
	}
	syvelinGui3dButtonPresetProEvent _onSelectCallback;
	public syvelinGui3dButtonPresetProEvent onSelectCallback
	{
		get { return _onSelectCallback; }
		set { _onSelectCallback = value; }
	}
	syvelinGui3dButtonPresetProEvent _onDisableCallback;
	public syvelinGui3dButtonPresetProEvent onDisableCallback
	{
		get { return _onDisableCallback; }
		set { _onDisableCallback = value; }
	}
	/// <summary>
	/// When set, this replaces the built-in skin colouring in set_state entirely.
	/// </summary>
	syvelinGui3dButtonPresetProGfxEvent _onGfxStateCallback;
	public syvelinGui3dButtonPresetProGfxEvent onGfxStateCallback
	{
		get { return _onGfxStateCallback; }
		set { _onGfxStateCallback = value; }
	}
	#endregion

	#region syvelinIGui3dItemProController callback implementation
	//--------------------------------
	public void onAwake( MonoBehaviour behaviour )
	{
		_behaviour = behaviour;

		// Add base item.
		GameObject oObj = _behaviour.gameObject;
		_baseItem = new syvelinGui3dItem();
		_baseItem.Init( oObj, oObj.GetComponent<BoxCollider>(), this );
		_baseItem.onScreenChangedCallback  += onScreenChanged;
		_baseItem.onLayerChangedCallback   += onLayerChanged;
		_baseItem.onSizeChangedCallback    += onSizeChanged;
		_baseItem.onTransparencyCallback   += onTransparencyChanged;

		_baseItem.selectionCallbacks.onDownCallback      += onDown;
		_baseItem.selectionCallbacks.onClickedCallback   += onClicked;
		_baseItem.selectionCallbacks.onLostClickCallback += onLostClick;
		_baseItem.selectionCallbacks.onUpCallback        += onUp;

		// Init base item.
		_baseItem.mesh.color = syvelin.Unity.Gui.System.skin.backgroundColor;
		_baseItem.mesh.texture = syvelin.Unity.Gui.System.skin.backgroundTexture;


		// Add shade.
		GameObject oShadeObj = new GameObject( "_shade" );
		// item returns _baseItem, so this must follow its creation; parenting makes the shade
		// follow the button.
		oShadeObj.transform.parent = item.transform;
		_shade = new syvelinGui3dMesh();
		_shade.Init( oShadeObj );
		_shade.texture = syvelin.Unity.Gui.System.skin.evePresetShadeTexture;
		_shade.color = Color.white;
		_shade.size = item.size;
		_shade.Update();


		// Add text item.
		Vector3 vPosition = new Vector3( 0.0f, 0.0f, -0.001f );
		_textItem = new syvelinGui3dMeshText();
		_textItem.Init();
		_textItem.gameObject.name       = "_textItem";
		_textItem.text                  = "Button";
		_textItem.anchor                = TextAnchor.MiddleCenter;
		_textItem.color                 = syvelin.Unity.Gui.System.skin.textColor;
		_textItem.gameObject.transform.parent        = oObj.transform;
		_textItem.gameObject.transform.localPosition = vPosition;

		_zHeight = vPosition.z;
	}
	//--------------------------------
	public void onDestroy()
	{
		// Children are terminated before the base item.
		_shade.Term();
		_textItem.Term();
		_baseItem.Term();
	}
	//--------------------------------
	void onScreenChanged( float fWidth, float fHeight )
	{
		update_presentation();
	}
	//--------------------------------
	void onLayerChanged( GameObject oObj, int iPreviousLayer )
	{
		int iLayer = oObj.layer;
		// Shade and text follow the base item's layer so they are rendered with it.
		_shade.gameObject.layer = _textItem.gameObject.layer = iLayer;
	}
	//--------------------------------
	void onSizeChanged( syvelinIGui3dItem oObj, Vector3 vNewSize, Vector3 vPreviousSize )
	{
		update_presentation();
	}
	//--------------------------------
	void onTransparencyChanged( float fTransparency )
	{
		float fT = fTransparency;
		// The same transparency goes to shade and text; the base mesh is not changed here.
		_textItem.transparency = _shade.transparency = fT;
	}
	//--------------------------------
	void onDown( syvelinSelectionManager.SelectionData oData )
	{
		// In toggle mode a press previews the state a click will switch to; for example, an
		// unselected toggle shows Selected while held.
		if( _toggle == true )
		{
			if( selected == false )
			{
				set_state( EGfxState.Selected );
			}
			else
			{
				set_state( EGfxState.NotSelected );
			}
		}
		else
		{
			set_state( EGfxState.Selected );
		}

		if( _onDownCallback != null )
		{
			_onDownCallback( this );
		}
	}
	//--------------------------------
	void onLongDown( syvelinSelectionManager.SelectionData oData )
	{
		// The state is first restored and then overridden by LongDown, so onGfxStateCallback
		// receives two calls in a row.
		if( _toggle == true )
		{
			if( selected == true )
			{
				set_state( EGfxState.Selected );
			}
			else
			{
				set_state( EGfxState.NotSelected );
			}
		}
		else
		{
			set_state( EGfxState.NotSelected );
		}
		set_state( EGfxState.LongDown );

		if( _onLongDownCallback != null )
		{
			_onLongDownCallback( this );
		}
	}
	//--------------------------------
	void onClicked( syvelinSelectionManager.SelectionData oData )
	{
		if( _toggle == true )
		{
			// Going through the setter runs onSelect, so onSelectCallback fires and the state is
			// set twice before onClickedCallback.
			selected = !selected;
			if( selected == true )
			{
				set_state( EGfxState.Selected );
			}
			else
			{
				set_state( EGfxState.NotSelected );
			}
		}

		if( _onClickedCallback != null )
		{
			_onClickedCallback( this );
		}
	}
	//--------------------------------
	void onLostClick( syvelinSelectionManager.SelectionData oData )
	{
		// Press released without a click: toggles restore their selection and push buttons return
		// to NotSelected.
		if( _toggle == true )
		{
			if( selected == true )
			{
				set_state( EGfxState.Selected );
			}
			else
			{
				set_state( EGfxState.NotSelected );
			}
		}
		else
		{
			set_state( EGfxState.NotSelected );
		}

		if( _onLostClickCallback != null )
		{
			_onLostClickCallback( this );
		}
	}
	//--------------------------------
	void onUp( syvelinSelectionManager.SelectionData oData )
	{
		if( _toggle == true )
		{
			if( selected == true )
			{
				set_state( EGfxState.Selected );
			}
			else
			{
				set_state( EGfxState.NotSelected );
			}
		}
		else
		{
			set_state( EGfxState.NotSelected );
		}

		if( _onUpCallback != null )
		{
			_onUpCallback( this );
		}
	}
	//--------------------------------
	void onSelect()
	{
		// Only toggles are recoloured here; a push button's selected change still fires
		// onSelectCallback.
		if( _toggle == true )
		{
			if( selected == true )
			{
				set_state( EGfxState.Selected );
			}
			else
			{
				set_state( EGfxState.NotSelected );
			}
		}

		if( _onSelectCallback != null )
		{
			_onSelectCallback( this );
		}
	}
	//--------------------------------
	void onDisable()
	{
		// The setter has already updated isInteractive, so this reads the new value.
		if( _baseItem.isInteractive == true )
		{
			if( _toggle == true )
			{
				if( selected == true )
				{
					set_state( EGfxState.Selected );
				}
				else
				{
					set_state( EGfxState.NotSelected );
				}
			}
			else
			{
				set_state( EGfxState.NotSelected );
			}
		}
		else
		{
			set_state( EGfxState.Disable );
		}
		// Fires on both enabling and disabling.
		if( _onDisableCallback != null )
		{
			_onDisableCallback( this );
		}

	}
	//--------------------------------
	#endregion

	#region syvelinIGui3dItemProController gfx
	//--------------------------------
	void set_state( EGfxState eState )
	{
		// Stored even when the callback does the drawing, so Draw replays the same state.
		_eGfxState = eState;

		if( _onGfxStateCallback != null )
		{
			_onGfxStateCallback( this, eState );
		}
		else
		{
			switch( eState )
			{
				case EGfxState.Selected:
					_baseItem.mesh.color = syvelin.Unity.Gui.System.skin.backgroundSelectedColor;
					_textItem.color      = syvelin.Unity.Gui.System.skin.textSelectedColor;
					_textItem.Update();
					break;

				case EGfxState.NotSelected:
					_baseItem.mesh.color = syvelin.Unity.Gui.System.skin.backgroundColor;
					_textItem.color      = syvelin.Unity.Gui.System.skin.textColor;
					_textItem.Update();
					break;

				case EGfxState.LongDown:
					// Unity's Color multiplied by a float scales all four channels, so alpha
					// halves as well.
					_baseItem.mesh.color = syvelin.Unity.Gui.System.skin.backgroundColor * 0.5f;
					_textItem.color      = syvelin.Unity.Gui.System.skin.textColor * 0.5f;
					_textItem.Update();
					break;

				case EGfxState.Disable:
					_baseItem.mesh.color = syvelin.Unity.Gui.System.skin.backgroundDisabledColor;
					_textItem.color      = syvelin.Unity.Gui.System.skin.textDisabledColor;
					_textItem.Update();
					break;
			}
		}
	}
	//--------------------------------
	void update_gfx()
	{
		set_state( _eGfxState );
	}
	//--------------------------------
	void update_presentation()
	{
		// Sizing the text container to the button lets the MiddleCenter anchor centre the label.
		_textItem.containerSize = _baseItem.size;
		_textItem.Update();

		// Uses the same state choice as onDisable, so a resize never leaves a stale press colour.
		if( _baseItem.isInteractive == true )
		{
			if( _toggle == true )
			{
				if( selected == true )
				{
					set_state( EGfxState.Selected );
				}
				else
				{
					set_state( EGfxState.NotSelected );
				}
			}
			else
			{
				set_state( EGfxState.NotSelected );
			}
		}
		else
		{
			set_state( EGfxState.Disable );
		}

		_shade.size = _baseItem.size;
		_shade.scale = _baseItem.mesh.scale;
		// Example: with the base at local z 0, the shade sits at -0.001, the same depth as the
		// text.
		_shade.gameObject.transform.localPosition = new Vector3( 0.0f, 0.0f, _baseItem.transform.localPosition.z - 0.001f );
		_shade.Update();
	}
	//--------------------------------
	#endregion

	#endregion
}
