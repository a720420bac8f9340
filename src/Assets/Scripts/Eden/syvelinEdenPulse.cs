/*
 * Implements a push button for an Eden parameter. Pressing sends 1 and releasing sends 0, with the
 * two swapped when reversed, while in Modal view mode a click instead opens a box of choices built
 * from the button's saved graphic states. Awake wires the parameter controller, the button's down,
 * up and click events, the choice box and a background item. Local changes go through set_value,
 * which sends only changed values, and incoming frames overwrite the value and the box selection.
 * refresh_status dims the button while a reply is pending and otherwise redraws it, including a
 * TextOnly mode that shows just the label.
 */
using UnityEngine;

#region syvelin.Eden
using syvelin.Eden;
#endregion // syvelin.Eden

#region syvelin.Utility
#endregion // syvelin.Utility

#region syvelin.Unity.Gui
using syvelin.Unity.Gui;
#endregion // syvelin.Unity.Gui

// PUBLIC
/// <summary>
/// syvelinEdenPulse is a pusher button component for Eden system.</summary>
/// <remarks>
/// To instantiate the object in your project call <see cref="syvelin.Unity.Gui.syvelinGui3dSystem.Create3dButton"/> function and attach it a syvelinEdenPulse instance.
/// </remarks>
public partial class syvelinEdenPulse : MonoBehaviour
{
/// <summary>
/// set_value sends through it, its data callback brings received values, and its waitingResponse
/// flag selects the dimmed look.
/// </summary>
syvelinEdenParameterController _edenController = new syvelinEdenParameterController();
syvelinEdenConponentGui _componentGui = new syvelinEdenConponentGui();

#region syvelinIEdenParameterController Members

/// <summary>
/// Gets the syvelinIEdenParameterController interface.</summary>
public syvelinIEdenParameterController syvelinIEdenParameterController
{
    get	{ return _edenController; }
}

#endregion // syvelinIEdenParameterController Members

#region syvelinIEdenConponentGui Members

/// <summary>
/// Gets the syvelinIEdenConponentGui interface.</summary>
public syvelinIEdenConponentGui syvelinIEdenConponentGui
{
    get	{ return _componentGui; }
}

#endregion // syvelinIEdenConponentGui Members

#region Reversed Members

/// <summary>
/// When true, a press sends 0 and a release sends 1, instead of 1 then 0.
/// </summary>
bool _bReversed = false;
public bool syvelinReversed
{
    get	{ return _bReversed; }
	set { _bReversed = value; }
}

#endregion // Reversed Members
}


// PRIVATE
partial class syvelinEdenPulse
{
syvelinIGui3dButtonController _background		= null;
syvelinIGui3dButtonController _btn				= null;
syvelinIGui3dButtonsBoxController _btnBox		= null;
/// <summary>
/// Also used as the graphic state index and the box selection index; starts at 0.
/// </summary>
byte _value									= 0x00;	///< The button state.
}


#region MonoBehavior Messages

partial class syvelinEdenPulse : MonoBehaviour
{
#region Awake
/// @cond unity_mono_method
/// <summary>
/// Called automatically by Unity engine. 
/// </summary>
/// @endcond
private void Awake()
{
	this.useGUILayout = false;

	// Received frames go to syvelin_eden_OnData, which updates _value without sending it.
	_edenController.onDataCallback += syvelin_eden_OnData;

	// Needs a syvelinGui3dButton on this GameObject; it is fetched first because the box and
	// background copy its layer and size.
	_btn = base.GetComponent<syvelinGui3dButton>().syvelinController;
		_btn.item.mesh.onGraphicStateSaved += syvelin_OnSaveCurrentState;
		_btn.item.selectionCallbacks.onDownCallback += syvelin_OnDown;
		_btn.item.selectionCallbacks.onUpCallback += syvelin_OnUp;
		// Down and up drive the pulse in Classic, TextOnly and Hidden; the click only acts in
		// Modal.
		_btn.item.selectionCallbacks.onClickedCallback += syvelin_OnClicked;

	// Create buttons
	syvelinGui3dButtonsBox pBox = syvelinGui3dSystem.Create3dButtonsBox();
		pBox.transform.parent = base.transform;
		// Parked one unit in front of the camera's z until syvelin_OnClicked places it.
		pBox.transform.position = new Vector3(0f, 0f, syvelin.Unity.Gui.System.mainCamera.camera.transform.position.z + 1.0f);
	_btnBox = pBox.syvelinController;
	_btnBox.onSelectCallback += syvelin_OnBox_Select;
	_btnBox.text.text = name;
	_btnBox.item.layer = _btn.item.layer;

	// Background
	syvelinIGui3dButtonController b = syvelin.Unity.Gui.syvelinGui3dSystem.Create3dButton().syvelinController;
	_background = b;
		b.item.gameObject.name = "_background";
		b.item.transform.parent = base.transform;
		// Non-interactive, 0.01 behind the button, and resized with it by the callback below;
		// refresh_gui activates it only when enableCircle is set.
		b.item.transform.localPosition = new Vector3(0, 0, 0.01f);
		b.item.isInteractive = false;
		b.item.mesh.color = syvelinGui3dSystem.skin.itemBackgroundColor;
		b.item.mesh.texture = syvelinGui3dSystem.skin.itemBackgroundTexture;
		// Size changed callback
		_btn.item.onSizeChangedCallback += delegate(syvelinIGui3dItem oObj, Vector3 newSize, Vector3 previousSize)
		{
			_background.item.size = newSize;
		};
		b.item.isActive = false;

	// Hide and interactive flags are updated from the parameter id and value, then redrawn through
	// refresh_status so a pending reply stays dimmed.
	_componentGui.onViewCallback += delegate(uint prmID, object value)
	{
		_componentGui.SetHideData(prmID, value);
		_componentGui.SetInteractiveData(prmID, value);
		refresh_status();
	};
}
#endregion // Awake

#region Start
/// @cond unity_mono_method
/// <summary>
/// Called automatically by Unity engine. 
/// </summary>
/// @endcond
private void Start()
{
	// Sized to fit the entries added so far, then hidden until a Modal click shows it.
	_btnBox.item.size = _btnBox.bestFitSize;
	_btnBox.item.isActive = false;
	refresh_gui();
}
#endregion // Start

#region Update
/// @cond unity_mono_method
/// <summary>
/// Called automatically by Unity engine. 
/// </summary>
/// @endcond
private void Update()
{
}
#endregion // Update

#region OnEnable
/// @cond unity_mono_method
/// <summary>
/// Called automatically by Unity engine. 
/// </summary>
/// @endcond
private void OnEnable()
{
	// Runs after Awake, so every controller it touches already exists.
	refresh_status();
}
#endregion

#region OnDisable
/// @cond unity_mono_method
/// <summary>
/// Called automatically by Unity engine. 
/// </summary>
/// @endcond
private void OnDisable()
{
}
#endregion // End
}
#endregion // Messages

