/*
 * Shows a gateway value as the button's text. The value also picks the icon state when it is an
 * integer naming an existing state. The button takes no clicks. refresh_gui applies _state, tints
 * the background circle for coloured states and applies the view's transparency; it runs on Start,
 * OnEnable, data and view changes.
 */
using UnityEngine;
using syvelin.Eden;

// A plant component whose text is the gateway value; a numeric value also picks the icon state.
public class syvelinEdenDynamic : MonoBehaviour
{
	private syvelinIGui3dButtonController _background = null;
	private syvelinIGui3dButtonController _btn = null;
	private syvelinEdenParameterController _edenController = new syvelinEdenParameterController();
	private syvelinEdenConponentGui _componentGui = new syvelinEdenConponentGui();
	/// <summary>
	/// The last valid state number. It starts at 0 and changes only through syvelin_eden_OnData.
	/// </summary>
	private int _state = 0;

	public syvelinIEdenParameterController syvelinIEdenParameterController
	{
		get{ return _edenController; }
	}

	public syvelinIEdenConponentGui syvelinIEdenConponentGui
	{
		get{ return _componentGui; }
	}

	private void Awake()
	{
		useGUILayout = false;

		_edenController.onDataCallback += syvelin_eden_OnData;

		_btn = gameObject.GetComponent<syvelinGui3dButton>().syvelinController;
		_btn.item.isInteractive = false;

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
			refresh_gui();
		};
	}

	private void Start()
	{
		refresh_gui();
	}

	private void OnEnable()
	{
		refresh_gui();
	}

	private void syvelin_eden_OnData(IFrame iFrame)
	{
		string value = iFrame.GetAsString();
		int state;
		// For example, "2" with a defined state 2 selects state 2. "ON", or "7" with no state 7,
		// keeps the previous state. The text shows the raw string in every case.
		if (int.TryParse(value, out state) && _btn.item.mesh.GetGraphicState(state) != null)
		{
			_state = state;
		}
		_btn.text.text = value;
		_btn.text.Update();
		refresh_gui();
	}

	private void refresh_gui()
	{
		syvelinGui3dMeshGraphicState gs = _btn.item.mesh.GetGraphicState(_state);
		if (gs != null)
		{
			_btn.item.mesh.SetGraphicState(_state);

			// The circle's visibility and tint are set only when _state has a graphic state;
			// otherwise they stay as they were.
			_background.item.isActive = _componentGui.enableCircle;
			if (_componentGui.enableCircle)
			{
				_background.item.mesh.color = gs.isColored ?
					new Color(gs.color.r, gs.color.g, gs.color.b, syvelinGui3dSystem.skin.itemBackgroundColor.a) :
					syvelinGui3dSystem.skin.itemBackgroundColor;
				if (gs.isColored)
				{
					_btn.item.mesh.color = Color.white;
				}
			}
		}

		switch (_componentGui.viewMode)
		{
		case syvelinEEdenConponentGuiViewMode.Hidden:
			_btn.item.mesh.isTrasparent = _background.item.mesh.isTrasparent = true;
			break;
		default:
			_btn.item.mesh.isTrasparent = _background.item.mesh.isTrasparent = _componentGui.isHide;
			// The text is hidden by transparency 1 and shown again by 0, following the hide flag.
			// In Hidden mode it keeps its last value.
			_btn.text.transparency = _componentGui.isHide ? 1 : 0;
			break;
		}
	}
}
