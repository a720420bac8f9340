/*
 * Turns the screen into a remote touchpad and keyboard for a TCP gateway whose address and port
 * come from PlayerPrefs. Start initialises both GUI systems and creates a device input view. It
 * wires the view's pointer callbacks to mouse actions, moves and scrolls, all sent through one
 * TcpClientDeviceInput. The text field forwards typing by comparing each value with the last one
 * seen, and pausing the app stops and restarts the connection.
 */
using UnityEngine;
using UnityEngine.UI;
using syvelin.Eden;
using syvelin.Unity;

public class tecno_main : MonoBehaviour
{
	public InputField m_text;
	public InputField m_gateway;
	
	/// <summary>
	/// The single connection used by every callback; it is configured in Start and stopped or
	/// restarted on pause.
	/// </summary>
	private TcpClientDeviceInput m_deviceInput = new TcpClientDeviceInput();
	/// <summary>
	/// Text already sent to the gateway for the current line; it is emptied after each Return.
	/// </summary>
	private string m_lastString = string.Empty;

	// Use this for initialization
	void Start()
	{
		// Get arguments
		string gwIP = PlayerPrefs.GetString("gateway");
		// Unity returns 0 for a missing int key, so an unset port becomes 0.
		ushort gwPort = (ushort)PlayerPrefs.GetInt("gateway_port");
		
		m_deviceInput.SetGateway(gwIP, gwPort, "tcp");
		// The GUI systems are initialised here, before the Create3dDeviceInputPro call that goes
		// through syvelinGui3dSystem.
		syvelin.Unity.Gui.System.Init(this, 30, false, syvelinEGui3dSkinPro.Eve);
		syvelinGui3dSystem.Init(this);
		
		// Create view
		syvelinIGui3dDeviceInputProController ctrl = syvelinGui3dSystem.Create3dDeviceInputPro().syvelinController;
		
		// Set default state
		ctrl.item.mesh.color = new Color(1f, 1f, 1f, 0f);
		// The mesh color set just above has alpha 0, so the mesh is fully transparent behind this
		// label.
		ctrl.text.text = "T E C N O";
		
		// Screen changed callback
		ctrl.item.onScreenChangedCallback += delegate (float screenWidth, float screenHeight)
		{
			// Set input field height
			RectTransform rt = m_text.GetComponent<RectTransform>();
			int iPixels = syvelinSystem.height; 
			// The input field takes a fifteenth of the screen height, with at least 45 pixels: at
			// 600 pixels, 40 is raised to 45.
			int iPixelsH = iPixels / 15;
			Vector2 vSize = new Vector2(0, iPixelsH);
			if (vSize.y < 45f) // The min value for UGui is 45 pixels
				vSize.y = 45f;

			rt.sizeDelta = vSize;

			// Set controller
			float perc = ( vSize.y / iPixels) * 2;
			Vector3 size = syvelin.Unity.Gui.System.mainCamera.worldViewDelta;
			Vector3 newSize = new Vector3(size.x, size.y - perc, 0);

			ctrl.item.AlignToScreen(syvelinAlignUtility.EMode.TopLeft);
			ctrl.item.size = newSize;

			// Set scale
			float ratio = (newSize.x / newSize.y);
			Vector3 scale = Vector3.one;
			if(ratio >= 1.0f)
			{
				scale.x = scale.x / ratio;
			}
			else
			{
				scale.y *= ratio;			
			}

			scale *= 0.5f;
			scale.z = 1.0f;
			ctrl.item.mesh.scale = scale;
			ctrl.item.mesh.Update();
		}
		;

		// Add callbacks
		ctrl.onMouseDownCallback += delegate (syvelinIGui3dDeviceInputProController sender, Vector2 pixelPosition, Vector2 pixelDeltaPosition)
		{
			// Press and release go out as separate left-button down and up actions, and a click
			// goes out as its own action.
			m_deviceInput.SendMouseAction(EDeviceInputAction.MouseLeftDown);
		}
		;
		ctrl.onMouseMoveCallback += delegate (syvelinIGui3dDeviceInputProController sender, Vector2 pixelPosition, Vector2 pixelDeltaPosition)
		{
			// Deltas are divided by screen size and y is negated before sending; move and drag
			// send the same message.
			float deltaX = pixelDeltaPosition.x / Screen.width;
			float deltaY = -(pixelDeltaPosition.y / Screen.height);
			
			m_deviceInput.SendMouseMove(deltaX, deltaY);
		}
		;
		ctrl.onMouseDragCallback += delegate (syvelinIGui3dDeviceInputProController sender, Vector2 pixelPosition, Vector2 pixelDeltaPosition)
		{
			float deltaX = pixelDeltaPosition.x / Screen.width;
			float deltaY = -(pixelDeltaPosition.y / Screen.height);
			
			m_deviceInput.SendMouseMove(deltaX, deltaY);
		}
		;
		ctrl.onMouseScrollCallback += delegate (syvelinIGui3dDeviceInputProController sender, Vector2 pixelPosition, Vector2 pixelDeltaPosition)
		{
			float deltaX = pixelDeltaPosition.x / Screen.width;
			float deltaY = -(pixelDeltaPosition.y / Screen.height);
			
			m_deviceInput.SendMouseScroll(deltaX, deltaY);
		}
		;
		ctrl.onMouseUpCallback += delegate (syvelinIGui3dDeviceInputProController sender, Vector2 pixelPosition, Vector2 pixelDeltaPosition)
		{
			m_deviceInput.SendMouseAction(EDeviceInputAction.MouseLeftUp);
		}
		;
		ctrl.onMouseLeftClickCallback += delegate (syvelinIGui3dDeviceInputProController sender, Vector2 pixelPosition, Vector2 pixelDeltaPosition)
		{
			m_deviceInput.SendMouseAction(EDeviceInputAction.MouseLeftClick);
		}
		;
		m_text.onEndEdit.AddListener(onEndEditText);
		m_text.onValueChange.AddListener(onChangeText);
	}
	