#region Callbacks

partial class syvelinEdenPulse : MonoBehaviour
{
private void syvelin_OnSaveCurrentState(syvelinIGui3dMesh sender, int state)
{
	// Adds one box entry per saved graphic state, copying the button's texture region, texture and
	// colors as they are at that moment.
	syvelinIGui3dButtonController b = _btnBox.CreateButton();
		b.item.mesh.textureOffset = _btn.item.mesh.textureOffset;
		b.item.mesh.textureSize = _btn.item.mesh.textureSize;
		b.item.mesh.texture = _btn.item.mesh.texture;
		b.item.mesh.color = _btn.item.mesh.color;
		b.text.color = _btn.text.color;
}

void syvelin_OnDown(syvelinSelectionManager.SelectionData oData)
{
	if(_componentGui.readOnly)	return;

	switch(_componentGui.viewMode)
	{
	case syvelinEEdenConponentGuiViewMode.Classic:
	case syvelinEEdenConponentGuiViewMode.TextOnly:
	case syvelinEEdenConponentGuiViewMode.Hidden:
		// Press sends 1, or 0 when reversed; set_value sends only when the value differs from
		// _value, so a second press without a release sends nothing.
		set_value(_bReversed ? (byte)0x00 : (byte)0x01);
		break;
	}
}

void syvelin_OnUp(syvelinSelectionManager.SelectionData oData)
{
	if(_componentGui.readOnly)	return;

	switch(_componentGui.viewMode)
	{
	case syvelinEEdenConponentGuiViewMode.Classic:
	case syvelinEEdenConponentGuiViewMode.TextOnly:
	case syvelinEEdenConponentGuiViewMode.Hidden:
		// Release sends 0, or 1 when reversed.
		set_value(_bReversed ? (byte)0x01 : (byte)0x00);
		break;
	}
}

void syvelin_OnBox_Select(syvelinIGui3dButtonController oBtn, int id)
{
	// Ids above 255 wrap when cast to a byte.
	set_value((byte)id);
}

void syvelin_OnClicked(syvelinSelectionManager.SelectionData oData)
{
	if(_componentGui.readOnly)	return;

	switch(_componentGui.viewMode)
	{
	case syvelinEEdenConponentGuiViewMode.Modal:
		{
			// Modal only: shows the box with the current value selected; the choice arrives
			// through syvelin_OnBox_Select.
			_btnBox.item.isActive = true;
			_btnBox.SelectButton(_value);
			_btnBox.text.text = name;
			_btnBox.item.size = _btnBox.bestFitSize;
			// Bug delle scale, trick corrente: dividere per lossy_scale, impostare localscale
			Vector3 s1 = _btnBox.item.transform.lossyScale;
			Vector3 s2 = _btnBox.item.transform.localScale;
				// Dividing local by lossy scale cancels the parents' scale: a parent scale of 2
				// and local 1 give lossy 2, so local becomes 0.5 and the world scale 1.
				s2.x /= s1.x;
				s2.y /= s1.y;
				s2.z /= s1.z;
			_btnBox.item.transform.localScale = s2;
			_btnBox.item.AlignToScreen(syvelinAlignUtility.EMode.Center);
			//
			Bounds b = _btn.item.gameObject.GetComponent<Renderer>().bounds;
			Vector3 c = b.center;
			// Half-size offset from the button's render-bounds center at z = 0: center (2, 1) with
			// size (1, 0.4) gives (1.5, 1.2, 0).
			_btnBox.item.transform.position = new Vector3(c.x - (_btnBox.item.size.x * 0.5f), c.y + (_btnBox.item.size.y * 0.5f), 0f);
			_btnBox.item.AlignToScreen(syvelinAlignUtility.EMode.Center);
			//
			syvelinGui3dSystem.ShowModalRegionUnder(	// MODAL Begin
				_btnBox.item,
				true,
				false,
				syvelin_OnLostFocus
			);	// MODAL End
			// syvelin_OnLostFocus is the callback handed to the modal region; it hides the box and
			// redraws.
			syvelinGui3dSystem.SetBlurredBackground(_btnBox.item);
		} break;
	}
}

void syvelin_OnLostFocus()
{
	// Redraws through refresh_gui directly, so the pending-reply check is skipped.
	_btnBox.item.isActive = false;
	refresh_gui();
}

void syvelin_eden_OnData(syvelin.Eden.IFrame iFrame)
{
	byte bData = iFrame.GetAsUChar();
	_value = bData;
	// Keeps the box selection in step with the received value before redrawing.
	_btnBox.SelectButton(_value);
	refresh_status();
}

void set_value(byte value)
{
	// Unchanged values are neither sent nor redrawn; unlike the lock component, nothing is
	// recorded.
	if(value != _value)
	{
		_value = value;
		_edenController.SendValue(_value);
		refresh_status();
}}
}
#endregion // Callbacks

