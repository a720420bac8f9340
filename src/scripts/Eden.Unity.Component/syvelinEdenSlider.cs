/*
 * Connects a 3D button to one plant parameter through a popup slider running from 0 to 100 in
 * steps of 1. A click shows the slider as a modal region centred on the button. Release goes
 * through set_value, which sends only a changed value and, while a recorder is recording, records
 * it under the parameter uid. Values received from the parameter update _value and the slider
 * without being sent back. refresh_status dims the button while a response is pending; otherwise
 * refresh_gui picks the icon state from the ranges and tints the background circle.
 */
using System.Collections.Generic;
using UnityEngine;
using syvelin.Eden;

// A plant slider: a click opens the slider over the icon, the value is written when the slider is released.
// syvelinRanges holds, per icon state, the from/to pair of the normalized value that shows it.
public class syvelinEdenSlider : MonoBehaviour
{
	/// <summary>
	/// Set from outside; while it is null, nothing is recorded.
	/// </summary>
	private syvelinIRecorder _recorder = null;
	private syvelinIGui3dButtonController _background = null;
	private syvelinIGui3dButtonController _btn = null;
	private syvelinIGui3dSliderController _slider = null;
	private syvelinEdenParameterController _edenController = new syvelinEdenParameterController();
	private syvelinEdenConponentGui _componentGui = new syvelinEdenConponentGui();
	private List<float> _ranges = new List<float>();
	/// <summary>
	/// Last value sent or received; it is pushed into the slider whenever the slider opens or data
	/// arrives.
	/// </summary>
	private float _value = 0;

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

	public syvelinIGui3dSliderController syvelinIGui3dSliderController
	{
		get{ return _slider; }
	}

	public List<float> syvelinRanges
	{
		get{ return _ranges; }
	}

	private void Awake()
	{
		useGUILayout = false;

		_edenController.onDataCallback += syvelin_eden_OnData;

		_btn = gameObject.GetComponent<syvelinGui3dButton>().syvelinController;
		_btn.item.selectionCallbacks.onClickedCallback += syvelin_OnClicked;

		_slider = syvelinGui3dSystem.Create3dSlider().syvelinController;
		_slider.item.transform.parent = transform;
		// The slider's z is set one unit beyond the main camera's z.
		_slider.item.transform.position = new Vector3(0, 0, syvelin.Unity.Gui.System.mainCamera.camera.transform.position.z + 1.0f);
		_slider.item.selectionCallbacks.onUpCallback += syvelin_OnUp;
		// The value runs from 0 to 100 in whole steps, but state_of_value reads the slider's
		// normalized value, not these units.
		_slider.min = 0;
		_slider.max = 100;
		_slider.step = 1;
		_slider.value = _value;
		_slider.item.isActive = false;

		_background = syvelinGui3dSystem.Create3dButton().syvelinController;
		_background.item.gameObject.name = "_background";
		_background.item.transform.parent = transform;
		// The background sits 0.01 further along local z than the button, and the size callback
		// below keeps it the same size as the button.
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
		// Read-only components ignore clicks, so the slider never opens.
		if (_componentGui.readOnly) return;

		_slider.item.isActive = true;
		_slider.item.size = new Vector3(1.0f, 0.2f, 0.0f);
		Vector3 vCenter = _btn.item.gameObject.GetComponent<Renderer>().bounds.center;
		// The slider has a fixed size of 1 by 0.2 and is centred on the button's render bounds.
		// For example, centre (2,1) gives top-left (1.5,1.1); MoveInsideScreen then pulls it back
		// onto the screen if needed.
		_slider.item.transform.position = new Vector3(vCenter.x - _slider.item.size.x * 0.5f, vCenter.y + _slider.item.size.y * 0.5f, 0.0f);
		// The slider is reloaded from _value each time it opens and updated before it is moved.
		_slider.value = _value;
		_slider.Update();
		_slider.item.MoveInsideScreen();
		syvelinGui3dSystem.ShowModalRegionUnder(_slider.item, true, true, syvelin_OnLostFocus);
		syvelinGui3dSystem.SetBlurredBackground(_slider.item);
	}

	private void syvelin_OnLostFocus()
	{
		_slider.item.isActive = false;
		refresh_gui();
	}

	private void syvelin_OnUp(syvelinSelectionManager.SelectionData oData)
	{
		set_value(_slider.value);
	}

	private void syvelin_eden_OnData(IFrame iFrame)
	{
		// An incoming value replaces _value and the slider position directly, without sending or
		// recording.
		_value = iFrame.GetAsFloat();
		_slider.value = _value;
		refresh_status();
	}

	private void set_value(float value)
	{
		// Floats are compared exactly, so releasing on the current value sends nothing and skips
		// the refresh.
		if (value != _value)
		{
			_value = value;
			_edenController.SendValue(_value);
			refresh_status();
		}

		// Recording happens even when nothing changed, so each release during recording adds an
		// entry.
		if (_recorder != null && _recorder.isRecording)
			_recorder.Add(_edenController.uid, _value.ToString());
	}

	// The icon state whose range holds the value.
	private int state_of_value()
	{
		// Pairs are tested in list order with inclusive bounds, and the first pair that holds the
		// value wins. With ranges 0, 0.5, 0.5, 1, the value 0.5 gives state 0. A trailing odd
		// entry is ignored, and no match gives state 0.
		float normalized = _slider.GetNormalizedValue();
		for (int i = 0; i + 1 < _ranges.Count; i += 2)
		{
			if (normalized >= _ranges[i] && normalized <= _ranges[i + 1])
				return i / 2;
		}
		return 0;
	}

	private void waiting_state()
	{
		Color c = _btn.item.mesh.color;
		Color t = _btn.text.color;
		// Mesh and text alpha both drop to 0.25; refresh_gui sets text alpha back to 1.
		c.a = t.a = 0.25f;
		_btn.item.mesh.color = c;
		_btn.text.color = t;
	}

	private void refresh_gui()
	{
		Color oTextColor = _btn.text.color;
		oTextColor.a = 1.0f;
		_btn.text.color = oTextColor;
		int state = state_of_value();
		syvelinGui3dMeshGraphicState gs = _btn.item.mesh.GetGraphicState(state);
		if (gs != null)
		{
			_btn.item.mesh.SetGraphicState(state);

			_background.item.isActive = _componentGui.enableCircle;
			if (_componentGui.enableCircle)
			{
				// For colored states the icon is drawn white and the state's color moves to the
				// circle, keeping the skin's background alpha.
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

		switch (_componentGui.viewMode)
		{
		case syvelinEEdenConponentGuiViewMode.Hidden:
			// Hidden mode forces both meshes transparent and leaves interactivity as it was.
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
		// A pending response takes priority over redrawing.
		if (_edenController.waitingResponse)
			waiting_state();
		else
			refresh_gui();
	}
}
