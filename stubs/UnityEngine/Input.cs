// Stand-in for the Unity engine: Input, fed by the host (stubs/Player or a test) one event a frame.
// The mouse is also seen as a touch, or as several fingers held down together at the same point (FeedDown's fingers).
using System.Collections.Generic;

namespace UnityEngine
{
	public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

	public struct Touch
	{
		public int fingerId { get; set; }
		public Vector2 position { get; set; }
		public Vector2 deltaPosition { get; set; }
		public float deltaTime { get; set; }
		public int tapCount { get; set; }
		public TouchPhase phase { get; set; }
	}

	public static class Input
	{
		enum EKind { Move, Down, Up, Text }
		struct Event { public EKind kind; public Vector3 position; public string text; public int fingers; }
		static readonly Queue<Event> s_queue = new Queue<Event>();
		static Vector3 s_mouse, s_lastMouse;
		static bool s_held, s_down, s_up;
		static int s_fingers = 1;

		public static Vector3 mousePosition { get { return s_mouse; } }
		public static bool GetMouseButtonDown(int button) { return button == 0 && s_down; }
		public static bool GetMouseButtonUp(int button) { return button == 0 && s_up; }
		public static string inputString { get; private set; } = "";
		public static bool multiTouchEnabled { get; set; } = true;
		/// <summary>
		/// Every axis reads 0 in this stub, whatever the name, whereas Unity reads the axis set up
		/// in its Input Manager and throws for a name that is not set up.
		/// </summary>
		public static float GetAxis(string axis) { return 0f; } // no wheel here

		/// <summary>
		/// Unity reports no touches for a mouse on a device without a touchscreen, but here a held
		/// or just-released mouse counts as s_fingers touches at one point with one phase.
		/// </summary>
		public static int touchCount { get { return (s_held || s_up) ? s_fingers : 0; } }
		public static Touch[] touches { get { var a = new Touch[touchCount]; for (int i = 0; i < a.Length; i++) a[i] = GetTouch(i); return a; } }
		public static Touch GetTouch(int index)
		{
			var phase = s_down ? TouchPhase.Began : s_up ? TouchPhase.Ended : s_mouse != s_lastMouse ? TouchPhase.Moved : TouchPhase.Stationary;
			return new Touch { fingerId = index, position = s_mouse, deltaPosition = s_mouse - s_lastMouse, deltaTime = Time.deltaTime, tapCount = 1, phase = phase };
		}

		#region fed by the host
		public static void FeedMove(float x, float y) { s_queue.Enqueue(new Event { kind = EKind.Move, position = new Vector3(x, y, 0) }); }
		public static void FeedDown(float x, float y, int fingers = 1) { s_queue.Enqueue(new Event { kind = EKind.Down, position = new Vector3(x, y, 0), fingers = fingers }); }
		public static void FeedUp(float x, float y) { s_queue.Enqueue(new Event { kind = EKind.Up, position = new Vector3(x, y, 0) }); }
		public static void FeedText(string text) { s_queue.Enqueue(new Event { kind = EKind.Text, text = text }); }
		public static int pendingEvents { get { return s_queue.Count; } }

		internal static void BeginFrame()
		{
			if (s_queue.Count == 0) return;
			var e = s_queue.Dequeue();
			switch (e.kind)
			{
				case EKind.Move: s_mouse = e.position; break;
				case EKind.Down: s_mouse = s_lastMouse = e.position; s_down = true; s_held = true; s_fingers = e.fingers; break;
				case EKind.Up: s_mouse = e.position; s_up = true; s_held = false; break;
				case EKind.Text: inputString = e.text; break;
			}
		}
		internal static void EndFrame()
		{
			s_lastMouse = s_mouse;
			if (!s_held) s_fingers = 1;
			s_down = s_up = false;
			inputString = "";
		}
		internal static void Reset()
		{
			s_queue.Clear();
			s_mouse = s_lastMouse = Vector3.zero;
			s_held = s_down = s_up = false;
			EndFrame();
		}
		#endregion
	}
}
