using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Drives the project's own start classes as the player does: a new scene, the start class on a GameObject,
// frames of 1/30 s, and input fed to the Unity stand-in at the screen point of an item.
public static class GuiHarness
{
	/// <summary>
	/// One frame is 1/30 s, so 30 frames make one second of app time and Press turns seconds into
	/// frames with it.
	/// </summary>
	public const float FrameTime = 1f / 30f;

	/// <summary>A new scene in a new data folder holding the PlayerPrefs given ("key=value"), with the start class added,
	/// its public InputFields wired as its scene would, and one frame run.</summary>
	public static T Boot<T>(params string[] prefs) where T : MonoBehaviour
	{
		Host.Reset();
		// Each Boot gets an empty data folder of its own, so PlayerPrefs and the settings database
		// never carry over between tests; Restart keeps it.
		Application.persistentDataPath = Path.Combine(Path.GetTempPath(), "embedded-gui-" + Guid.NewGuid().ToString("N"));
		// Split at the first '=', so a value may itself hold '='; an entry with no '=' throws.
		foreach (string p in prefs) PlayerPrefs.SetString(p.Remove(p.IndexOf('=')), p.Substring(p.IndexOf('=') + 1));
		var start = new GameObject(typeof(T).Name).AddComponent<T>();
		// Only public fields typed InputField are filled. They are set after AddComponent, so
		// Awake still sees them unset, but before the first frame, so Start sees them.
		foreach (var f in typeof(T).GetFields().Where(f => f.FieldType == typeof(UnityEngine.UI.InputField)))
			f.SetValue(start, new GameObject(f.Name).AddComponent<UnityEngine.UI.InputField>());
		Frames(1);
		return start;
	}

	/// <summary>A new scene on the data folder of an earlier Boot: the program started again.</summary>
	public static T Restart<T>() where T : MonoBehaviour
	{
		// Read before Host.Reset and set again after it, so the restarted program opens the same
		// data as before.
		string data = Application.persistentDataPath;
		Host.Reset();
		Application.persistentDataPath = data;
		var start = new GameObject(typeof(T).Name).AddComponent<T>();
		Frames(1);
		return start;
	}

	public static void Frames(int n)
	{
		for (int i = 0; i < n; i++) Host.Step(FrameTime);
	}

	/// <summary>The screen point of a world point, through the camera that shows the layer.</summary>
	public static Vector3 ScreenPoint(Vector3 world, int layer)
	{
		// Of the cameras whose culling mask holds the layer, the one with the highest depth is
		// used; First throws if no camera shows the layer.
		var camera = Camera.allCameras.Where(c => (c.cullingMask & (1 << layer)) != 0).OrderByDescending(c => c.depth).First();
		return camera.WorldToScreenPoint(world);
	}

	public static Vector3 ScreenPoint(syvelinIGui3dItem item)
	{
		return ScreenPoint(item.transform.position, item.layer);
	}

	public static void Click(Vector3 screen)
	{
		Input.FeedDown(screen.x, screen.y);
		Input.FeedUp(screen.x, screen.y);
		Drain();
	}

	public static void Click(syvelinIGui3dItem item) { Click(ScreenPoint(item)); }

	/// <summary>The screen point of the middle of an item (its position is its top left corner).</summary>
	public static Vector3 ScreenCenter(syvelinIGui3dItem item)
	{
		return ScreenPoint(item.bounds.center, item.layer);
	}

	/// <summary>Holds the button down for the given time, then lets it go.</summary>
	public static void Press(Vector3 screen, float seconds)
	{
		Input.FeedDown(screen.x, screen.y);
		// The extra frame keeps a hold shorter than one frame from being zero frames; 1.5 s is 1 +
		// 45 = 46 frames.
		Frames(1 + (int)(seconds / FrameTime));
		Input.FeedUp(screen.x, screen.y);
		Drain();
	}

	public static void Drag(Vector3 from, Vector3 to, int steps = 10)
	{
		Input.FeedDown(from.x, from.y);
		// Equal steps whose last one lands exactly on the end point; with steps 0 there is no move
		// between down and up.
		for (int i = 1; i <= steps; i++) Input.FeedMove(from.x + (to.x - from.x) * i / steps, from.y + (to.y - from.y) * i / steps);
		Input.FeedUp(to.x, to.y);
		Drain();
	}

	public static void Type(string text)
	{
		Input.FeedText(text);
		Drain();
	}

	static void Drain()
	{
		while (Input.pendingEvents > 0) Frames(1);
		Frames(1);
	}
}
