/*
 * Shows a gateway-less component's icon at state 0 and applies its view settings. In Hidden mode
 * the button is deactivated outright. Otherwise the hide flag makes the icon transparent and sets
 * the text transparency to 1, or to 0 when the hide flag is clear. The button's interactivity is
 * not changed.
 */
using UnityEngine;

// A plant component with no gateway parameter (weektimer, image, unknown types): its icon and the hide logic.
public class syvelinEdenDummy : MonoBehaviour
{
	private syvelinIGui3dButtonController _btn = null;
	private syvelinEdenConponentGui _componentGui = new syvelinEdenConponentGui();

	public syvelinIEdenConponentGui syvelinIEdenConponentGui
	{
		get{ return _componentGui; }
	}

	private void Awake()
	{
		useGUILayout = false;

		_btn = gameObject.GetComponent<syvelinGui3dButton>().syvelinController;
		// Registers the host object under the key "button" with the component GUI.
		_componentGui.AddComponent("button", gameObject);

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

	private void refresh_gui()
	{
		if (_btn.item.mesh.GetGraphicState(0) != null)
		{
			_btn.item.mesh.SetGraphicState(0);
		}

		switch (_componentGui.viewMode)
		{
		case syvelinEEdenConponentGuiViewMode.Hidden:
			_btn.item.isActive = false;
			break;
		default:
			_btn.item.mesh.isTrasparent = _componentGui.isHide;
			_btn.text.transparency = _componentGui.isHide ? 1 : 0;
			break;
		}
	}
}
