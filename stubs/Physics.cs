// Stand-in for Unity's physics and rendering: Collider and BoxCollider as axis-aligned boxes,
// Physics.Linecast and Raycast against them, collision and trigger events from boxes that begin
// to overlap, a perspective Camera, and Renderer visibility events from the main camera's view.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public class Collider : Component
	{
		public bool enabled = true;
		public bool isTrigger;

		internal virtual bool Box (out Vector3 min, out Vector3 max)
		{
			min = max = transform.position;
			return false;
		}
	}

	public class BoxCollider : Collider
	{
		public Vector3 size = Vector3.one;

		/// <summary>
		/// The box here is the transform's position plus or minus half of size, ignoring rotation,
		/// scale and any center offset, unlike Unity's BoxCollider, which is offset by its center
		/// and scaled and rotated with the transform.
		/// </summary>
		internal override bool Box (out Vector3 min, out Vector3 max)
		{
			Vector3 c = transform.position;
			min = c - size / 2;
			max = c + size / 2;
			return true;
		}

		public override string ToString () { return string.Format ("BoxCollider size {0}{1}{2}", size, isTrigger ? " trigger" : "", enabled ? "" : " disabled"); }
	}

	public struct Ray
	{
		public Vector3 origin, direction;
		public Ray (Vector3 origin, Vector3 direction) { this.origin = origin; this.direction = direction.normalized; }
	}

	public struct RaycastHit
	{
		public Collider collider { get; internal set; }
		public Vector3 point { get; internal set; }
	}

	public struct ContactPoint
	{
		public Vector3 point { get; internal set; }
	}

	public class Collision
	{
		public GameObject gameObject { get; internal set; }
		public ContactPoint[] contacts { get; internal set; }
	}

	public static class Physics
	{
		public const int DefaultRaycastLayers = ~(1 << 2);
		static HashSet<Tuple<Collider, Collider>> _touching = new HashSet<Tuple<Collider, Collider>> ();

		static IEnumerable<Collider> Colliders ()
		{
			return Engine.Live ().SelectMany (g => g.GetComponents<Collider> ()).Where (c => c.enabled);
		}

		public static bool Linecast (Vector3 start, Vector3 end, out RaycastHit hitInfo, int layerMask)
		{
			return Raycast (new Ray (start, end - start), out hitInfo, Vector3.Distance (start, end), layerMask);
		}

		public static bool Linecast (Vector3 start, Vector3 end, out RaycastHit hitInfo)
		{
			return Linecast (start, end, out hitInfo, DefaultRaycastLayers);
		}

		public static bool Raycast (Ray ray, out RaycastHit hitInfo, float maxDistance, int layerMask)
		{
			hitInfo = new RaycastHit ();
			float best = float.PositiveInfinity;
			// Triggers are never hit here, unlike Unity, where raycasts hit triggers by default.
			foreach (Collider c in Colliders ().Where (c => !c.isTrigger && (layerMask & (1 << c.gameObject.layer)) != 0)) {
				Vector3 min, max;
				if (!c.Box (out min, out max))
					continue;
				float t;
				if (Enter (ray, min, max, out t) && t <= maxDistance && t < best) {
					best = t;
					hitInfo = new RaycastHit { collider = c, point = ray.origin + ray.direction * t };
				}
			}
			return hitInfo.collider != null;
		}

		/// <summary>Where the ray enters the box; a box that holds the origin is not entered.</summary>
		static bool Enter (Ray ray, Vector3 min, Vector3 max, out float enter)
		{
			float[] o = { ray.origin.x, ray.origin.y, ray.origin.z }, d = { ray.direction.x, ray.direction.y, ray.direction.z };
			float[] lo = { min.x, min.y, min.z }, hi = { max.x, max.y, max.z };
			float near = float.NegativeInfinity, far = float.PositiveInfinity;
			for (int i = 0; i < 3; i++) {
				if (Math.Abs (d [i]) < 1e-9f) {
					if (o [i] < lo [i] || o [i] > hi [i]) {
						enter = 0;
						return false;
					}
					continue;
				}
				float a = (lo [i] - o [i]) / d [i], b = (hi [i] - o [i]) / d [i];
				near = Math.Max (near, Math.Min (a, b));
				far = Math.Min (far, Math.Max (a, b));
			}
			enter = near;
			return near <= far && near > 0;
		}

		internal static void Reset () { _touching = new HashSet<Tuple<Collider, Collider>> (); }

		/// <summary>Sends enter events for boxes that began to overlap this frame, and trigger exits.</summary>
		internal static void Step ()
		{
			// Unlike Unity, these events need no Rigidbody on either object, and no stay events or
			// OnCollisionExit are sent; only enters and trigger exits are.
			List<Collider> all = Colliders ().ToList ();
			HashSet<Tuple<Collider, Collider>> now = new HashSet<Tuple<Collider, Collider>> ();
			for (int i = 0; i < all.Count; i++)
				for (int j = i + 1; j < all.Count; j++) {
					Vector3 amin, amax, bmin, bmax;
					if (all [i].Box (out amin, out amax) && all [j].Box (out bmin, out bmax) && amin.x <= bmax.x && bmin.x <= amax.x
					    && amin.y <= bmax.y && bmin.y <= amax.y && amin.z <= bmax.z && bmin.z <= amax.z) {
						Tuple<Collider, Collider> pair = Tuple.Create (all [i], all [j]);
						now.Add (pair);
						if (_touching.Contains (pair))
							continue;
						if (!Active (all [i]) || !Active (all [j]))
							continue;
						if (all [i].isTrigger || all [j].isTrigger) {
							Engine.Send (all [i].gameObject, "OnTriggerEnter", all [j]);
							Engine.Send (all [j].gameObject, "OnTriggerEnter", all [i]);
						} else {
							ContactPoint[] contact = { new ContactPoint { point = (Vector3.Max (amin, bmin) + Vector3.Min (amax, bmax)) / 2 } };
							Engine.Send (all [i].gameObject, "OnCollisionEnter", new Collision { gameObject = all [j].gameObject, contacts = contact });
							if (Active (all [j]))
								Engine.Send (all [j].gameObject, "OnCollisionEnter", new Collision { gameObject = all [i].gameObject, contacts = contact });
						}
					}
				}
			foreach (Tuple<Collider, Collider> gone in _touching.Where (p => !now.Contains (p) && (p.Item1.isTrigger || p.Item2.isTrigger))) {
				if (Active (gone.Item1))
					Engine.Send (gone.Item1.gameObject, "OnTriggerExit", gone.Item2);
				if (Active (gone.Item2))
					Engine.Send (gone.Item2.gameObject, "OnTriggerExit", gone.Item1);
			}
			_touching = now;
		}

		static bool Active (Collider c) { return c && c.gameObject.activeInHierarchy; }
	}

	public class Camera : Behaviour
	{
		internal const float NearClipPlane = 0.3f, FarClipPlane = 1000;
		public float fieldOfView = 60;

		public static Camera main { get { return Engine.Live ().Where (g => g.tag == "MainCamera").Select (g => g.GetComponent<Camera> ()).FirstOrDefault (c => c != null && c.enabled); } }

		public float aspect { get { return (float)Screen.width / Screen.height; } }
		float halfHeight { get { return (float)Math.Tan (fieldOfView * Mathf.Deg2Rad / 2); } }

		public Vector3 WorldToViewportPoint (Vector3 position)
		{
			Vector3 l = Quaternion.Inverse (transform.rotation) * (position - transform.position);
			float h = l.z * halfHeight;
			return new Vector3 (0.5f + l.x / (2 * h * aspect), 0.5f + l.y / (2 * h), l.z);
		}

		public Vector3 ViewportToWorldPoint (Vector3 position)
		{
			float h = position.z * halfHeight;
			Vector3 l = new Vector3 ((position.x - 0.5f) * 2 * h * aspect, (position.y - 0.5f) * 2 * h, position.z);
			return transform.position + transform.rotation * l;
		}

		public Ray ViewportPointToRay (Vector3 position)
		{
			return new Ray (transform.position, ViewportToWorldPoint (new Vector3 (position.x, position.y, 1)) - transform.position);
		}
	}

	public class Material : Object
	{
		public Color color = Color.white;
	}

	public class Renderer : Component
	{
		public Material sharedMaterial = new Material ();
		bool _instanced, _visible;

		/// <summary>As in Unity, the first use gives this renderer a material of its own.</summary>
		public Material material {
			get {
				if (!_instanced) {
					sharedMaterial = new Material { name = sharedMaterial.name, color = sharedMaterial.color };
					_instanced = true;
				}
				return sharedMaterial;
			}
		}

		internal static void UpdateVisibility ()
		{
			Camera camera = Camera.main;
			foreach (Renderer r in Engine.objects.SelectMany (g => g.GetComponents<Renderer> ()).ToList ()) {
				bool visible = false;
				if (camera != null && r.gameObject.activeInHierarchy) {
					Vector3 v = camera.WorldToViewportPoint (r.transform.position);
					// Visibility here tests only the object's position against the main camera's
					// view, unlike Unity, which uses the renderer's bounds and counts any camera.
					visible = v.z >= Camera.NearClipPlane && v.z <= Camera.FarClipPlane && v.x >= 0 && v.x <= 1 && v.y >= 0 && v.y <= 1;
				}
				if (visible != r._visible) {
					r._visible = visible;
					Engine.Send (r.gameObject, visible ? "OnBecameVisible" : "OnBecameInvisible");
				}
			}
		}

		public override string ToString () { return "Renderer color " + sharedMaterial.color + (_visible ? " visible" : ""); }
	}
}
