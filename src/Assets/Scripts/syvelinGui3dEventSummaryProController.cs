/*
 * Drives a compact event-summary row with four parts: a toggle button that reports value edits, a
 * rounded border showing the time as HH : MM, a line of one-letter weekday initials with the
 * selected days highlighted, and a second toggle that turns the event on or off. onAwake must run
 * first. It builds every child on the host GameObject, hooks the base item's screen, layer, size
 * and transparency events, and draws the initial state. The maskDays, hours, minutes and disable
 * setters redraw only the part they change. Update and the size and screen callbacks redo
 * everything and lay the children out in proportion to the base item's size. Clicks reach the
 * owner through the three callback fields, each passing this controller.
 */
using System.Globalization;
using UnityEngine;

public class syvelinGui3dEventSummaryProController : syvelinIGui3dBaseController, syvelinIGui3dEventSummaryProController
{
	private	MonoBehaviour						_behaviour;

	private	syvelinGui3dItem						_baseItem;
	private	syvelinGui3dMeshText					_textItem;
	private	syvelinGui3dMeshText					_textDays;
	private	syvelinIGui3dButtonProController		_itemValue;
	private	syvelinIGui3dButtonProController		_itemDisable;
	private	syvelinIGui3dLineBorderProController	_lineBorder;

	/// <summary>
	/// Bit i selects letter i of _daysNames, so bit 0 is Monday and bit 6 is Sunday; higher bits
	/// are never drawn.
	/// </summary>
	private	int									_maskDays		= 0;
	private	byte								_hours			= 0;
	private	byte								_minutes		= 0;
	private	bool								_disable		= false;

	/// <summary>
	/// Each callback receives this controller; a null callback means that event is simply dropped.
	/// </summary>
	private	syvelinGui3dEventSummaryProControllerEvent	_onEditTimeCallback		= null;
	private	syvelinGui3dEventSummaryProControllerEvent	_onEditValueCallback	= null;
	private	syvelinGui3dEventSummaryProControllerEvent	_onStateCallback		= null;

	/// <summary>
	/// Colour tag for selected day letters; onAwake replaces it with the skin's text colour as
	/// #hex.
	/// </summary>
	private	string								_editRichTextColor			= "#FFFFFFFF";
	/// <summary>
	/// Seven initials, Monday first, built once in onAwake and indexed by bit position in
	/// update_gfx_days.
	/// </summary>
	private	string								_daysNames					= string.Empty;

	#region syvelinIGui3dController

	public syvelinIGui3dItem item
	{
		get { return _baseItem; }
	}

	public syvelinIGui3dMeshText text
	{
		get { return _textItem; }
	}	public float zHeight
	{
		get { return 0.0f; }
	}


	#endregion

	#region syvelinIGui3dDialogController

	public	syvelinIGui3dButtonProController	valueController
	{
		get { return _itemValue; }
	}	public	int								maskDays
	{
		get { return _maskDays; }
		set
		{
			// Equal values skip the redraw; any int is stored, but only bits 0 to 6 affect the
			// display.
			if (_maskDays != value)
			{
				_maskDays = value;
				
				update_gfx_days();
			}
		}
	}

	public	byte							hours
	{
		get { return _hours; }
		set
		{
			if (_hours != value)
			{
				_hours = value;
				// Clamped after the equality check, so out-of-range input saturates instead of
				// wrapping; for example, 30 is stored as 23.
				if (_hours > 23) _hours = 23;
				
				update_gfx_time();
			}
		}
	}
	
	public	byte							minutes
	{
		get { return _minutes; }
		set
		{
			if (_minutes != value)
			{
				_minutes = value;
				// Same clamping as hours; for example, 75 is stored as 59.
				if (_minutes > 59) _minutes = 59;

				update_gfx_time();
			}
		}
	}
	
	public	bool							disable
	{
		get { return _disable; }
		set
		{
			if (_disable != value)
			{
				_disable = value;
				
				update_gfx_state();
				// Raised only on a real change, after the border colour and both buttons already
				// reflect the new state.
				if (_onStateCallback != null) _onStateCallback(this);
			}
		}
	}
	
