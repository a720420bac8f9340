/*
 * Exercises the Eve widgets that msTest's factories create, driving them only through simulated
 * input. Widgets turns fractions of an item's size into screen points, taps an item's centre and
 * lists a widget's buttons from its direct children. Each test boots the GUI with GuiHarness,
 * hooks counters or lists onto a widget's callbacks, and then taps, drags or types. It then checks
 * the widget's value and the callbacks seen. The camera tests read an MJPEG stream over loopback
 * and poll with EveHarness.Until, and the list tests check on-screen order from screen centres.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

// What the Eve widgets need beside GuiHarness: a point inside an item, a tap on its middle and the buttons a widget holds.
public static class Widgets
{
	/// <summary>The screen point at a fraction of the item's size (items grow right and down from their origin).</summary>
	public static Vector3 At(syvelinIGui3dItem item, float fx, float fy = 0.5f)
	{
		// y is negated because items grow down: fx 0.75 and fy 0.5 on a 4 by 1 item give local (3,
		// -0.5), which is then taken to world space and onto the screen through the item's layer.
		return GuiHarness.ScreenPoint(item.transform.TransformPoint(new Vector3(item.size.x * fx, -item.size.y * fy, 0)), item.layer);
	}

	public static void Tap(syvelinIGui3dItem item) { GuiHarness.Click(GuiHarness.ScreenCenter(item)); }

	/// <summary>The buttons the widget made, in the order it made them.</summary>
	public static syvelinIGui3dButtonProController[] Buttons(syvelinIGui3dBaseController widget)
	{
		// Only direct children are searched and those without a syvelinGui3dButtonPro are skipped,
		// so indices follow child order.
		return widget.item.transform.Cast<Transform>().Select(t => t.GetComponent<syvelinGui3dButtonPro>()).Where(b => b != null).Select(b => b.syvelinController).ToArray();
	}
}

// Each Eve row made by msTest's factories changes its value on input and fires its callback.
public class EveRowTests
{
	[Fact]
	public void SwitchTogglesOnAClick()
	{
		GuiHarness.Boot<msTest>();
		var row = msTest.create_rowSwitch("switch");
		int calls = 0;
		row.onSwitchCallback += sender => calls++;
		// Two taps switch on and then off, and each fires the callback once.
		Widgets.Tap(Widgets.Buttons(row)[0].item);
		Assert.True(row.GetValue());
		Widgets.Tap(Widgets.Buttons(row)[0].item);
		Assert.False(row.GetValue());
		Assert.Equal(2, calls);
	}

	[Fact]
	public void PulseFiresOnWhileHeldAndOffOnRelease()
	{
		GuiHarness.Boot<msTest>();
		var row = msTest.create_rowPulse("pulse");
		var seen = new List<bool>();
		row.onSwitchCallback += sender => seen.Add(sender.GetValue());
		Widgets.Tap(Widgets.Buttons(row)[0].item);
		// One tap is a press and a release, so the callback sees true while held and false after.
		Assert.Equal(new[] { true, false }, seen);
	}

	[Fact]
	public void LockAsksForItsPasswordAndOpensOnlyWithTheRightOne()
	{
		GuiHarness.Boot<msTest>();
		var row = msTest.create_rowLock("lock");
		// The row holds the MD5 hash of the password, not its text.
		row.password = msUtility.CalculateMD5Hash("1234");
		int opened = 0, refused = 0;
		row.onSwitchCallback += sender => opened++;
		row.onStartAnimationCallback += sender => refused++;
		Widgets.Tap(row.lockButton.item);
		// A wrong code fires the start-animation callback, counted here as a refusal, and leaves
		// the row closed.
		GuiHarness.Type("9999\n");
		Assert.Equal((0, 1), (opened, refused));
		Assert.False(row.GetValue());
		Widgets.Tap(row.lockButton.item);
		GuiHarness.Type("1234\n");
		Assert.Equal((1, 1), (opened, refused));
		Assert.True(row.GetValue());
	}

	[Fact]
	public void ShutterGoesUpStopsAndGoesDown()
	{
		GuiHarness.Boot<msTest>();
		var row = msTest.create_rowShutter("shutter");
		var seen = new List<int>();
		row.onShutterChangeCallback += sender => seen.Add(sender.GetValue());
		var b = Widgets.Buttons(row); // down, up, stop (the hand)
		Widgets.Tap(b[1].item);
		Assert.Equal(3, row.GetValue());
		Widgets.Tap(b[2].item);
		Assert.Equal(2, row.GetValue());
		Widgets.Tap(b[0].item);
		Assert.Equal(1, row.GetValue());
		// Distinct folds repeated callbacks for the same state, so the check is on the order of
		// states: up gives 3, stop 2 and down 1.
		Assert.Equal(new[] { 3, 2, 1 }, seen.Distinct());
	}

	[Fact]
	public void AShutterWithNoListenerTakesTheClickedButton()
	{
		GuiHarness.Boot<msTest>();
		var row = msTest.create_rowShutter("shutter");
		var b = Widgets.Buttons(row); // down, up, stop (the hand)
		// With no listener, the tapped button sets the value: from 3 (up), tapping down gives 1
		// and up must no longer be selected.
		row.SetValue(3);
		Widgets.Tap(b[0].item);
		Assert.Equal(1, row.GetValue());
		Assert.False(b[1].selected);
	}

	[Fact]
	public void SliderIsDraggedToAValue()
	{
		GuiHarness.Boot<msTest>();
		var row = msTest.create_rowSlider("slider");
		int calls = 0, valueCalls = 0;
		row.onSlideChangeCallback += sender => calls++;
		row.onValueChangeCallback += sender => valueCalls++;
		var slider = row.slider;
		// Dragging the handle to three quarters of the track must fire each callback once and
		// leave the value between 0.7 and 0.8.
		GuiHarness.Drag(GuiHarness.ScreenCenter(slider.handler.item), Widgets.At(slider.item, 0.75f));
		Assert.Equal((1, 1), (calls, valueCalls));
		Assert.InRange(slider.value, 0.7f, 0.8f);
	}

	[Fact]
	public void SeekerButtonsStepBackAndForth()
	{
		GuiHarness.Boot<msTest>();
		var row = msTest.create_rowSeeker("seeker");
		var seen = new List<SeekerValue>();
		row.onValueChangeCallback += (sender, value) => seen.Add(value);
		Widgets.Tap(row.buttonNext.item);
		Widgets.Tap(row.buttonPrev.item);
		Assert.Equal(new[] { SeekerValue.nextPlay, SeekerValue.prevPlay }, seen);
	}

	[Fact]
	public void TunerStepsByItsIncrementWithinMinAndMax()
	{
		GuiHarness.Boot<msTest>();
		// 15 and 17 bound the value and 0.5 is the step: from 16, plus gives 16.5, two more stop
		// at 17, and minus returns to 16.5. All four taps fire the callback, including the one
		// held at 17.
		var row = msTest.create_rowTuner("tuner", 15f, 17f, 0.5f, 1, "°C");
		row.SetValue("16°C");
		int calls = 0;
		row.onTunerChangeCallback += sender => calls++;
		var b = Widgets.Buttons(row); // minus, plus
		Widgets.Tap(b[1].item);
		Assert.Equal(16.5f, row.GetValue());
		Widgets.Tap(b[1].item);
		Widgets.Tap(b[1].item);
		Assert.Equal(17f, row.GetValue());
		Widgets.Tap(b[0].item);
		Assert.Equal(16.5f, row.GetValue());
		Assert.Equal(4, calls);
	}

	[Fact]
	public void ScenarioPlays()
	{
		GuiHarness.Boot<msTest>();
		var row = msTest.create_rowScenario("scenario");
		int played = 0, animated = 0;
		row.onValueChangeCallback += sender => played++;
		row.animationStartChangeCallback += sender => animated++;
		// A single tap must both play and start the animation and leave the row on.
		Widgets.Tap(row.scenario.item);
		Assert.Equal((1, 1), (played, animated));
		Assert.True(row.GetValue());
	}

	[Fact]
	public void DropDownRowPicksAnItem()
	{
		GuiHarness.Boot<msTest>();
		var row = msTest.create_rowDropDown("combo");
		foreach (var name in new[] { "off", "low", "high" }) row.dropDown.AddItem(name);
		// Update lays out the added items before the tap opens the list.
		row.dropDown.Update();
		int picked = -1;
		row.onDropDownValueChangeCallback += sender => picked = sender.selectedItem;
		Widgets.Tap(row.dropDown.item);
		// The open list is found by its object name; its items must appear in the order they were
		// added.
		var items = GameObject.Find("_dropdownList").GetComponentsInChildren<syvelinGui3dDropDownItemPro>();
		Assert.Equal(new[] { "off", "low", "high" }, items.Select(i => i.syvelinController.text.text));
		Widgets.Tap(items[2].syvelinController.item);
		Assert.Equal(2, picked);
	}

	[Fact]
	public void ChronothermostatCopiesItsWeekBeforeAnyValueIsSet()
	{
		GuiHarness.Boot<msTest>();
		// An empty copy buffer makes the length check meaningful.
		msUtility.chronotermostatCopy = new float[0];
		var chrono = msTest.create_eveChronothermostat("chrono");
		chrono.Update();
		// The copy button is found by name among all descendant buttons.
		Widgets.Tap(chrono.item.transform.GetComponentsInChildren<syvelinGui3dButtonPro>().First(b => b.name == "copyButton").syvelinController.item);
		Assert.Equal(168, msUtility.chronotermostatCopy.Length);
	}
}

// The RGB picker, the RGB row and the presets give the colour picked, as the uint the gateway gets.
public class EveColourTests
{
	[Fact]
	public void PickerGivesTheColourOfTheWheelUnderThePointPicked()
	{
		GuiHarness.Boot<msTest>();
		var picker = msTest.create_color("rgb");
		picker.SetColor(Color.white);
		Color picked = Color.clear;
		picker.onColorChangeCallback += (sender, color) => picked = color;
		var wheel = picker.item.transform.Find("_colorMesh");
		var mesh = wheel.GetComponent<MeshFilter>().mesh;
		// the wheel's outer vertex at 90 degrees (counter-clockwise from the right)
		int outer = 2 * (mesh.vertexCount / 2 - 1) / 4 + 1;
		var handler = Widgets.Buttons(picker)[0];
		Vector3 centre = GuiHarness.ScreenCenter(handler.item);
		Vector3 rim = GuiHarness.ScreenPoint(wheel.TransformPoint(mesh.vertices[outer]), picker.item.layer);
		// Drags the handle from its centre to 1.5 times the distance to that rim vertex, beyond
		// the wheel; the picker's colour must then match the vertex colour, hue 0.75 and the
		// callback's colour.
		GuiHarness.Drag(centre, centre + (rim - centre) * 1.5f);
		Assert.Equal(syvelinMathUtility.ColorUint32FromColor(mesh.colors[outer]), syvelinMathUtility.ColorUint32FromColor(picker.color));
		Assert.Equal(0.75f, picker.hue, 3);
		Assert.Equal(picked, picker.color);
	}

	[Fact]
	public void PresetGivesItsColour()
	{
		GuiHarness.Boot<msTest>();
		var picker = msTest.create_color("rgb");
		int id = -1;
		Color given = Color.clear;
		picker.onColorPresetClickCallback += (sender, i, color) => { id = i; given = color; };
		// Preset 4 must report its index and blue in the callback and also set the picker's
		// colour.
		Widgets.Tap(picker.GetPresetButton(4).item);
		Assert.Equal(4, id);
		Assert.Equal(syvelinMathUtility.ColorUint32FromColor(Color.blue), syvelinMathUtility.ColorUint32FromColor(given));
		Assert.Equal(Color.blue, picker.color);
	}

	[Fact]
	public void RgbRowGivesTheColourAtTheBrightnessPicked()
	{
		GuiHarness.Boot<msTest>();
		var row = msTest.create_RGBRow("rgb");
		// Starting from red at 128, dragging the brightness handle past the track's end (1.2 of
		// its width) must give full red and exactly one change callback.
		row.SetColor(new Color32(128, 0, 0, 255));
		int changes = 0;
		row.onBrightnessValueChange += sender => changes++;
		var slider = row.item.transform.GetComponentInChildren<syvelinGui3dSliderPro>().syvelinController;
		GuiHarness.Drag(GuiHarness.ScreenCenter(slider.handler.item), Widgets.At(slider.item, 1.2f));
		Assert.Equal(1, changes);
		Assert.Equal(syvelinMathUtility.ColorUint32FromColor(Color.red), syvelinMathUtility.ColorUint32FromColor(row.getBrightness()));
	}
}

// The remote-control popup of a device with a navigator and a keypad, as msSceneController builds it.
public class RemoteControlTests
{
	static IconModel Icon(string text)
	{
		var icon = new IconModel();
		// An icon model carrying the given text, with null in its other reference slots.
		icon.Init(null, Vector3.one, Vector3.zero, Color.white, null, Vector3.one, Vector3.zero, Color.white, text);
		return icon;
	}

	static syvelinIGui3dEveRemoteControlProController Remote()
	{
		var navigator = new NavigationPadModel();
		navigator.Init(Icon("up"), Icon("down"), Icon("left"), Icon("right"), Icon("ok"), null, null, null, null, Icon("navigator"));
		var keyPad = new KeyPadModel(Icon("keypad"));
		// Twelve keys, each named by its index.
		for (int i = 0; i < 12; i++) keyPad.Keys.Add(Icon(i.ToString()));
		var remote = new RemoteControllerModel();
		// One device holding both the navigator and the keypad.
		remote.AddMultimediaDevice(new MultimediaDeviceModel(navigator, keyPad, "TV", Icon("tv"), null));
		return msTest.create_remoteControl(remote);
	}

	[Fact]
	public void NavigatorArrowsFireTheirCommands()
	{
		GuiHarness.Boot<msTest>();
		var remote = Remote();
		var seen = new List<msNavigatorCommand>();
		remote.onNavigatorEvent += (sender, source, command) => seen.Add(command);
		var navigator = remote.item.transform.Find("_remoteController").GetComponent<syvelinGui3dEveRemoteNavigatorPro>().syvelinController;
		Vector3 centre = GuiHarness.ScreenCenter(navigator.joystick.item);
		// A tap on the joystick is a click; drags of 200 pixels right and then down (screen y
		// grows upward, hence -200) must give rigth and down, in that order.
		Widgets.Tap(navigator.joystick.item);
		GuiHarness.Drag(centre, centre + new Vector3(200, 0));
		GuiHarness.Drag(centre, centre + new Vector3(0, -200));
		Assert.Equal(new[] { msNavigatorCommand.click, msNavigatorCommand.rigth, msNavigatorCommand.down }, seen);
	}

	[Fact]
	public void KeypadDigitsFireTheirNumbers()
	{
		GuiHarness.Boot<msTest>();
		var remote = Remote();
		var seen = new List<(int, KeyPadType)>();
		remote.onNumberCallback += (sender, source, number, keyPad) => seen.Add((number, keyPad));
		// Tapping the left keypad image first makes later numbers report KeyPadLeft.
		Widgets.Tap(remote.item.transform.Find("keyPadLeft").GetComponent<syvelinGui3dEveImagePro>().syvelinController.item);
		var pad = remote.item.transform.Find("_numPad").GetComponent<syvelinGui3dEveRemoteControlButtonMatrixPro>().syvelinController;
		// Buttons 4 and 9 must report the numbers 4 and 9.
		Widgets.Tap(pad.buttons[4].item);
		Widgets.Tap(pad.buttons[9].item);
		Assert.Equal(new[] { (4, KeyPadType.KeyPadLeft), (9, KeyPadType.KeyPadLeft) }, seen);
	}
}

// An IP camera row fed by MediaStreamManager from the stand-in's MJPEG stream.
public class IPCameraTests
{
	static int FrameNumber(Texture2D texture)
	{
		// The PNG bytes are read as ASCII and searched for "frame N", which the test expects
		// inside the encoded image; without a match int.Parse throws.
		string text = System.Text.Encoding.ASCII.GetString(texture.EncodeToPNG());
		return int.Parse(System.Text.RegularExpressions.Regex.Match(text, @"frame (\d+)").Groups[1].Value);
	}

	[Fact]
	public void RowShowsTheStreamsFramesUntilHidden()
	{
		var server = new MjpegServer();
		server.Start(0);
		try
		{
			GuiHarness.Boot<msTest>();
			new GameObject("media").AddComponent<MediaStreamManager>();
			var camera = msTest.create_IPCamera("camera");
			// The URL uses the port the server picked after Start(0).
			camera.setImage(MediaStreamManager.GetTexture("http://127.0.0.1:" + server.port + "/video.mjpg", camera));
			Assert.False(camera.loaderIsHide);
			// Waits for at least the second frame, after which the texture must be 64 by 48 and
			// the loader hidden.
			Assert.True(EveHarness.Until(() => camera.cameraTexture != null && FrameNumber(camera.cameraTexture) >= 2));
			Assert.Equal((64, 48), (camera.cameraTexture.width, camera.cameraTexture.height));
			Assert.True(camera.loaderIsHide);

			// After OnHideRow, the frame number read after half a second must not change over the
			// next half second.
			MediaStreamManager.OnHideRow();
			EveHarness.Until(() => false, 0.5f);
			int last = FrameNumber(camera.cameraTexture);
			EveHarness.Until(() => false, 0.5f);
			Assert.Equal(last, FrameNumber(camera.cameraTexture));
		}
		finally
		{
			// Runs even when an assertion fails, so the manager and server are always stopped.
			MediaStreamManager.Clean();
			server.Stop();
		}
	}

	[Fact]
	public void UnreachableSourceGivesTheErrorCallback()
	{
		// Binding port 0 and stopping at once gives a port that was just free and now has no
		// listener.
		var listener = new System.Net.Sockets.TcpListener(System.Net.IPAddress.Loopback, 0);
		listener.Start();
		int port = ((System.Net.IPEndPoint)listener.LocalEndpoint).Port;
		listener.Stop();
		var stream = new syvelin.Video.MjpegStream { source = "http://127.0.0.1:" + port + "/video.mjpg" };
		var error = new System.Threading.ManualResetEventSlim();
		stream.onErrorCallback += (sender, info) => error.Set();
		stream.Start();
		// The event lets the test block until the error callback sets it, for up to 10000 ms;
		// after that, no frame may be queued.
		Assert.True(error.Wait(10000));
		Assert.Null(stream.DequeueFrame());
	}
}

// The Eve lists as msSceneController fills them: the main bar's icons, the tabs' icons and a tab's rows.
public class EveListTests
{
	/// <summary>
	/// Shared textures let selection be checked by reference: Selected marks the chosen icon, Plain
	/// the others.
	/// </summary>
	static readonly Texture2D Plain = new Texture2D(4, 4), Selected = new Texture2D(4, 4);

	static syvelinIGui3dEveIconProController[] Icons(Action<syvelinIGui3dBaseController> add, int firstID)
	{
		return new[] { "Home", "Lights", "Cameras" }.Select((name, i) =>
		{
			// A negative firstID gives every icon ID -1; otherwise IDs run firstID, firstID+1,
			// firstID+2.
			var icon = msTest.create_Icon(name, Plain, Vector2.one, Vector2.zero, Color.white, Selected, Vector2.one, Vector2.zero, Color.white, firstID < 0 ? -1 : firstID + i);
			icon.text.text = name;
			add(icon);
			return icon;
		}).ToArray();
	}

	static void AssertShownInOrder(syvelinIGui3dBaseController[] items)
	{
		var points = items.Select(i => GuiHarness.ScreenCenter(i.item)).ToArray();
		Assert.All(points, p => Assert.True(p.x > 0 && p.x < Screen.width && p.y > 0 && p.y < Screen.height, "off screen: " + p));
		// Each later item must be lower on screen, since screen y grows upward.
		for (int i = 1; i < points.Length; i++) Assert.True(points[i].y < points[i - 1].y);
	}

	[Fact]
	public void MainListShowsItsIconsAndATapSelectsOne()
	{
		GuiHarness.Boot<msTest>();
		var main = msTest.create_mainList();
		var icons = Icons(main.AddItem, 0);
		main.Update();
		Assert.Equal(3, main.ChildCount);
		AssertShownInOrder(icons);
		Widgets.Tap(icons[1].item);
		Assert.Same(Selected, icons[1].content.item.mesh.texture);
		Assert.Same(Plain, icons[0].content.item.mesh.texture);
		// Setting lastIconClicked directly must move the selection the way a tap does.
		main.lastIconClicked = 2;
		Assert.Same(Plain, icons[1].content.item.mesh.texture);
		Assert.Same(Selected, icons[2].content.item.mesh.texture);
	}

	[Fact]
	public void TabListSlidesInWithItsTabsAndATapSelectsOne()
	{
		GuiHarness.Boot<msTest>();
		var tabs = msTest.create_eveTabList();
		var icons = Icons(tabs.AddItem, -1);
		syvelinIGui3dBaseController picked = null;
		tabs.list.onSelectionChangedCallback += (sender, selected, lost) => picked = selected;
		// Fifteen frames let the slide-in run before positions are checked.
		tabs.Animate(true);
		GuiHarness.Frames(15);
		AssertShownInOrder(icons);
		Widgets.Tap(icons[2].item);
		Assert.Same(icons[2], picked);
	}

	[Fact]
	public void RowListSlidesInWithItsRowsAndATapOnARowFiresIt()
	{
		GuiHarness.Boot<msTest>();
		var rows = msTest.create_eveRowList();
		var items = new syvelinIGui3dEveRowSwitchProController[3];
		// Rows are added only when the slide-in ends, through onEndAnimation.
		rows.onEndAnimation = () => { for (int i = 0; i < items.Length; i++) rows.AddItem(items[i] = msTest.create_rowSwitch("row " + i)); rows.Update(); };
		rows.titleList = "Lights";
		rows.Animate(true);
		GuiHarness.Frames(15);
		AssertShownInOrder(items);
		syvelinIGui3dEveRowProController tapped = null;
		items[1].onClick += sender => tapped = sender;
		// The click lands a quarter of the way across the row; the callback must report the row's
		// baseItemRow.
		GuiHarness.Click(Widgets.At(items[1].item, 0.25f));
		Assert.Same(items[1].baseItemRow, tapped);
	}
}
