/*
 * Runs the eden_main app through GuiHarness against a Gateway in this process loaded with a
 * project file (Gateway.fixture unless a test gives another). It checks the login list, the map
 * built from the project, and how the map's components read and write gateway values. Connect is
 * the common path: it boots once to get a data folder, saves a favourite login there, then
 * restarts so autoconnect finds that login, and waits for the map. Lines the gateway prints go
 * into m_printed, so tests can check what the gateway logged after a write.
 */
using System;
using System.IO;
using System.Linq;
using syvelin.Eden;
using UnityEngine;
using Xunit;

// The plant/map app from its start class, as the Player starts it, against the gateway stand-in in this process.
// The app's port is fixed (18000): the gateway listens on a loopback address of this test run's own.
[Collection("UnityHost")]
public class PlantAppTests : IDisposable
{
	/// <summary>
	/// The last octet runs from 2 to 251, taken from the process id; for example, pid 1000 gives
	/// 1000 % 250 = 0 and the address 127.0.3.2.
	/// </summary>
	static readonly string Address = "127.0.3." + (Environment.ProcessId % 250 + 2);
	/// <summary>
	/// A concurrent queue lets onPrint add lines while a test scans them with Any.
	/// </summary>
	readonly System.Collections.Concurrent.ConcurrentQueue<string> m_printed = new System.Collections.Concurrent.ConcurrentQueue<string>();
	Gateway m_gateway;

	public void Dispose()
	{
		Host.Reset();
		if (m_gateway != null) m_gateway.Stop();
	}

	void StartGateway(string project = null)
	{
		var settings = new Gateway.Settings { serial = "PLANT" + Guid.NewGuid().ToString("N").Substring(0, 8) };
		settings.accounts.Add(new Gateway.Account { user = "demomap", password = "demomap" });
		m_gateway = new Gateway(settings, project ?? Gateway.fixture);
		m_gateway.onPrint += m_printed.Enqueue;
		m_gateway.Start(18000, 0, Address);
	}

	/// <summary>The screen point of the middle of an object, by its path from an active object of the scene.</summary>
	static Vector3 At(string path)
	{
		string[] names = path.Split('/');
		Transform t = GameObject.Find(names[0]).transform;
		foreach (string n in names.Skip(1)) t = t.Find(n);
		// The first name is found with GameObject.Find, so it must be an active object; the rest
		// are children found by Transform.Find. The aim is the centre of the collider, through the
		// camera that draws its layer.
		return GuiHarness.ScreenPoint(t.GetComponent<BoxCollider>().bounds.center, t.gameObject.layer);
	}

	static bool ShowsState(string name, int state)
	{
		var mesh = GameObject.Find(name).GetComponent<syvelinGui3dButton>().syvelinController.item.mesh;
		// The shown state is taken from which texture offset the mesh displays, compared with that
		// state's offset.
		return mesh.textureOffset == mesh.GetGraphicState(state).textureOffset;
	}

	/// <summary>Started with a favourite login in the settings database and PlayerPrefs autoconnect=1, until the map is built.</summary>
	void Connect()
	{
		if (m_gateway == null) StartGateway();
		// The login must be saved after Boot, because Boot creates the data folder that holds the
		// settings database; Restart then starts again on that same folder.
		GuiHarness.Boot<eden_main>("autoconnect=1");
		syvelin.Storage.Data.Setting.SaveLogin(new syvelin.Storage.Data.Setting.Login { NAME = "Home", HOST = Address, USER = "demomap", PASSWORD = "demomap", FAVORITE = 1 }, false);
		GuiHarness.Restart<eden_main>();
		Assert.True(EveHarness.Until(() => GameObject.Find("Light") != null));
		GuiHarness.Frames(30); // the map slides in
	}

