/*
 * Tests the chart and bar-graph controllers end to end. Each test boots the GUI through GuiHarness
 * with msTest, builds a chart from JSON or sets up a bar graph through its controller, and then
 * advances frames or calls Update. It then reads back child objects, text meshes, and mesh
 * vertices and colours. Helpers count series children, collect non-empty labels and measure a
 * bar's corners in the chart item's space.
 */
using System.Linq;
using syvelin;
using UnityEngine;
using Xunit;

// Charts built from their JSON and bar graphs, made as the plant's chart and bar graph components make them.
public class ChartTests
{
	static syvelinIGui3dChartController NewChart()
	{
		GameObject go = syvelin.Unity.Gui.System.CreateObject();
		var chart = go.AddComponent<syvelinGui3dChart>().syvelinController;
		// A 3 by 1.5 item; the expected positions in the column test scale from these sizes.
		chart.item.size = new Vector3(3f, 1.5f, 0f);
		chart.item.AlignToScreen(syvelinAlignUtility.EMode.Center);
		return chart;
	}

	static string[] Labels(syvelinIGui3dChartController chart)
	{
		// Empty TextMesh strings are dropped, so only labels that carry text are compared.
		return chart.item.transform.GetComponentsInChildren<TextMesh>().Select(t => t.text).Where(t => t != "").ToArray();
	}

	static int Series(syvelinIGui3dChartController chart)
	{
		// Only direct children are counted; a series is a child whose name starts with
		// syvelinGui3dMeshChart.
		return chart.item.transform.Cast<Transform>().Count(t => t.name.StartsWith("syvelinGui3dMeshChart"));
	}

	[Fact]
	public void ChartHasTheSeriesAndLabelsOfItsJson()
	{
		GuiHarness.Boot<msTest>();
		var chart = NewChart();
		string json = syvelinGui3dChartController.BuildDemoJson();
		chart.BuildFromJsonData(json);
		GuiHarness.Frames(1);

		JSONNode root = JSON.Parse(json);
		JSONArray data = root["data"].AsArray, text = root["text"].AsArray;
		Assert.Equal(data.Count, Series(chart));
		// Each series is selected in turn because meshChart reports only the current one; the lazy
		// Select runs while Assert.Equal enumerates it, which is why series 0 is selected again
		// afterwards.
		var types = Enumerable.Range(0, data.Count).Select(i => { chart.SetCurrentChart(i); return chart.meshChart.eType.ToString().ToLower(); });
		Assert.Equal(Enumerable.Range(0, data.Count).Select(i => (string)data[i]["type"]), types);
		chart.SetCurrentChart(0);
		Assert.Equal(3 * 6 * 4, chart.meshChart.mesh.vertexCount);   // six bars of three steps, four corners a step
		Assert.Equal((data[0]["min"].AsFloat, data[0]["max"].AsFloat), (chart.min, chart.max));
		Assert.Equal(Enumerable.Range(0, text.Count).Select(i => (string)text[i]["name"]).OrderBy(n => n), Labels(chart).OrderBy(n => n));
	}

	[Fact]
	public void TextEntriesWithoutTheOptionalKeysTakeTheDefaults()
	{
		GuiHarness.Boot<msTest>();
		var chart = NewChart();
		// The first text entry has no rgba and the second no s; the assertions expect no rotation,
		// equal font sizes and the cursor colour where rgba is absent.
		chart.BuildFromJsonData("{\"text\":[{\"x\":0.1,\"y\":0.2,\"s\":\"kWh today\",\"name\":\"kWh\"},{\"x\":0.5,\"y\":0.5,\"name\":\"peak\",\"rgba\":\"FF0000FF\"}]," +
			"\"data\":[{\"type\":\"column\",\"min\":\"0\",\"max\":\"1\",\"bg_rgba\":\"00000000\",\"bars\":[{\"w\":\"0.1\",\"x\":\"0.2\",\"steps\":[\"0.5\"],\"rgba\":[\"00FF00FF\"]}]}]}");
		GuiHarness.Frames(1);

		Assert.Equal(1, Series(chart));
		// One bar with one step gives four vertices.
		Assert.Equal(4, chart.meshChart.mesh.vertexCount);
		var texts = chart.item.transform.GetComponentsInChildren<TextMesh>().Where(t => t.text != "").ToDictionary(t => t.text);
		Assert.Equal(new[] { "kWh", "peak" }, texts.Keys.OrderBy(n => n));
		Assert.Equal(Quaternion.identity, texts["kWh"].transform.localRotation);
		Assert.Equal(texts["peak"].fontSize, texts["kWh"].fontSize);
		Assert.Equal(syvelin.Unity.Gui.syvelinGui3dSystem.cursorColor, texts["kWh"].color);
		Assert.Equal(syvelinMathUtility.ColorFromHex("FF0000FF"), texts["peak"].color);
	}

