// Stand-in for Unity's engine core (Object, GameObject, Component, Behaviour, MonoBehaviour,
// Transform, RectTransform, SerializeField) and for the player loop that hosts them: scenes
// registered by the host, script messages found by name, invokes on scaled time, prefabs and
// Instantiate's copy of a hierarchy.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	[AttributeUsage (AttributeTargets.Field)]
	public sealed class SerializeField : Attribute
	{
	}

	public class Object
	{
		string _name;
		internal bool _destroyed;

		public string name {
			get { return this is Component ? ((Component)this).gameObject.name : _name; }
			set { if (this is Component) ((Component)this).gameObject.name = value; else _name = value; }
		}

		public static implicit operator bool (Object o) { return !ReferenceEquals (o, null) && !o._destroyed; }
		public static bool operator == (Object a, Object b)
		{
			bool la = a, lb = b;
			return la && lb ? ReferenceEquals (a, b) : la == lb;
		}

		public static bool operator != (Object a, Object b) { return !(a == b); }
		public override bool Equals (object o) { return ReferenceEquals (this, o); }
		public override int GetHashCode () { return base.GetHashCode (); }

		public static T Instantiate<T> (T original, Vector3 position, Quaternion rotation) where T : Object
		{
			return Engine.Copy (original, t => {
				t.position = position;
				t.rotation = rotation;
			});
		}

		public static void Destroy (Object o)
		{
			if (!o)
				return;
			GameObject g = o as GameObject;
			if (g != null)
				Engine.DestroyObject (g);
			else
				Engine.DestroyComponent ((Component)o);
		}
	}

	public class GameObject : Object
	{
		public string tag = "Untagged";
		public int layer;
		internal bool _active = true, _prefab;
		internal readonly List<Component> _components = new List<Component> ();
		public Transform transform { get; private set; }

		public GameObject (string name, params Type[] components)
		{
			this.name = name;
			transform = components.Contains (typeof(RectTransform)) ? new RectTransform () : new Transform ();
			transform.gameObject = this;
			_components.Add (transform);
			Engine.Register (this);
			foreach (Type t in components.Where (t => t != typeof(RectTransform)))
				AddComponent (t);
		}

		public GameObject gameObject { get { return this; } }
		public bool activeSelf { get { return _active; } }
		public bool activeInHierarchy { get { return _active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); } }

		public void SetActive (bool value)
		{
			if (_active == value)
				return;
			List<GameObject> tree = transform.Tree ().Select (t => t.gameObject).ToList ();
			List<bool> before = tree.Select (g => g.activeInHierarchy).ToList ();
			_active = value;
			for (int i = 0; i < tree.Count; i++)
				if (before [i] != tree [i].activeInHierarchy)
					Engine.ActivationChanged (tree [i], !before [i]);
		}

		public T AddComponent<T> () where T : Component { return (T)AddComponent (typeof(T)); }

		public Component AddComponent (Type type)
		{
			Component c = (Component)Activator.CreateInstance (type, true);
			c.gameObject = this;
			_components.Add (c);
			Engine.Added (c);
			return c;
		}

		public T GetComponent<T> () { return _components.OfType<T> ().FirstOrDefault (); }
		public T[] GetComponents<T> () { return _components.OfType<T> ().ToArray (); }

		public void BroadcastMessage (string method, object value)
		{
			foreach (Transform t in transform.Tree ().Where (t => t.gameObject.activeInHierarchy))
				Engine.Send (t.gameObject, method, value);
		}

		public static GameObject Find (string name) { return Engine.Live ().FirstOrDefault (g => g.name == name); }
		public static GameObject FindGameObjectWithTag (string tag) { return Engine.Live ().FirstOrDefault (g => g.tag == tag); }
		public static GameObject[] FindGameObjectsWithTag (string tag) { return Engine.Live ().Where (g => g.tag == tag).ToArray (); }
	}

	public class Component : Object
	{
		public GameObject gameObject { get; internal set; }
		public Transform transform { get { return gameObject.transform; } }
		public string tag { get { return gameObject.tag; } }
		public T GetComponent<T> () { return gameObject.GetComponent<T> (); }
		public void BroadcastMessage (string method, object value) { gameObject.BroadcastMessage (method, value); }

		public T GetComponentInParent<T> ()
		{
			for (Transform t = transform; t != null; t = t.parent)
				if (t.gameObject.activeInHierarchy && t.GetComponent<T> () != null)
					return t.GetComponent<T> ();
			return default(T);
		}

		public override string ToString () { return GetType ().Name; }
	}

	public class Behaviour : Component
	{
		[SerializeField] bool _enabled = true;

		public bool enabled {
			get { return _enabled; }
			set {
				if (_enabled == value)
					return;
				_enabled = value;
				if (gameObject.activeInHierarchy)
					Engine.EnabledChanged (this);
			}
		}
	}

	public class MonoBehaviour : Behaviour
	{
		internal bool _awoken, _started, _onEnabled;

		public void Invoke (string method, float time) { Engine.Schedule (this, method, time, -1); }
		public void InvokeRepeating (string method, float time, float repeatRate) { Engine.Schedule (this, method, time, repeatRate); }
		public void CancelInvoke () { Engine.Cancel (this, null); }
		public void CancelInvoke (string method) { Engine.Cancel (this, method); }
	}

	public class Transform : Component
	{
		[SerializeField] Vector3 _localPosition;
		[SerializeField] Quaternion _localRotation = Quaternion.identity;
		[SerializeField] Vector3 _localScale = Vector3.one;
		Transform _parent;
		internal readonly List<Transform> _children = new List<Transform> ();

		public Transform parent {
			get { return _parent; }
			set {
				Vector3 p = position;
				Quaternion r = rotation;
				if (_parent != null)
					_parent._children.Remove (this);
				_parent = value;
				if (value != null)
					value._children.Add (this);
				position = p;
				rotation = r;
			}
		}

		public int childCount { get { return _children.Count; } }
		public Transform GetChild (int index) { return _children [index]; }

		internal IEnumerable<Transform> Tree ()
		{
			yield return this;
			foreach (Transform c in _children.ToList ())
				foreach (Transform t in c.Tree ())
					yield return t;
		}

		public Vector3 localPosition { get { return _localPosition; } set { _localPosition = value; } }
		public Quaternion localRotation { get { return _localRotation; } set { _localRotation = value; } }
		public Vector3 localScale { get { return _localScale; } set { _localScale = value; } }

		public Vector3 position {
			get { return _parent == null ? _localPosition : _parent.position + _parent.rotation * _localPosition; }
			set { _localPosition = _parent == null ? value : Quaternion.Inverse (_parent.rotation) * (value - _parent.position); }
		}

		public Quaternion rotation {
			get { return _parent == null ? _localRotation : _parent.rotation * _localRotation; }
			set { _localRotation = _parent == null ? value : Quaternion.Inverse (_parent.rotation) * value; }
		}

		public Vector3 eulerAngles { get { return rotation.eulerAngles; } }
		public Vector3 forward { get { return rotation * Vector3.forward; } }
		public Vector3 right { get { return rotation * Vector3.right; } }
		public Vector3 TransformDirection (Vector3 direction) { return rotation * direction; }
		public void Rotate (Vector3 axis, float angle) { _localRotation = _localRotation * Quaternion.AngleAxis (angle, axis); }
		public void LookAt (Vector3 point) { LookAt (point, Vector3.up); }
		public void LookAt (Vector3 point, Vector3 worldUp) { rotation = Quaternion.LookRotation (point - position, worldUp); }
		public void LookAt (Transform target, Vector3 worldUp) { LookAt (target.position, worldUp); }
	}

	public class RectTransform : Transform
	{
		public Rect rect;
	}

	/// <summary>
	/// The host's side of the engine: scenes, frames, prefabs, and the state the scripts share.
	/// </summary>
	public static class Engine
	{
		class Scheduled
		{
			public MonoBehaviour target;
			public string method;
			public float due, rate;
		}

		static readonly List<KeyValuePair<string, Action>> _scenes = new List<KeyValuePair<string, Action>> ();
		static List<GameObject> _objects = new List<GameObject> ();
		static List<Scheduled> _invokes = new List<Scheduled> ();
		static readonly Dictionary<string, MethodInfo[]> _methods = new Dictionary<string, MethodInfo[]> ();
		static bool _building;
		static int? _pending;

		public static string sceneName { get; private set; }
		public static bool quitRequested { get; set; }
		/// <summary>The loaded scene's objects, active or not, prefabs left out.</summary>
		public static IEnumerable<GameObject> objects { get { return _objects.Where (g => !g._destroyed && !g._prefab); } }

		public static void AddScene (string name, Action build) { _scenes.Add (new KeyValuePair<string, Action> (name, build)); }

		public static int SceneIndex (string name) { return _scenes.FindIndex (s => s.Key == name); }

		internal static void RequestLoad (int index)
		{
			if (index < 0 || index >= _scenes.Count)
				throw new ArgumentException ("no scene " + index);
			_pending = index;
		}

		public static bool loadPending { get { return _pending.HasValue; } }

		/// <summary>True from a scene load until its first frame has run.</summary>
		public static bool sceneFresh { get; private set; }

		public static void LoadScene (int index)
		{
			_pending = null;
			foreach (GameObject g in _objects.ToList ())
				if (!g._destroyed && g.transform.parent == null)
					DestroyObject (g);
			_objects = new List<GameObject> ();
			_invokes = new List<Scheduled> ();
			Physics.Reset ();
			sceneName = _scenes [index].Key;
			sceneFresh = true;
			_building = true;
			try {
				_scenes [index].Value ();
			} finally {
				_building = false;
			}
			foreach (MonoBehaviour m in Scripts ().ToList ())
				Wake (m);
			foreach (GameObject g in Live ().ToList ())
				PlayOnAwake (g);
		}

		/// <summary>Takes an object and its children out of the scene: they are only copied.</summary>
		public static void MarkPrefab (GameObject g)
		{
			foreach (Transform t in g.transform.Tree ())
				t.gameObject._prefab = true;
		}

		public static void Frame (float seconds)
		{
			sceneFresh = false;
			Time.deltaTime = seconds * Time.timeScale;
			Time.time += Time.deltaTime;
			Input.BeginFrame ();
			foreach (MonoBehaviour m in Scripts ().ToList ())
				if (Running (m) && !m._started) {
					m._started = true;
					Call (m, "Start");
				}
			foreach (MonoBehaviour m in Scripts ().ToList ())
				if (m._started && Running (m))
					Call (m, "Update");
			RunInvokes ();
			Physics.Step ();
			foreach (MonoBehaviour m in Scripts ().ToList ())
				if (m._started && Running (m))
					Call (m, "LateUpdate");
			Renderer.UpdateVisibility ();
			Input.EndFrame ();
			if (_pending.HasValue)
				LoadScene (_pending.Value);
		}

		internal static void Register (GameObject g) { _objects.Add (g); }

		internal static IEnumerable<GameObject> Live () { return _objects.Where (g => !g._destroyed && !g._prefab && g.activeInHierarchy); }

		static IEnumerable<MonoBehaviour> Scripts ()
		{
			return _objects.Where (g => !g._destroyed && !g._prefab).SelectMany (g => g._components.OfType<MonoBehaviour> ());
		}

		static bool Running (MonoBehaviour m) { return !m._destroyed && m._awoken && m.enabled && m.gameObject.activeInHierarchy; }

		static void Wake (MonoBehaviour m)
		{
			if (m._awoken || m._destroyed || !m.gameObject.activeInHierarchy)
				return;
			m._awoken = true;
			Call (m, "Awake");
			if (m.enabled && m.gameObject.activeInHierarchy)
				Enable (m);
		}

		/// <summary>Plays the particles and sounds that the scene set to play when their object wakes.</summary>
		static void PlayOnAwake (GameObject g)
		{
			foreach (ParticleSystem p in g.GetComponents<ParticleSystem> ())
				if (p.playOnAwake)
					p.Play (false);
			foreach (AudioSource a in g.GetComponents<AudioSource> ())
				if (a.playOnAwake)
					a.Play ();
		}

		static void Enable (MonoBehaviour m)
		{
			if (!m._onEnabled && !m._destroyed) {
				m._onEnabled = true;
				Call (m, "OnEnable");
			}
		}

		static void Disable (MonoBehaviour m)
		{
			if (m._onEnabled) {
				m._onEnabled = false;
				Call (m, "OnDisable");
			}
		}

		internal static void Added (Component c)
		{
			MonoBehaviour m = c as MonoBehaviour;
			if (m != null && !_building && !c.gameObject._prefab)
				Wake (m);
		}

		internal static void ActivationChanged (GameObject g, bool active)
		{
			if (_building || g._prefab)
				return;
			if (active)
				PlayOnAwake (g);
			foreach (MonoBehaviour m in g._components.OfType<MonoBehaviour> ().ToList ()) {
				if (!active)
					Disable (m);
				else if (!m._awoken)
					Wake (m);
				else if (m.enabled)
					Enable (m);
			}
		}

		internal static void EnabledChanged (Behaviour b)
		{
			MonoBehaviour m = b as MonoBehaviour;
			if (m == null || _building || b.gameObject._prefab)
				return;
			if (!m._awoken)
				Wake (m);
			else if (m.enabled)
				Enable (m);
			else
				Disable (m);
		}

		internal static void DestroyObject (GameObject g)
		{
			foreach (Transform t in g.transform.Tree ().Reverse ().ToList ()) {
				foreach (Component c in t.gameObject._components.ToList ())
					DestroyComponent (c);
				t.gameObject._destroyed = true;
			}
			if (g.transform.parent != null)
				g.transform.parent._children.Remove (g.transform);
		}

		internal static void DestroyComponent (Component c)
		{
			MonoBehaviour m = c as MonoBehaviour;
			if (m != null && m._awoken && !m._destroyed) {
				Disable (m);
				Call (m, "OnDestroy");
			}
			c._destroyed = true;
			c.gameObject._components.Remove (c);
		}

		internal static void Schedule (MonoBehaviour m, string method, float time, float rate)
		{
			_invokes.Add (new Scheduled { target = m, method = method, due = Time.time + time, rate = rate });
		}

		internal static void Cancel (MonoBehaviour m, string method)
		{
			_invokes.RemoveAll (s => s.target == m && (method == null || s.method == method));
		}

		static void RunInvokes ()
		{
			for (int guard = 0; guard < 10000; guard++) {
				Scheduled next = _invokes.Where (s => s.due <= Time.time).OrderBy (s => s.due).FirstOrDefault ();
				if (next == null)
					return;
				if (next.target._destroyed) {
					_invokes.Remove (next);
					continue;
				}
				if (next.rate >= 0)
					next.due += Math.Max (next.rate, 1e-4f);
				else
					_invokes.Remove (next);
				Call (next.target, next.method);
			}
		}

		/// <summary>Sends a message to every script of the object that has the method.</summary>
		public static bool Send (GameObject g, string method, params object[] args)
		{
			bool found = false;
			foreach (Component c in g._components.ToList ())
				if (c is MonoBehaviour && !c._destroyed)
					found |= Call (c, method, args);
			return found;
		}

		internal static bool Call (Component c, string method, params object[] args)
		{
			Type type = c.GetType ();
			string key = type.FullName + "." + method;
			MethodInfo[] found;
			if (!_methods.TryGetValue (key, out found)) {
				List<MethodInfo> list = new List<MethodInfo> ();
				for (Type t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
					list.AddRange (t.GetMethods (BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly).Where (mi => mi.Name == method));
				_methods [key] = found = list.ToArray ();
			}
			MethodInfo m = found.FirstOrDefault (mi => mi.GetParameters ().Length == args.Length) ?? found.FirstOrDefault (mi => mi.GetParameters ().Length == 0);
			if (m == null)
				return false;
			try {
				m.Invoke (c, m.GetParameters ().Length == 0 ? null : args);
			} catch (TargetInvocationException e) {
				Console.Error.WriteLine ("exception in {0}.{1}: {2}: {3}", type.Name, method, e.InnerException.GetType ().Name, e.InnerException.Message);
			}
			return true;
		}

		internal static T Copy<T> (T original, Action<Transform> place) where T : Object
		{
			GameObject source = original as GameObject ?? ((Component)(Object)original).gameObject;
			List<Transform> tree = source.transform.Tree ().ToList ();
			Dictionary<Object, Object> map = new Dictionary<Object, Object> ();
			bool building = _building;
			_building = true;
			try {
				foreach (Transform t in tree) {
					GameObject g = t.gameObject;
					GameObject copy = new GameObject (t == source.transform ? g.name + "(Clone)" : g.name, t is RectTransform ? new[] { typeof(RectTransform) } : new Type[0]);
					copy.tag = g.tag;
					copy.layer = g.layer;
					copy._active = g._active;
					map [g] = copy;
					map [t] = copy.transform;
					foreach (Component c in g._components.Where (c => !(c is Transform)))
						map [c] = copy.AddComponent (c.GetType ());
					if (t != source.transform)
						copy.transform.parent = (Transform)map [t.parent];
				}
				foreach (KeyValuePair<Object, Object> pair in map.Where (p => p.Key is Component).ToList ())
					CopyFields (pair.Key, pair.Value, map);
			} finally {
				_building = building;
			}
			GameObject root = (GameObject)map [source];
			root._active = true;
			if (place != null)
				place (root.transform);
			if (!_building)
				foreach (Transform t in root.transform.Tree ().ToList ()) {
					if (t.gameObject.activeInHierarchy)
						PlayOnAwake (t.gameObject);
					foreach (MonoBehaviour m in t.gameObject._components.OfType<MonoBehaviour> ().ToList ())
						Wake (m);
				}
			return (T)map [original];
		}

		static void CopyFields (Object from, Object to, Dictionary<Object, Object> map)
		{
			for (Type t = from.GetType (); t != typeof(Component); t = t.BaseType)
				foreach (FieldInfo f in t.GetFields (BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					if (f.IsPublic || f.IsDefined (typeof(SerializeField)))
						f.SetValue (to, Remap (f.GetValue (from), map));
		}

		static object Remap (object value, Dictionary<Object, Object> map)
		{
			Object o = value as Object;
			Object mapped;
			if (o != null && map.TryGetValue (o, out mapped))
				return mapped;
			Array a = value as Array;
			if (a != null) {
				Array copy = (Array)a.Clone ();
				for (int i = 0; i < a.Length; i++)
					copy.SetValue (Remap (a.GetValue (i), map), i);
				return copy;
			}
			return value;
		}
	}
}
