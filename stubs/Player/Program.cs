// Stand-in for the Unity player (the host program): it creates a GameObject, adds the start class to it as a
// scene would, fills the start class's empty public UnityEngine component fields (what a scene would have
// wired), then runs frames at 30 a second and reads input lines from standard input:
//   click X Y | down X Y [FINGERS] | up X Y | drag X1 Y1 X2 Y2 [FINGERS] | type TEXT (\b back, \n return) | frames N | pause | resume
//   | resize W H | dump | quit   (down, frames, up is a long press)
// Screen coordinates are Unity's: pixels, origin at the bottom left.
using System;
using System.Collections.Concurrent;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Threading;
using UnityEngine;

static class Program
{
	const float FrameTime = 1f / 30f;
	static readonly CultureInfo Inv = CultureInfo.InvariantCulture;

	static int Main(string[] args)
	{
		string start = null;
		for (int i = 0; i < args.Length; i++)
		{
			if (args[i] == "--pref" && i + 1 < args.Length)
			{
				string kv = args[++i];
				int eq = kv.IndexOf('=');
				if (eq <= 0) { System.Console.Error.WriteLine("--pref wants key=value, not " + kv); return 2; }
				PlayerPrefs.SetString(kv.Substring(0, eq), kv.Substring(eq + 1));
			}
			else if (start == null) start = args[i];
		}
		if (start == null)
		{
			System.Console.Error.WriteLine("usage: Player <StartClass> [--pref key=value]...");
			return 2;
		}
		var type = FindStartClass(start);
		if (type == null)
		{
			System.Console.Error.WriteLine("'" + start + "' is not in the build yet: no MonoBehaviour of that name in Embedded.dll.");
			return 2;
		}
		Boot(type);

		var lines = new BlockingCollection<string>();
		new Thread(() => { string l; while ((l = System.Console.ReadLine()) != null) lines.Add(l); lines.CompleteAdding(); }) { IsBackground = true }.Start();
		while (true)
		{
			string line;
			if (lines.TryTake(out line, 0)) { if (!Command(line.Trim())) return 0; }
			else if (lines.IsCompleted) return 0;
			else Frame();
		}
	}

	/// <summary>A MonoBehaviour of the project's build, by full or short name.</summary>
	public static Type FindStartClass(string name)
	{
		var asm = Assembly.Load("Embedded");
		return asm.GetTypes().FirstOrDefault(t => (t.FullName == name || t.Name == name) && typeof(MonoBehaviour).IsAssignableFrom(t) && !t.IsAbstract);
	}

	/// <summary>As a scene load: the object is made inactive, the start class added and its wiring filled, then it wakes.</summary>
	public static MonoBehaviour Boot(Type type)
	{
		var go = new GameObject(type.Name);
		go.SetActive(false);
		var mb = (MonoBehaviour)go.AddComponent(type);
		foreach (var f in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
		{
			bool wired = f.IsPublic || f.GetCustomAttribute<SerializeField>() != null;
			if (!wired || f.GetValue(mb) != null || !typeof(Component).IsAssignableFrom(f.FieldType) || f.FieldType.Assembly != typeof(Component).Assembly) continue;
			var child = new GameObject(f.Name);
			child.transform.parent = go.transform;
			if (f.FieldType == typeof(UnityEngine.UI.InputField)) child.AddComponent<RectTransform>();
			f.SetValue(mb, child.AddComponent(f.FieldType));
		}
		go.SetActive(true);
		return mb;
	}

	static void Frame()
	{
		var t0 = DateTime.UtcNow;
		Host.Step(FrameTime);
		var rest = TimeSpan.FromSeconds(FrameTime) - (DateTime.UtcNow - t0);
		if (rest > TimeSpan.Zero) Thread.Sleep(rest);
	}

	static void Drain() { while (Input.pendingEvents > 0) Frame(); Frame(); }

	static bool Command(string line)
	{
		var w = line.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
		if (w.Length == 0) return true;
		try
		{
			switch (w[0])
			{
				case "click":
					Input.FeedDown(F(w[1]), F(w[2])); Input.FeedUp(F(w[1]), F(w[2])); Drain();
					break;
				case "down":
					Input.FeedDown(F(w[1]), F(w[2]), w.Length > 3 ? int.Parse(w[3], Inv) : 1); Drain();
					break;
				case "up":
					Input.FeedUp(F(w[1]), F(w[2])); Drain();
					break;
				case "drag":
					float x1 = F(w[1]), y1 = F(w[2]), x2 = F(w[3]), y2 = F(w[4]);
					Input.FeedDown(x1, y1, w.Length > 5 ? int.Parse(w[5], Inv) : 1);
					for (int i = 1; i <= 10; i++) Input.FeedMove(x1 + (x2 - x1) * i / 10, y1 + (y2 - y1) * i / 10);
					Input.FeedUp(x2, y2); Drain();
					break;
				case "type":
					Input.FeedText(line.Substring(line.IndexOf(' ') + 1).Replace("\\b", "\b").Replace("\\n", "\n")); Drain();
					break;
				case "frames":
					for (int i = int.Parse(w[1], Inv); i > 0; i--) Frame();
					break;
				case "pause": Host.Pause(true); Frame(); break;
				case "resume": Host.Pause(false); Frame(); break;
				case "resize": Screen.SetResolution(int.Parse(w[1], Inv), int.Parse(w[2], Inv), false); Frame(); break;
				case "dump": foreach (var go in Host.roots) Dump(go.transform, 0); break;
				case "quit": return false;
				default: System.Console.Error.WriteLine("unknown command: " + w[0]); break;
			}
		}
		catch (Exception e) when (e is IndexOutOfRangeException || e is FormatException)
		{
			System.Console.Error.WriteLine("bad command: " + line);
		}
		return true;
	}

	static float F(string s) { return float.Parse(s, Inv); }

	/// <summary>name, active, world position, the screen point of the camera that shows its layer, and its text.</summary>
	static void Dump(Transform t, int depth)
	{
		var go = t.gameObject;
		var p = t.position;
		string line = new string(' ', depth * 2) + go.name + (go.activeInHierarchy ? "" : " [inactive]") + string.Format(Inv, " ({0:0.###}, {1:0.###}, {2:0.###})", p.x, p.y, p.z);
		var cam = Camera.allCameras.Where(c => (c.cullingMask & (1 << go.layer)) != 0).OrderByDescending(c => c.depth).FirstOrDefault();
		if (cam != null) { var s = cam.WorldToScreenPoint(p); line += string.Format(Inv, " screen ({0:0}, {1:0})", s.x, s.y); }
		var text = go.GetComponent<TextMesh>();
		if (text != null && !string.IsNullOrEmpty(text.text)) line += " \"" + text.text.Replace("\n", "\\n") + "\"";
		System.Console.WriteLine(line);
		for (int i = 0; i < t.childCount; i++) Dump(t.GetChild(i), depth + 1);
	}
}
