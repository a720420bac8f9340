/*
 * Shows a plant climate widget as a 3D button and, on a click, opens the full climate panel in a
 * modal region. Only the temperature parameter is wired. Each data frame is formatted with one
 * decimal and pushed into the panel's temperature button, whether or not the panel is open. Awake
 * creates the hidden panel as a child, a background sized with the main button, and the view
 * callback. The click and lost-focus handlers show and hide the panel and redraw the button, and
 * the widget property exposes the panel controller.
 */
using UnityEngine;
using syvelin.Eden;

// A plant climate widget: a click opens it; its temperature follows the gateway (edenTemperature).
public class syvelinEdenWThermostat : MonoBehaviour
{
	private syvelinIGui3dButtonController _background = null;
	private syvelinIGui3dButtonController _btn = null;
	private syvelinIGui3dClimaController _widget = null;
	private syvelinEdenParameterController _edenTemperature = new syvelinEdenParameterController();
	private syvelinEdenConponentGui _componentGui = new syvelinEdenConponentGui();

	public syvelinIEdenParameterController edenTemperature
	{
		get{ return _edenTemperature; }
	}

	public syvelinIEdenConponentGui syvelinIEdenConponentGui
	{
		get{ return _componentGui; }
	}

	public syvelinIGui3dClimaController widget
	{
		get{ return _widget; }
	}

	private void Awake()
	{
		useGUILayout = false;

		// This handler uses _widget, which is assigned further down in Awake, so data may only
		// arrive after Awake has finished.
		_edenTemperature.onDataCallback += (iFrame) =>
		{
			// The F1 format rounds to one decimal, so 21.456 becomes "21.5 °C".
			_widget.temperature.text.text = iFrame.GetAsFloat().ToString("F1") + " °C";
			_widget.temperature.Update();
		};

		_btn = gameObject.GetComponent<syvelinGui3dButton>().syvelinController;
		_btn.item.selectionCallbacks.onClickedCallback += syvelin_OnClicked;

		GameObject oObj = syvelin.Unity.Gui.System.CreateObject();
		oObj.name = "_widget";
		_widget = oObj.AddComponent<syvelinGui3dClima>().syvelinController;
		_widget.item.layer = syvelin.Unity.Gui.System.mainLayerID;
		_widget.item.transform.parent = transform;
		_widget.item.transform.position = new Vector3(0, 0, syvelin.Unity.Gui.System.mainCamera.camera.transform.position.z + 1.0f);
		// The panel title is this GameObject's name.
		_widget.text.text = name;
		_widget.item.isActive = false;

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
			refresh_gui();
		};
	}

	private void Start()
	{
		refresh_gui();
	}

	private void syvelin_OnClicked(syvelinSelectionManager.SelectionData oData)
	{
		// A read-only component never opens the panel.
		if (_componentGui.readOnly) return;

		Vector3 camSize = syvelin.Unity.Gui.System.mainCamera.worldViewDelta;
		_widget.item.isActive = true;
		// This uses the same sizing as the camera panel: the view width less 0.2, by a fixed
		// height of 1.5.
		_widget.item.size = new Vector3(camSize.x - 0.2f, 1.5f, 0.0f);
		_widget.item.AlignToScreen(syvelinAlignUtility.EMode.Center);
		Vector3 pos = _widget.item.transform.position;
		pos.z = 0.0f;
		_widget.item.transform.position = pos;
		_widget.Update();
		// The panel stays open until the modal region loses focus, which calls syvelin_OnLostFocus
		// to hide it.
		syvelinGui3dSystem.ShowModalRegionUnder(_widget.item, true, false, syvelin_OnLostFocus);
		syvelinGui3dSystem.SetBlurredBackground(_widget.item);
	}

	private void syvelin_OnLostFocus()
	{
		_widget.item.isActive = false;
		refresh_gui();
	}

	private void refresh_gui()
	{
		_componentGui.RefreshButton(_btn, _background);
	}
}