	#endregion

	#region MonoBehavior

	/// <summary>
	/// Rebuilds all three text parts and the whole layout on every call, whether or not anything
	/// changed.
	/// </summary>
	public void Update()
	{		
		update_gfx_time();
		update_gfx_days();
		update_gfx_state();
		
		update_presentation();
	}

	#endregion

	#region syvelinIGui3dEventSummaryProController

	public	syvelinGui3dEventSummaryProControllerEvent	onEditTimeCallback
	{
		get { return _onEditTimeCallback; }
		set { _onEditTimeCallback = value; }
	}

	public	syvelinGui3dEventSummaryProControllerEvent	onEditValueCallback
	{
		get { return _onEditValueCallback; }
		set { _onEditValueCallback = value; }
	}
	
	public	syvelinGui3dEventSummaryProControllerEvent	onStateCallback
	{
		get { return _onStateCallback; }
		set { _onStateCallback = value; }
	}
	
	#endregion
	
	#region Engine Interface

	public	void							onAwake(MonoBehaviour behaviour)
	{
		_behaviour	= behaviour;
		
		GameObject oBehaviourObj = _behaviour.gameObject;
		
		_baseItem						= new syvelinGui3dItem();
		_baseItem.Init(oBehaviourObj, oBehaviourObj.GetComponent<BoxCollider>(), this);
		
		_baseItem.onScreenChangedCallback		+= onScreenChanged;
		_baseItem.onLayerChangedCallback		+= onLayerChanged;
		_baseItem.onSizeChangedCallback			+= onSizeChanged;
		_baseItem.onTransparencyCallback		+= onTransparencyChanged;
		
		// A click on the background area itself asks the owner to edit the time; the value button
		// has its own callback.
		_baseItem.selectionCallbacks.onClickedCallback		+= onEditTime;

		_baseItem.mesh.color						= syvelin.Unity.Gui.System.skin.backgroundColor;
		_baseItem.mesh.texture						= syvelin.Unity.Gui.System.skin.backgroundTexture;

		// Every child sits 0.001 along -z from the background so it does not share the
		// background's depth.
		Vector3 vBlendOffset						= new Vector3(0.0f, 0.0f, -0.001f);

		_textItem									= new syvelinGui3dMeshText();
		_textItem.Init();
		_textItem.gameObject.name					= "_textItem";
		_textItem.text								= string.Empty;
		_textItem.anchor							= TextAnchor.MiddleCenter;
		_textItem.color								= syvelin.Unity.Gui.System.skin.textColor;

		_textItem.gameObject.transform.parent		= oBehaviourObj.transform;
		_textItem.gameObject.transform.localPosition= vBlendOffset;

		_itemValue									= syvelin.Unity.Gui.System.CreateButton();
		_itemValue.item.gameObject.name				= "_itemValue";
		_itemValue.item.gameObject.transform.parent	= oBehaviourObj.transform;
		_itemValue.item.gameObject.transform.localPosition	= vBlendOffset;
		_itemValue.onClickedCallback				+= onEditValue;
		_itemValue.label							= string.Empty;
		_itemValue.toggle							= true;
		_itemValue.item.mesh.texture				= syvelin.Unity.Gui.System.skin.itemBackgroundTexture;

		_lineBorder									= syvelin.Unity.Gui.System.CreateLineBorder();
		_lineBorder.item.gameObject.name			= "_lineBorder";
		_lineBorder.item.gameObject.transform.parent= oBehaviourObj.transform;
		_lineBorder.item.gameObject.transform.localPosition	= vBlendOffset;
		// Makes the time text half again as large as the size the line border was created with.
		_lineBorder.text.fontSize					*= 1.5f;
		_lineBorder.text.lineSpacing				= 0.8f;
		_lineBorder.text.text						= string.Empty;
		_lineBorder.text.Update();

		DateTimeFormatInfo							dtfi = CultureInfo.CurrentCulture.DateTimeFormat;
		string[]									oDayNames = dtfi.DayNames;
		// DayNames is indexed by DayOfWeek with Sunday at 0, so the loop collects Monday to
		// Saturday and Sunday is appended last, giving a Monday-first string of seven letters.
		for (int i = 1; i < oDayNames.Length; ++i)
		{
			_daysNames								+= oDayNames[i].Substring(0, 1);
		}
		_daysNames									+= oDayNames[0].Substring(0, 1);

		_textDays									= new syvelinGui3dMeshText();
		_textDays.Init();
		_textDays.gameObject.name					= "_textDays";
		_textDays.text								= _daysNames;
		_textDays.anchor							= TextAnchor.UpperLeft;
		// The whole string defaults to the disabled colour; update_gfx_days wraps selected letters
		// in colour tags that override it.
		_textDays.color								= syvelin.Unity.Gui.System.skin.textDisabledColor;
		_textDays.lineSpacing						= 0.8f;

		_textDays.gameObject.transform.parent		= oBehaviourObj.transform;
		_textDays.gameObject.transform.localPosition= vBlendOffset;

		_itemDisable								= syvelin.Unity.Gui.System.CreateButton();
		_itemDisable.item.gameObject.name			= "_itemDisable";
		_itemDisable.item.gameObject.transform.parent	= oBehaviourObj.transform;
		_itemDisable.item.gameObject.transform.localPosition	= vBlendOffset;
		_itemDisable.label							= string.Empty;
		_itemDisable.toggle							= true;
		_itemDisable.item.mesh.texture				= syvelin.Unity.Gui.System.skin.itemBackgroundTexture;
		
		_itemDisable.onSelectCallback				+= onDisableSelection;

		// Set before the update_gfx_days call below, so selected days use the skin colour rather
		// than the initial white.
		_editRichTextColor							= "#" + syvelinMathUtility.ColorToHex(syvelin.Unity.Gui.System.skin.textColor);

		// Draws the starting state explicitly, because the setters redraw only on change and the
		// default values never trigger them.
		update_gfx_time();
		update_gfx_days();
		update_gfx_state();
	}
	
