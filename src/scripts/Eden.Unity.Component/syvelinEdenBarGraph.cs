/*
 * Shows a numeric gateway value as a bar graph over the component's button. Awake disables clicks
 * on the button and parents a new bar graph just in front of it. The bar graph is resized whenever
 * the button is. Data frames set the graph's value. View callbacks update the hide and interactive
 * data. Both paths end in refresh_gui, which applies graphic state 0 and decides whether the graph
 * is drawn.
 */
using UnityEngine;
using syvelin;
using syvelin.Eden;

// A plant bar graph: the gateway value drawn as bars over the component's icon (read only).
public class syvelinEdenBarGraph : MonoBehaviour
{
	private syvelinIGui3dButtonController _btn = null;
	private syvelinIGui3dBarGraphController _barGraph = null;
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

	public syvelinIGui3dBarGraphController syvelinIGui3dBarGraphController
	{
		get{ return _barGraph; }
	}

	private void Awake()
	{
		useGUILayout = false;

		_edenController.onDataCallback += syvelin_eden_OnData;

		_btn = gameObject.GetComponent<syvelinGui3dButton>().syvelinController;
		_btn.item.isInteractive = false;

		GameObject oObj = syvelin.Unity.Gui.System.CreateObject();
		oObj.name = "_barGraph";
		_barGraph = oObj.AddComponent<syvelinGui3dBarGraph>().syvelinController;
		_barGraph.item.layer = syvelin.Unity.Gui.System.mainLayerID;
		_barGraph.item.transform.parent = transform;
		// A z of -0.01 keeps the graph just in front of the button's icon.
		_barGraph.item.transform.localPosition = new Vector3(0, 0, -0.01f);
		_barGraph.item.isInteractive = false;
		_btn.item.onSizeChangedCallback += (sender, newSize, previousSize) =>
		{
			_barGraph.item.size = newSize;
			_barGraph.Update();
		};

		// A view change updates the hide and interactive data for that parameter, then redraws
		// right away.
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

	private void syvelin_eden_OnData(IFrame iFrame)
	{
		float value;
		// Float frames are read directly; any other type is parsed from its string. A string that
		// fails to parse gives 0, because TryParse sets its out value to 0.
		if (iFrame.typeValue == EValue.Float)
			value = iFrame.GetAsFloat();
		else
			float.TryParse(iFrame.GetAsString(), out value);
		_barGraph.value = value;
		refresh_gui();
	}

	private void refresh_gui()
	{
		if (_btn.item.mesh.GetGraphicState(0) != null)
		{
			_btn.item.mesh.SetGraphicState(0);
		}

		// The graph is hidden when the component's hide flag is set or when the view mode is
		// Hidden. The button then turns transparent and the graph is deactivated.
		bool bHide = _componentGui.isHide || _componentGui.viewMode == syvelinEEdenConponentGuiViewMode.Hidden;
		_btn.item.mesh.isTrasparent = bHide;
		_barGraph.item.isActive = !bHide;
		_barGraph.Update();
	}
}