	[Fact]
	public void MalformedJsonLeavesOneEmptyChart()
	{
		GuiHarness.Boot<msTest>();
		var chart = NewChart();
		chart.BuildFromJsonData(syvelinGui3dChartController.BuildDemoJson());
		// The truncated JSON replaces the demo chart: the earlier series and labels must be gone,
		// the background clear and the single series empty.
		chart.BuildFromJsonData("{\"data\":[{\"type\":\"column\",");
		GuiHarness.Frames(1);
		Assert.Equal(1, Series(chart));
		Assert.Empty(Labels(chart));
		Assert.Equal(Color.clear, chart.backgroundColor);
		Assert.Equal(0, chart.meshChart.mesh.vertexCount);
	}

	/// <summary>The extent of a bar's corners in the chart's own frame (x right, y up from its top left).</summary>
	static Bounds Bar(syvelinIGui3dChartController chart, int first, int corners)
	{
		var mesh = chart.meshChart;
		// Each corner goes from mesh-local space to world space and back into the chart item's
		// space, so the result does not depend on where the item sits on screen.
		var points = mesh.mesh.vertices.Skip(first).Take(corners).Select(v => chart.item.transform.InverseTransformPoint(mesh.transform.TransformPoint(v))).ToArray();
		var bounds = new Bounds(points[0], Vector3.zero);
		foreach (var p in points) bounds.Encapsulate(p);
		return bounds;
	}

	[Theory]
	[InlineData(EChartOrientation.Horizontal)]
	[InlineData(EChartOrientation.Vertical)]
	public void ColumnBarsHaveTheHeightsOfTheirValues(EChartOrientation orientation)
	{
		GuiHarness.Boot<msTest>();
		var chart = NewChart();
		// from -1 to 2: the zero line at a third; bar one stacks 0.5 and 1 at 0.2, bar two goes down 0.5 at 0.6
		chart.BuildFromJsonData("{\"data\":[{\"type\":\"column\",\"min\":\"-1\",\"max\":\"2\",\"bg_rgba\":\"00000000\",\"bars\":[" +
			"{\"w\":\"0.1\",\"x\":\"0.2\",\"steps\":[\"0.5\",\"1\"],\"rgba\":[\"FF0000FF\",\"00FF00FF\"]}," +
			"{\"w\":\"0.1\",\"x\":\"0.6\",\"steps\":[\"-0.5\"],\"rgba\":[\"0000FFFF\"]}]}]}");
		chart.eOrientation = orientation;
		chart.Update();

		Vector3 size = chart.item.size;
		bool vertical = orientation == EChartOrientation.Vertical;
		// the value axis runs up (horizontal charts) or right (vertical ones); the bars sit along the other axis
		float length = vertical ? size.x : size.y, along = vertical ? size.y : size.x;
		// Zero is one unit above min -1 on a range of 3, hence a third of the value axis. That
		// axis starts at -size.y on horizontal charts and at 0 on vertical ones; horizontally,
		// -1.5 + 0.5 gives -1.
		float zero = (vertical ? 0 : -size.y) + length / 3;
		// Orders a bar's bounds as value-axis low and high, then along-axis low and high; vertical
		// charts negate y so the along distances come out positive.
		System.Func<Bounds, float[]> extent = b => vertical ? new[] { b.min.x, b.max.x, -b.max.y, -b.min.y } : new[] { b.min.y, b.max.y, b.min.x, b.max.x };
		// Bar one has two steps, eight corners, stacking 0.5 and 1 to 1.5 units above zero
		// (horizontally -1 to -0.25, each unit 0.5). Bar two has one step of four corners going
		// 0.5 units below zero. Along the other axis each spans x to x+w of its length.
		Near(new[] { zero, zero + 1.5f * length / 3, 0.2f * along, 0.3f * along }, extent(Bar(chart, 0, 8)));
		Near(new[] { zero - 0.5f * length / 3, zero, 0.6f * along, 0.7f * along }, extent(Bar(chart, 8, 4)));
	}

