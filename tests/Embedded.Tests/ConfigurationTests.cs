/*
 * Tests the client controller against a gateway started in this process with the fixture project:
 * downloads on first and repeat login, parsing the built project for two users, values pushed by
 * the gateway, typed writes sent back, and logic-layer requests. LogIn creates the gateway and
 * client on its first call and keeps them in fields, so a test that logs in twice reuses both. The
 * callbacks subscribed there record loading percentages and count ready scenes for the assertions.
 * Dispose captures the client's local database path before Host.Reset, then stops the gateway and
 * deletes that file.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using syvelin;
using syvelin.Eden;
using syvelin.Unity;
using UnityEngine;
using Xunit;

// The configuration of the gateway stand-in's fixture project: download, scene graph, values both ways, logic layer.
[Collection("UnityHost")]
public class ConfigurationTests : IDisposable
{
	readonly List<string> m_errors = new List<string>();
	/// <summary>
	/// Loading percentages in arrival order, across every login of one test.
	/// </summary>
	readonly List<float> m_loading = new List<float>();
	/// <summary>
	/// Counts scene-ready callbacks over all logins; LogIn waits for it to rise.
	/// </summary>
	int m_ready;
	Gateway m_gateway;
	IEveClientController m_eve;

	/// <summary>
	/// xUnit builds a new instance per fact, so each test starts from a reset host.
	/// </summary>
	public ConfigurationTests() { Host.Reset(); }

	public void Dispose()
	{
		// Captured first so the file can still be deleted once the host is reset and the gateway
		// stopped.
		string db = m_eve != null ? m_eve.localDb : null;
		Host.Reset();
		if (m_gateway != null) m_gateway.Stop();
		if (db != null) File.Delete(db);
	}

	/// <summary>
	/// The callbacks are subscribed only when the client is created, so a second call neither
	/// doubles the counts nor makes a new client.
	/// </summary>
	IEveClientController LogIn()
	{
		if (m_gateway == null) m_gateway = EveHarness.StartGateway(project: Gateway.fixture);
		if (m_eve == null)
		{
			m_eve = EveHarness.Client(m_errors, syncDb: true);
			m_eve.onSceneLoadingCallback += (sender, download) => m_loading.Add(download.percentage);
			m_eve.onSceneReadyCallback += sender => m_ready++;
		}
		// The count before this login; on a second login the wait is for m_ready to pass 1, not
		// for the first ready.
		int ready = m_ready;
		m_eve.Start("127.0.0.1", (ushort)m_gateway.port, "demo", "demo", "test");
		// Until's result is asserted, so a login that never gets ready fails here.
		Assert.True(EveHarness.Until(() => m_ready > ready));
		return m_eve;
	}

	/// <summary>
	/// First throws when the uid has no node of type T.
	/// </summary>
	static T Node<T>(IEveClientController eve, string uid) where T : SceneGraph.Base
	{
		return eve.scene.components[uid].OfType<T>().First();
	}

	[Fact]
	public void AFirstLoginDownloadsWithProgressASecondDownloadsNothing()
	{
		var eve = LogIn();
		Assert.True(m_loading.Count >= 2);
		// Reports must never decrease, and the last one recorded stays below 1.
		Assert.True(m_loading.SequenceEqual(m_loading.OrderBy(p => p)) && m_loading.Last() < 1f);
		// The downloaded file's lowercase hex MD5 must equal the gateway's, and so must the value
		// stored for this server's serial.
		Assert.Equal(m_gateway.md5, Convert.ToHexStringLower(System.Security.Cryptography.MD5.HashData(File.ReadAllBytes(eve.localDb))));
		Assert.Equal(m_gateway.md5, syvelin.Storage.Data.Setting.LoadLocalDbMd5(eve.serverSerial).MD5);

		m_loading.Clear();
		LogIn();
		// The same client logging in again must report no loading at all, while m_ready reaches 2
		// for the two logins.
		Assert.Empty(m_loading);
		Assert.Equal(2, m_ready);
	}

	[Fact]
	public void ParsesTheListAndTheMapUsersOfTheFixture()
	{
		// The "N" format gives 32 hex digits with no hyphens, so concurrent runs get distinct
		// files.
		string eden = Path.Combine(Path.GetTempPath(), "fixture-" + Guid.NewGuid().ToString("N") + ".eden");
		Gateway.BuildEden(Gateway.fixture, eden);
		var graph = new SceneGraph();

		graph.Parse(eden, "demo");
		Assert.False(graph.scene.isGuiMapStyle);
		var home = Assert.IsType<SceneGraph.MainBar>(Assert.Single(graph.scene.children));
		Assert.Equal("Home", home.name);
		Assert.Equal(new[] { "Devices", "Media", "Climate" }, home.children.Cast<SceneGraph.TabBar>().Select(t => t.name));
		var devices = (SceneGraph.TabBar)home.children[0];
		Assert.All(devices.children, row => Assert.Same(devices, row.parent));
		// Type names of every row in every tab; each of the names below must appear at least once.
		var types = home.children.SelectMany(t => t.children).Select(n => ((SceneGraph.Base)n).GetType().Name).ToList();
		foreach (string type in new[] { "Switch", "Pulse", "Lock", "Shutter", "Combo", "Info", "InfoColor", "InfoText", "Slider", "Tuner",
			"Thermostat", "TimedThermostat", "Scenario", "RGBLight", "IPCamera", "Seeker", "RemoteControl", "Label", "Image", "Browser",
			"DatePicker", "RemoteScenario", "Chart", "BarGraph", "Time", "WeekTimer", "WeekTimerCalendar", "WidgetThermostat", "WidgetDimmer", "ListView" })
			Assert.Contains(type, types);
		var remote = graph.scene.components["130"].OfType<SceneGraph.RemoteControl>().Single();
		var tv = Assert.Single(remote.multimediaDevice);
		Assert.Equal("TV", tv.title);
		Assert.Equal("Up", tv.navigator.Up.name);
		Assert.Same(tv, tv.navigator.parent);
		Assert.Equal("Key 1", tv.keyPad.Keys[0].name);
		Assert.Equal(12, graph.scene.colorPresets.Count);
		Assert.Equal("Week timer", Assert.Single(graph.scene.weekTimers).name);

		// Parsing again on the same graph for the map user yields a map-style scene.
		graph.Parse(eden, "demomap");
		Assert.True(graph.scene.isGuiMapStyle);
		var house = Assert.IsType<SceneGraph.MainBar>(Assert.Single(graph.scene.children));
		var ground = (SceneGraph.TabBar)house.children[0];
		Assert.Equal("Ground floor", ground.name);
		Assert.Equal(new[] { "Switch", "Shutter", "Thermostat", "Scenario" }, ground.children.Select(n => n.GetType().Name));
		Assert.Equal(120, ((SceneGraph.Base)ground.children[0]).position.x);
		Assert.NotNull(graph.scene.images["./ground.png"].data);
		File.Delete(eden);
	}

	[Fact]
	public void ParsingForAUserTheProjectLacksThrows()
	{
		string eden = Path.Combine(Path.GetTempPath(), "fixture-" + Guid.NewGuid().ToString("N") + ".eden");
		Gateway.BuildEden(Gateway.fixture, eden);
		Assert.Throws<syvelinException>(() => new SceneGraph().Parse(eden, "nobody"));
		File.Delete(eden);
	}

	[Fact]
	public void AGatewayPushChangesANodeAndCallsItsCallbackFromEve()
	{
		var eve = LogIn();
		var slider = Node<SceneGraph.Slider>(eve, "108");
		// Starts at Model, so reading Eve afterwards shows the callback ran with that changer.
		SceneGraph.EChanger changer = SceneGraph.EChanger.Model;
		slider.onValueChangeCallback += (node, c) => changer = c;
		m_gateway.Command("value 108 float 75");
		Assert.True(EveHarness.Until(() => slider.value == 75f));
		Assert.Equal(SceneGraph.EChanger.Eve, changer);
	}

	[Fact]
	public void ANodeSetValueSendsATypedWriteThatTheGatewayStores()
	{
		var eve = LogIn();
		var nodes = new SceneGraph.Base[] { Node<SceneGraph.Switch>(eve, "100"), Node<SceneGraph.Info>(eve, "105"), Node<SceneGraph.Slider>(eve, "108"),
			Node<SceneGraph.RGBLight>(eve, "113"), Node<SceneGraph.TimedThermostat>(eve, "111") };
		// Only Model changes are dispatched; a change with Eve as changer is not sent back.
		foreach (var n in nodes)
			n.onValueChangeCallback += (node, c) => { if (c == SceneGraph.EChanger.Model) eve.DispatchNodeValue(node); };

		((SceneGraph.Switch)nodes[0]).SetValue((byte)1);
		((SceneGraph.Info)nodes[1]).SetValue("hello");
		((SceneGraph.Slider)nodes[2]).SetValue(33f);
		((SceneGraph.RGBLight)nodes[3]).SetValue(0x112233u);
		((SceneGraph.TimedThermostat)nodes[4]).SetValue(Enumerable.Repeat(19.5f, 168).ToArray());

		// Waits on 111 and on 113's value; the other writes are checked after it.
		Assert.True(EveHarness.Until(() => m_gateway.Value(111) != null && m_gateway.Value(113) != null && m_gateway.Value(113).GetAsUInt() == 0x112233u));
		Assert.Equal(1, m_gateway.Value(100).GetAsUChar());
		Assert.Equal(EValue.CharString, m_gateway.Value(105).typeValue);
		Assert.Equal("hello", m_gateway.Value(105).GetAsString());
		Assert.Equal(33f, m_gateway.Value(108).GetAsFloat());
		Assert.Equal(EValue.BinaryData, m_gateway.Value(111).typeValue);
		// 673 is one more than the 168 × 4 = 672 bytes of the floats.
		Assert.Equal(673u, m_gateway.Value(111).dataSize);
	}

	[Fact]
	public void ATimerSetIsReadBackAndAnUnansweredRequestExpires()
	{
		var eve = LogIn();
		var timers = new EdenLogicTimersCallback();
		JSONNode got = null;
		timers.onCommandCallback += (source, sender, prm, reference, cmd, args) => { if (cmd == EdenLogicCommands.TimerGet) got = args; };
		eve.logic.AddReference(126, 100, timers);

		eve.logic.SendMessage(126, EdenLogicCommands.TimerSet, "{\"pid\":\"100\",\"enable\":1,\"events\":[{\"day\":1,\"on\":\"07:00\"}]}", true, "save");
		eve.logic.SendMessage(126, EdenLogicCommands.TimerGet, "{\"pid\":\"100\"}", true, "read");
		// The wait also needs framesCount back to 0 once both answers are in.
		Assert.True(EveHarness.Until(() => got != null && eve.logic.framesCount == 0));
		Assert.Equal(1, got["enable"].AsInt);
		Assert.Equal("07:00", (string)got["events"][0]["on"]);

		eve.logic.SendMessage(126, EdenLogicCommands.NavigatorChange, "{}", true, "nobody answers", 1000);
		// The predicate is never true, so this is a fixed 1.2 s wait.
		EveHarness.Until(() => false, 1.2f);
		// One frame is still counted after the wait; the next send is then expected to bring the
		// count to 0.
		Assert.Equal(1, eve.logic.framesCount);
		eve.logic.SendMessage(126, EdenLogicCommands.TimerSet, "{\"pid\":\"100\",\"enable\":0,\"events\":[]}", false, "save");
		Assert.True(EveHarness.Until(() => eve.logic.framesCount == 0));
	}

	[Fact]
	public void ARemoteScenarioValueSetIsReadBack()
	{
		var eve = LogIn();
		var general = new EdenLogicGeneralCallback();
		string value = null;
		general.onCommandCallback += (source, sender, prm, reference, cmd, args) => { if (cmd == EdenLogicCommands.RemoteScenarioValueGet) value = args["value"]; };
		eve.logic.AddReference(122, 122, general);

		eve.logic.SendMessage(122, EdenLogicCommands.RemoteScenarioValueSet, "{\"value\":\"play\"}", true, "value");
		eve.logic.SendMessage(122, EdenLogicCommands.RemoteScenarioValueGet, "{}", true, "get");
		Assert.True(EveHarness.Until(() => value != null));
		Assert.Equal("play", value);
	}
}