	public	void							onDestroy()
	{
		_textDays.Term();
		_textItem.Term();
		
		_baseItem.Term();
	}

	#endregion

	#region Local

	void onScreenChanged(float w, float h)
	{
		update_presentation();
	}

	void onLayerChanged(GameObject oObj, int previousLayer)
	{
		// Layer changes on the base are copied to all five children so they render together.
		_itemValue.item.layer = oObj.layer;
		_textItem.gameObject.layer = oObj.layer;
		_textDays.gameObject.layer = oObj.layer;
		_lineBorder.item.layer = oObj.layer;
		_itemDisable.item.layer = oObj.layer;
	}

	void onSizeChanged(syvelinIGui3dItem oObj, Vector3 newSize, Vector3 previousSize)
	{
		update_presentation();
	}

	void onTransparencyChanged(float transparency)
	{
		// Transparency is pushed to every child so the whole row fades as one.
		_itemValue.item.transparency = transparency;
		_textItem.transparency = transparency;
		_textDays.transparency = transparency;
		_lineBorder.item.transparency = transparency;
		_itemDisable.item.transparency = transparency;
	}

	void onEditTime(syvelinSelectionManager.SelectionData oData)
	{
		if (_onEditTimeCallback != null) _onEditTimeCallback(this);
	}

	void onEditValue(syvelinIGui3dButtonProController sender)
	{
		if (_onEditValueCallback != null) _onEditValueCallback(this);
	}

	void onDisableSelection(syvelinIGui3dButtonProController sender)
	{
		// The toggle reads as enabled when selected. update_gfx_state writes selected back as
		// !_disable; if that raises this handler, the same value arrives and the setter's equality
		// check ends it.
		disable = !sender.selected;
	}

