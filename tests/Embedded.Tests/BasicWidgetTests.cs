/*
 * Each test boots msTest through GuiHarness and builds a widget, either with one of msTest's demos
 * or straight from the Gui system. It then drives the widget with harness clicks, drags, typed
 * text and frame steps, and checks the controllers' state. Output redirects Console.Out into a
 * StringWriter around an action, so the lines a demo prints can be compared. Demo calls a msTest
 * method by name through reflection and then steps one frame. The two login tests add an account,
 * restart the harness and rebuild the login to see what was kept.
 */
using System;
using System.IO;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using Xunit;
using Gui = syvelin.Unity.Gui.System;

// The basic widgets as msTest and System create them, driven through the Unity stand-in's input.
public class BasicWidgetTests
{
	// runs one of msTest's demos and returns what it wrote on the console
	static string Output(Action action)
	{
		// The old writer is put back in the finally, so a demo that throws does not leave later
		// tests writing into this StringWriter.
		var was = Console.Out;
		var output = new StringWriter();
		Console.SetOut(output);
		try { action(); }
		finally { Console.SetOut(was); }
		return output.ToString();
	}

	/// <summary>
	/// NonPublic is among the flags so that private demo methods such as create_numeric_pad can be
	/// reached. An unknown name makes GetMethod return null, and Invoke then throws. The single
	/// frame lets what the demo created run its first update before the test looks at it.
	/// </summary>
	static void Demo(msTest start, string method)
	{
		typeof(msTest).GetMethod(method, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).Invoke(start, null);
		GuiHarness.Frames(1);
	}

	/// <summary>
	/// Transform.Find with a plain name looks only at direct children. A missing child gives null,
	/// so GetComponent then throws.
	/// </summary>
	static T Child<T>(syvelinIGui3dItem parent, string name) where T : MonoBehaviour
	{
		return parent.transform.Find(name).GetComponent<T>();
	}

	/// <summary>
	/// The click on the field's centre focuses it first. The trailing newline is the return that
	/// ends the input, as the text field test shows.
	/// </summary>
	static void Fill(syvelinIGui3dItem field, string text)
	{
		GuiHarness.Click(GuiHarness.ScreenCenter(field));
		GuiHarness.Type(text + "\n");
	}

	[Fact]
	public void TheNumericPadDemoGivesTheNumberOfTheKeyClicked()
	{
		var start = GuiHarness.Boot<msTest>();
		Demo(start, "create_numeric_pad");
		var pad = GameObject.Find("syvelin.Unity.NumericPad").GetComponent<syvelinGui3dNumericPadPro>().syvelinController;
		Assert.Equal(10, pad.item.gameObject.GetComponentsInChildren<syvelinGui3dButtonPro>().Length);
		var key = Child<syvelinGui3dButtonPro>(pad.item, "7").syvelinController.item;
		// Trim drops the line break left by the console write, so only the key's label is
		// compared.
		Assert.Equal("7", Output(() => GuiHarness.Click(GuiHarness.ScreenCenter(key))).Trim());
		Assert.Equal(7, pad.lastNumber);
	}

	[Fact]
	public void TheTabDemoTurnsToTheTabSwipedTo()
	{
		var start = GuiHarness.Boot<msTest>();
		Assert.Equal("Current Tab: 2", Output(() => Demo(start, "create_tab")).Trim()); // its currentID = 3 is kept to the last
		var tab = GameObject.Find("syvelin.Unity.Tab").GetComponent<syvelinGui3dTabPro>().syvelinController;
		Assert.Equal(3, tab.tabsCount);
		// the content covers the arrows: a swipe to the right over more than half the tab turns back one tab
		var at = GuiHarness.ScreenPoint(tab.item.transform.position, tab.item.layer) + new Vector3(200, -40, 0);
		Assert.Equal("Current Tab: 1", Output(() => GuiHarness.Drag(at, at + new Vector3(800, 0, 0))).Trim());
		Assert.Equal("C 1", GameObject.Find("C 1").name);
	}

