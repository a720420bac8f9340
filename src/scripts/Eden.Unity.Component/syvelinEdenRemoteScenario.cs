/*
 * Drives a toggle button bound to a remote logic parameter, with scenario recording on long press.
 * Clicks and box selections flip a byte value between 0 and 1 and send it to the logic. Sending
 * sets a waiting state that dims the button until a value or set reply comes back through the
 * general callbacks, and a read request re-queries the value the same way. refresh_status chooses
 * between the dimmed waiting look and refresh_gui, which applies the graphic state for the value,
 * pulses alpha while it is 1 and paints the button red while recording. A first long press starts
 * the recorder, and a second one on the same parameter sends the recorded data as a save.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using fastJSON;
using syvelin;
using syvelin.Eden;
using syvelin.Unity;
using syvelin.Unity.Gui;
using UnityEngine;
using UnityEngine.UI;

public class syvelinEdenRemoteScenario : MonoBehaviour
{
	/// <summary>
	/// Set from outside through the property; while null, long press does nothing and clicks never
	/// cancel a recording.
	/// </summary>
	private syvelinIRecorder _recorder = null;
	private syvelinEdenParameterController _edenController = new syvelinEdenParameterController();
	private syvelinIGui3dButtonController _background = null;
	private syvelinIGui3dButtonController _btn = null;
	private syvelinIGui3dButtonsBoxController _btnBox = null;
	/// <summary>
	/// Also the graphic-state index in refresh_gui. Local toggles only produce 0 or 1, while values
	/// from the logic are cast to byte as received.
	/// </summary>
	private byte _value = 0;
	/// <summary>
	/// Starts true, so the button stays dimmed until the logic has reported a value.
	/// </summary>
	private bool _waitingState = true;
	
	public syvelinIEdenParameterController syvelinIEdenParameterController
	{
		get{ return _edenController; }
	}
	
	private EdenLogicGeneralCallback _edenLogicGeneralCallbacks = new EdenLogicGeneralCallback();
	public IEdenLogicCommandsCallback logicGeneralCallbacks
	{
		get{ return _edenLogicGeneralCallbacks; }
	}
	
	private syvelinEdenConponentGui _componentGui = new syvelinEdenConponentGui();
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
		
		_edenLogicGeneralCallbacks.onAckCallback += (IEdenLogicFrame source, uint parameterID, uint referenceID, string strCommandType, JSONNode jsonArgs) => 
		{
			switch(source.tag)
			{
			case "get": break;
			case "save": break;
			case "value": break;
			}
		};
		_edenLogicGeneralCallbacks.onReadCallback += (uint parameterID, uint referenceID) => 
		{
			syvelin.Console.WriteLine("[Read][" + parameterID + "][" + referenceID + "]");
			
			// The reply arrives as remotescenario_value_get in onCommandCallback, which ends the
			// wait.
			_waitingState = true;
			_edenController.edenDriver.driver.logic.SendMessage(parameterID, "remotescenario_value_get", "{}", true, "get");
		};
		_edenLogicGeneralCallbacks.onCommandCallback += (IEdenLogicFrame source, string senderCommand, uint parameterID, uint referenceID, string strCommandType, JSONNode jsonArgs) => 
		{
			switch (strCommandType)
			{
			// Both replies carry "value". Applying it without notifying the logic ends the wait
			// and does not send the value back.
			case "remotescenario_value_set": case "remotescenario_value_get":
			{
				JSONNode n = jsonArgs["value"];
				if (n!=null)
				{
					_waitingState = false;
					set_value((byte)n.AsInt);
				}
				break; 
			}
			case "remotescenario_set":
			{
				JSONNode n = jsonArgs["error"];
				if (n!=null) 
				{
					// Reply to a saved recording: only error 0 clears the waiting state, other
					// codes leave it as it was, and either way the button is repainted.
					if (n.AsInt == 0) _waitingState = false;
					refresh_status();
				}
				break; 
			}
			}
		};
		
		// Init graphics.
		_btn = gameObject.GetComponent<syvelinGui3dButton>().syvelinController;
		_btn.item.selectionCallbacks.onClickedCallback += syvelin_OnClicked;
		_btn.item.selectionCallbacks.onLongDownCallback += syvelin_OnLongDown;
		// Every graphic state the button mesh saves adds a box entry copying its texture region,
		// texture and colours, so the box gets one entry per saved state.
		_btn.item.mesh.onGraphicStateSaved += syvelin_OnSaveCurrentState;
		
		syvelinGui3dButtonsBox box = syvelinGui3dSystem.Create3dButtonsBox();
		box.transform.parent = transform;
		// Places the box one unit in front of the main camera along z.
		box.transform.position = new Vector3(0, 0, syvelin.Unity.Gui.System.mainCamera.camera.transform.position.z+1.0f);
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
		_btn.item.onSizeChangedCallback += (syvelinIGui3dItem oObj, Vector3 newSize, Vector3 previousSize) => 
		{
			// Keeps the background circle the same size as the button.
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
		// Sized once, then hidden until a click in Modal view mode shows it.
		_btnBox.item.size = _btnBox.bestFitSize;
		
		
		_btnBox.item.isActive = false;
		
		refresh_status();
	}
	
	private void Update()
	{
	
	}
	
	private void OnEnable()
	{
		refresh_status();
	}

	private void OnDisable()
	{
		
	}
	
	private void OnDestroy()
	{
		// Puts the scene plant back to normal mode if the object dies while recording.
		if (_isRecording == true)
		{
			onStopRecording();
		}
	}
	
	
	private void syvelin_OnSaveCurrentState(syvelinIGui3dMesh sender, int state)
	{
		syvelinIGui3dButtonController oBtn = _btnBox.CreateButton();
		oBtn.item.mesh.textureOffset = _btn.item.mesh.textureOffset;
		oBtn.item.mesh.textureSize = _btn.item.mesh.textureSize;
		oBtn.item.mesh.texture = _btn.item.mesh.texture;
		oBtn.item.mesh.color = _btn.item.mesh.color;
		oBtn.text.color = _btn.text.color;
	}
	
	private void syvelin_OnBox_Select(syvelinIGui3dButtonController oBtn, int id)
	{		
		// Notifying puts the button into waiting, so no pulse restarts here. StopAllCoroutines
		// then ends any pulse or earlier fade before the chosen entry fades.
		if (_value == 0)
		{
			set_value(1, true);
		}
		else
		{
			set_value(0, true);
		}
		
		StopAllCoroutines();
		StartCoroutine("co_fade_out", oBtn);
	}
	
	private void syvelin_OnClicked(syvelinSelectionManager.SelectionData oData)
	{
		if ( _componentGui.readOnly ) return;
		
		_btnBox.DeselectAll();
		
		switch (_componentGui.viewMode)
		{
		case syvelinEEdenConponentGuiViewMode.Classic:
		case syvelinEEdenConponentGuiViewMode.Hidden:
		{
			// A click during a recording cancels it instead of toggling, so stopping a recording
			// never also changes the value.
			bool bNotify = true;
			if (_recorder!=null)
			{
				if (_recorder.isRecording)
				{
					_recorder.Stop();
					onAbortRecording();
					bNotify = false;
				}
			}
			if (bNotify)
				set_value((_value == 0) ? (byte)1 : (byte)0, true);
			
			break;
		}
		case syvelinEEdenConponentGuiViewMode.Modal:
		{
			_btnBox.item.gameObject.SetActive(true);
			_btnBox.text.text = name;
			_btnBox.item.size = _btnBox.bestFitSize;
			// Dividing local scale by lossy scale cancels the parents' scaling. For example, local
			// 1 under a parent scale of 2 has lossy 2, so local becomes 0.5 and the box shows at
			// world scale 1.
			Vector3 vS = _btnBox.item.transform.lossyScale;
			Vector3 vLS = _btnBox.item.transform.localScale;
			vLS.x /= vS.x;
			vLS.y /= vS.y;
			vLS.z /= vS.z;
			_btnBox.item.transform.localScale = vLS;
			_btnBox.item.AlignToScreen(syvelinAlignUtility.EMode.Center);
			Vector3 vParentPosition = _btn.item.gameObject.GetComponent<Renderer>().bounds.center;
			// Offsets the box by half its size from the button's rendered centre at z 0, then
			// aligns it to the screen again.
			_btnBox.item.transform.position = new Vector3(vParentPosition.x-(_btnBox.item.size.x*0.5f), vParentPosition.y+(_btnBox.item.size.y*0.5f), 0.0f);
			_btnBox.item.AlignToScreen(syvelinAlignUtility.EMode.Center);
			// Losing focus runs syvelin_OnLostFocus, which hides the box and repaints.
			syvelinGui3dSystem.ShowModalRegionUnder(_btnBox.item, true, false, syvelin_OnLostFocus);
			syvelinGui3dSystem.SetBlurredBackground(_btnBox.item);
			break; 
		}
		}
	}
	private void syvelin_OnLongDown(syvelinSelectionManager.SelectionData oData)
	{
		if (_recorder==null) return;
		if (_recorder.isRecording==true)
		{
			// Only a recording started by this parameter is sent to the logic, tagged "save",
			// before the recorder stops. A recording owned by another parameter is only aborted.
			if (_recorder.pid == _edenController.uid)
			{
				_edenController.edenDriver.driver.logic.SendMessage(_edenController.uid, "remotescenario_set", _recorder.ToLogicString(), true, "save");
				_recorder.Stop();
				onStopRecording();
			}
			else
			{
				_recorder.Stop();
				onAbortRecording();
			}
		}
		else
		{
			// The uid passed here is what the pid check above compares on the next long press.
			_recorder.Start(_edenController.uid);
			onStartRecording();
		}
	}
	
	private void syvelin_OnLostFocus()
	{
		_btnBox.item.isActive = false;
		
		refresh_gui();
	}
	
	private void syvelin_eden_OnData(IFrame iFrame)
	{
	
	}
	
	private bool _isRecording = false;
	/// <summary>
	/// Switches the scene plant, if one exists, to record mode and paints the button red.
	/// onStopRecording and onAbortRecording both undo this the same way.
	/// </summary>
	private void onStartRecording()
	{
		_isRecording = true;
		if (syvelinEdenScenePlantController.currentInstance != null)
		{
			syvelinEdenScenePlantController.currentInstance.SetStateMode("record");
		}
		_btn.item.mesh.color = Color.red;
	}
	private void onStopRecording()
	{
		_isRecording = false;
		if (syvelinEdenScenePlantController.currentInstance != null)
		{
			syvelinEdenScenePlantController.currentInstance.SetStateMode("normal");
		}
		_btn.item.mesh.color = Color.white;
	}
	private void onAbortRecording()
	{
		_isRecording = false;
		if (syvelinEdenScenePlantController.currentInstance != null)
		{
			syvelinEdenScenePlantController.currentInstance.SetStateMode("normal");
		}
		_btn.item.mesh.color = Color.white;
	}
	
	private void set_value(byte value, bool bNotifyLogic = false)
	{
		if (value != _value) 
		{
			_value = value;
		}
		
		if (bNotifyLogic==true)
		{
			_waitingState = true;
			// The value is sent as a JSON string, so 1 becomes {"value":"1"}. The reply clears
			// _waitingState.
			_edenController.edenDriver.driver.logic.SendMessage(_edenController.uid, "remotescenario_value_set", "{\"value\":\"" + _value + "\"}", true, "value");
		}
		
		refresh_status();
	}
	
	private void waiting_state()
	{
		// Dims to alpha 0.25, then applies the same hide and interactive rules as refresh_gui.
		var color = _btn.item.mesh.color;
		color.a = 0.25f;
		_btn.item.mesh.color = color;
		switch (_componentGui.viewMode)
		{
		case syvelinEEdenConponentGuiViewMode.Hidden:
		{
			_btn.item.mesh.isTrasparent = _background.item.mesh.isTrasparent = true;
			// Hidden mode returns here, so the button's interactivity keeps its last setting.
			return;
		}
		default:
		{
			_btn.item.mesh.isTrasparent = _background.item.mesh.isTrasparent = _componentGui.isHide;
			break;
		}
		}

		_btn.item.isInteractive = _componentGui.isInteractive;
		if (!_componentGui.isInteractive)
		{
			_btn.item.mesh.color = syvelinGui3dSystem.skin.textDisabledColor;
		}
	}
	
	private void refresh_gui()
	{
		// If the mesh has no graphic state for this value, the current state and the background
		// colour stay unchanged.
		int iState = _value;
		syvelinGui3dMeshGraphicState gs = _btn.item.mesh.GetGraphicState(iState);
		if (gs != null)
		{
			_btn.item.mesh.SetGraphicState(iState);
			
			_background.item.isActive = _componentGui.enableCircle;
			if (_componentGui.enableCircle)
			{
				if (gs.isColored == true)
				{
					_btn.item.mesh.color = Color.white;
					// A coloured state moves its colour to the background circle at the skin's
					// alpha and leaves the button white.
					_background.item.mesh.color = new Color(gs.color.r, gs.color.g, gs.color.b, syvelinGui3dSystem.skin.itemBackgroundColor.a);
				}
				else
				{
					_background.item.mesh.color = syvelinGui3dSystem.skin.itemBackgroundColor;
				}
			}
		}
		var color = _btn.item.mesh.color;
		// Restores full alpha after the 0.25 dim from waiting_state.
		color.a = 1.0f;
		_btn.item.mesh.color = color;
		if (_btn.item.isActiveInHierarchy == true)
		{
			switch (_value)
			{
			case 0: StopAllCoroutines(); break;
			// Stopping first keeps a single pulse running. Value 0 stops all coroutines, including
			// a fade, and other values leave them running.
			case 1: StopCoroutine("co_pulse_alpha"); StartCoroutine("co_pulse_alpha", 2); break;
			}
		}
		if (_isRecording == true)
		{
			// Red overrides the state colour while recording, though the disabled colour below can
			// override red.
			_btn.item.mesh.color = Color.red;
		}
		switch (_componentGui.viewMode)
		{
		case syvelinEEdenConponentGuiViewMode.Hidden:
		{
			_btn.item.mesh.isTrasparent = _background.item.mesh.isTrasparent = true;
			return;
		}
		default:
		{
			_btn.item.mesh.isTrasparent = _background.item.mesh.isTrasparent = _componentGui.isHide;
			break;
		}
		}
		_btn.item.isInteractive = _componentGui.isInteractive;
		if (!_componentGui.isInteractive)
		{
			_btn.item.mesh.color = syvelinGui3dSystem.skin.textDisabledColor;
		}
	}
	
	private void refresh_status()
	{
		if (_waitingState == true)
		{
			waiting_state();
		}
		else
		{
			refresh_gui();
		}
	}
	
	/// <summary>
	/// Bounces alpha between 0 and 1 at speed units per second, starting from the current alpha, so
	/// at speed 2 one full swing takes half a second. It ends once _value returns to 0, and the RGB
	/// captured at start is reapplied each frame.
	/// </summary>
	private IEnumerator co_pulse_alpha( float speed )
	{
		Color oColorMesh = _btn.item.mesh.color;
		float alpha = oColorMesh.a;
		bool bSwap = false;
		while (_value > 0)
		{
			if (alpha >= 1.0f)
			{
				alpha = 1.0f;
				bSwap = true;
			}
			else if (alpha <= 0.0f)
			{
				alpha = 0.0f;
				bSwap = false;
			}
			
			if (bSwap == true)
			{
				alpha -= Time.deltaTime * speed;
			}
			else
			{
				alpha += Time.deltaTime * speed;
			}
			oColorMesh.a = alpha;
			_btn.item.mesh.color = oColorMesh;
			
			yield return null;
		}
	}
	
	/// <summary>
	/// Alpha falls from 1 at 3 per second and ends after about a third of a second. The last step
	/// can leave alpha slightly below 0.
	/// </summary>
	private IEnumerator co_fade_out(syvelinIGui3dButtonController oBtn)
	{
		Color oColorMesh = oBtn.item.mesh.alphaColor;
		float alpha = 1.0f;
		float speed = 3;
		while (alpha > 0.0f)
		{
			alpha -= Time.deltaTime * speed;
			oColorMesh.a = alpha;
			oBtn.item.mesh.alphaColor = oColorMesh;
			
			yield return null;
		}
	}
}
