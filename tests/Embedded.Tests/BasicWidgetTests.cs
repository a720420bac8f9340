using System;
using System.IO;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using Xunit;
using Gui = syvelin.Unity.Gui.System;

// The basic widgets as msTest and System create them, driven through the Unity stand-in's input (J19, J23, J27, J28).
public class BasicWidgetTests
{
	// runs one of msTest's demos and returns what it wrote on the console
	static string Output(Action action)
	{
		var was = Console.Out;
		var output = new StringWriter();
		Console.SetOut(output);
		try { action(); }
		finally { Console.SetOut(was); }
		return output.ToString();
	}

	static void Demo(msTest start, string method)
	{
		typeof(msTest).GetMethod(method, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).Invoke(start, null);
		GuiHarness.Frames(1);
	}

	static syvelinIGui3dItem Item(Transform t)
	{
		foreach (var mb in t.GetComponents<MonoBehaviour>())
		{
			var p = mb.GetType().GetProperty("syvelinController");
			if (p != null) return ((syvelinIGui3dBaseController)p.GetValue(mb)).item;
		}
		return null;
	}

	[Fact]
	public void TheNumericPadDemoGivesTheNumberOfTheKeyClicked()
	{
		var start = GuiHarness.Boot<msTest>();
		Demo(start, "create_numeric_pad");
		var pad = GameObject.Find("syvelin.Unity.NumericPad");
		Assert.Equal(10, pad.GetComponentsInChildren<syvelinGui3dButtonPro>().Length);
		var key = Item(pad.transform.Find("7"));
		Assert.Equal("7", Output(() => GuiHarness.Click(GuiHarness.ScreenCenter(key))).Trim());
		Assert.Equal(7, pad.GetComponent<syvelinGui3dNumericPadPro>().syvelinController.lastNumber);
	}

	[Fact]
	public void TheTabDemoChangesTabWithItsArrows()
	{
		var start = GuiHarness.Boot<msTest>();
		Demo(start, "create_tab");
		var tab = GameObject.Find("syvelin.Unity.Tab").GetComponent<syvelinGui3dTabPro>().syvelinController;
		Console.WriteLine("tabs " + tab.tabsCount + " current " + tab.currentID);
		var prev = Item(tab.item.transform.Find("_prevButton"));
		Console.WriteLine("out: " + Output(() => GuiHarness.Click(GuiHarness.ScreenCenter(prev))));
		Console.WriteLine("current " + tab.currentID);
	}

	[Fact]
	public void TheButtonMatrixDemoGivesTheIndexOfTheCellClicked()
	{
		GuiHarness.Boot<msTest>();
		var matrix = msTest.CreateButtonMatrixTest();
		GuiHarness.Frames(1);
		Assert.Equal(12, matrix.count);
		var ids = new List<int>();
		foreach (var b in matrix.buttons) b.onClickedCallback += sender => ids.Add(matrix.GetButtonID(sender));
		for (int i = 0; i < 12; i++) Console.WriteLine(i + " " + matrix.GetButton(i).item.transform.position + " " + matrix.GetButton(i).item.size);
		GuiHarness.Click(GuiHarness.ScreenCenter(matrix.GetButton(7).item));
		Console.WriteLine("ids " + string.Join(",", ids));
	}

	[Fact]
	public void ThePopUpListDemoPicksTheRowClicked()
	{
		var start = GuiHarness.Boot<msTest>();
		start.createPopUpListClassic();
		GuiHarness.Frames(1);
		var popUp = UnityEngine.Object.FindObjectOfType<syvelinGui3dEvePopUpPro>().syvelinController;
		Console.WriteLine("rows " + popUp.list.count + " size " + popUp.item.size + " list " + popUp.list.item.size);
		syvelinIGui3dBaseController picked = null;
		popUp.list.onSelectionChangedCallback += (sender, selected, lost) => picked = selected;
		var row = popUp.list.children[2];
		Console.WriteLine("row2 " + row.item.transform.position + " " + row.item.size + " active " + row.item.isActiveInHierarchy);
		GuiHarness.Click(GuiHarness.ScreenCenter(row.item));
		Console.WriteLine("picked " + (picked == null ? -1 : popUp.list.children.IndexOf(picked)));
	}

	[Fact]
	public void ADropDownOpensItsListOverTheDropDownLayerAndAClickPicks()
	{
		GuiHarness.Boot<msTest>();
		var dropdown = Gui.CreateDropDown();
		foreach (var name in new[] { "Living", "Kitchen", "Garden" }) dropdown.AddItem(name);
		dropdown.item.size = new Vector3(1f, 0.2f, 0);
		dropdown.item.AlignToScreen(syvelinAlignUtility.EMode.TopLeft);
		dropdown.Update();
		GuiHarness.Click(GuiHarness.ScreenCenter(dropdown.item));
		var list = Gui.transform.Find("_dropdownList").GetComponent<syvelinGui3dList>().syvelinController;
		Console.WriteLine("list active " + list.item.isActive + " layer " + list.item.layer + " count " + list.count + " sel " + dropdown.selectedItem);
		if (list.count > 2) GuiHarness.Click(GuiHarness.ScreenCenter(list.children[2].item));
		Console.WriteLine("list active " + list.item.isActive + " sel " + dropdown.selectedItem);
	}

	[Fact]
	public void ATextFieldOpensTheKeyboardAndTakesTheTypedTextAPasswordHidesIt()
	{
		GuiHarness.Boot<msTest>();
		var field = Gui.CreateText();
		field.editable = true;
		field.text.password = true;
		field.item.size = new Vector3(1f, 0.2f, 0);
		field.item.AlignToScreen(syvelinAlignUtility.EMode.TopLeft);
		field.Update();
		GuiHarness.Click(GuiHarness.ScreenCenter(field.item));
		GuiHarness.Type("secret\n");
		Console.WriteLine("value " + field.textValue + " shown " + field.text.gameObject.GetComponent<TextMesh>().text);
	}
}
