/*
 * Links a packed 32-bit RGBA colour gateway parameter to a colour picker. Incoming frames set
 * _value. A click opens the picker preset to _value as a modal. When the picker reports a change
 * on release, the colour is packed, sent as 4 bytes and recorded. refresh_status either dims the
 * button while a reply is pending or runs refresh_gui, which tints the background circle with the
 * colour. Start, OnEnable and view changes all redraw the button.
 */
using System;
using UnityEngine;
using syvelin;
using syvelin.Eden;

// A plant RGB light: a click opens the colour picker, the colour is written (RGBA as 4 bytes) on release.
// Its circle shows the current colour.
public class syvelinEdenColor : MonoBehaviour
{
	private syvelinIRecorder _recorder = null;
	private syvelinIGui3dButtonController _background = null;
	private syvelinIGui3dButtonController _btn = null;
	private syvelinIGui3dColorController _color = null;
	private syvelinEdenParameterController _edenController = new syvelinEdenParameterController();
	private syvelinEdenConponentGui _componentGui = new syvelinEdenConponentGui();
	/// <summary>
	/// The current colour packed as a uint, in the layout used by ColorUint32FromColor and
	/// ColorFromUint32.
	/// </summary>
	private uint _value = 0;

	public syvelinIEdenParameterController syvelinIEdenParameterController
	{
		get{ return _edenController; }
	}

	public syvelinIEdenConponentGui syvelinIEdenConponentGui
	{
		get{ return _componentGui; }
	}

	public syvelinIRecorder syvelinIRecorder
	{
		set{ _recorder = value; }
	}

	private void Awake()
	{
		useGUILayout = false;

		_edenController.onDataCallback += syvelin_eden_OnData;

		_btn = gameObject.GetComponent<syvelinGui3dButton>().syvelinController;
		_btn.item.selectionCallbacks.onClickedCallback += syvelin_OnClicked;

		_color = syvelinGui3dSystem.Create3dColor().syvelinController;
		_color.item.transform.parent = transform;
		// Starts the picker 1 unit in front of the camera. A click moves it to z 0 before showing
		// it.
		_color.item.transform.position = new Vector3(0, 0, syvelin.Unity.Gui.System.mainCamera.camera.transform.position.z + 1.0f);
		_color.text.text = name;
		// Fires on release, so set_value runs once per pick instead of on every drag step.
		_color.onChangeUpCallback += (color) => set_value(syvelinMathUtility.ColorUint32FromColor(color));
		_color.item.isActive = false;

		_background = syvelinGui3dSystem.Create3dButton().syvelinController;
		_background.item.gameObject.name = "_background";
		_background.item.transform.parent = transform;
		_background.item.transform.localPosition = new Vector3(0, 0, 0.01f);
		_background.item.isInteractive = false;
		_background.item.mesh.color = syvelinGui3dSystem.skin.itemBackgroundColor;
		_background.item.mesh.texture = syvelinGui3dSystem.skin.itemBackgroundTexture;
		_btn.item.onSizeChangedCallback += (oObj, newSize, previousSize) =>
		{
			_background.item.size = newSize;
		};
		_background.item.isActive = false;

		_componentGui.onViewCallback += (prmID, value) =>
		{
			_componentGui.SetHideData(prmID, value);
			_componentGui.SetInteractiveData(prmID, value);
			refresh_status();
		};
	}

	private void Start()
	{
		refresh_gui();
	}

	private void OnEnable()
	{
		refresh_status();
	}

	private void syvelin_OnClicked(syvelinSelectionManager.SelectionData oData)
	{
		if (_componentGui.readOnly) return;

		// Opens a 1 x 1 picker set to the current value, centres it on screen, moves it to z 0,
		// then makes it modal with syvelin_OnLostFocus as the close callback.
		_color.item.isActive = true;
		_color.item.size = new Vector3(1.0f, 1.0f, 0.0f);
		_color.SetColor(syvelinMathUtility.ColorFromUint32(_value));
		_color.item.AlignToScreen(syvelinAlignUtility.EMode.Center);
		Vector3 pos = _color.item.transform.position;
		pos.z = 0.0f;
		_color.item.transform.position = pos;
		_color.Update();
		syvelinGui3dSystem.ShowModalRegionUnder(_color.item, true, false, syvelin_OnLostFocus);
		syvelinGui3dSystem.SetBlurredBackground(_color.item);
	}

	private void syvelin_OnLostFocus()
	{
		_color.item.isActive = false;
		refresh_gui();
	}

	private void syvelin_eden_OnData(IFrame iFrame)
	{
		// Binary frames hold the 4 raw bytes at dataPtrIndex in the frame buffer, read with the
		// machine's byte order. Any other frame type is read as an unsigned integer.
		if (iFrame.typeValue == EValue.BinaryData)
			_value = BitConverter.ToUInt32(iFrame.bufferPtr, (int)iFrame.dataPtrIndex);
		else
			_value = iFrame.GetAsUInt();
		refresh_status();
	}

	/// <summary>
	/// Sends the value only when it changed, and sends it as BitConverter bytes, so it matches the
	/// binary read in syvelin_eden_OnData. The recorder gets the value on every call, even when
	/// nothing changed.
	/// </summary>
	private void set_value(uint value)
	{
		if (value != _value)
		{
			_value = value;
			_edenController.SendValue(BitConverter.GetBytes(_value));
			refresh_status();
		}

		if (_recorder != null && _recorder.isRecording)
			_recorder.Add(_edenController.uid, _value.ToString());
	}

	/// <summary>
	/// Drops only the icon's alpha to 0.25 while a reply is pending; the colour channels stay as
	/// they were.
	/// </summary>
	private void waiting_state()
	{
		Color c = _btn.item.mesh.color;
		c.a = 0.25f;
		_btn.item.mesh.color = c;
	}

	private void refresh_gui()
	{
		if (_btn.item.mesh.GetGraphicState(0) != null)
		{
			_btn.item.mesh.SetGraphicState(0);
		}

		// The circle takes the colour's RGB but keeps the skin's background alpha, so every colour
		// shows with the same translucency.
		Color color = syvelinMathUtility.ColorFromUint32(_value);
		_background.item.isActive = _componentGui.enableCircle;
		_background.item.mesh.color = new Color(color.r, color.g, color.b, syvelinGui3dSystem.skin.itemBackgroundColor.a);

		// In Hidden mode both meshes turn transparent and interactivity is left as it was.
		// Otherwise transparency follows the hide flag, and a button that is not interactive is
		// drawn in the disabled text colour.
		switch (_componentGui.viewMode)
		{
		case syvelinEEdenConponentGuiViewMode.Hidden:
			_btn.item.mesh.isTrasparent = _background.item.mesh.isTrasparent = true;
			break;
		default:
			_btn.item.mesh.isTrasparent = _background.item.mesh.isTrasparent = _componentGui.isHide;
			_btn.item.isInteractive = _componentGui.isInteractive;
			if (!_componentGui.isInteractive)
			{
				_btn.item.mesh.color = syvelinGui3dSystem.skin.textDisabledColor;
			}
			break;
		}
	}

	/// <summary>
	/// refresh_status is called after data, a send, OnEnable or a view change. While a reply is
	/// pending, the dimmed look is kept instead of redrawing.
	/// </summary>
	private void refresh_status()
	{
		if (_edenController.waitingResponse)
			waiting_state();
		else
			refresh_gui();
	}
}
