using UnityEngine;
using Xunit;
using Gui = syvelin.Unity.Gui.System;

// The life-cycle order the player drives, through the project's own MonoBehaviours.
public class LifeCycleTests
{
	[Fact]
	public void AwakeOnAddComponentStartInTheFirstFrameUpdateEachFrame()
	{
		// Boot only gives this test a data folder of its own; the scene it built is then cleared
		// by Host.Reset.
		GuiHarness.Boot<msTest>(); // a data folder of its own
		Host.Reset();
		// Awake runs inside AddComponent: msTest's Awake builds the Gui system, whose own AddComponents wake too
		new GameObject("msTest").AddComponent<msTest>();
		Assert.NotNull(Gui.mainCamera);
		Assert.Equal(0, syvelinHIDManager.touchCount);

		// Start waits for the first frame, after what its creator set up: a hidden label hides its button then
		var go = Gui.CreateObject();
		var button = go.AddComponent<syvelinGui3dButton>().syvelinController;
		go.AddComponent<syvelinEdenLabel>().syvelinIEdenConponentGui.viewMode = syvelinEEdenConponentGuiViewMode.Hidden;
		// Start has not run yet, so the label has not yet hidden its button.
		Assert.True(button.item.isActive);
		GuiHarness.Frames(1);
		Assert.False(button.item.isActive);

		// Update each frame: the HID manager follows the pointer frame by frame
		Input.FeedMove(10, 20);
		// Both moves are fed before any frame. One is taken per frame, so the position follows
		// them a frame apart.
		Input.FeedMove(30, 40);
		GuiHarness.Frames(1);
		Assert.Equal(new Vector2(10, 20), syvelinHIDManager.position);
		GuiHarness.Frames(1);
		Assert.Equal(new Vector2(30, 40), syvelinHIDManager.position);
	}
}