	void update_gfx_state()
	{
		if (_disable)
		{
			_lineBorder.text.color			= syvelin.Unity.Gui.System.skin.textDisabledColor;
		}
		else
		{
			_lineBorder.text.color			= syvelin.Unity.Gui.System.skin.textColor;
		}
		_lineBorder.text.Update();
		
		// The value button is greyed out together with the event.
		_itemValue.disable					= _disable;
		_itemDisable.selected				= !_disable;
	}

	void update_gfx_time()
	{
		// D2 pads to two digits, so hours 7 and minutes 5 give "07 : 05".
		_lineBorder.text.text				= _hours.ToString("D2") + " : " + _minutes.ToString("D2");
		_lineBorder.text.Update();
	}

	void update_gfx_days()
	{
		_textDays.text						= string.Empty;
		
		for (int i = 0; i < 7; ++i)
		{
			int dayMask						= 1 << i;
			// Example: maskDays 5 (binary 101) colours the first and third letters, Monday and
			// Wednesday; every letter is followed by a space.
			if ((_maskDays & dayMask) == dayMask)
			{
				_textDays.text				+= "<color=" + _editRichTextColor + ">" + _daysNames[i] + "</color> ";
			}
			else
			{
				_textDays.text				+= _daysNames[i] + " ";
			}
		}
		_textDays.Update();
	}

    void update_presentation()
    {
		_textItem.containerSize				= _baseItem.size;
        _textItem.Update();
        
		
		Vector3	vScale						= Vector3.one;
		Vector3	vSize						= _baseItem.size;
		Vector3	vPos;
		float	fFormatWidth				= 0.2f;
		float	fBorderWidth				= 0.3f;
		// Aspect of the value button's area (20% of the width by the full height), used to shrink
		// one axis of the mesh scale. For size 2 x 0.5 the ratio is 0.4 / 0.5 = 0.8, so y becomes
		// 0.8 and the mesh scale is 0.7 x 0.56. For size 5 x 0.5 the ratio is 2, so x becomes 0.5.
		float 	fRatio						= vSize.x * fFormatWidth / vSize.y;
      
		if (fRatio >= 1.0f)
		{
			vScale.x						/= fRatio;
		}
		else
		{
			vScale.y						*= fRatio;
		}
		_itemValue.item.mesh.scale			= vScale * 0.7f;
		// The value button fills the left 20% of the row, anchored at the origin.
		_itemValue.item.size				= new Vector3(vSize.x * fFormatWidth, vSize.y);
		vPos								= _itemValue.item.transform.localPosition;
		vPos.x								= 0.0f;
		vPos.y								= 0.0f;
		_itemValue.item.transform.localPosition	= vPos;

		// The border is 30% wide and 70% tall and starts where the value button ends; the -0.15
		// height shift centres a 0.7-high box in the row.
		_lineBorder.item.size				= new Vector3(vSize.x * fBorderWidth, vSize.y * 0.7f);
		vPos								= _lineBorder.item.transform.localPosition;
		vPos.x								= _itemValue.item.size.x;
		vPos.y								= vSize.y * -0.15f;
		_lineBorder.item.transform.localPosition	= vPos;

		float	fDaysPos					= 0.525f;
		_textDays.containerSize				= vSize;
		// Day letters start at 52.5% of the width, just past the border, which ends at 50%.
		_textDays.offset					= new Vector3(vSize.x * fDaysPos, 0.0f, 0.0f);
		_textDays.Update();

		_itemDisable.item.mesh.scale		= vScale * 0.2f;
		_itemDisable.item.size				= _itemValue.item.size;
		vPos								= _itemDisable.item.transform.localPosition;
		// The disable toggle copies the value button's size and sits flush with the right edge;
		// width 2 puts it at x 1.6.
		vPos.x								= vSize.x - _itemDisable.item.size.x;
		vPos.y								= 0.0f;
		_itemDisable.item.transform.localPosition	= vPos;
    }
    
    #endregion
}