	[Fact]
	public void TheButtonMatrixDemoIsSizedByItsHandleAndGivesTheCellClicked()
	{
		GuiHarness.Boot<msTest>();
		var matrix = msTest.CreateButtonMatrixTest();
		Assert.Equal(12, matrix.count);
		// the resize handle at its bottom right corner sizes it, and the 6 x 2 cells follow
		var handle = GameObject.Find("syvelin.Unity.Resize").GetComponent<syvelinGui3dResizePro>().syvelinController.item;
		var at = GuiHarness.ScreenCenter(handle);
		GuiHarness.Drag(at, at + new Vector3(100, 200, 0));
		// Cell 7's width must be a sixth of the resized matrix width to four decimals, which holds
		// only if the cells were laid out again after the drag.
		Assert.Equal(matrix.item.size.x / 6, matrix.GetButton(7).item.size.x, 4);
		var ids = new List<int>();
		// Every button reports through GetButtonID. A click that reached another cell, or reached
		// cell 7 twice, would change the list.
		foreach (var b in matrix.buttons) b.onClickedCallback += sender => ids.Add(matrix.GetButtonID(sender));
		GuiHarness.Click(GuiHarness.ScreenCenter(matrix.GetButton(7).item));
		Assert.Equal(new[] { 7 }, ids);
	}

	[Fact]
	public void ThePopUpListDemoPicksTheRowClickedAndScrollsWithMomentum()
	{
		var start = GuiHarness.Boot<msTest>();
		start.createPopUpListClassic();
		GuiHarness.Frames(1);
		var popUp = UnityEngine.Object.FindObjectOfType<syvelinGui3dEvePopUpPro>().syvelinController;
		Assert.Equal(30, popUp.list.count);
		syvelinIGui3dBaseController picked = null;
		popUp.list.onSelectionChangedCallback += (sender, selected, lost) => picked = selected;
		GuiHarness.Click(GuiHarness.ScreenCenter(popUp.list.children[2].item));
		Assert.Same(popUp.list.children[2], picked);

		// a drag up scrolls the rows, and they go on after it
		var driver = popUp.list.item.transform.Find("_driver");
		float y0 = driver.localPosition.y;
		var at = GuiHarness.ScreenCenter(popUp.list.children[3].item);
		GuiHarness.Drag(at, at + new Vector3(0, 300, 0));
		float y1 = driver.localPosition.y;
		Assert.InRange(y1 - y0, 0.6f, 1f); // 300 pixels are 0.75
		// Ten frames pass with no input, and the y must still grow by more than 0.1 after the drag
		// ended; that growth is the momentum.
		GuiHarness.Frames(10);
		Assert.True(driver.localPosition.y > y1 + 0.1f);
	}

	[Fact]
	public void AnEmptiedListKeepsItsCursorAndHasNoLastItem()
	{
		GuiHarness.Boot<msTest>();
		var widget = syvelin.Unity.Gui.syvelinGui3dSystem.Create3dList(false);
		var list = widget.syvelinIGui3dListController;
		// The cursor is enabled before any item is added. A single Update then lays the three
		// buttons out before they are selected.
		list.cursorEnabled = true;
		for (int i = 0; i < 3; i++) widget.syvelinController.AddItem(Gui.CreateButton());
		widget.syvelinController.Update();
		list.SelectItemByIndex(1);
		list.SelectItemByIndex(2);
		widget.syvelinController.RemoveAllItems(true);
		GuiHarness.Frames(1);
		// UnityEngine.Object overloads != so that a destroyed object also compares equal to null.
		// This assert therefore checks that the cursor's GameObject survived RemoveAllItems.
		Assert.True(list.cursor.gameObject != null);
		Assert.False(list.cursor.gameObject.activeSelf);
		Assert.Null(list.lastItem);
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
		Assert.True(list.item.isActive);
		Assert.Equal(Gui.dropdownLayerID, list.item.layer);
		Assert.Equal(3, list.count);
		GuiHarness.Click(GuiHarness.ScreenCenter(list.children[2].item));
		Assert.Equal(2, dropdown.selectedItem);
		// Picking a row sets selectedItem to that row's index, 2 for Garden, and closes the list.
		Assert.False(list.item.isActive);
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
		// This text is typed before the field has focus, so none of it may reach textValue.
		GuiHarness.Type("ignored");
		GuiHarness.Click(GuiHarness.ScreenCenter(field.item));
		GuiHarness.Type("secret\n");
		Assert.Equal("secret", field.textValue);
		// The value keeps the plain text, while the TextMesh shows the skin's password character
		// once per typed letter, six here.
		Assert.Equal(new string(Gui.skin.fontPasswordChar, 6), field.text.gameObject.GetComponent<TextMesh>().text);
		GuiHarness.Type("more"); // return closed the keyboard
		Assert.Equal("secret", field.textValue);
	}

