using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.Audio;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using UnityStandardAssets.CrossPlatformInput;

/// <summary>
/// Does Unity's part for the scripts: registers the four scenes, starts on scene 0 and carries
/// out the player's commands, one a line.
/// </summary>
public class Host
{
	const float FrameSeconds = 1f / 30;

	public Host (string prefsPath)
	{
		PlayerPrefs.path = prefsPath;
		Screen.width = 1280;
		Screen.height = 720;
		Screen.sleepTimeout = SleepTimeout.SystemSetting;
		Time.timeScale = 1;
		AudioListener.volume = 1;
		AudioMixerSnapshot.current = null;
		Input.acceleration = new Vector3 (0, 0, -1);
		foreach (string axis in new[] { "Horizontal", "Vertical", "Tilt Horizontal" })
			CrossPlatformInputManager.SetAxis (axis, 0);
		Engine.quitRequested = false;
		if (Engine.SceneIndex ("Boot") < 0) {
			Engine.AddScene ("Boot", Scenes.Boot);
			Engine.AddScene ("Splash", Scenes.Splash);
			Engine.AddScene ("Main Menu", Scenes.MainMenu);
			Engine.AddScene ("Gameplay", GameplayScene.Build);
		}
		Engine.LoadScene (0);
		Settle ();
	}

	/// <summary>Runs frames until no load is pending and the scene shown has had its first frame.</summary>
	static void Settle ()
	{
		for (int i = 0; i < 10 && (Engine.loadPending || Engine.sceneFresh) && !Engine.quitRequested; i++)
			Engine.Frame (FrameSeconds);
	}

	public bool done { get { return Engine.quitRequested; } }

	/// <summary>Carries out one command; one that can't be carried out says why in one line.</summary>
	public void Run (string line)
	{
		List<string> words = Split (line);
		if (words.Count == 0)
			return;
		try {
			Command (words [0], words.Skip (1).ToArray ());
			Settle ();
		} catch (Exception e) {
			Console.WriteLine ("error: " + (e is ArgumentException || e is FormatException ? e.Message : e.GetType ().Name + ": " + e.Message));
		}
	}

	static List<string> Split (string line)
	{
		List<string> words = new List<string> ();
		string word = null;
		bool quoted = false;
		foreach (char c in line.Trim ()) {
			if (c == '"')
				quoted = !quoted;
			else if (c == ' ' && !quoted) {
				if (word != null)
					words.Add (word);
				word = null;
			} else
				word += c;
		}
		if (word != null)
			words.Add (word);
		return words;
	}

