// Stand-in for the Unity engine: Camera (screen, viewport and world conversions), colliders and Physics.Raycast.
using System.Collections.Generic;

namespace UnityEngine
{
	public enum CameraClearFlags { Skybox = 1, Color = 2, SolidColor = 2, Depth = 3, Nothing = 4 }

	public class Camera : Behaviour
	{
		internal static readonly List<Camera> s_cameras = new List<Camera>();
		public Camera() { s_cameras.Add(this); }

		public bool orthographic { get; set; }
		public float orthographicSize { get; set; } = 5f;
		public float fieldOfView { get; set; } = 60f;
		public float nearClipPlane { get; set; } = 0.3f;
		public float farClipPlane { get; set; } = 1000f;
		public float depth { get; set; }
		public int cullingMask { get; set; } = -1;
		public Rect rect { get; set; } = new Rect(0, 0, 1, 1);
		public RenderTexture targetTexture { get; set; }
		public CameraClearFlags clearFlags { get; set; } = CameraClearFlags.Skybox;
		public Color backgroundColor { get; set; }

		public static Camera main
		{
			get
			{
				s_cameras.RemoveAll(c => !c);
				foreach (var c in s_cameras) if (c.isActiveAndEnabled && c.tag == "MainCamera") return c;
				// When no active camera has the MainCamera tag, this stub returns the first active
				// camera, unlike Unity, which then returns null.
				foreach (var c in s_cameras) if (c.isActiveAndEnabled) return c;
				return null;
			}
		}
		public static Camera[] allCameras { get { s_cameras.RemoveAll(c => !c); return s_cameras.FindAll(c => c.isActiveAndEnabled).ToArray(); } }

		float targetWidth { get { return targetTexture != null ? targetTexture.width : Screen.width; } }
		float targetHeight { get { return targetTexture != null ? targetTexture.height : Screen.height; } }
		public Rect pixelRect
		{
			get { var r = rect; return new Rect(r.x * targetWidth, r.y * targetHeight, r.width * targetWidth, r.height * targetHeight); }
			set { rect = new Rect(value.x / targetWidth, value.y / targetHeight, value.width / targetWidth, value.height / targetHeight); }
		}
		public int pixelWidth { get { return (int)pixelRect.width; } }
		public int pixelHeight { get { return (int)pixelRect.height; } }
		public float aspect { get { return pixelRect.height > 0 ? pixelRect.width / pixelRect.height : 1f; } }

		float halfHeightAt(float z) { return orthographic ? orthographicSize : z * Mathf.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad); }

