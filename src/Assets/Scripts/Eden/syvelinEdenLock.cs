/*
 * Implements a password-guarded toggle. A click opens a masked password text box over the button,
 * and a correct entry either flips the value between 0 and 1 or, in Modal view mode, opens a box
 * of choices built from the button's saved graphic states. Awake wires the parameter controller,
 * the button, the choice box, the hidden text box and a background item together. Local changes go
 * through set_value, which sends and records the byte, while incoming frames overwrite the value
 * directly. refresh_status dims the button while a reply is pending and otherwise redraws it from
 * the current value and view settings.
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

// Public
/// <summary>
/// syvelinEdenLock is a toggle button component for Eden system.</summary>
/// <remarks>
/// To instantiate the object in your project call <see cref="syvelin.Unity.Gui.syvelinGui3dSystem.Create3dButton"/> function and attach it a syvelinEdenLock instance.
/// </remarks>
public partial class syvelinEdenLock : MonoBehaviour
{
/// <summary>
/// Parameter link: set_value sends values out through it, its data callback delivers incoming
/// values, and its waitingResponse flag decides between the dimmed and normal look.
/// </summary>
syvelinEdenParameterController _edenController = new syvelinEdenParameterController();
/// <summary>
/// View settings (view mode, read-only, hide, interactive, circle) read by every click handler and
/// by refresh_gui; changes arriving through its onViewCallback trigger a redraw.
/// </summary>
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

#region Recorder Members

/// <summary>
/// Optional; while null or not recording, set_value only sends the value.
/// </summary>
syvelinIRecorder _recorder = null;
public syvelinIRecorder syvelinIRecorder
{
	set { _recorder = value; }
}

#endregion

#region Password Members

/// <summary>
/// Compared by ordinal string equality with the typed text in syvelin_OnEditEnd.
/// </summary>
string _password = string.Empty;
public string syvelinPassword
{
	set { _password = value; }
	get { return _password; }
}

#endregion // Password Members
}

// Private
partial class syvelinEdenLock
{
syvelinIGui3dButtonController _background		= null;
syvelinIGui3dButtonController _btn				= null;
syvelinIGui3dTextController _textBox			= null;
syvelinIGui3dButtonsBoxController _btnBox		= null;
/// <summary>
/// Also serves as the graphic state index and the box selection index when redrawing; starts at 0.
/// </summary>
byte _value									= 0x00;	///< The button state.
}


#region MonoBehavior Messages

partial class syvelinEdenLock : MonoBehaviour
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

	// Received frames go to syvelin_eden_OnData, which overwrites _value without sending it back.
	_edenController.onDataCallback += syvelin_eden_OnData;

	// Needs a syvelinGui3dButton on this GameObject; it is fetched first because the box, text box
	// and background created below copy its layer or follow its size.
	_btn = base.GetComponent<syvelinGui3dButton>().syvelinController;
		_btn.item.selectionCallbacks.onClickedCallback += syvelin_OnClicked;
		// Each graphic state the button's mesh saves adds a matching entry to the choice box (see
		// syvelin_OnSaveCurrentState).
		_btn.item.mesh.onGraphicStateSaved += syvelin_OnSaveCurrentState;

	// Create buttons
	syvelinGui3dButtonsBox pBox = syvelinGui3dSystem.Create3dButtonsBox();
		pBox.transform.parent = base.transform;
		// Parked one unit in front of the camera's z until the Modal branch of syvelin_OnEditEnd
		// repositions it.
		pBox.transform.position = new Vector3(0f, 0f, syvelin.Unity.Gui.System.mainCamera.camera.transform.position.z + 1.0f);
	_btnBox = pBox.syvelinController;
	// A choice in the box is applied through set_value, so it is sent and recorded like a toggle.
	_btnBox.onSelectCallback += syvelin_OnBox_Select;
	_btnBox.text.text = name;
	_btnBox.item.layer = _btn.item.layer;

	// Editable
	syvelinIGui3dTextController t = syvelinGui3dSystem.Create3dText().syvelinController;
		t.item.transform.parent = base.transform;
		t.item.transform.position = new Vector3(0f, 0f, syvelin.Unity.Gui.System.mainCamera.camera.transform.position.z + 1.0f);
	_textBox = t;
	_textBox.onEditBeginCallback += syvelin_OnEditBegin;
	_textBox.onEditEndCallback += syvelin_OnEditEnd;
	_textBox.onEditCancelCallback += syvelin_OnEditCancel;
	t.item.gameObject.name = "_textPassword";
	t.item.layer = _btn.item.layer;
	t.text.text = string.Empty;
	t.text.textPlaceholder = "Password ?";
	t.text.editable = true;
	// Masked input; the text box stays inactive until syvelin_OnClicked shows it.
	t.text.password = true;
	t.Update();
	t.item.gameObject.SetActive(false);

	// Background
	syvelinIGui3dButtonController b = syvelin.Unity.Gui.syvelinGui3dSystem.Create3dButton().syvelinController;
	_background = b;
		b.item.gameObject.name = "_background";
		b.item.transform.parent = base.transform;
		// Sits 0.01 behind the button locally, is non-interactive, and is only activated by
		// refresh_gui when enableCircle is set.
		b.item.transform.localPosition = new Vector3(0, 0, 0.01f);
		b.item.isInteractive = false;
		b.item.mesh.color = syvelinGui3dSystem.skin.itemBackgroundColor;
		b.item.mesh.texture = syvelinGui3dSystem.skin.itemBackgroundTexture;
		// Size changed callback
		_btn.item.onSizeChangedCallback += delegate(syvelinIGui3dItem oObj, Vector3 newSize, Vector3 previousSize)
		{
			// Keeps the background exactly the button's size whenever the button is resized.
			_background.item.size = newSize;
		};
		b.item.isActive = false;

	// View-setting changes update the hide and interactive flags from the parameter id and value,
	// then redraw through refresh_status so a pending reply keeps the dimmed look.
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
	// Runs after Awake and the first OnEnable: the box is sized to fit the entries created so far
	// and hidden until the Modal flow shows it.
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
	// Unity calls this right after Awake on an active object, so every field used by
	// refresh_status already exists.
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

partial class syvelinEdenLock : MonoBehaviour
{
private void syvelin_OnSaveCurrentState(syvelinIGui3dMesh sender, int state)
{
	// One box entry per saved state, copying the button's texture region, texture, mesh color and
	// text color as they are at the moment of saving.
	syvelinIGui3dButtonController b = _btnBox.CreateButton();
		b.item.mesh.textureOffset = _btn.item.mesh.textureOffset;
		b.item.mesh.textureSize = _btn.item.mesh.textureSize;
		b.item.mesh.texture = _btn.item.mesh.texture;
		b.item.mesh.color = _btn.item.mesh.color;
		b.text.color = _btn.text.color;
}

void syvelin_OnBox_Select(syvelinIGui3dButtonController oBtn, int id)
{
	// The entry id is cast to a byte, so ids above 255 wrap (256 becomes 0).
	set_value((byte)id);
}

void syvelin_OnEditBegin(syvelinIGui3dTextController oText)
{
	// While typing, the text box is brought to z = 0 and tinted with the selection color.
	Vector3 v = oText.item.transform.position;
	v.z = 0f;
	oText.item.transform.position = v;

	oText.item.mesh.color = syvelinGui3dSystem.skin.selectionColor;
	oText.Update();
}

void syvelin_OnEditCancel(syvelinIGui3dTextController oText)
{
	oText.text.text = string.Empty;
	oText.Update();
}

void syvelin_OnEditEnd(syvelinIGui3dTextController oText)
{
	oText.item.mesh.color = syvelinGui3dSystem.backgroundColor;
	// The match is taken before the field is cleared, and the field is cleared on both outcomes so
	// the typed text never stays in the box.
	bool bEqual = (oText.text.text == _password);
	oText.text.text = string.Empty;
	oText.Update();

	if(	bEqual)
	{
		// Hide modal region
		syvelinGui3dSystem.HideModalRegion();

		// Restore
		_btn.item.mesh.isTrasparent = false;
		_textBox.item.gameObject.SetActive(false);

		switch(_componentGui.viewMode)
		{
		case syvelinEEdenConponentGuiViewMode.Classic:
		case syvelinEEdenConponentGuiViewMode.Hidden:
			// Flips between 0 and 1: 0 becomes 1, and any nonzero value, such as 2, becomes 0.
			set_value((_value == 0x00) ? (byte)0x01 : (byte)0x00);
			break;
		// Modal shows the choice box with the current value selected instead of toggling; the
		// choice itself arrives later through syvelin_OnBox_Select.
		case syvelinEEdenConponentGuiViewMode.Modal:
			{
				// Modal state
				_btnBox.item.gameObject.SetActive(true);
				_btnBox.SelectButton(_value);
				_btnBox.text.text = name;
				_btnBox.item.size = _btnBox.bestFitSize;
				// Bug delle scale, trick corrente: dividere per lossy_scale, impostare localscale
				Vector3 s1 = _btnBox.item.transform.lossyScale;
				// Dividing local scale by world (lossy) scale cancels the parents' scaling: with a
				// parent scale of 2 and local 1, lossy is 2, local becomes 0.5 and the world scale
				// ends at 1.
				Vector3 s2 = _btnBox.item.transform.localScale;
					s2.x /= s1.x;
					s2.y /= s1.y;
					s2.z /= s1.z;
				_btnBox.item.transform.localScale = s2;
				_btnBox.item.AlignToScreen(syvelinAlignUtility.EMode.Center);
				//
				Bounds b = _btn.item.gameObject.GetComponent<Renderer>().bounds;
				Vector3 c = b.center;
				// Offsets from the button's render-bounds center by half the box size, keeping the
				// current z: center (2, 1) with size (1, 0.4) gives (1.5, 1.2).
				_btnBox.item.transform.position = new Vector3(c.x - (_btnBox.item.size.x * 0.5f), c.y + (_btnBox.item.size.y * 0.5f), _btnBox.item.transform.position.z);
				_btnBox.item.AlignToScreen(syvelinAlignUtility.EMode.Center);
				Vector3 p = _btnBox.item.transform.position;
					// Forced to z = 0 after the second alignment.
					p.z = 0f;
				_btnBox.item.transform.position = p;
				//
				syvelinGui3dSystem.ShowModalRegionUnder(	// MODAL Begin
					_btnBox.item,
					true,
					false,
					syvelin_OnLostFocus
				);	// MODAL End
				// syvelin_OnLostFocus is handed to the modal region as its callback; it hides both
				// boxes and redraws.
				syvelinGui3dSystem.SetBlurredBackground(_btnBox.item);
			} break;
		}
	}
	else
	{
		// Wrong password: replays a stationary touch with status 1 then 0 at the text box's screen
		// center, the same sequence syvelin_OnClicked dispatches after opening the box.
		Vector3 sp = syvelin.Unity.Gui.System.mainCamera.camera.WorldToScreenPoint(oText.item.bounds.center);
		Vector2 pixel = new Vector2(sp.x, sp.y);
		syvelinGui3dSystem.mainSelectionManager.syvelinDispacthStatus(1, TouchPhase.Stationary, pixel);
		syvelinGui3dSystem.mainSelectionManager.syvelinDispacthStatus(0, TouchPhase.Stationary, pixel);
	}
}

void syvelin_OnClicked(syvelinSelectionManager.SelectionData oData)
{
	// Read-only ignores clicks; view modes other than Classic, Modal and Hidden fall through the
	// switch and do nothing.
	if(_componentGui.readOnly)	return;

	switch(_componentGui.viewMode)
	{
	case syvelinEEdenConponentGuiViewMode.Classic:
	case syvelinEEdenConponentGuiViewMode.Modal:
	case syvelinEEdenConponentGuiViewMode.Hidden:
		{
			// Prepare boxsinput password
			_btn.item.mesh.isTrasparent = true;
			_textBox.item.gameObject.SetActive(true);
			// Fixed 1 by 0.2 size, placed half its size from the button's render-bounds center: a
			// center of (0, 0) gives position (-0.5, 0.1) before MoveInsideScreen runs.
			_textBox.item.size = new Vector3(1.0f, 0.2f, 0f);
			//
			Bounds b = _btn.item.gameObject.GetComponent<Renderer>().bounds;
			Vector3 c = b.center;
			_textBox.item.transform.position = new Vector3(c.x - (_textBox.item.size.x * 0.5f), c.y + (_textBox.item.size.y * 0.5f), _textBox.item.transform.position.z);
			_textBox.item.MoveInsideScreen();
			//
			syvelinGui3dSystem.ShowModalRegionUnder(	// MODAL Begin
				_textBox.item,
				true,
				true,
				syvelin_OnLostFocus
			);	// MODAL End
			// Toggle edit inputbox
			Vector3 sp = syvelin.Unity.Gui.System.mainCamera.camera.WorldToScreenPoint(_textBox.item.bounds.center);
			Vector2 pixel = new Vector2(sp.x, sp.y);
			// Dispatched at the text box's screen center only after the modal region has been set
			// up under it.
			syvelinGui3dSystem.mainSelectionManager.syvelinDispacthStatus(1, TouchPhase.Stationary, pixel);
			syvelinGui3dSystem.mainSelectionManager.syvelinDispacthStatus(0, TouchPhase.Stationary, pixel);
		} break;
	}
}

void syvelin_OnLostFocus()
{
	// Hides both the password box and the choice box, then redraws from _value through
	// refresh_gui, so the pending-reply check is skipped and the normal look is drawn.
	_textBox.item.isActive = false;
	_btnBox.item.isActive = false;
	refresh_gui();
}

void syvelin_eden_OnData(syvelin.Eden.IFrame iFrame)
{
	// A received value replaces _value directly and is neither sent back with SendValue nor passed
	// to the recorder.
	byte bData = iFrame.GetAsUChar();
	_value = bData;
	refresh_status();
}

void set_value(byte value)
{
	// Only a changed value is sent and redrawn; the recorder, when set and recording, logs the uid
	// and the value as decimal text (1 becomes "1") even when the value is unchanged.
	if(value != _value)
	{
		_value = value;
		_edenController.SendValue(_value);
		refresh_status();
	}

	if(_recorder != null)
	{
		if(_recorder.isRecording)
		{
			_recorder.Add(_edenController.uid, _value.ToString());
}}}
}
#endregion // Callbacks

#region Refresh Function

partial class syvelinEdenLock : MonoBehaviour
{
void waiting_state()
{
	// Pending-reply look: keeps the colors but sets mesh and text alpha to 0.25.
	Color acVisual = _btn.item.mesh.color;
	Color acText = _btn.text.color;
	acVisual.a = acText.a = 0.25f;
	_btn.item.mesh.color = acVisual;
	_btn.text.color = acText;
}

void refresh_gui()
{
	// Restores the full text alpha that waiting_state lowered; the mesh color comes from the
	// graphic state and the view settings below.
	Color oTextColor = _btn.text.color;
	oTextColor.a = 1.0f;
	_btn.text.color = oTextColor;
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
				// For a colored state with the circle enabled, the button is drawn white and the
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
	// default is grouped with Classic and Modal, so every mode except Hidden follows the hide and
	// interactive settings; a non-interactive button gets the disabled color over its mesh color.
	case syvelinEEdenConponentGuiViewMode.Classic:
	case syvelinEEdenConponentGuiViewMode.Modal:		// Same as Classic, because modal only handle onClick Events
	default:
		_btn.item.mesh.isTrasparent = _componentGui.isHide;
		_background.item.mesh.isTrasparent = _componentGui.isHide;
		_btn.item.isInteractive = _componentGui.isInteractive;
		if(!_componentGui.isInteractive)
		{
			_btn.item.mesh.color = syvelinGui3dSystem.skin.textDisabledColor;
		}
		break;
	// Hidden makes the button and background transparent regardless of isHide and leaves
	// interactivity untouched.
	case syvelinEEdenConponentGuiViewMode.Hidden:
		_btn.item.mesh.isTrasparent = true;
		_background.item.mesh.isTrasparent = true;
		break;
	}
}

void refresh_status()
{
	// The redraw entry point used after sends, received data, view changes and enable.
	if(_edenController.waitingResponse)
	{
		waiting_state();
	}
	else
	{
		refresh_gui();
}}
}
#endregion
