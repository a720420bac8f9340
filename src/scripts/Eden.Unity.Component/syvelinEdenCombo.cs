/*
 * Links a one-byte gateway value to the icon states of the host button. Each graphic state saved
 * on the button's mesh adds a matching button to a pop-up box, which is sized in Start. A click
 * opens the box on the current value, centred on the button, as a modal. Picking an entry writes
 * its id as the new value. Incoming frames set _value directly. refresh_status either dims the
 * button while a reply is pending or applies the icon and text state numbered _value.
 */
using UnityEngine;
using syvelin.Eden;

// A plant component with one value among its icon states (combo, shutter): a click opens a box of the
// states, the one picked is written; a click outside closes it.
public class syvelinEdenCombo : MonoBehaviour
{
	private syvelinIRecorder _recorder = null;
	private syvelinIGui3dButtonController _background = null;
	private syvelinIGui3dButtonController _btn = null;
	private syvelinIGui3dButtonsBoxController _btnBox = null;
	private syvelinEdenParameterController _edenController = new syvelinEdenParameterController();
	private syvelinEdenConponentGui _componentGui = new syvelinEdenConponentGui();
	/// <summary>
	/// The selected state number; the same number picks the mesh and text graphic state and the box
	/// button.
	/// </summary>
	private byte _value = 0;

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
		// Box buttons are created in the order the states are saved, so a box button's index lines
		// up with its state number.
		_btn.item.mesh.onGraphicStateSaved += syvelin_OnSaveCurrentState;

		syvelinGui3dButtonsBox box = syvelinGui3dSystem.Create3dButtonsBox();
		box.transform.parent = transform;
		box.transform.position = new Vector3(0, 0, syvelin.Unity.Gui.System.mainCamera.camera.transform.position.z + 1.0f);
		_btnBox = box.syvelinController;
		_btnBox.onSelectCallback += syvelin_OnBox_Select;
		_btnBox.text.text = name;
		_btnBox.item.layer = _btn.item.layer;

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
		// The box is sized to fit all buttons created so far, then hidden until a click.
		_btnBox.item.size = _btnBox.bestFitSize;
		_btnBox.item.isActive = false;
		refresh_gui();
	}

	private void OnEnable()
	{
		refresh_status();
	}

	/// <summary>
	/// Copies the button's current texture region, texture, colour and text colour, so each box
	/// entry looks like the state just saved.
	/// </summary>
	private void syvelin_OnSaveCurrentState(syvelinIGui3dMesh sender, int state)
	{
		syvelinIGui3dButtonController oBtn = _btnBox.CreateButton();
		oBtn.item.mesh.textureOffset = _btn.item.mesh.textureOffset;
		oBtn.item.mesh.textureSize = _btn.item.mesh.textureSize;
		oBtn.item.mesh.texture = _btn.item.mesh.texture;
		oBtn.item.mesh.color = _btn.item.mesh.color;
		oBtn.text.color = _btn.text.color;
	}

	private void syvelin_OnClicked(syvelinSelectionManager.SelectionData oData)
	{
		if (_componentGui.readOnly) return;

		_btnBox.item.isActive = true;
		// The box is shown before it is sized and placed, and the current value is preselected.
		_btnBox.SelectButton(_value);
		_btnBox.item.size = _btnBox.bestFitSize;
		// Dividing localScale by lossyScale cancels the parents' scale, so the box keeps its own
		// world size. For example, a lossy scale of 2 and a local scale of 1 give a local scale of
		// 0.5.
		Vector3 vS = _btnBox.item.transform.lossyScale;
		Vector3 vLS = _btnBox.item.transform.localScale;
		vLS.x /= vS.x;
		vLS.y /= vS.y;
		vLS.z /= vS.z;
		_btnBox.item.transform.localScale = vLS;
		Vector3 vCenter = _btn.item.gameObject.GetComponent<Renderer>().bounds.center;
		// Places the box's top-left so the box is centred on the button's rendered bounds, at z 0.
		// AlignToScreen is then applied.
		_btnBox.item.transform.position = new Vector3(vCenter.x - (_btnBox.item.size.x * 0.5f), vCenter.y + (_btnBox.item.size.y * 0.5f), 0.0f);
		_btnBox.item.AlignToScreen(syvelinAlignUtility.EMode.Center);
		syvelinGui3dSystem.ShowModalRegionUnder(_btnBox.item, true, false, syvelin_OnLostFocus);
		syvelinGui3dSystem.SetBlurredBackground(_btnBox.item);
	}

	private void syvelin_OnBox_Select(syvelinIGui3dButtonController oBtn, int id)
	{
		// The id is cast to byte, so only ids 0 to 255 map one to one to values.
		set_value((byte)id);
	}

	private void syvelin_OnLostFocus()
	{
		_btnBox.item.isActive = false;
		refresh_gui();
	}

	private void syvelin_eden_OnData(IFrame iFrame)
	{
		_value = iFrame.GetAsUChar();
		refresh_status();
	}

	/// <summary>
	/// Sends only when the value changed. The recorder still gets the value on every pick.
	/// </summary>
	private void set_value(byte value)
	{
		if (value != _value)
		{
			_value = value;
			_edenController.SendValue(_value);
			refresh_status();
		}

		if (_recorder != null && _recorder.isRecording)
			_recorder.Add(_edenController.uid, _value.ToString());
	}

	/// <summary>
	/// While a reply is pending, drops the alpha of both the icon and its text to 0.25.
	/// </summary>
	private void waiting_state()
	{
		Color c = _btn.item.mesh.color;
		Color t = _btn.text.color;
		c.a = t.a = 0.25f;
		_btn.item.mesh.color = c;
		_btn.text.color = t;
	}

	private void refresh_gui()
	{
		// If _value has no graphic state, the icon and the circle keep their previous look. The
		// text state is checked on its own below.
		syvelinGui3dMeshGraphicState gs = _btn.item.mesh.GetGraphicState(_value);
		if (gs != null)
		{
			_btn.item.mesh.SetGraphicState(_value);

			_background.item.isActive = _componentGui.enableCircle;
			if (_componentGui.enableCircle)
			{
				// A coloured state draws the icon white and puts the state's colour, with the
				// skin's alpha, into the circle. An uncoloured state uses the skin's plain
				// background colour.
				if (gs.isColored)
				{
					_btn.item.mesh.color = Color.white;
					_background.item.mesh.color = new Color(gs.color.r, gs.color.g, gs.color.b, syvelinGui3dSystem.skin.itemBackgroundColor.a);
				}
				else
				{
					_background.item.mesh.color = syvelinGui3dSystem.skin.itemBackgroundColor;
				}
			}
		}
		if (_btn.text.GetGraphicState(_value) != null)
		{
			_btn.text.SetGraphicState(_value);
		}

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

	private void refresh_status()
	{
		if (_edenController.waitingResponse)
			waiting_state();
		else
			refresh_gui();
	}
}