	[Fact]
	public void ALoginFromTheListOpensTheMapWhoseComponentsFollowAndWriteTheGateway()
	{
		StartGateway();
		GuiHarness.Boot<eden_main>();
		// The first pass, with an empty host, saves nothing (count 0); the second pass, with the
		// address, saves one login.
		foreach (string host in new[] { "", Address })
		{
			GuiHarness.Click(At("m_loginView/_titleBar/_btnRight"));
			foreach (var field in new[] { ("_txtNameValue", "Home"), ("_txtHostValue", host), ("_txtUserValue", "demomap"), ("_txtPasswordValue", "demomap") })
			{
				GuiHarness.Click(At("m_loginView/_itemView/" + field.Item1));
				GuiHarness.Type(field.Item2);
			}
			GuiHarness.Click(At("m_loginView/_titleBar/_btnRight"));
			Assert.Equal(host == "" ? 0 : 1, syvelin.Storage.Data.Setting.LoadAllLogins().Count);
		}

		GuiHarness.Restart<eden_main>();
		Assert.Null(GameObject.Find("_login_Live Demo"));
		GuiHarness.Click(At("_login_Home/_slideItem"));
		Assert.True(EveHarness.Until(() => GameObject.Find("Light") != null));
		GuiHarness.Frames(30);
		Assert.NotNull(GameObject.Find("House"));
		// The floor tabs must appear in the project's order.
		Assert.Equal(new[] { "Ground floor", "First floor", "Garden" }, GameObject.Find("tabs_House").transform.Find("_tabs").Find("_driver").Cast<Transform>().Select(t => t.name));

		// The pushed 1 shows Light in state 1, so the click below must turn the gateway's value
		// 100 to 0.
		m_gateway.Command("value 100 uchar 1");
		Assert.True(EveHarness.Until(() => ShowsState("Light", 1)));
		// a popup closed on the modal region, off the map, leaves the map in place for the next click
		Vector3 map = GameObject.Find("Ground floor_image").transform.position;
		GuiHarness.Click(At("Blind"));
		// A click near the top-right corner lands on the modal region and closes the popup that
		// Blind opened.
		GuiHarness.Click(new Vector3(Screen.width - 20, 20, 0));
		GuiHarness.Click(At("Light"));
		Assert.True(EveHarness.Until(() => m_gateway.Value(100).GetAsUChar() == 0));
		Assert.Equal(map, GameObject.Find("Ground floor_image").transform.position);
	}

	[Fact]
	public void TheDemoSceneBuildsTheMapOfALocalProjectWithNoGateway()
	{
		GuiHarness.Boot<eden_main>("demo=1");
		Assert.True(EveHarness.Until(() => GameObject.Find("Light") != null && GameObject.Find("tabs_House") != null));
		// no gateway answers: once the map is in, a click on the switch sends and it waits for its value, dimmed
		GuiHarness.Frames(30);
		GuiHarness.Click(At("Light"));
		// With no gateway answering, the switch stays at alpha 0.25 after the click.
		Assert.Equal(0.25f, GameObject.Find("Light").GetComponent<syvelinGui3dButton>().syvelinController.item.mesh.color.a);
	}

	[Fact]
	public void AMapComponentWithAnUnknownReferenceIsSkippedAndTheRestOfTheMapBuilt()
	{
		string project = Path.Combine(Path.GetTempPath(), "project-" + Guid.NewGuid().ToString("N") + ".json");
		// Only the component that referred to 103 (Blind) loses its reference; the Thermostat must
		// still be built.
		File.WriteAllText(project, File.ReadAllText(Gateway.fixture).Replace("\"reference\":\"103\"", "\"reference\":\"999\""));
		StartGateway(project);
		Connect();
		Assert.NotNull(GameObject.Find("Thermostat"));
		Assert.Null(GameObject.Find("Blind"));
		File.Delete(project);
	}

	[Fact]
	public void AnAlertShowsAModalBoxAndStopsTimeUntilOkAndARuntimeMessageIsLogged()
	{
		Connect();
		// The alert's modal box sets Time.timeScale to 0, and its button "0" sets it back to 1.
		m_gateway.Command("alert -3 Water leak");
		Assert.True(EveHarness.Until(() => GameObject.Find("syvelin.Unity.MessageBox") != null));
		Assert.Equal(0f, Time.timeScale);
		GuiHarness.Click(At("syvelin.Unity.MessageBox/0"));
		Assert.Equal(1f, Time.timeScale);
		Assert.Null(GameObject.Find("syvelin.Unity.MessageBox"));

		var log = new StringWriter();
		var console = System.Console.Out;
		// Console output is captured to catch the app's log line and restored in finally even if
		// the wait fails.
		System.Console.SetOut(log);
		try
		{
			m_gateway.Command("value 1010031 string {\"state\":\"night\"}");
			Assert.True(EveHarness.Until(() => log.ToString().Contains("Runtime state:night")));
		}
		finally { System.Console.SetOut(console); }
	}

