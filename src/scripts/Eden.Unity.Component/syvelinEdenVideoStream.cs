/*
 * Shows a plant IP camera as a 3D button and, on a click, plays its video stream in a modal panel.
 * The gateway value arrives through syvelin_eden_OnData, which parses it as XML and stores url and
 * format on the stream controller. A click sizes, centres and starts the stream, and a focus loss
 * of the modal region stops and hides it. Awake builds the hidden stream child, a non-interactive
 * background button and every callback, so it must run before any data, click or view change
 * arrives. Update and OnDestroy pass each frame and the teardown on to the stream controller.
 */
using System.Xml;
using UnityEngine;
using syvelin.Eden;

// A plant IP camera: the gateway value is the stream's url and format; a click opens the video stream until focus is lost.
public class syvelinEdenVideoStream : MonoBehaviour
{
	private syvelinIGui3dButtonController _background = null;
	private syvelinIGui3dButtonController _btn = null;
	/// <summary>
	/// The stream controller exists from construction but gets its GameObject only in Awake,
	/// through onAwake.
	/// </summary>
	private syvelinGui3dVideoStreamController _stream = new syvelinGui3dVideoStreamController();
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

		GameObject oObj = syvelin.Unity.Gui.System.CreateObject();
		oObj.name = "_stream";
		oObj.transform.parent = transform;
		_stream.onAwake(oObj);
		_stream.item.layer = syvelin.Unity.Gui.System.mainLayerID;
		// While hidden, the stream sits one unit past the camera's z; a click moves it to z 0 when
		// it is shown.
		_stream.item.transform.position = new Vector3(0, 0, syvelin.Unity.Gui.System.mainCamera.camera.transform.position.z + 1.0f);
		_stream.item.isActive = false;

		_background = syvelinGui3dSystem.Create3dButton().syvelinController;
		_background.item.gameObject.name = "_background";
		_background.item.transform.parent = transform;
		// The background copies the button's size through the size callback below. It sits at
		// +0.01 local z, the side opposite the -0.01 offsets the controllers give their text.
		_background.item.transform.localPosition = new Vector3(0, 0, 0.01f);
		_background.item.isInteractive = false;
		_background.item.mesh.color = syvelinGui3dSystem.skin.itemBackgroundColor;
		_background.item.mesh.texture = syvelinGui3dSystem.skin.itemBackgroundTexture;
		_btn.item.onSizeChangedCallback += (oObj2, newSize, previousSize) =>
		{
			_background.item.size = newSize;
		};
		_background.item.isActive = false;

		// A view change stores the hide and interactive flags for the parameter id, then redraws
		// the button so they take effect.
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

	private void Update()
	{
		_stream.onUpdate();
	}

	private void OnDestroy()
	{
		_stream.onDestroy();
	}

	private void syvelin_OnClicked(syvelinSelectionManager.SelectionData oData)
	{
		// Without a url there is nothing to play, so clicks are ignored until gateway data has set
		// one.
		if (_componentGui.readOnly || string.IsNullOrEmpty(_stream.url)) return;

		Vector3 camSize = syvelin.Unity.Gui.System.mainCamera.worldViewDelta;
		_stream.item.isActive = true;
		// The width is the camera's world view width less 0.2, so 4.0 gives 3.8; the height is
		// fixed at 1.5.
		_stream.item.size = new Vector3(camSize.x - 0.2f, 1.5f, 0.0f);
		_stream.item.AlignToScreen(syvelinAlignUtility.EMode.Center);
		Vector3 pos = _stream.item.transform.position;
		// z is reset after AlignToScreen so the panel comes forward from its hidden depth.
		pos.z = 0.0f;
		_stream.item.transform.position = pos;
		_stream.Start();
		_stream.Update();
		// The lost-focus callback is where the stream is stopped, so Start here is paired with
		// Stop there.
		syvelinGui3dSystem.ShowModalRegionUnder(_stream.item, true, false, syvelin_OnLostFocus);
		syvelinGui3dSystem.SetBlurredBackground(_stream.item);
	}

	private void syvelin_OnLostFocus()
	{
		_stream.Stop();
		_stream.item.isActive = false;
		refresh_gui();
	}

	// The value is "<url>...</url><format>...</format>", as the camera's of the scene graph.
	private void syvelin_eden_OnData(IFrame iFrame)
	{
		try
		{
			XmlDocument xml = new XmlDocument();
			// No external resources are resolved while the value is loaded.
			xml.XmlResolver = null;
			// The value holds two sibling elements, so it is wrapped in one root element to form a
			// single document; "<url>a</url><format>b</format>" gives url "a" and format "b".
			xml.LoadXml("<m>" + iFrame.GetAsString() + "</m>");
			foreach (XmlNode node in xml.DocumentElement.ChildNodes)
			{
				// An empty element has no child text node and is skipped, which keeps the earlier
				// url or format.
				if (node.FirstChild == null) continue;
				if (node.Name == "url") _stream.url = node.FirstChild.Value;
				else if (node.Name == "format") _stream.format = node.FirstChild.Value;
			}
		}
		catch (System.Exception e)
		{
			// A value that fails to load is only logged, and the stream keeps its previous url and
			// format.
			syvelin.Console.WriteLine(e);
		}
	}

	private void refresh_gui()
	{
		_componentGui.RefreshButton(_btn, _background);
	}
}
