// Stand-in for Unity's runtime services: Time, PlayerPrefs (a key=value text file), Input,
// KeyCode, Screen, SleepTimeout and Application. The host sets the prefs path, the screen size,
// the device's acceleration and the keys pressed.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
	public static class Time
	{
		public static float timeScale = 1;
		public static float deltaTime { get; internal set; }
		public static float time { get; internal set; }
	}

	public static class PlayerPrefs
	{
		static string _path;
		static Dictionary<string, int> _values = new Dictionary<string, int> ();

		/// <summary>The file the prefs are kept in; setting it reads the file, if there is one.</summary>
		public static string path {
			get { return _path; }
			set {
				_path = value;
				_values = new Dictionary<string, int> ();
				if (File.Exists (value))
					foreach (string line in File.ReadAllLines (value)) {
						int eq = line.LastIndexOf ('=');
						int v;
						if (eq > 0 && int.TryParse (line.Substring (eq + 1), out v))
							_values [line.Substring (0, eq)] = v;
					}
			}
		}

		public static int GetInt (string key, int defaultValue)
		{
			int v;
			return _values.TryGetValue (key, out v) ? v : defaultValue;
		}

		public static int GetInt (string key) { return GetInt (key, 0); }

		public static void SetInt (string key, int value)
		{
			_values [key] = value;
			Save ();
		}

		public static string Text () { return string.Concat (_values.Select (p => p.Key + "=" + p.Value + "\n")); }

		static void Save ()
		{
			if (_path != null)
				File.WriteAllText (_path, Text ());
		}
	}

	public enum KeyCode
	{
		Escape
	}

	public static class Input
	{
		static readonly HashSet<KeyCode> _pressed = new HashSet<KeyCode> (), _down = new HashSet<KeyCode> ();
		public static Vector3 acceleration { get; set; }
		public static bool GetKeyDown (KeyCode key) { return _down.Contains (key); }

		/// <summary>Host: the key reads as pressed down during the next frame.</summary>
		public static void PressKey (KeyCode key) { _pressed.Add (key); }

		internal static void BeginFrame ()
		{
			_down.UnionWith (_pressed);
			_pressed.Clear ();
		}

		internal static void EndFrame () { _down.Clear (); }
	}

	public static class SleepTimeout
	{
		public const int NeverSleep = -1;
		public const int SystemSetting = -2;
	}

	public static class Screen
	{
		public static int width = 1280, height = 720;
		public static int sleepTimeout = SleepTimeout.SystemSetting;
	}

	public static class Application
	{
		public static void LoadLevel (int index) { Engine.RequestLoad (index); }
		public static void LoadLevel (string name) { Engine.RequestLoad (Engine.SceneIndex (name)); }
		public static void OpenURL (string url) { Console.WriteLine ("open url: " + url); }

		public static void Quit ()
		{
			Console.WriteLine ("quit");
			Engine.quitRequested = true;
		}
	}
}
