/*
 * Each driver event sets the button colour: colorInit on start, colorDownload while the
 * configuration downloads, colorOk when the database is ready and colorError on any error, which
 * is also logged. Connection events are logged, and on the Opened state the optional onResolveIP
 * callback receives the driver's connection address. The MonoBehaviour creates the controller,
 * calls Init with its transform in Awake, pumps it every Update and stops the driver in OnDestroy.
 */
using System;
using syvelin.Eden;
using UnityEngine;

// The plant app's gateway client: a DriverEve pumped each frame, with a button whose colour shows its state.
public class syvelinEdenClientController : syvelinIEdenClientController
{
	DriverEve m_driver = new DriverEve();
	syvelinIGui3dButtonController m_view = null;
	string m_beginAddress = string.Empty;
	string m_logPrefix = string.Empty;
	/// <summary>
	/// These are defaults and can be set. The handlers read these fields when an event fires, so a
	/// colour changed after Init applies to later events.
	/// </summary>
	Color m_colorInit = Color.gray;
	Color m_colorDownload = Color.yellow;
	Color m_colorError = Color.red;
	Color m_colorOk = Color.green;
	PtrEdenClientControllerOnResolveIP m_onResolveIP = null;

	public DriverEve driver { get { return m_driver; } }
	public string beginAddress { get { return m_beginAddress; } set { m_beginAddress = value; } }
	public string logPrefix { get { return m_logPrefix; } set { m_logPrefix = value; } }
	public syvelinIGui3dButtonController view { get { return m_view; } }
	/// <summary>
	/// Valid only after Init, which creates m_view.
	/// </summary>
	public Vector3 size { get { return m_view.item.size; } set { m_view.item.size = value; } }
	public Color colorInit { get { return m_colorInit; } set { m_colorInit = value; } }
	public Color colorDownload { get { return m_colorDownload; } set { m_colorDownload = value; } }
	public Color colorError { get { return m_colorError; } set { m_colorError = value; } }
	public Color colorOk { get { return m_colorOk; } set { m_colorOk = value; } }
	public PtrEdenClientControllerOnResolveIP onResolveIP { get { return m_onResolveIP; } set { m_onResolveIP = value; } }

	public void Init(Transform oParent)
	{
		m_view = syvelinGui3dSystem.Create3dButton().syvelinController;
		m_view.item.gameObject.name = "m_view";
		m_view.item.transform.parent = oParent;
		m_view.item.isInteractive = false;
		// The button shows colorInit until the driver reports anything.
		show(m_colorInit);

		m_driver.onStartCallback += delegate(DriverEve sender) { show(m_colorInit); };
		m_driver.onDonwloadingDbCallback += delegate(DriverEve sender, TcpClientEve.IDownloadConfiguration iDownload) { show(m_colorDownload); };
		m_driver.onDbReadyCallback += delegate(DriverEve sender, string strDbFile, string strUser) { show(m_colorOk); };
		m_driver.onConnectedCallback += delegate(DriverEve sender, TcpClient.EState eState, object info)
		{
			log(eState + " " + info);
			// Other states, or no callback set, only produce the log line.
			if (eState == TcpClient.EState.Opened && m_onResolveIP != null)
				m_onResolveIP(this, sender.connectionAddress);
		};
		m_driver.onErrorCallback += delegate(DriverEve sender, TcpClient.EType eType, TcpClient.EState eState, object info)
		{
			log(eType + " " + eState + " " + info);
			show(m_colorError);
		};
	}

	public void Term()
	{
		// Term and LoginStop both stop the driver.
		m_driver.Stop();
	}

	public void Update()
	{
		m_driver.Update();
	}

	public void LoginStart(string strHost = "demo.server.example", ushort usPort = 18000, string strUserName = "demouser", string strPassword = "DEMO_PASSWORD", string strName = "")
	{
		m_driver.Start(strHost, usPort, strUserName, strPassword, strName);
	}

	public void LoginStop()
	{
		m_driver.Stop();
	}

	void show(Color oColor)
	{
		m_view.item.mesh.color = oColor;
	}

	void log(string strInfo)
	{
		// With logPrefix "gw" a line reads "gw: " followed by the info the event handlers build.
		syvelin.Console.WriteLine(m_logPrefix + ": " + strInfo);
	}
}

public class syvelinEdenClient : MonoBehaviour
{
	syvelinEdenClientController m_controller = new syvelinEdenClientController();

	public syvelinIEdenClientController syvelinController
	{
		get { return m_controller; }
	}

	void Awake()
	{
		useGUILayout = false;
		m_controller.Init(transform);
	}

	void OnDestroy()
	{
		m_controller.Term();
	}

	void Update()
	{
		m_controller.Update();
	}
}
