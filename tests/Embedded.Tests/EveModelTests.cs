using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using syvelin;
using syvelin.Eden;
using syvelin.Unity;
using UnityEngine;
using Xunit;

// eve_model, the Eve list app, driven through the host's input as a user would, against the gateway stand-in (its
// settings: the demo account and values; its fixture project) in this process. eve_model connects to the host of
// the login on the fixed port 18000: the gateway listens there on a loopback address of these tests' own.
[Collection("UnityHost")]
public class EveModelTests : IDisposable
{
	/// <summary>
	/// This is a loopback address of these tests alone, so the fixed port 18000 can be bound there.
	/// </summary>
	const string Address = "127.0.0.4";
	readonly Gateway m_gateway;
	readonly eve_model m_app;

	public EveModelTests()
	{
		m_gateway = new Gateway(Gateway.Settings.Load(Path.Combine(AppContext.BaseDirectory, "gateway.json")), Gateway.fixture);
		m_gateway.Start(18000, 0, Address);
		m_app = GuiHarness.Boot<eve_model>();
	}

	public void Dispose()
	{
		Host.Reset();
		m_gateway.Stop();
	}

	static Transform Login { get { return UnityEngine.Object.FindObjectOfType<syvelinGui3dLoginPro>()?.transform; } }
	syvelinIGui3dSliderProController DownloadBar
	{
		get { return m_app.transform.Cast<Transform>().Select(t => t.GetComponent<syvelinGui3dSliderPro>()).First(s => s != null).syvelinController; }
	}

	static Vector3 Center(Transform t) { return GuiHarness.ScreenPoint(t.GetComponent<BoxCollider>().bounds.center, t.gameObject.layer); }
	static Transform Find(string name) { return GameObject.Find(name).transform; }
	static Transform Button(string row) { return Find(row).GetComponentsInChildren<syvelinGui3dButtonPro>()[0].transform; }

	// a tap, then the time its animations take
	static void Tap(Transform t)
	{
		GuiHarness.Click(Center(t));
		// The 20 frames let the tap's animations finish before the next step.
		GuiHarness.Frames(20);
	}
	static void Tap(string name) { Tap(Find(name)); }

	// a new login filled in the login form and saved, then chosen from the list
	static void LogIn(string password)
	{
		Tap(Login.Find("_titleBar").Find("_btnRight"));
		foreach (var field in new[] { ("_txtName", "local"), ("_txtHost", Address), ("_txtUser", "demo"), ("_txtPassword", password) })
		{
			Tap(Login.Find(field.Item1));
			GuiHarness.Type(field.Item2);
		}
		Tap(Login.Find("_btnSave"));
		Tap("local");
	}

	static bool Shown(string name) { return EveHarness.Until(() => GameObject.Find(name) != null); }

	// logged in with the stand-in's account, then a tab of the main bar opened until one of its rows is shown
	static void Open(string tab, string row)
	{
		LogIn("demo");
		Assert.True(Shown("Home"));
		Tap("Home");
		Tap(tab);
		Assert.True(Shown(row));
	}

	// the write that an action sends, as the gateway has it
	IFrame Written(uint uid, Action action)
	{
		IFrame before = m_gateway.Value(uid);
		action();
		Assert.True(EveHarness.Until(() => m_gateway.Value(uid) != before));
		return m_gateway.Value(uid);
	}

	static string Text(string row, string child) { return Find(row).Find(child).GetComponent<TextMesh>().text; }

	[Fact]
	public void LogsInWithADownloadNavigatesLogsOutAndLogsInAgainWithoutOne()
	{
		var bar = new List<float>();
		DownloadBar.onChangeCallback += sender => bar.Add(sender.value);
		Open("Devices", "Light");
		Assert.True(bar.Count > 2, "the download bar moves");
		Assert.Equal(bar.OrderBy(v => v), bar);
		Assert.All(new[] { "Devices", "Media", "Climate" }, tab => Assert.NotNull(GameObject.Find(tab)));

		Tap("backButton");
		Assert.True(Center(Find("Light")).x >= Screen.width); // the rows are gone to the right
		Tap("logoutButton");
		Assert.NotNull(Login);
		Assert.True(EveHarness.Until(() => m_gateway.clientsCount == 0));

		bar.Clear();
		Tap("local");
		Assert.True(Shown("Home"));
		// A reconnect sets the bar back to 0, and the stored MD5 avoids a download.
		Assert.Equal(new[] { 0f }, bar); // set back to 0 on connect, and no download
	}