	// Update is called once per frame
	void Update()
	{
	}
	
	void OnApplicationPause(bool pause)
	{
		// Pausing stops the device input and resuming starts it again.
		if (pause)
			m_deviceInput.Stop();
		else 
			m_deviceInput.Start();
	}

	#region UI functions
	/// <summary>
	/// Sends any characters beyond the last sent length, then Return. It clears the tracked string
	/// before the field, so a change notification caused by clearing the field finds no shorter
	/// text and sends no Back keys.
	/// </summary>
	private void onEndEditText(string text)
	{
		// Add delta
		int curLen = text.Length;
		int lastLen = m_lastString.Length;
		if(curLen > lastLen)
		{
			m_deviceInput.SendKeyboardText(text.Substring(lastLen, curLen - lastLen));
		}

		// Return
		m_deviceInput.SendKeyboardVirtualKey(EVirtualKey.Return);
		m_lastString = string.Empty;
		m_text.text = string.Empty;
	}

	/// <summary>
	/// Compares only lengths: growth sends the new tail, and shrinking sends one Back per removed
	/// character. Example: "ab" to "abc" sends "c"; "abc" to "a" sends two Back keys.
	/// </summary>
	private void onChangeText(string text)
	{
		// Add delta
		int curLen = text.Length;
		int lastLen = m_lastString.Length;
		if(curLen > lastLen)
		{
			m_deviceInput.SendKeyboardText(text.Substring(lastLen, curLen - lastLen));
		}
		// or Remove delta
		else if(curLen < lastLen)
		{
			for (int i = 0; i < lastLen - curLen; i++)
				m_deviceInput.SendKeyboardVirtualKey(EVirtualKey.Back);
		}
		
		m_lastString = text;
	}
	#endregion
}