	[Fact]
	public void LoginProShowsTheStoredAccountsAndKeepsAnAddedOne()
	{
		GuiHarness.Boot<msTest>();
		var login = msTest.create_login();
		var list = Child<syvelinGui3dList>(login.item, "_list").syvelinController;
		Assert.Equal("Live Demo !", list.children[0].item.name); // none stored: msTest's demo account
		var titleBar = Child<syvelinGui3dTitleBarPro>(login.item, "_titleBar").syvelinController;
		var host = Child<syvelinGui3dTextPro>(login.item, "_txtHost").syvelinController;
		var user = Child<syvelinGui3dTextPro>(login.item, "_txtUser").syvelinController;
		var save = Child<syvelinGui3dButtonPro>(login.item, "_btnSave").syvelinController;

		// "+", then Save with no host is refused: the form stays, its empty fields in the alert colour
		GuiHarness.Click(GuiHarness.ScreenCenter(titleBar.buttonRight.item));
		// Only the user field is filled, so the host is still empty when Save is clicked.
		Fill(user.item, "admin");
		GuiHarness.Click(GuiHarness.ScreenCenter(save.item));
		Assert.True(host.item.isActiveInHierarchy);
		Assert.Equal(Gui.skin.alertColor, host.placeholderColor);

		Fill(host.item, "127.0.0.1");
		GuiHarness.Click(GuiHarness.ScreenCenter(save.item));
		// An accepted save hides the form and adds a row, making two with the demo row. After the
		// restart only the stored account is listed, so the demo row appears only while no account
		// is stored.
		Assert.False(host.item.isActiveInHierarchy);
		Assert.Equal(2, list.count);

		GuiHarness.Restart<msTest>();
		list = Child<syvelinGui3dList>(msTest.create_login().item, "_list").syvelinController;
		Assert.Equal(new[] { "127.0.0.1" }, list.children.ConvertAll(row => row.item.name));
	}

	[Fact]
	public void Login2ShowsTheStoredAccountsAndKeepsAnAddedOne()
	{
		GuiHarness.Boot<msTest>();
		var scene = new syvelinEdenSceneController();
		scene.Init(Gui.transform);
		GuiHarness.Frames(1);
		var login = scene.login;
		var list = Child<syvelinGui3dList>(login.item, "_list").syvelinController;
		Assert.Equal("_login_Live Demo", list.children[0].item.name); // none stored: the demo account
		Action<string, string> fill = (field, text) => Fill(Child<syvelinGui3dText>(login.sharedItemView.item, field).syvelinController.item, text);

		// "+" then "Done" with no host: the new account is taken away again
		GuiHarness.Click(GuiHarness.ScreenCenter(login.titleBar.right.item));
		fill("_txtNameValue", "Home");
		fill("_txtUserValue", "admin");
		// The same right title bar button both starts a new account and finishes it.
		GuiHarness.Click(GuiHarness.ScreenCenter(login.titleBar.right.item));
		Assert.Equal(1, list.count);

		GuiHarness.Click(GuiHarness.ScreenCenter(login.titleBar.right.item));
		fill("_txtNameValue", "Home");
		fill("_txtHostValue", "127.0.0.1");
		fill("_txtUserValue", "admin");
		GuiHarness.Click(GuiHarness.ScreenCenter(login.titleBar.right.item));
		Assert.Equal(2, list.count);

		GuiHarness.Restart<msTest>();
		scene = new syvelinEdenSceneController();
		scene.Init(Gui.transform);
		list = Child<syvelinGui3dList>(scene.login.item, "_list").syvelinController;
		// Assert.Single fails unless exactly one row is listed. The as cast gives null for any
		// other row type, and the property reads after it would then throw.
		var stored = Assert.Single(list.children) as syvelinIGui3dLogin2ItemController;
		Assert.Equal("Home", stored.properties.name);
		Assert.Equal("127.0.0.1", stored.properties.host);
	}
}