		public Vector3 WorldToViewportPoint(Vector3 p)
		{
			Vector3 l = Quaternion.Inverse(transform.rotation) * (p - transform.position);
			float h = halfHeightAt(l.z), w = h * aspect;
			return new Vector3((l.x / w + 1f) * 0.5f, (l.y / h + 1f) * 0.5f, l.z);
		}
		public Vector3 ViewportToWorldPoint(Vector3 v)
		{
			float h = halfHeightAt(v.z), w = h * aspect;
			var l = new Vector3((v.x * 2f - 1f) * w, (v.y * 2f - 1f) * h, v.z);
			return transform.position + transform.rotation * l;
		}
		public Vector3 ViewportToScreenPoint(Vector3 v) { var r = pixelRect; return new Vector3(r.x + v.x * r.width, r.y + v.y * r.height, v.z); }
		public Vector3 ScreenToViewportPoint(Vector3 s) { var r = pixelRect; return new Vector3((s.x - r.x) / r.width, (s.y - r.y) / r.height, s.z); }
		public Vector3 WorldToScreenPoint(Vector3 p) { return ViewportToScreenPoint(WorldToViewportPoint(p)); }
		public Vector3 ScreenToWorldPoint(Vector3 s) { return ViewportToWorldPoint(ScreenToViewportPoint(s)); }
		public Ray ScreenPointToRay(Vector3 s)
		{
			var v = ScreenToViewportPoint(s);
			if (orthographic)
			{
				Vector3 o = ViewportToWorldPoint(new Vector3(v.x, v.y, nearClipPlane));
				return new Ray(o, transform.forward);
			}
			Vector3 near = ViewportToWorldPoint(new Vector3(v.x, v.y, nearClipPlane));
			return new Ray(near, near - transform.position);
		}
	}

	public static class Screen
	{
		public static int width { get; private set; } = 1280;
		public static int height { get; private set; } = 800;
		public static float dpi { get; set; } = 160f;
		/// <summary>
		/// The full argument is ignored in this stub, unlike Unity, which also switches full-screen
		/// mode.
		/// </summary>
		public static void SetResolution(int w, int h, bool full) { width = w; height = h; }
	}

	public class Collider : Component
	{
		public bool enabled { get; set; } = true;
		public bool isTrigger { get; set; }
		/// <summary>
		/// Gives a zero-size box at the object's position, unlike Unity, which gives the collider's
		/// world bounds; MeshCollider keeps this.
		/// </summary>
		public virtual Bounds bounds { get { return new Bounds(transform.position, Vector3.zero); } }
		internal virtual bool Raycast(Ray ray, out RaycastHit hit, float max) { hit = new RaycastHit(); return false; }
	}

	public class BoxCollider : Collider
	{
		public Vector3 center { get; set; } = Vector3.zero;
		public Vector3 size { get; set; } = Vector3.one;

		public override Bounds bounds
		{
			get
			{
				var b = new Bounds(transform.TransformPoint(center), Vector3.zero);
				for (int i = 0; i < 8; i++)
					b.Encapsulate(transform.TransformPoint(center + Vector3.Scale(size * 0.5f, new Vector3((i & 1) == 0 ? -1 : 1, (i & 2) == 0 ? -1 : 1, (i & 4) == 0 ? -1 : 1))));
				return b;
			}
		}

		internal override bool Raycast(Ray ray, out RaycastHit hit, float max)
		{
			hit = new RaycastHit();
			// the box in its own space; an infinitely thin side is given a little depth
			Vector3 o = transform.InverseTransformPoint(ray.origin);
			Vector3 d = transform.InverseTransformPoint(ray.origin + ray.direction) - o;
			Vector3 s = size;
			for (int i = 0; i < 3; i++) if (Mathf.Abs(s[i]) < 1e-4f) s[i] = 1e-4f;
			float dist;
			if (!new Bounds(center, s).IntersectRay(new Ray(o, d), out dist)) return false;
			Vector3 local = o + d.normalized * dist;
			Vector3 world = transform.TransformPoint(local);
			float wd = Vector3.Distance(ray.origin, world);
			if (wd > max) return false;
			// normal is left zero here, unlike Unity, which sets the surface normal at the hit.
			hit = new RaycastHit { point = world, distance = wd, collider = this };
			return true;
		}
	}

	/// <summary>
	/// Has no Raycast override, so Physics.Raycast never hits a MeshCollider in this stub, unlike
	/// Unity, which tests its mesh.
	/// </summary>
	public class MeshCollider : Collider
	{
	}

	public struct RaycastHit
	{
		public Vector3 point { get; set; }
		public Vector3 normal { get; set; }
		public float distance { get; set; }
		public Collider collider { get; set; }
		public Transform transform { get { return collider != null ? collider.transform : null; } }
	}

	public static class Physics
	{
		public static bool Raycast(Ray ray, out RaycastHit hit, float maxDistance, int layerMask)
		{
			var all = RaycastAll(ray, maxDistance, layerMask);
			hit = all.Length > 0 ? all[0] : new RaycastHit();
			return all.Length > 0;
		}
		static RaycastHit[] RaycastAll(Ray ray, float maxDistance, int layerMask)
		{
			var hits = new List<RaycastHit>();
			foreach (var go in GameObject.s_all.ToArray())
			{
				if (!go.activeInHierarchy || (layerMask & (1 << go.layer)) == 0) continue;
				foreach (var c in go.GetComponents<Collider>())
				{
					RaycastHit h;
					if (c.enabled && c.Raycast(ray, out h, maxDistance)) hits.Add(h);
				}
			}
			hits.Sort((a, b) => a.distance.CompareTo(b.distance));
			return hits.ToArray();
		}
	}
}
