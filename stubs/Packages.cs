// Stand-ins for the outside packages the scripts use: the phone's Java bridge
// (AndroidJavaClass, AndroidJavaObject, which print each call), the standard assets'
// CrossPlatformInputManager (axes set by the host), the waypoint mover SWS.splineMove, the tween
// namespace DG.Tweening (imported, nothing called) and the ad service AdsManager (prints each
// request; a video is always loaded).
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace UnityEngine
{
	public class AndroidJavaObject
	{
		protected readonly string _name;

		public AndroidJavaObject (string className, params object[] args)
		{
			_name = className;
			if (!(this is AndroidJavaClass))
				Console.WriteLine ("android: new {0}({1})", className, Args (args));
		}

		protected static string Args (object[] args) { return string.Join (", ", args.Select (a => a is string ? "\"" + a + "\"" : Convert.ToString (a))); }

		public T Call<T> (string methodName, params object[] args)
		{
			Console.WriteLine ("android: {0}.{1}({2})", _name, methodName, Args (args));
			// Nothing reaches Java: the call is only printed. The result is this same object when
			// an AndroidJavaObject is asked for, otherwise the type's default (0, false or null).
			return typeof(T) == typeof(AndroidJavaObject) ? (T)(object)this : default(T);
		}

		public void Call (string methodName, params object[] args) { Console.WriteLine ("android: {0}.{1}({2})", _name, methodName, Args (args)); }

		public T GetStatic<T> (string fieldName)
		{
			// A string field gives back its own name rather than the Java field's value; any other
			// type gets a new class named after the dotted field path.
			if (typeof(T) == typeof(string))
				return (T)(object)fieldName;
			return (T)(object)new AndroidJavaClass (_name + "." + fieldName);
		}

		public override string ToString () { return _name; }
	}

	public class AndroidJavaClass : AndroidJavaObject
	{
		public AndroidJavaClass (string className) : base (className)
		{
		}
	}
}

namespace UnityStandardAssets.CrossPlatformInput
{
	public static class CrossPlatformInputManager
	{
		static readonly Dictionary<string, float> _axes = new Dictionary<string, float> ();

		public static float GetAxis (string name)
		{
			float v;
			return _axes.TryGetValue (name, out v) ? v : 0;
		}

		public static void SetAxis (string name, float value) { _axes [name] = value; }
	}
}

namespace SWS
{
	/// <summary>Moves its object along the waypoints at speed units a second, looping.</summary>
	public class splineMove : MonoBehaviour
	{
		public Transform[] waypoints = new Transform[0];
		public float speed = 5;
		int _next;
		float _pausedUntil;

		void Update ()
		{
			if (waypoints.Length == 0 || Time.time < _pausedUntil)
				return;
			Vector3 target = waypoints [_next].position, to = target - transform.position;
			float step = speed * Time.deltaTime;
			if (to.magnitude <= step) {
				transform.position = target;
				_next = (_next + 1) % waypoints.Length;
			} else
				transform.position += to.normalized * step;
		}

		public void Pause (float seconds) { _pausedUntil = Time.time + seconds; }
		public void Resume () { _pausedUntil = 0; }
		bool paused { get { return Time.time < _pausedUntil; } }
		public override string ToString () { return "splineMove " + (paused ? "paused" : "moving") + " to waypoint " + _next; }
	}
}

namespace DG.Tweening
{
	internal static class DOTween
	{
	}
}

public class AdsManager
{
	public static readonly AdsManager Instance = new AdsManager ();
	public void ShowBannerAtBottom () { Console.WriteLine ("ad: banner at bottom"); }
	public void HideBanner () { Console.WriteLine ("ad: hide banner"); }
	public void ShowInterstitial () { Console.WriteLine ("ad: interstitial"); }
	public void ShowUnityAdd () { Console.WriteLine ("ad: video"); }
	public void ShowUnityRewardedVideo () { Console.WriteLine ("ad: rewarded video"); }
	public bool IsUnityReady () { return true; }
}
