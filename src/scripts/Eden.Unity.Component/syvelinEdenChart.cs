/*
 * Shows gateway JSON data as a chart that pops up over the scene. Awake builds the chart
 * (inactive, placed 1 unit in front of the main camera) and an inactive background item that
 * follows the button's size. A click, unless the component is read only, opens the chart as a
 * modal with a blurred backdrop. Losing focus closes it again. Incoming frames rebuild the chart
 * from their string. The button and background are redrawn through the component GUI's
 * RefreshButton.
 */
using UnityEngine;
using syvelin.Eden;

// A plant chart: the gateway value is the chart's JSON data; a click opens the chart.
public class syvelinEdenChart : MonoBehaviour
{
	private syvelinIGui3dButtonController _background = null;
	private syvelinIGui3dButtonController _btn = null;
	private syvelinIGui3dChartController _chart = null;
	private syvelinEdenParameterController _edenController = new syvelinEdenParameterController();
	private syvelinEdenConponentGui _componentGui = new syvelinEdenConponentGui();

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
		_btn.item.selectionCallbacks.onClickedCallback += syvelin_OnClicked;
		// Registers the host object under the key "button" with the component GUI.
		_componentGui.AddComponent("button", gameObject);

		GameObject oObj = syvelin.Unity.Gui.System.CreateObject();
		oObj.name = "_chart";
		_chart = oObj.AddComponent<syvelinGui3dChart>().syvelinController;
		_chart.item.layer = syvelin.Unity.Gui.System.mainLayerID;
		_chart.item.transform.parent = transform;
		// Starts the chart at the camera's z plus 1. A click later moves it to z 0 before showing
		// it.
		_chart.item.transform.position = new Vector3(0, 0, syvelin.Unity.Gui.System.mainCamera.camera.transform.position.z + 1.0f);
		_chart.text.text = name;
		_chart.item.isActive = false;

		_background = syvelinGui3dSystem.Create3dButton().syvelinController;
		_background.item.gameObject.name = "_background";
		_background.item.transform.parent = transform;
		// A z of 0.01 puts the background just behind the button.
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

	/// <summary>
	/// The chart is as wide as the camera's world view minus 0.2 and is 1.5 tall. For example, a
	/// view 6 units wide gives a 5.8 x 1.5 chart. It is centred on screen and then moved to z 0.
	/// </summary>
	private void syvelin_OnClicked(syvelinSelectionManager.SelectionData oData)
	{
		if (_componentGui.readOnly) return;

		Vector3 camSize = syvelin.Unity.Gui.System.mainCamera.worldViewDelta;
		_chart.item.isActive = true;
		_chart.item.size = new Vector3(camSize.x - 0.2f, 1.5f, 0.0f);
		_chart.item.AlignToScreen(syvelinAlignUtility.EMode.Center);
		Vector3 pos = _chart.item.transform.position;
		pos.z = 0.0f;
		_chart.item.transform.position = pos;
		_chart.Update();
		// syvelin_OnLostFocus is passed as the callback for the modal region.
		syvelinGui3dSystem.ShowModalRegionUnder(_chart.item, true, false, syvelin_OnLostFocus);
		syvelinGui3dSystem.SetBlurredBackground(_chart.item);
	}

	private void syvelin_OnLostFocus()
	{
		_chart.item.isActive = false;
		refresh_gui();
	}

	private void syvelin_eden_OnData(IFrame iFrame)
	{
		// Rebuilds the chart even while it is closed, so it already holds the latest data the next
		// time it opens.
		_chart.BuildFromJsonData(iFrame.GetAsString());
		refresh_gui();
	}

	private void refresh_gui()
	{
		_componentGui.RefreshButton(_btn, _background);
	}
}
