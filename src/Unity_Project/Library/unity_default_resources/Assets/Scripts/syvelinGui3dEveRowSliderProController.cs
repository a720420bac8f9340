/*
 * Builds a row holding a slider. It wraps a syvelinGui3dEveRowProController and adds a slider
 * parented to the row's item, with the slider's own mesh made invisible. onAwake must run before
 * Update or the size and screen callbacks, because they lay out the slider it creates. Releasing
 * the slider's handle reports first to the slide-change callback with the handle button, then to
 * the value-change callback with this row.
 */
using UnityEngine;
using syvelin.Unity;

public class syvelinGui3dEveRowSliderProController : syvelinIGui3dBaseController, syvelinIGui3dEveRowSliderProController
{
	private syvelinGui3dEveRowProController	_baseItem			= new syvelinGui3dEveRowProController();
	
	/// <summary>
	/// Created by onAwake; null until then.
	/// </summary>
	private syvelinIGui3dSliderProController oSlider			= null;
	
	private float						_zHeight			= 0.0f;
	
	private syvelinGui3dEveRowSliderProEvent	_onValueChangeCallback	= null;
	
	/// <summary>
	/// Remembered so the onClickedCallback setter can detach it before attaching a replacement.
	/// </summary>
	private syvelinGui3dEveRowProEvent		_onClickedCallback		= null;
	
	private syvelinGui3dButtonProEvent		_onSlideChangeCallback	= null;
	
	public syvelinIGui3dSliderProController		slider
	{
		get	{ return ( oSlider ); }
	}
	
	public syvelinGui3dEveRowProController 		baseItemRow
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
	
	public syvelinGui3dEveRowSliderProEvent		onValueChangeCallback
	{
		get	{ return ( _onValueChangeCallback ); }
		set	{ _onValueChangeCallback = value; }
	}
	
	public syvelinGui3dEveRowProEvent			onClickedCallback
	{
		get	{ return ( _onClickedCallback ); }
		// Removing the old handler first makes reassignment replace it rather than stack it.
		set	{ _baseItem.onClickedCallback -= _onClickedCallback; _onClickedCallback = value; _baseItem.onClickedCallback += _onClickedCallback; }
	}
	
	public syvelinGui3dButtonProEvent			onSlideChangeCallback
	{
		get	{ return ( _onSlideChangeCallback ); }
		set	{ _onSlideChangeCallback = value; }
	}
	
	public syvelinGui3dEveRowProEvent			onClick
	{
		get	{ return ( _baseItem.onClickedCallback ); }
		set	{ _baseItem.onClickedCallback = value; }
	}
	
	public void Update()
	{
		update_presentation();
	}
	
	//
	// Block Creation
	//
	
	public void onAwake( MonoBehaviour behaviour )
	{		
		_baseItem.onAwake( behaviour );
		
		// Callbacks
		
		{
			syvelinIGui3dItem		oItem;
						
			oItem = _baseItem.item;
			oItem.onScreenChangedCallback		+= onScreenChanged;
			oItem.onLayerChangedCallback		+= onLayerChanged;
			oItem.onSizeChangedCallback			+= onSizeChanged;
			oItem.onTransparencyCallback		+= onTransparencyChanged;
		}
		
		// Creation
		
		const float			kkZ				= -0.001f;
		
		Vector3				sizeContours	= new Vector3( 0.0f, 0.0f, kkZ );
		
		oSlider = syvelin.Unity.Gui.System.CreateSlider();
		{
			oSlider.item.transform.parent = _baseItem.item.transform;
			
			// With no texture and a colour whose alpha is 0, the slider's own mesh draws nothing.
			oSlider.item.mesh.texture = null;
			oSlider.item.mesh.color = new Color( 0.0f, 0.0f, 0.0f, 0.0f );
			// the value is set when the handler is released
			oSlider.handler.onUpCallback += delegate( syvelinIGui3dButtonProController sender )
			{
				// The slide handler receives the released handle button; the value handler then
				// receives this row.
				if( _onSlideChangeCallback != null )
				{
					_onSlideChangeCallback( sender );
				}
				if( _onValueChangeCallback != null )
				{
					_onValueChangeCallback( this );
				}
			};
		}
				
		// Only zHeight takes the -0.001 value; the slider's local z is left as created.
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
	}
	
	private void onSizeChanged( syvelinIGui3dItem oObj, Vector3 newSize, Vector3 previousSize )
	{
		update_presentation();
	}
	
	private void onTransparencyChanged( float transparency )
	{
	}
	
	private void update_presentation()
	{
		// The slider is half the row wide and 0.9 of msUtility.CalculateHeightRow(0) high, and
		// keeps the row's depth. Example: row (10, 2) with row height 1 gives a 5 × 0.9 slider.
		oSlider.item.size = new Vector3( _baseItem.item.size.x / 2.0f, msUtility.CalculateHeightRow( 0.0f ) * 0.9f, _baseItem.item.size.z );
		// Starts at half the row width and is shifted down by half the spare height; continuing
		// the example, x = 5 and y = -(2 - 0.9) / 2 = -0.55, with the current z kept.
		oSlider.item.transform.localPosition = new Vector3( _baseItem.item.size.x / 2.0f, -( _baseItem.item.size.y - oSlider.item.size.y ) / 2.0f, oSlider.item.transform.localPosition.z );
		
	}
}
