// Stand-in for the Unity engine: the player loop. Not a Unity API: the host (stubs/Player, or a test)
// calls Step() once a frame; it runs Start, Update, coroutines, Invoke and LateUpdate in Unity's order.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;

namespace UnityEngine
{
	public static class Host
	{
		internal static readonly Stopwatch s_clock = Stopwatch.StartNew();
		static readonly List<MonoBehaviour> s_behaviours = new List<MonoBehaviour>();
		static readonly List<Coroutine> s_coroutines = new List<Coroutine>();
		class Scheduled { public float at; public Action action; }
		static readonly List<Scheduled> s_scheduled = new List<Scheduled>();
		static bool s_paused;

		/// <summary>Root GameObjects, in creation order.</summary>
		public static IEnumerable<GameObject> roots
		{
			get { foreach (var go in GameObject.s_all.ToArray()) if (go.transform.parent == null) yield return go; }
		}

		internal static void Register(MonoBehaviour mb) { s_behaviours.Add(mb); }

		/// <summary>Runs one frame of deltaTime seconds.</summary>
		public static void Step(float deltaTime)
		{
			Input.BeginFrame();
			Time.deltaTime = s_paused ? 0f : deltaTime * Time.timeScale;
			Time.time += Time.deltaTime;
			if (!s_paused)
			{
				foreach (var mb in Live())
					if (!mb.m_started) { mb.m_started = true; mb.Call("Start"); }
				foreach (var mb in Live()) if (mb.m_started) mb.Call("Update");
				RunScheduled();
				RunCoroutines();
				foreach (var mb in Live()) if (mb.m_started) mb.Call("LateUpdate");
			}
			DestroyPending();
			Input.EndFrame();
		}

		static readonly List<Object> s_toDestroy = new List<Object>();
		internal static void DestroyAtEndOfFrame(Object obj) { if (!s_toDestroy.Contains(obj)) s_toDestroy.Add(obj); }
		static void DestroyPending()
		{
			while (s_toDestroy.Count > 0)
			{
				var obj = s_toDestroy[0];
				s_toDestroy.RemoveAt(0);
				obj.DestroySelf();
			}
		}

		static List<MonoBehaviour> Live()
		{
			s_behaviours.RemoveAll(mb => mb.m_destroyed);
			var list = new List<MonoBehaviour>();
			foreach (var mb in s_behaviours) if (mb.m_awoken && mb.enabled && mb.gameObject.activeInHierarchy) list.Add(mb);
			return list;
		}

		/// <summary>Application pause (OnApplicationPause(true)) and resume (false).</summary>
		public static void Pause(bool pause)
		{
			s_paused = pause;
			foreach (var mb in s_behaviours.ToArray()) if (!mb.m_destroyed && mb.m_awoken) mb.Call("OnApplicationPause", pause);
		}

		/// <summary>Destroys every GameObject and forgets time, input and scheduled work (a new scene).</summary>
		public static void Reset()
		{
			foreach (var go in GameObject.s_all.ToArray()) if (go.transform.parent == null) Object.DestroyImmediate(go);
			s_toDestroy.Clear();
			GameObject.s_all.Clear();
			s_behaviours.Clear(); s_coroutines.Clear(); s_scheduled.Clear();
			s_paused = false;
			Time.time = 0; Time.timeScale = 1f;
			Input.Reset();
			Camera.s_cameras.Clear();
		}

		#region Invoke
		internal static void Schedule(float delay, Action action)
		{
			s_scheduled.Add(new Scheduled { at = Time.time + delay, action = action });
		}
		static void RunScheduled()
		{
			var due = s_scheduled.FindAll(s => s.at <= Time.time);
			foreach (var s in due) { s_scheduled.Remove(s); s.action(); }
		}
		#endregion

		#region Coroutines
		internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine, string method)
		{
			var c = new Coroutine { m_owner = owner, m_routine = routine, m_method = method };
			c.m_stack.Push(routine);
			s_coroutines.Add(c);
			Advance(c);
			return c;
		}
		internal static void StopCoroutines(MonoBehaviour owner, Predicate<Coroutine> which)
		{
			foreach (var c in s_coroutines.FindAll(c => c.m_owner == owner && which(c))) { c.m_done = true; s_coroutines.Remove(c); }
		}
		static void RunCoroutines()
		{
			foreach (var c in s_coroutines.ToArray())
			{
				if (c.m_done) continue;
				if (!c.m_owner || !c.m_owner.gameObject.activeInHierarchy) { c.m_done = true; s_coroutines.Remove(c); continue; }
				if (Waiting(c)) continue;
				Advance(c);
			}
		}
		static bool Waiting(Coroutine c)
		{
			var w = c.m_waitFor;
			if (w == null) return false;
			if (w is float) { if (Time.time < (float)w) return true; }
			else if (w is Coroutine) { if (!((Coroutine)w).m_done) return true; }
			else if (w is WWW) { if (!((WWW)w).isDone) return true; }
			c.m_waitFor = null;
			return false;
		}
		static void Advance(Coroutine c)
		{
			while (c.m_stack.Count > 0)
			{
				var top = c.m_stack.Peek();
				bool more;
				try { more = top.MoveNext(); }
				catch (Exception e) { Debug.LogException(e); more = false; c.m_stack.Clear(); }
				if (c.m_done) return;
				if (!more) { if (c.m_stack.Count > 0) c.m_stack.Pop(); continue; }
				var y = top.Current;
				if (y is WaitForSeconds) { c.m_waitFor = Time.time + ((WaitForSeconds)y).m_seconds; return; }
				if (y is Coroutine || y is WWW) { c.m_waitFor = y; return; }
				if (y is IEnumerator) { c.m_stack.Push((IEnumerator)y); continue; }
				// Unity resumes WaitForEndOfFrame at the end of the same frame and
				// WaitForFixedUpdate after the next physics step, but this stub treats any such
				// yield like null and resumes it on the next Step.
				return; // null and anything else: the next frame
			}
			c.m_done = true;
			s_coroutines.Remove(c);
		}
		#endregion
	}
}
