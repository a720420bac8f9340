// Stand-in for the Unity engine: Object, GameObject, Component, Transform and the MonoBehaviour life cycle.
// The frames themselves are driven by Host (the player's part).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public class Object
	{
		static int s_nextId = 1;
		readonly int m_id = s_nextId++;
		internal bool m_destroyed;

		public string name { get; set; }

		/// <summary>As in Unity, the object goes at the end of the current frame.</summary>
		public static void Destroy(Object obj) { Destroy(obj, 0f); }
		public static void Destroy(Object obj, float t)
		{
			if (obj == null) return;
			if (t > 0f) { Host.Schedule(t, () => Destroy(obj)); return; }
			Host.DestroyAtEndOfFrame(obj);
		}
		public static void DestroyImmediate(Object obj) { if (obj != null) obj.DestroySelf(); }
		internal virtual void DestroySelf() { m_destroyed = true; }

		/// <summary>
		/// Also returns inactive GameObjects and components on them, unlike Unity, which skips
		/// inactive objects; for T of GameObject it gives the earliest created object not yet
		/// removed from the list.
		/// </summary>
		public static T FindObjectOfType<T>() where T : Object
		{
			foreach (var go in GameObject.s_all.ToArray())
			{
				if (typeof(T) == typeof(GameObject)) return go as T;
				var c = go.GetComponent<T>();
				if (c != null) return c;
			}
			return null;
		}

		static bool IsNull(Object o) { return ReferenceEquals(o, null) || o.m_destroyed; }
		/// <summary>
		/// Two distinct destroyed objects compare equal in this stub, while Unity compares them by
		/// instance ID and so calls them different.
		/// </summary>
		public static bool operator ==(Object a, Object b)
		{
			if (ReferenceEquals(a, b)) return true;
			if (IsNull(a) && IsNull(b)) return true;
			return false;
		}
		public static bool operator !=(Object a, Object b) { return !(a == b); }
		public static implicit operator bool(Object o) { return !IsNull(o); }
		public override bool Equals(object o) { return ReferenceEquals(this, o) || (o == null && m_destroyed); }
		public override int GetHashCode() { return m_id; }
		/// <summary>
		/// Gives only the name, while Unity's ToString adds the type in parentheses.
		/// </summary>
		public override string ToString() { return name; }
	}

	public sealed class GameObject : Object
	{
		internal static readonly List<GameObject> s_all = new List<GameObject>();
		internal readonly List<Component> m_components = new List<Component>();
		bool m_activeSelf = true;
		Transform m_transform;

		public GameObject() : this("New Game Object") { }
		public GameObject(string name) : this(name, null) { }
		public GameObject(string name, params Type[] components)
		{
			this.name = name;
			m_transform = new Transform();
			Attach(m_transform);
			s_all.Add(this);
			if (components != null) foreach (var t in components) AddComponent(t);
		}

		public Transform transform { get { return m_transform; } }
		public GameObject gameObject { get { return this; } }
		public int layer { get; set; }
		/// <summary>
		/// Any string is accepted as a tag in this stub, while Unity throws when the tag is not
		/// defined in the project.
		/// </summary>
		public string tag { get; set; } = "Untagged";
		public bool isStatic { get; set; }
		public bool activeSelf { get { return m_activeSelf; } }
		public bool activeInHierarchy { get { return m_activeSelf && !m_destroyed && (m_transform.parent == null || m_transform.parent.gameObject.activeInHierarchy); } }

		public void SetActive(bool value)
		{
			if (m_activeSelf == value) return;
			ChangeHierarchy(() => m_activeSelf = value);
		}
		internal void ChangeHierarchy(Action change)
		{
			var before = new List<GameObject>(); CollectActive(before);
			change();
			var after = new List<GameObject>(); CollectActive(after);
			foreach (var go in before) if (!after.Contains(go)) go.Notify(false);
			foreach (var go in after) if (!before.Contains(go)) go.Notify(true);
		}
		void CollectActive(List<GameObject> into)
		{
			if (!activeInHierarchy) return;
			into.Add(this);
			foreach (var child in m_transform.m_children) child.gameObject.CollectActive(into);
		}
		void Notify(bool active)
		{
			foreach (var c in m_components.ToArray())
			{
				var mb = c as MonoBehaviour;
				if (mb == null) continue;
				if (active) { mb.RunAwake(); if (mb.enabled) mb.Call("OnEnable"); }
				else if (mb.m_awoken && mb.enabled) { mb.Call("OnDisable"); mb.StopAllCoroutines(); }
			}
		}

		void Attach(Component c) { c.m_gameObject = this; m_components.Add(c); }

		public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }
		public Component AddComponent(Type type)
		{
			var c = (Component)Activator.CreateInstance(type, true);
			Attach(c);
			var mb = c as MonoBehaviour;
			if (mb != null)
			{
				Host.Register(mb);
				if (activeInHierarchy) { mb.RunAwake(); if (mb.enabled) mb.Call("OnEnable"); }
			}
			return c;
		}
		public T GetComponent<T>() { return (T)(object)GetComponent(typeof(T)); }
		public Component GetComponent(Type type)
		{
			foreach (var c in m_components) if (!c.m_destroyed && type.IsInstanceOfType(c)) return c;
			return null;
		}
		public T[] GetComponents<T>()
		{
			var list = new List<T>();
			foreach (var c in m_components) if (!c.m_destroyed && c is T) list.Add((T)(object)c);
			return list.ToArray();
		}
		/// <summary>
		/// Searches inactive children too, as does GetComponentsInChildren below, while Unity's
		/// versions without an includeInactive argument skip inactive GameObjects.
		/// </summary>
		public T GetComponentInChildren<T>()
		{
			var c = GetComponent<T>();
			if (c != null) return c;
			foreach (var child in m_transform.m_children) { c = child.gameObject.GetComponentInChildren<T>(); if (c != null) return c; }
			return default(T);
		}
		public T[] GetComponentsInChildren<T>()
		{
			var list = new List<T>(GetComponents<T>());
			foreach (var child in m_transform.m_children) list.AddRange(child.gameObject.GetComponentsInChildren<T>());
			return list.ToArray();
		}
		/// <summary>
		/// Matches the whole name only, while Unity's GameObject.Find also accepts a path with '/'
		/// separators.
		/// </summary>
		public static GameObject Find(string name)
		{
			foreach (var go in s_all) if (go.name == name && go.activeInHierarchy) return go;
			return null;
		}
		/// <summary>
		/// A message with no method to receive it is silently ignored here, while Unity's default
		/// RequireReceiver option logs an error.
		/// </summary>
		public void SendMessage(string method, object value = null)
		{
			foreach (var c in m_components.ToArray()) { var mb = c as MonoBehaviour; if (mb != null) mb.Call(method, value); }
		}

		internal override void DestroySelf()
		{
			if (m_destroyed) return;
			foreach (var child in m_transform.m_children.ToArray()) child.gameObject.DestroySelf();
			foreach (var c in m_components.ToArray()) if (c != m_transform) c.DestroySelf();
			m_destroyed = true;
			m_transform.m_destroyed = true;
			if (m_transform.parent != null) m_transform.parent.m_children.Remove(m_transform);
			s_all.Remove(this);
		}
	}

	public class Component : Object
	{
		internal GameObject m_gameObject;
		public GameObject gameObject { get { return m_gameObject; } }
		public Transform transform { get { return m_gameObject != null ? m_gameObject.transform : null; } }
		public new string name { get { return m_gameObject.name; } set { m_gameObject.name = value; } }
		public string tag { get { return m_gameObject.tag; } set { m_gameObject.tag = value; } }
		public T GetComponent<T>() { return m_gameObject.GetComponent<T>(); }
		public Component GetComponent(Type type) { return m_gameObject.GetComponent(type); }
		public T[] GetComponents<T>() { return m_gameObject.GetComponents<T>(); }
		public T GetComponentInChildren<T>() { return m_gameObject.GetComponentInChildren<T>(); }
		public T[] GetComponentsInChildren<T>() { return m_gameObject.GetComponentsInChildren<T>(); }
		public void SendMessage(string method, object value = null) { m_gameObject.SendMessage(method, value); }
		internal override void DestroySelf()
		{
			if (m_destroyed) return;
			// Destroying a Transform destroys its whole GameObject in this stub, while Unity
			// refuses to destroy a Transform and logs an error.
			if (this is Transform) { m_gameObject.DestroySelf(); return; }
			var mb = this as MonoBehaviour;
			if (mb != null && mb.m_awoken)
			{
				if (mb.enabled && m_gameObject.activeInHierarchy) mb.Call("OnDisable");
				mb.Call("OnDestroy");
				mb.StopAllCoroutines();
			}
			m_destroyed = true;
			m_gameObject.m_components.Remove(this);
		}
	}

	public class Transform : Component, IEnumerable
	{
		internal readonly List<Transform> m_children = new List<Transform>();
		Transform m_parent;
		Vector3 m_position = Vector3.zero, m_scale = Vector3.one;
		Quaternion m_rotation = Quaternion.identity;
		// every change of the local transform raises hasChanged, as in Unity
		Vector3 m_localPosition { get { return m_position; } set { m_position = value; hasChanged = true; } }
		Quaternion m_localRotation { get { return m_rotation; } set { m_rotation = value; hasChanged = true; } }
		Vector3 m_localScale { get { return m_scale; } set { m_scale = value; hasChanged = true; } }
		public bool hasChanged { get; set; } = true;

		public Vector3 localPosition { get { return m_localPosition; } set { m_localPosition = value; } }
		public Quaternion localRotation { get { return m_localRotation; } set { m_localRotation = value; } }
		public Vector3 localScale { get { return m_localScale; } set { m_localScale = value; } }

		public Transform parent
		{
			get { return m_parent; }
			set { SetParent(value, true); }
		}
		public void SetParent(Transform p) { SetParent(p, true); }
		public void SetParent(Transform p, bool worldPositionStays)
		{
			// as Unity: a transform can't become a child of itself or of its own children
			if (p != null && p.IsChildOf(this)) { Debug.LogError("Cannot set the parent of " + name + " to itself or to one of its children"); return; }
			Vector3 pos = position, scale = lossyScale; Quaternion rot = rotation;
			gameObject.ChangeHierarchy(() =>
			{
				if (m_parent != null) m_parent.m_children.Remove(this);
				m_parent = p;
				if (p != null) p.m_children.Add(this);
			});
			if (worldPositionStays)
			{
				rotation = rot;
				position = pos;
				Vector3 ps = p != null ? p.lossyScale : Vector3.one;
				m_localScale = new Vector3(Div(scale.x, ps.x), Div(scale.y, ps.y), Div(scale.z, ps.z));
			}
		}
		static float Div(float a, float b) { return Math.Abs(b) < 1e-12f ? a : a / b; }

		public Transform root { get { return m_parent == null ? this : m_parent.root; } }
		public int childCount { get { return m_children.Count; } }
		public Transform GetChild(int i) { return m_children[i]; }
		public IEnumerator GetEnumerator() { return m_children.ToArray().GetEnumerator(); }
		/// <summary>
		/// Looks only at direct children by exact name, while Unity's Transform.Find also follows
		/// '/' paths.
		/// </summary>
		public Transform Find(string n)
		{
			foreach (var c in m_children) if (c.name == n) return c;
			return null;
		}
		public bool IsChildOf(Transform p) { for (var t = this; t != null; t = t.m_parent) if (t == p) return true; return false; }

		public Quaternion rotation
		{
			get { return m_parent == null ? m_localRotation : m_parent.rotation * m_localRotation; }
			set { m_localRotation = m_parent == null ? value : Quaternion.Inverse(m_parent.rotation) * value; }
		}
		public Vector3 eulerAngles { get { return rotation.eulerAngles; } set { rotation = Quaternion.Euler(value); } }
		public Vector3 lossyScale
		{
			get { return m_parent == null ? m_localScale : Vector3.Scale(m_parent.lossyScale, m_localScale); }
		}
		public Vector3 position
		{
			get { return m_parent == null ? m_localPosition : m_parent.TransformPoint(m_localPosition); }
			set { m_localPosition = m_parent == null ? value : m_parent.InverseTransformPoint(value); }
		}
		public Vector3 forward { get { return rotation * Vector3.forward; } }
		public Vector3 right { get { return rotation * Vector3.right; } }
		public Vector3 up { get { return rotation * Vector3.up; } }

		public Vector3 TransformPoint(Vector3 p) { return position + rotation * Vector3.Scale(lossyScale, p); }
		public Vector3 TransformPoint(float x, float y, float z) { return TransformPoint(new Vector3(x, y, z)); }
		public Vector3 InverseTransformPoint(Vector3 p)
		{
			Vector3 l = Quaternion.Inverse(rotation) * (p - position), s = lossyScale;
			return new Vector3(Div(l.x, s.x), Div(l.y, s.y), Div(l.z, s.z));
		}
		public Vector3 InverseTransformPoint(float x, float y, float z) { return InverseTransformPoint(new Vector3(x, y, z)); }
		public Vector3 TransformDirection(Vector3 d) { return rotation * d; }
		public Vector3 InverseTransformDirection(Vector3 d) { return Quaternion.Inverse(rotation) * d; }

		public void Translate(Vector3 d) { position = position + rotation * d; }
		public void Translate(float x, float y, float z) { Translate(new Vector3(x, y, z)); }
		public void Rotate(Vector3 euler) { m_localRotation = m_localRotation * Quaternion.Euler(euler); }
		public void Rotate(float x, float y, float z) { Rotate(new Vector3(x, y, z)); }
		public void RotateAround(Vector3 point, Vector3 axis, float angle)
		{
			var q = Quaternion.AngleAxis(angle, axis);
			position = point + q * (position - point);
			rotation = q * rotation;
		}
	}

	public class RectTransform : Transform
	{
		public Vector2 sizeDelta { get; set; }
	}

	public class Behaviour : Component
	{
		bool m_enabled = true;
		public bool enabled
		{
			get { return m_enabled; }
			set
			{
				if (m_enabled == value) return;
				m_enabled = value;
				var mb = this as MonoBehaviour;
				if (mb != null && mb.m_awoken && gameObject.activeInHierarchy) mb.Call(value ? "OnEnable" : "OnDisable");
			}
		}
		public bool isActiveAndEnabled { get { return m_enabled && gameObject != null && gameObject.activeInHierarchy; } }
	}

	public class MonoBehaviour : Behaviour
	{
		internal bool m_awoken, m_started;
		public bool useGUILayout { get; set; } = true;

		internal void RunAwake()
		{
			if (m_awoken) return;
			m_awoken = true;
			Call("Awake");
		}

		/// <summary>A message method as Unity finds it: by name, with no parameter or with the one given.</summary>
		internal static MethodInfo FindMethod(Type t, string name, bool withArgument)
		{
			for (; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
				foreach (var m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					if (m.Name == name && m.GetParameters().Length <= (withArgument ? 1 : 0)) return m;
			return null;
		}
		internal object Call(string method, object arg = null)
		{
			var m = FindMethod(GetType(), method, arg != null);
			if (m == null) return null;
			try { return m.Invoke(this, m.GetParameters().Length == 0 ? null : new[] { arg }); }
			catch (TargetInvocationException e) { Debug.LogException(e.InnerException); return null; }
		}

		public Coroutine StartCoroutine(IEnumerator routine) { return Host.StartCoroutine(this, routine, null); }
		public Coroutine StartCoroutine(string methodName) { return StartCoroutine(methodName, null); }
		public Coroutine StartCoroutine(string methodName, object value)
		{
			var routine = Call(methodName, value) as IEnumerator;
			return routine == null ? null : Host.StartCoroutine(this, routine, methodName);
		}
		public void StopCoroutine(IEnumerator routine) { Host.StopCoroutines(this, c => c.m_routine == routine); }
		public void StopCoroutine(Coroutine routine) { Host.StopCoroutines(this, c => c == routine); }
		public void StopCoroutine(string methodName) { Host.StopCoroutines(this, c => c.m_method == methodName); }
		public void StopAllCoroutines() { Host.StopCoroutines(this, c => true); }

		public void Invoke(string methodName, float time) { Host.Schedule(time, () => { if (this) Call(methodName); }); }
	}

	public class YieldInstruction { }
	public sealed class Coroutine : YieldInstruction
	{
		internal MonoBehaviour m_owner;
		internal IEnumerator m_routine;
		internal string m_method;
		internal bool m_done;
		internal readonly Stack<IEnumerator> m_stack = new Stack<IEnumerator>();
		internal object m_waitFor;
	}
	public sealed class WaitForSeconds : YieldInstruction
	{
		internal float m_seconds;
		public WaitForSeconds(float seconds) { m_seconds = seconds; }
	}

	public static class Time
	{
		public static float deltaTime { get; internal set; }
		public static float time { get; internal set; }
		public static float realtimeSinceStartup { get { return (float)Host.s_clock.Elapsed.TotalSeconds; } }
		public static float timeScale { get; set; } = 1f;
	}
}
