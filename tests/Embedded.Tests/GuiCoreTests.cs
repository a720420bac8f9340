/*
 * Boots msTest through GuiHarness and checks the Gui3d system it builds: the cameras and their
 * hidden overlays, clicks, drags and long presses fed as screen input, hiding and showing, the
 * message box, the layer popup and the skins. Each test starts with a fresh Boot. TopLeftButton
 * gives a 0.6 by 0.3 button at the screen's top left, and the input helpers aim at its centre. At
 * the default 1280x800 screen one world unit spans 400 pixels, which the pixel offsets below rely
 * on.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;
using Gui = syvelin.Unity.Gui.System;

// The Gui3d core as msTest starts it: System.Init, the input path (HID manager > selection manager > Physics.Raycast
// > the item's selection callbacks), the overlays and the skins.
public class GuiCoreTests
{
	/// <summary>
	/// The button is 0.6 units wide, which is 240 pixels, so its centre is 120 pixels from either
	/// side edge.
	/// </summary>
	static syvelinIGui3dButtonProController TopLeftButton()
	{
		var button = Gui.CreateButton();
		button.item.size = new Vector3(0.6f, 0.3f, 0);
		button.item.AlignToScreen(syvelinAlignUtility.EMode.TopLeft);
		return button;
	}

	[Fact]
	public void MsTestBuildsTheSystemThenShowsItsErrorRow()
	{
		GuiHarness.Boot<msTest>();
		Assert.True(Gui.mainCamera.camera.isActiveAndEnabled);
		Assert.Equal("_mainCamera", Gui.mainCamera.camera.name);
		Assert.Same(Gui.mainCameraSelectionManager, Gui.mainCamera.camera.GetComponent<syvelinSelectionManager>());
		// The three overlay cameras exist from the start but stay inactive until their overlay is
		// shown.
		foreach (var name in new[] { "_popupCamera", "_dropdownCamera", "_messageBoxCamera" })
			Assert.False(Gui.transform.Find(name).gameObject.activeSelf);
		var list = Gui.transform.Find("_dropdownList").gameObject;
		Assert.Equal(Gui.dropdownLayerID, list.layer);
		Assert.False(list.activeSelf);
		Assert.False(Gui.transform.Find("_messageBox").gameObject.activeSelf);
		var errorRow = GameObject.Find("errorRow");
		Assert.Equal(Gui.mainLayerID, errorRow.layer);
		// The error row's collider is exactly as wide as the main camera's view in world units.
		Assert.Equal(Gui.mainCamera.worldViewDelta.x, errorRow.GetComponent<BoxCollider>().size.x);
	}

	[Fact]
	public void AClickOnAButtonFiresItsCallbackAndAClickOutsideNothing()
	{
		GuiHarness.Boot<msTest>();
		var button = TopLeftButton();
		int clicks = 0;
		button.onClickedCallback += sender => clicks++;
		GuiHarness.Click(GuiHarness.ScreenCenter(button.item));
		Assert.Equal(1, clicks);
		// 300 pixels right of the centre is 180 pixels past the button's right edge, so this click
		// hits nothing.
		GuiHarness.Click(GuiHarness.ScreenCenter(button.item) + new Vector3(300, 0, 0));
		Assert.Equal(1, clicks);
	}

	[Fact]
	public void ADragMovesADraggableItem()
	{
		GuiHarness.Boot<msTest>();
		var button = TopLeftButton();
		button.item.isDraggable = true;
		var from = button.item.transform.position;
		var at = GuiHarness.ScreenCenter(button.item);
		GuiHarness.Drag(at, at + new Vector3(200, -100, 0));
		// it follows the pointer from where the drag started (past the pixel tolerance): 180 of 200 pixels, 400 a unit
		var moved = button.item.transform.position - from;
		// Drag feeds ten steps of (20, -10) pixels. The item moves by nine of them, (180, -90),
		// which at 400 pixels per unit is (0.45, -0.225).
		Assert.Equal(0.45f, moved.x, 3);
		Assert.Equal(-0.225f, moved.y, 3);
	}

	[Fact]
	public void ALongPressGivesTheLongDownState()
	{
		GuiHarness.Boot<msTest>();
		var button = TopLeftButton();
		button.longDown = true;
		var states = new List<syvelinGui3dButtonProController.EGfxState>();
		button.onGfxStateCallback = (sender, state) => states.Add(state);
		// Press holds for about 15 frames here and about 45 below; only the longer hold reaches
		// LongDown.
		GuiHarness.Press(GuiHarness.ScreenCenter(button.item), 0.5f);
		Assert.DoesNotContain(syvelinGui3dButtonProController.EGfxState.LongDown, states);
		GuiHarness.Press(GuiHarness.ScreenCenter(button.item), 1.5f);
		Assert.Contains(syvelinGui3dButtonProController.EGfxState.LongDown, states);
	}

	[Fact]
	public void AnItemDraggedPastTheToleranceLosesItsClickWhenItAsksTo()
	{
		GuiHarness.Boot<msTest>();
		var button = TopLeftButton();
		button.item.selectionCallbacks.lostClickIfDragged = true;
		int clicks = 0, lost = 0;
		button.item.selectionCallbacks.onClickedCallback += data => clicks++;
		button.item.selectionCallbacks.onLostClickCallback += data => lost++;
		var at = GuiHarness.ScreenCenter(button.item);
		// 60 pixels keeps the pointer inside the button, which extends 120 pixels either side of
		// its centre, so release is on the button; the click is lost only because the drag passed
		// the tolerance.
		GuiHarness.Drag(at, at + new Vector3(60, 0, 0));
		Assert.Equal((0, 1), (clicks, lost));
	}

	[Fact]
	public void AnItemShownWithoutAnimationAfterAnAnimatedHideIsOpaque()
	{
		GuiHarness.Boot<msTest>();
		var button = TopLeftButton();
		// The animated hide needs frames to finish; after 30 frames (1 s) the item is inactive,
		// and an immediate show must then reset transparency to 0.
		button.item.Show(false);
		GuiHarness.Frames(30);
		Assert.False(button.item.isActive);
		button.item.Show(true, false);
		Assert.True(button.item.isActive);
		Assert.Equal(0f, button.item.transparency);
	}

	[Fact]
	public void AMessageBoxShowsAndAClickClosesIt()
	{
		GuiHarness.Boot<msTest>();
		var box = Gui.transform.Find("_messageBox").gameObject;
		var camera = Gui.transform.Find("_messageBoxCamera").gameObject;
		Gui.ShowMessageBox("Gateway not found");
		Assert.True(box.activeSelf && camera.activeSelf);
		Assert.Equal("Gateway not found", box.GetComponent<syvelinGui3dMessageBoxPro>().syvelinController.message);
		// A click at an arbitrary screen point closes both the box and its camera.
		GuiHarness.Click(new Vector3(100, 100, 0));
		Assert.False(box.activeSelf || camera.activeSelf);
	}

	[Fact]
	public void ALayerPopUpMovesTheItemToThePopUpLayerAndBack()
	{
		GuiHarness.Boot<msTest>();
		var button = TopLeftButton();
		var camera = Gui.transform.Find("_popupCamera").gameObject;
		int clicks = 0;
		button.onClickedCallback += sender => clicks++;
		// After the popup moves the button to another layer, ScreenCenter goes through the deepest
		// camera that draws that layer, so the click still lands on it.
		Gui.ShowLayerPopUp(button);
		Assert.NotEqual(Gui.mainLayerID, button.item.layer);
		Assert.True(camera.activeSelf);
		GuiHarness.Click(GuiHarness.ScreenCenter(button.item));
		Assert.Equal(1, clicks);
		Gui.HideLayerPopUp();
		Assert.Equal(Gui.mainLayerID, button.item.layer);
		Assert.False(camera.activeSelf);
	}

	[Fact]
	public void EachSkinAndAScreenSizeChange()
	{
		// Calling Init again with the start object switches the skin in the same scene; each skin
		// is then checked by its background texture.
		var start = GuiHarness.Boot<msTest>();
		// the scene background of each skin (Hiqoo has none)
		Gui.Init(start, 60, true, syvelinEGui3dSkinPro.Hiqoo);
		Assert.Null(Gui.mainCamera.background.item.mesh.texture);
		Gui.Init(start, 60, true, syvelinEGui3dSkinPro.Quadera);
		Assert.Equal("syvelin/textures/app/quadera/backgrounds/bg_01", Gui.mainCamera.background.item.mesh.texture.name);
		Gui.Init(start, 60, true, syvelinEGui3dSkinPro.Eve);
		Assert.Equal("syvelin/textures/app/jalrovex/backgrounds/bg_01", Gui.mainCamera.background.item.mesh.texture.name);

		// the background, aligned to the screen's top left, follows a new screen size
		try
		{
			// At 1024x768 the background is 2 units high, so one unit spans 384 pixels and the
			// width is 1024/384 = 8/3. Its top-left corner sits at (-4/3, 1). The finally block
			// restores 1280x800 for later tests.
			Screen.SetResolution(1024, 768, false);
			GuiHarness.Frames(1);
			var background = Gui.mainCamera.background.item;
			Assert.Equal(-4f / 3f, background.transform.position.x, 4);
			Assert.Equal(1f, background.transform.position.y, 4);
			Assert.Equal(new Vector3(8f / 3f, 2f, 0), background.size);
		}
		finally { Screen.SetResolution(1280, 800, false); }
	}
}