	[Fact]
	public void AWrongPasswordTurnsTheBarToTheErrorColourAndStaysOnTheLoginList()
	{
		var errors = new List<string>();
		m_app.GetComponent<EveClient>().syvelinController.onErrorCallback += (sender, info) => errors.Add(info);
		LogIn("nope");
		// This is the download bar's error colour. Color32 is converted so it compares as Color.
		Assert.True(EveHarness.Until(() => DownloadBar.filledAreaColor == (Color)new Color32(0xFF, 0x4F, 0x00, 0x64)));
		Assert.Contains(errors, e => e.Contains("AuthenticationFailed"));
		Assert.NotNull(Login);
		Assert.Equal(0, m_gateway.clientsCount);
		Assert.Null(GameObject.Find("Home"));
	}

	[Fact]
	public void ASwitchClickAndASliderMoveSendTheirWrites()
	{
		Open("Devices", "Light");
		Assert.Equal(EValue.UChar, Written(100, () => Tap(Button("Light"))).typeValue);

		// A drag from one row to another scrolls the list. The 30 frames let it settle before the
		// dimmer's handle is read.
		GuiHarness.Drag(Center(Find("Alarm")), Center(Find("Bell")));
		GuiHarness.Frames(30);
		var handle = Find("Dimmer").Find("syvelin.Unity.Slider").Find("_sliderHandler");
		Assert.Equal(EValue.Float, Written(108, () => GuiHarness.Drag(Center(handle), Center(handle) - new Vector3(300, 0, 0))).typeValue);
	}

	[Fact]
	public void AValuePushedByTheGatewayChangesTheRowShown()
	{
		Open("Devices", "Power");
		Assert.True(EveHarness.Until(() => Text("Power", "info") == "1250 W")); // as read once logged in
		m_gateway.Command("value 105 string 900 W");
		Assert.True(EveHarness.Until(() => Text("Power", "info") == "900 W"));
	}

	[Fact]
	public void TheRemoteControlRowOpensItsPopupAndTheNavigatorSendsItsKeys()
	{
		Open("Media", "TV remote");
		Tap(Button("TV remote"));
		Assert.True(Shown("_remoteControllerButton"));
		// OK writes node 142 and leaves 140 untouched.
		Written(142, () => Tap("_remoteControllerButton")); // OK
		Assert.Null(m_gateway.Value(140));
	}

	[Fact]
	public void TheIPCameraRowShowsTheFramesOfTheStream()
	{
		var camera = new MjpegServer();
		camera.Start(0);
		// The address is pushed before login, because the row reads it only when it is made.
		m_gateway.Command("value 114 string <url>http://127.0.0.1:" + camera.port + "/</url><format>mjpeg</format>");
		LogIn("demo");
		Assert.True(Shown("Home"));
		// the row takes the camera's address when it is made: the tab is opened once the values have come
		var eve = m_app.GetComponent<EveClient>().syvelinController;
		Assert.True(EveHarness.Until(() => ((SceneGraph.IPCamera)eve.scene.components["114"][0]).url != ""));
		Tap("Home");
		Tap("Media");
		Assert.True(Shown("Camera"));
		var row = Find("Camera").GetComponent<syvelinGui3dEveIPCameraPro>().syvelinController;
		Assert.True(EveHarness.Until(() => row.cameraTexture != null && row.cameraTexture.width == 64));
		byte[] first = row.cameraTexture.EncodeToPNG();
		// A later frame must differ from the first, which shows the stream is updating and not a
		// single image.
		Assert.True(EveHarness.Until(() => !row.cameraTexture.EncodeToPNG().SequenceEqual(first)));
		camera.Stop();
	}

	[Fact]
	public void PauseAndResumeKeepTheSession()
	{
		Open("Devices", "Light");
		// Pausing drops the connection. Resuming reconnects without the login list, and writes
		// still reach the gateway.
		Host.Pause(true);
		Assert.True(EveHarness.Until(() => m_gateway.clientsCount == 0));
		Host.Pause(false);
		Assert.True(EveHarness.Until(() => m_gateway.clientsCount == 1));
		Assert.Null(Login);
		Written(100, () => Tap(Button("Light")));
	}
}
