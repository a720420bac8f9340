/*
 * Boots three scene components against a local gateway and checks what reaches it: touch and typed
 * input forwarded as action strings, a menu built from a downloaded project and rebuilt on reload,
 * and a value written to parameter 11. Each test starts its gateway into m_gateway, and Dispose
 * stops it after pausing and resetting Host. Results arrive asynchronously, so each test waits
 * with EveHarness.Until before comparing.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using syvelin.Unity;
using UnityEngine;
using Xunit;

// The smaller starts as the player starts them, against the gateway stand-in: tecno_main, EveScene,
// external_bridge.
[Collection("UnityHost")]
public class SmallStartsTests : IDisposable
{
	Gateway m_gateway;

	/// <summary>
	/// Host is reset before each test so that state from an earlier test does not carry over.
	/// </summary>
	public SmallStartsTests() { Host.Reset(); }

	public void Dispose()
	{
		Host.Pause(true); // the starts let their connections go
		Host.Reset();
		// The gateway is stopped last, after the host has let its connections go.
		if (m_gateway != null) m_gateway.Stop();
	}

	// fingers down at one point, moved to another in one frame, and up
	static void Touch(Vector3 from, Vector3 to, int fingers)
	{
		Input.FeedDown(from.x, from.y, fingers);
		// A zero-length move is skipped, so a tap sends only down and up; the four frames let the
		// GUI handle the touch.
		if (to != from) Input.FeedMove(to.x, to.y);
		Input.FeedUp(to.x, to.y);
		GuiHarness.Frames(4);
	}

	static string Delta(string action, Vector2 d)
	{
		// Scales the delta to fractions of the screen and negates y, using invariant culture; for
		// example, d = (100, 50) on a 1000x500 screen gives "MouseMove 0.1 -0.1".
		return action + " " + (d.x / Screen.width).ToString(CultureInfo.InvariantCulture) + " " + (-(d.y / Screen.height)).ToString(CultureInfo.InvariantCulture);
	}

	[Fact]
	public void ThePadSendsMouseAndKeyboardActionsToTheDeviceInputPort()
	{
		m_gateway = EveHarness.StartGateway();
		var seen = new List<string>();
		// The "input " prefix is stripped, and the list is locked because the wait predicate reads
		// it too.
		m_gateway.onPrint += line => { if (line.StartsWith("input ")) lock (seen) seen.Add(line.Substring(6)); };
		GuiHarness.Boot<tecno_main>("gateway=127.0.0.1", "gateway_port=" + m_gateway.inputPort);
		var pad = UnityEngine.Object.FindObjectOfType<syvelinGui3dDeviceInputPro>().syvelinController.item;
		Vector3 p = Widgets.At(pad, 0.25f, 0.25f), q = Widgets.At(pad, 0.75f, 0.75f);
		Vector2 d = q - p;
		Touch(p, p, 2); // two fingers: left down, click, up
		Touch(p, q, 1); // one finger moves the pointer
		Touch(p, q, 2); // two fingers drag
		Touch(p, q, 3); // three fingers scroll
		// Backspace and newline arrive as the Back and Return virtual keys, and the other
		// characters arrive as strings.
		GuiHarness.Type("ab\bc\n");
		string[] expected = { "MouseLeftDown", "MouseLeftClick", "MouseLeftUp", Delta("MouseMove", d), "MouseLeftUp",
			"MouseLeftDown", Delta("MouseMove", d), "MouseLeftUp", Delta("MouseScroll", d + d + d),
			"KeyboardString a", "KeyboardString b", "KeyboardVirtualKey Back", "KeyboardString c", "KeyboardVirtualKey Return" };
		Assert.True(EveHarness.Until(() => { lock (seen) return seen.Count >= expected.Length; }));
		Assert.Equal(expected, seen);
	}

	[Fact]
	public void EveSceneReachesSceneReadyAndBuildsItsMenu()
	{
		// A temporary copy of the fixture is served so that the reload step can edit it without
		// changing Gateway.fixture.
		string project = Path.Combine(Path.GetTempPath(), "fixture-" + Guid.NewGuid().ToString("N") + ".json");
		File.Copy(Gateway.fixture, project);
		m_gateway = EveHarness.StartGateway(project: project);
		var was = Console.Out;
		var output = new StringWriter();
		// Console output is captured to check for "List Interface", and it is restored in finally
		// even if the wait fails.
		Console.SetOut(output);
		try
		{
			GuiHarness.Boot<EveScene>("gateway=127.0.0.1", "gateway_port=" + m_gateway.port, "user=demo", "password=demo");
			Assert.True(EveHarness.Until(() => UnityEngine.Object.FindObjectOfType<syvelinGui3dMenuPro>() != null));
		}
		finally { Console.SetOut(was); }
		Assert.Contains("List Interface", output.ToString());
		var menu = UnityEngine.Object.FindObjectOfType<syvelinGui3dMenuPro>().syvelinController;
		Assert.Equal(("eVe", 1), (menu.label, menu.itemsCount));
		var buttons = menu.item.transform.GetComponentsInChildren<syvelinGui3dButtonPro>();
		Assert.Contains("Home", Array.ConvertAll(buttons, b => b.syvelinController.text.text));

		// a changed project is downloaded again and the menu built anew, in place of the old one
		File.WriteAllText(project, File.ReadAllText(project).Replace("\"Home\"", "\"House\""));
		m_gateway.Command("reload");
		var scene = UnityEngine.Object.FindObjectOfType<EveScene>().transform;
		Assert.True(EveHarness.Until(() => Array.Exists(scene.GetComponentsInChildren<syvelinGui3dButtonPro>(), b => b.syvelinController.text.text == "House")));
		// One more frame lets the replaced menu be destroyed before the menus are counted.
		GuiHarness.Frames(1);
		Assert.Single(scene.GetComponentsInChildren<syvelinGui3dMenuPro>());
		File.Delete(project);
	}

	[Fact]
	public void ExternalBridgeWritesOneToParameter11OnceConnected()
	{
		m_gateway = EveHarness.StartGateway();
		GuiHarness.Boot<external_bridge>("gateway=127.0.0.1", "gateway_port=" + m_gateway.port, "user=demo", "password=demo");
		// Value(11) stays null until something writes parameter 11.
		Assert.True(EveHarness.Until(() => m_gateway.Value(11) != null));
		Assert.Equal(1, m_gateway.Value(11).GetAsUChar());
	}
}