	[Fact]
	public void NavigatorValuesMoveTheTabsAndATabChoiceIsSent()
	{
		Connect();
		// With the tab order Ground floor, First floor, Garden, x = 2 shows First floor; choosing
		// Garden writes x = 3, and the expected string fixes the exact key order the gateway
		// stores.
		m_gateway.Command("value 152 string {\"x\":2,\"y\":1}");
		Assert.True(EveHarness.Until(() => GameObject.Find("First floor_image") != null && GameObject.Find("Ground floor_image") == null));
		GuiHarness.Click(At("Garden"));
		Assert.True(EveHarness.Until(() => m_gateway.Value(152).GetAsString() == "{\"1\":3,\"y\":1,\"x\":3}"));
		Assert.NotNull(GameObject.Find("Garden_image"));
	}

	[Fact]
	public void ASwitchReadsItsWeekTimerAndWritesItBackFromTheTimerView()
	{
		StartGateway();
		var seed = new TcpClientEve(true, true);
		seed.Start(Address, 18000, "demomap", "demomap", "seed");
		Assert.True(EveHarness.Until(() => seed.isReady));
		// A separate client seeds a timer_set on 126 before the app connects, so the app has an
		// existing week timer to read.
		seed.SendParameterValueAsString(126, "{\"src\":\"seed\",\"fid\":\"1\",\"msg\":{\"mid\":\"1\",\"cmd\":\"timer_set\",\"args\":{\"pid\":100,\"enable\":1,\"events\":[{\"days\":129,\"hour\":7,\"minutes\":30,\"seconds\":0,\"value\":\"1\"}]}}}");
		Assert.True(EveHarness.Until(() => m_gateway.Value(126) != null));
		seed.Stop();

		Connect();
		// A long press on Light opens the timer view, and its left title button saves; the gateway
		// must log the same 7:30 event back.
		GuiHarness.Press(At("Light"), 1.5f);
		GuiHarness.Click(At("_sharedTimerPro/_titleBar/_btnLeft"));
		Assert.True(EveHarness.Until(() => m_printed.Any(l => l.StartsWith("logic 126 timer_set {\"name\":\"Week timer\"") && l.Contains("\"hour\":7,\"minutes\":30"))));
	}

	[Fact]
	public void ARemoteScenarioRecordsInRecModeAndPlaysBack()
	{
		Connect();
		GuiHarness.Click(At("Garden"));
		GuiHarness.Frames(30);
		// The first long press enters REC, the click on Curtain back is recorded, and the second
		// long press ends the recording; the gateway log must show action 116 = 1 with error 0.
		GuiHarness.Press(At("Recorder"), 1.5f);
		Assert.Equal("REC", GameObject.Find("_sharedLoaderPro").GetComponent<syvelinGui3dLoaderPro>().syvelinController.message);
		GuiHarness.Click(At("Curtain back"));
		GuiHarness.Press(At("Recorder"), 1.5f);
		Assert.True(EveHarness.Until(() => m_printed.Any(l => l.StartsWith("logic 122 remotescenario_set {\"actions\":[{\"uid\":116,\"value\":\"1\"") && l.EndsWith("{\"error\":0}"))));
		Assert.Null(GameObject.Find("_sharedLoaderPro"));

		// Value 116 is reset to 0 first, so state 1 after the Recorder click can only come from
		// playback.
		m_gateway.Command("value 116 uchar 0");
		Assert.True(EveHarness.Until(() => ShowsState("Curtain back", 0)));
		GuiHarness.Click(At("Recorder"));
		Assert.True(EveHarness.Until(() => ShowsState("Curtain back", 1)));
	}
}
