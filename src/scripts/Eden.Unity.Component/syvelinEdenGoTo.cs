/*
 * Gives a clickable button visual feedback and applies its view settings. Pressing halves the
 * icon's alpha; releasing calls refresh_gui, which reapplies graphic state 0 and the hide,
 * interactive and disabled-colour settings. In Hidden mode the icon only turns transparent.
 */
using UnityEngine;

// A plant component that moves the navigator to a menu/tab when clicked (the click is wired by the plant).
public class syvelinEdenGoTo : MonoBehaviour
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
		_btn.onDownCallback += (oBtn) =>
		{
			// Sets the alpha to 0.5 whatever it was before; release relies on refresh_gui to bring
			// the look back.
			Color c = oBtn.item.mesh.color;
			c.a = 0.5f;
			oBtn.item.mesh.color = c;
		};
		_btn.onUpCallback += (oBtn) => refresh_gui();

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
			_btn.item.mesh.isTrasparent = true;
			break;
		default:
			_btn.item.mesh.isTrasparent = _componentGui.isHide;
			// A button that is not interactive is also drawn in the skin's disabled text colour.
			_btn.item.isInteractive = _componentGui.isInteractive;
			if (!_componentGui.isInteractive)
			{
				_btn.item.mesh.color = syvelinGui3dSystem.skin.textDisabledColor;
			}
			break;
		}
	}
}