#region Refresh Function

partial class syvelinEdenPulse : MonoBehaviour
{
void waiting_state()
{
	// Pending-reply look: mesh and text alpha are set to 0.25, and the colors are otherwise kept.
	Color acVisual = _btn.item.mesh.color;
	Color acText = _btn.text.color;
	acVisual.a = acText.a = 0.25f;
	_btn.item.mesh.color = acVisual;
	_btn.text.color = acText;
}

void refresh_gui()
{
	// Graphic state colors
	syvelinGui3dMeshGraphicState pGraphicState = _btn.item.mesh.GetGraphicState(_value);
	if(pGraphicState != null)
	{
		_btn.item.mesh.SetGraphicState(_value);

		_background.item.isActive = _componentGui.enableCircle;
		if(_componentGui.enableCircle)
		{
			if(pGraphicState.isColored)
			{
				// For a colored state with the circle enabled, the button is white and the
				// background takes the state's RGB with the skin background's alpha.
				_btn.item.mesh.color = Color.white;
				_background.item.mesh.color = new Color(	pGraphicState.color.r,
															pGraphicState.color.g,
															pGraphicState.color.b,
															syvelinGui3dSystem.skin.itemBackgroundColor.a);
			}
			else
				_background.item.mesh.color = syvelinGui3dSystem.skin.itemBackgroundColor;
		}
	}

	// Specific mode
	switch(_componentGui.viewMode)
	{
	case syvelinEEdenConponentGuiViewMode.Hidden:
		_btn.item.mesh.isTrasparent = true;
		_background.item.mesh.isTrasparent = true;
		break;
	// TextOnly makes the mesh and background transparent, resizes the button to the text bounds,
	// colors the text from the state, and applies isHide as text transparency (1 hidden, 0 shown).
	case syvelinEEdenConponentGuiViewMode.TextOnly:
		_btn.item.mesh.isTrasparent = true;
		_background.item.mesh.isTrasparent = true;
		_btn.item.size = _btn.text.textBounds.size;
		if(pGraphicState != null)
			_btn.text.color = pGraphicState.color;
		_btn.text.transparency = _componentGui.isHide ? 1 : 0;
        _btn.item.isInteractive = _componentGui.isInteractive;
        if(!_componentGui.isInteractive)
        {
            _btn.text.color = syvelinGui3dSystem.skin.textDisabledColor;
        }
		_btn.text.Update();
		break;
	// Classic, Modal and any other mode clear the label, and the mesh follows the hide and
	// interactive settings.
	default:
		_btn.text.text = string.Empty;
		_btn.text.Update();
		_btn.item.mesh.isTrasparent = _componentGui.isHide;
		_background.item.mesh.isTrasparent = _componentGui.isHide;
		_btn.item.isInteractive = _componentGui.isInteractive;
		if(!_componentGui.isInteractive)
		{
			_btn.item.mesh.color = syvelinGui3dSystem.skin.textDisabledColor;
		}
		break;
	}
}

void refresh_status()
{
	// The redraw entry point after sends, received data, view changes and enable.
	if(_edenController.waitingResponse)
	{
		waiting_state();
	}
	else
	{
		refresh_gui();
}}
}
#endregion // Refresh Function
