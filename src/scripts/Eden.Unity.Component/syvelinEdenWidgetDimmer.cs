/*
 * Shows a plant dimmer as a 3D button whose icon reflects two gateway parameters, a switch and an
 * intensity, and opens a dimmer panel on a click. Gateway data and panel edits both update the
 * shared state and then call refresh_status. refresh_status fades the button while either
 * parameter awaits a reply; otherwise it redraws the button from the State stored for the current
 * switch value. Panel edits are also sent to the gateway, and they are added to the recorder by
 * parameter uid when one is set and recording. Awake builds the hidden panel, the background and
 * the callbacks; Unity runs OnEnable before Start, so the first redraw comes from refresh_status.
 */
using UnityEngine;
using syvelin.Eden;

// A plant dimmer widget: a switch and an intensity parameter; a click opens the dimmer, its switch and
// its released intensity are written. The icon takes the saved State of the switch value.
public class syvelinEdenWidgetDimmer : MonoBehaviour
{
	/// <summary>
	/// Describes how the button looks for one switch value; refresh_gui fetches it from the
	/// component GUI by that value.
	/// </summary>
	public class State
	{
		/// <summary>
		/// When this is set and the circle is enabled, the colour goes to the background and the
		/// icon is drawn white.
		/// </summary>
		public bool isColored = false;
		public Vector2 textureOffset = Vector2.zero;
		public Vector2 textureSize = Vector2.one;
		public Texture2D texture = null;
		public Color color = Color.white;
		public Color textColor = Color.white;
	}

	private syvelinIRecorder _recorder = null;
	private syvelinIGui3dButtonController _background = null;
	private syvelinIGui3dButtonController _btn = null;
	private syvelinIGui3dDimmerController _dimmer = null;
	private syvelinEdenParameterController _edenSwitch = new syvelinEdenParameterController();
	private syvelinEdenParameterController _edenIntensity = new syvelinEdenParameterController();
	private syvelinEdenConponentGui _componentGui = new syvelinEdenConponentGui();
	/// <summary>
	/// Holds the last known switch value, from the gateway or the panel; it selects the State used
	/// to draw the icon.
	/// </summary>
	private byte _switch = 0;

	public syvelinIEdenParameterController syvelinIEdenParameterControllerSwitch
	{
		get{ return _edenSwitch; }
	}

	public syvelinIEdenParameterController syvelinIEdenParameterControllerIntensity
	{
		get{ return _edenIntensity; }
	}

	public syvelinIEdenConponentGui syvelinIEdenConponentGui
	{
		get{ return _componentGui; }
	}

	/// <summary>
	/// Setting this is optional; while it is null, nothing is recorded.
	/// </summary>
	public syvelinIRecorder syvelinIRecorder
	{
		set{ _recorder = value; }
	}

	public syvelinIGui3dDimmerController syvelinIGui3dDimmerController
	{
		get{ return _dimmer; }
	}

