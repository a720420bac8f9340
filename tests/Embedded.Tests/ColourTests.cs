/*
 * ColourTests drives two colour pickers. The one from Create3dColor is tested by clicking points
 * on its mesh; the one from CreateColor by setting HSB or RGB and by dragging its handler.
 * DimmerClimaTests drags across a dimmer's intensity and a clima set point's tuner, then checks
 * the values and callbacks. Each test boots the harness and sizes, centres and updates its widget
 * before any input.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

// The colour pickers of the plant (Color, as syvelinEdenColor makes it) and of the widget set (ColorPro).
public class ColourTests
{
	[Fact]
	public void PickerGivesTheColourUnderThePointClicked()
	{
		GuiHarness.Boot<msTest>();
		var picker = syvelin.Unity.Gui.syvelinGui3dSystem.Create3dColor().syvelinController;
		picker.item.size = new Vector3(2f, 2f, 0f);
		picker.item.AlignToScreen(syvelinAlignUtility.EMode.Center);
		picker.Update();
		Color up = Color.clear;
		picker.onChangeUpCallback += color => up = color;

		// the middle of the ring a third of the way round, between its inner and outer vertices there
		var wheel = picker.item.transform.Find("_colorMesh");
		Mesh mesh = wheel.GetComponent<MeshFilter>().mesh;
		// The ring's vertices come in pairs, 2u and 2u + 1. With 74 vertices, for example, u = (37
		// - 1) / 3 = 12, which picks vertices 24 and 25.
		int u = (mesh.vertexCount / 2 - 1) / 3;
		Vector3 ring = wheel.TransformPoint((mesh.vertices[2 * u] + mesh.vertices[2 * u + 1]) / 2);
		GuiHarness.Click(GuiHarness.ScreenPoint(ring, picker.item.layer));
		// Colours are compared after packing to a uint, so small float differences do not fail the
		// test. The colour expected is that of vertex 2u + 1.
		Assert.Equal(syvelinMathUtility.ColorUint32FromColor(mesh.colors[2 * u + 1]), syvelinMathUtility.ColorUint32FromColor(picker.GetColor()));
		Assert.Equal(picker.GetColor(), up);

		// outside the ring nothing is picked; the buttons under it give white and black
		Color picked = picker.GetColor();
		GuiHarness.Click(Widgets.At(picker.item, 0.02f, 0.02f));
		Assert.Equal(picked, picker.GetColor());
		Widgets.Tap(picker.black.item);
		Assert.Equal(Color.black, picker.GetColor());
	}

	[Fact]
	public void ColorProKeepsHsbAndRgbInAgreement()
	{
		GuiHarness.Boot<msTest>();
		var picker = syvelin.Unity.Gui.System.CreateColor();
		picker.item.size = new Vector3(2f, 2.6f, 0f);
		picker.item.AlignToScreen(syvelinAlignUtility.EMode.Center);
		picker.Update();
		int changes = 0;
		picker.onColorChangeCallback += (sender, color) => changes++;

		picker.SetHSB(0.6f, 0.5f, 0.8f);
		// Hue 0.6 is 216 degrees, between cyan and blue. Blue takes the brightness, 0.8; red takes
		// the minimum, 0.8 x (1 - 0.5) = 0.4; and green is 0.8 - 0.6 x 0.4 = 0.56.
		AssertNear(new Color(0.4f, 0.56f, 0.8f), picker.color);
		picker.SetColor(new Color(0.8f, 0.4f, 0.64f));
		// Going back the other way, the maximum 0.8 is the brightness, and (0.8 - 0.4) / 0.8 = 0.5
		// is the saturation. (0.4 - 0.64) / 0.4 = -0.6 of a sector from red gives 324 degrees,
		// which is hue 0.9.
		Assert.Equal((0.9f, 0.5f, 0.8f), (Round(picker.hue), Round(picker.saturation), Round(picker.brightness)));

		// the handler dragged towards the ring's right: the hue of red, saturated as far as it went, at the same brightness
		var handler = picker.item.transform.Find("_colorHandler").GetComponent<syvelinGui3dButtonPro>().syvelinController;
		picker.SetHSB(0f, 0f, 0.8f);
		Vector3 centre = handler.item.transform.localPosition;
		// r is half the mesh width less half the handler width, the distance the handler's centre
		// can travel.
		float r = (picker.item.transform.Find("_colorMesh").GetComponent<MeshFilter>().mesh.bounds.size.x - handler.item.size.x) / 2;
		Vector3 from = GuiHarness.ScreenCenter(handler.item);
		// The drag covers 0.6 of the screen offset from the handler to a point r to its right.
		GuiHarness.Drag(from, from + (GuiHarness.ScreenPoint(handler.item.transform.position + new Vector3(r, 0, 0), picker.item.layer) - GuiHarness.ScreenPoint(handler.item)) * 0.6f);
		float moved = (handler.item.transform.localPosition - centre).magnitude / r;
		Assert.InRange(picker.saturation, 0.2f, 0.6f);
		Assert.Equal((1f, Round(moved), 0.8f), (Round(picker.hue), Round(picker.saturation), Round(picker.brightness)));
		HSBColor hsb = HSBColor.FromColor(picker.color);
		// The picker reports red's hue as 1, a full turn, while HSBColor read from the RGB gives 0
		// for the same red.
		Assert.Equal((0f, Round(picker.saturation), 0.8f), (Round(hsb.h), Round(hsb.s), Round(hsb.b)));
		Assert.True(changes > 3);
	}

	static float Round(float f) { return (float)System.Math.Round(f, 2); }

	static void AssertNear(Color expected, Color actual)
	{
		// Each channel must be within 0.01; alpha is not compared.
		Assert.True(Mathf.Abs(expected.r - actual.r) < 0.01f && Mathf.Abs(expected.g - actual.g) < 0.01f && Mathf.Abs(expected.b - actual.b) < 0.01f, expected + " != " + actual);
	}
}

// The plant's dimmer and thermostat (clima) widgets, as syvelinEdenWidgetDimmer and syvelinEdenWThermostat make them.
public class DimmerClimaTests
{
	[Fact]
	public void DimmerIntensityFollowsADragAndItsSwitchesFire()
	{
		GuiHarness.Boot<msTest>();
		var dimmer = syvelin.Unity.Gui.System.CreateObject().AddComponent<syvelinGui3dDimmer>().syvelinController;
		dimmer.item.size = new Vector3(2.4f, 1.2f, 0f);
		dimmer.item.AlignToScreen(syvelinAlignUtility.EMode.Center);
		dimmer.Update();
		var moving = new List<float>();
		float end = -1;
		int switched = -1;
		dimmer.onIntensityChanged += value => moving.Add(value);
		dimmer.onIntensityChangedEnd += value => end = value;
		dimmer.onSwitchChanged += value => switched = value;

		GuiHarness.Drag(Widgets.At(dimmer.intensity.item, 0.1f), Widgets.At(dimmer.intensity.item, 0.75f));
		// The drag ends at 0.75 of the track, so the last value is about 75.
		Assert.InRange(end, 74f, 76f);
		Assert.Equal(end, dimmer.intensity.value);
		Assert.True(moving.Count > 2 && moving.SequenceEqual(moving.OrderBy(v => v)));
		Widgets.Tap(dimmer.switchOn.item);
		Assert.Equal(1, switched);
		Assert.Equal(1, dimmer.selectedSwitch);
	}

	[Fact]
	public void ClimaSetPointFollowsADrag()
	{
		GuiHarness.Boot<msTest>();
		var clima = syvelin.Unity.Gui.System.CreateObject().AddComponent<syvelinGui3dClima>().syvelinController;
		clima.item.size = new Vector3(2.8f, 1.6f, 0f);
		clima.item.AlignToScreen(syvelinAlignUtility.EMode.Center);
		clima.Update();
		clima.setPoint.min = 15f;
		clima.setPoint.max = 30f;
		float seen = -1;
		clima.setPoint.tuner.onChangedCallback += value => seen = value;

		var track = clima.setPoint.tuner.item;
		GuiHarness.Drag(Widgets.At(track, 0.1f), Widgets.At(track, 0.5f));
		// The middle of 15 to 30 is 22.5, so a drag to half the track lands between 22 and 23.
		Assert.InRange(clima.setPoint.value, 22f, 23f);
		Assert.Equal(clima.setPoint.value, seen);
	}
}