	[Theory]
	[InlineData(EBarGraphOrientation.Horizontal)]
	[InlineData(EBarGraphOrientation.Vertical)]
	public void BarGraphLightsItsBarsUpToItsValue(EBarGraphOrientation orientation)
	{
		GuiHarness.Boot<msTest>();
		var graph = syvelin.Unity.Gui.System.CreateObject().AddComponent<syvelinGui3dBarGraph>().syvelinController;
		graph.item.size = new Vector3(2f, 0.5f, 0f);
		graph.meshBarGraph.Rebuild(20, EBarGraphVisual.Square, orientation);
		graph.meshBarGraph.SetDefaultColors();
		graph.Update();
		graph.min = 10;
		graph.max = 30;
		// 20 on 10..30 is the midpoint, so 10 of the 20 bars should be lit, 40 vertices at alpha
		// 1, while the rest keep the 0.2 that SetDefaultColors gave them.
		graph.value = 20;

		bool vertical = orientation == EBarGraphOrientation.Vertical;
		// half way: along x from the left, or along y from the bottom
		float half = vertical ? -graph.item.size.y / 2 : graph.item.size.x / 2;
		Mesh mesh = graph.meshBarGraph.mesh;
		var lit = Enumerable.Range(0, mesh.vertexCount).Where(i => mesh.colors[i].a == 1f).Select(i => vertical ? mesh.vertices[i].y : mesh.vertices[i].x).ToArray();
		var dim = Enumerable.Range(0, mesh.vertexCount).Where(i => mesh.colors[i].a < 1f).Select(i => vertical ? mesh.vertices[i].y : mesh.vertices[i].x).ToArray();
		Assert.Equal(10 * 4, lit.Length);
		// Every lit vertex must lie before the midpoint along the bar axis and every dim one after
		// it.
		Assert.True(lit.Max() < half && dim.Min() > half);
	}

	[Fact]
	public void ABarGraphRebuiltWithFewerBarsTakesANewValue()
	{
		GuiHarness.Boot<msTest>();
		var graph = syvelin.Unity.Gui.System.CreateObject().AddComponent<syvelinGui3dBarGraph>().syvelinController;
		graph.item.size = new Vector3(2f, 0.5f, 0f);
		graph.min = 0;
		graph.max = 100;
		graph.value = 100;
		graph.meshBarGraph.Rebuild(10, EBarGraphVisual.Square, EBarGraphOrientation.Horizontal);
		graph.meshBarGraph.SetDefaultColors();
		graph.value = 50;
		// After the rebuild to 10 bars, 50 of 0..100 lights 5 bars, 20 vertices.
		Assert.Equal(5 * 4, graph.meshBarGraph.mesh.colors.Count(c => c.a == 1f));
		// Emptying clears the mesh; refilling rebuilds it from the stored count, which must still
		// be 10.
		graph.meshBarGraph.isEmpty = true;
		graph.meshBarGraph.isEmpty = false;
		Assert.Equal(10 * 4, graph.meshBarGraph.mesh.vertexCount);
	}

	static void Near(float[] expected, float[] actual)
	{
		// Zip pairs values by position; the message prints both lists when any pair differs by
		// 1e-4 or more.
		Assert.True(expected.Zip(actual, (e, a) => Mathf.Abs(e - a) < 1e-4f).All(ok => ok), string.Join(" ", expected) + " != " + string.Join(" ", actual));
	}
}