	void Command (string name, string[] a)
	{
		switch (name) {
		case "load":
			Need (a, 1);
			int index;
			index = int.TryParse (a [0], out index) ? index : Engine.SceneIndex (a [0]);
			if (index < 0 || index > 3)
				throw new ArgumentException ("no scene " + a [0]);
			Engine.LoadScene (index);
			break;
		case "frames":
			Need (a, 1);
			float seconds = a.Length > 1 ? Number (a [1]) : FrameSeconds;
			for (int i = 0; i < int.Parse (a [0]) && !done; i++)
				Engine.Frame (seconds);
			break;
		case "click":
			Need (a, 1);
			Button button = Engine.objects.Where (g => g.name == a [0] && g.activeInHierarchy).Select (g => g.GetComponent<Button> ())
				.FirstOrDefault (b => b != null && b.enabled && b.interactable);
			if (button == null)
				throw new ArgumentException ("no active, interactable button " + a [0]);
			button.onClick.Invoke ();
			break;
		case "call":
			Need (a, 2);
			object[] args = a.Length > 2 ? new object[] { Value (a [2]) } : new object[0];
			if (!Engine.Send (Active (a [0]), a [1], args))
				throw new ArgumentException (a [0] + " has no method " + a [1]);
			break;
		case "axis":
			Need (a, 2);
			if (!new[] { "Horizontal", "Vertical", "Tilt Horizontal" }.Contains (a [0]))
				throw new ArgumentException ("no axis " + a [0]);
			CrossPlatformInputManager.SetAxis (a [0], Number (a [1]));
			break;
		case "tilt":
			Need (a, 3);
			Input.acceleration = new Vector3 (Number (a [0]), Number (a [1]), Number (a [2]));
			break;
		case "key":
			Need (a, 1);
			KeyCode key;
			if (!Enum.TryParse (a [0], true, out key))
				throw new ArgumentException ("no key " + a [0]);
			Input.PressKey (key);
			break;
		case "drag":
			Need (a, 3);
			GameObject area = Active (a [0]);
			PointerEventData data = new PointerEventData { delta = new Vector2 (Number (a [1]), Number (a [2])) };
			foreach (IBeginDragHandler h in area.GetComponents<IBeginDragHandler> ())
				h.OnBeginDrag (data);
			foreach (IDragHandler h in area.GetComponents<IDragHandler> ())
				h.OnDrag (data);
			foreach (IEndDragHandler h in area.GetComponents<IEndDragHandler> ())
				h.OnEndDrag (data);
			break;
		case "hit":
			Need (a, 2);
			GameObject target = Active (a [0]), by = Active (a [1]);
			ParticleSystem particles = by.GetComponent<ParticleSystem> ();
			if (particles == null || !particles.isPlaying && particles.emitted == 0)
				throw new ArgumentException (a [1] + " neither plays nor has emitted");
			Engine.Send (target, "OnParticleCollision", by);
			Engine.Send (by, "OnParticleCollision", target);
			break;
		case "show":
			if (a.Length == 0) {
				Console.WriteLine ("scene {0}: time scale {1}, volume {2}, screen {3}, snapshot {4}", Engine.sceneName, Time.timeScale, AudioListener.volume,
					Screen.sleepTimeout == SleepTimeout.NeverSleep ? "never sleeps" : "sleeps", AudioMixerSnapshot.current ? AudioMixerSnapshot.current.name : "none");
				foreach (GameObject g in Engine.objects.Where (g => g.transform.parent == null && g.activeSelf))
					Tree (g.transform, 1);
			} else
				Show (a [0]);
			break;
		case "prefs":
			Console.Write (PlayerPrefs.Text ());
			break;
		case "quit":
			Engine.quitRequested = true;
			break;
		default:
			throw new ArgumentException ("unknown command " + name + " (load, frames, click, call, axis, tilt, key, drag, hit, show, prefs, quit)");
		}
	}

	static void Need (string[] a, int count)
	{
		if (a.Length < count)
			throw new ArgumentException ("this command needs " + count + (count == 1 ? " word" : " words") + " after it");
	}

	static float Number (string s) { return float.Parse (s, CultureInfo.InvariantCulture); }

	static object Value (string s)
	{
		int i;
		float f;
		if (int.TryParse (s, out i))
			return i;
		return float.TryParse (s, NumberStyles.Float, CultureInfo.InvariantCulture, out f) ? (object)f : s;
	}

	static GameObject Active (string name)
	{
		GameObject g = GameObject.Find (name);
		if (g == null)
			throw new ArgumentException ("no active object " + name);
		return g;
	}

	static void Tree (Transform t, int depth)
	{
		Console.WriteLine (new string (' ', 2 * depth) + t.gameObject.name);
		for (int i = 0; i < t.childCount; i++)
			if (t.GetChild (i).gameObject.activeSelf)
				Tree (t.GetChild (i), depth + 1);
	}

	static void Show (string name)
	{
		GameObject g = Engine.objects.Where (o => o.name == name).OrderBy (o => o.activeInHierarchy ? 0 : 1).FirstOrDefault ();
		if (g == null)
			throw new ArgumentException ("no object " + name);
		Transform t = g.transform;
		Console.WriteLine ("{0}: {1}, position {2}, rotation {3}, scale {4}", name, g.activeInHierarchy ? "active" : g.activeSelf ? "inactive under an inactive parent" : "inactive", t.position, t.eulerAngles, t.localScale);
		foreach (Component c in g.GetComponents<Component> ().Where (c => !(c is Transform)))
			Console.WriteLine ("  " + c);
	}
}