	private void Awake()
	{
		useGUILayout = false;

		_edenSwitch.onDataCallback += (iFrame) =>
		{
			// The panel is updated too, so an open panel follows changes from the gateway.
			_switch = iFrame.GetAsUChar();
			_dimmer.selectedSwitch = _switch;
			refresh_status();
		};
		_edenIntensity.onDataCallback += (iFrame) =>
		{
			_dimmer.intensity.value = iFrame.GetAsFloat();
			_dimmer.intensity.Update();
			refresh_status();
		};

		_btn = gameObject.GetComponent<syvelinGui3dButton>().syvelinController;
		_btn.item.selectionCallbacks.onClickedCallback += syvelin_OnClicked;

		GameObject oObj = syvelin.Unity.Gui.System.CreateObject();
		oObj.name = "_dimmer";
		_dimmer = oObj.AddComponent<syvelinGui3dDimmer>().syvelinController;
		_dimmer.item.layer = syvelin.Unity.Gui.System.mainLayerID;
		_dimmer.item.transform.parent = transform;
		_dimmer.item.transform.position = new Vector3(0, 0, syvelin.Unity.Gui.System.mainCamera.camera.transform.position.z + 1.0f);
		// A switch change is stored locally before it is sent, so the icon is redrawn from the new
		// State, or faded while the reply is pending.
		_dimmer.onSwitchChanged += (value) =>
		{
			_switch = value;
			_edenSwitch.SendValue(value);
			record(_edenSwitch.uid, value.ToString());
			refresh_status();
		};
		// The intensity is sent only when a drag ends, not for every intermediate value.
		_dimmer.onIntensityChangedEnd += (value) =>
		{
			_edenIntensity.SendValue(value);
			record(_edenIntensity.uid, value.ToString());
			refresh_status();
		};
		_dimmer.item.isActive = false;

		_background = syvelinGui3dSystem.Create3dButton().syvelinController;
		_background.item.gameObject.name = "_background";
		_background.item.transform.parent = transform;
		_background.item.transform.localPosition = new Vector3(0, 0, 0.01f);
		_background.item.isInteractive = false;
		_background.item.mesh.color = syvelinGui3dSystem.skin.itemBackgroundColor;
		_background.item.mesh.texture = syvelinGui3dSystem.skin.itemBackgroundTexture;
		_btn.item.onSizeChangedCallback += (oObj2, newSize, previousSize) =>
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

		_dimmer.item.isActive = true;
		// This panel has a fixed size of 1.5 by 0.75, unlike the other plant panels, whose width
		// follows the view.
		_dimmer.item.size = new Vector3(1.5f, 0.75f, 0.0f);
		_dimmer.item.AlignToScreen(syvelinAlignUtility.EMode.Center);
		Vector3 pos = _dimmer.item.transform.position;
		pos.z = 0.0f;
		_dimmer.item.transform.position = pos;
		_dimmer.Update();
		syvelinGui3dSystem.ShowModalRegionUnder(_dimmer.item, true, false, syvelin_OnLostFocus);
		syvelinGui3dSystem.SetBlurredBackground(_dimmer.item);
	}

	private void syvelin_OnLostFocus()
	{
		_dimmer.item.isActive = false;
		refresh_gui();
	}

	private void record(uint uid, string value)
	{
		// Values are recorded as strings keyed by the parameter uid.
		if (_recorder != null && _recorder.isRecording)
			_recorder.Add(uid, value);
	}

	private void waiting_state()
	{
		Color c = _btn.item.mesh.color;
		Color t = _btn.text.color;
		// Only the alpha changes, to 0.25, so the colours return unchanged the next time
		// refresh_gui runs.
		c.a = t.a = 0.25f;
		_btn.item.mesh.color = c;
		_btn.text.color = t;
	}

	private void refresh_gui()
	{
		// A switch value without a State of this type leaves the icon as it is and goes straight
		// to the view mode handling.
		State state = _componentGui.GetState(_switch) as State;
		if (state != null)
		{
			_btn.item.mesh.textureOffset = state.textureOffset;
			_btn.item.mesh.textureSize = state.textureSize;
			_btn.item.mesh.texture = state.texture;
			_btn.item.mesh.color = state.color;
			_btn.text.color = state.textColor;

			_background.item.isActive = _componentGui.enableCircle;
			if (_componentGui.enableCircle)
			{
				if (state.isColored)
				{
					_btn.item.mesh.color = Color.white;
					// The background takes the state's RGB but keeps the skin's background alpha,
					// so a coloured circle has the same opacity as a plain one.
					_background.item.mesh.color = new Color(state.color.r, state.color.g, state.color.b, syvelinGui3dSystem.skin.itemBackgroundColor.a);
				}
				else
				{
					_background.item.mesh.color = syvelinGui3dSystem.skin.itemBackgroundColor;
				}
			}
		}

		switch (_componentGui.viewMode)
		{
		// Hidden makes both meshes transparent but leaves the interactive flag as it was.
		case syvelinEEdenConponentGuiViewMode.Hidden:
			_btn.item.mesh.isTrasparent = _background.item.mesh.isTrasparent = true;
			break;
		default:
			_btn.item.mesh.isTrasparent = _background.item.mesh.isTrasparent = _componentGui.isHide;
			_btn.item.isInteractive = _componentGui.isInteractive;
			if (!_componentGui.isInteractive)
			{
				// This runs after the state colours are applied, so a non-interactive button shows
				// the disabled colour.
				_btn.item.mesh.color = syvelinGui3dSystem.skin.textDisabledColor;
			}
			break;
		}
	}

	private void refresh_status()
	{
		// A pending reply on either parameter takes precedence over a redraw.
		if (_edenSwitch.waitingResponse || _edenIntensity.waitingResponse)
			waiting_state();
		else
			refresh_gui();
	}
}
