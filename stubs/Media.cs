// Stand-in for Unity's particles, audio and animation: ParticleSystem, AudioSource, AudioClip,
// AudioListener, Animator, GUITexture and Sprite. Nothing is drawn or heard; each keeps the
// state a person would see or hear, shown by its ToString.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public class ParticleSystem : Component
	{
		public int maxParticles = 1000;
		public bool playOnAwake;
		bool _playing;
		int _emitted;

		public bool isPlaying { get { return _playing; } }
		public int emitted { get { return _emitted; } }

		IEnumerable<ParticleSystem> Systems (bool withChildren)
		{
			return withChildren ? transform.Tree ().SelectMany (t => t.gameObject.GetComponents<ParticleSystem> ()) : new[] { this };
		}

		public void Play (bool withChildren)
		{
			foreach (ParticleSystem p in Systems (withChildren))
				p._playing = true;
		}

		public void Stop (bool withChildren)
		{
			foreach (ParticleSystem p in Systems (withChildren))
				p._playing = false;
		}

		public void Clear (bool withChildren)
		{
			foreach (ParticleSystem p in Systems (withChildren))
				p._emitted = 0;
		}

		public void Emit (int count) { _emitted += count; }

		public override string ToString () { return string.Format ("ParticleSystem {0}, emitted {1}, max {2}", _playing ? "playing" : "stopped", _emitted, maxParticles); }
	}

	public class AudioClip : Object
	{
		public AudioClip (string name) { this.name = name; }
	}

	public static class AudioListener
	{
		public static float volume = 1;
	}

	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public bool loop;
		public float pitch = 1;
		public bool playOnAwake;
		bool _playing;
		AudioClip _lastShot;
		int _shots;

		/// <summary>
		/// Marks the source playing even with no clip, and it stays playing until Stop. In Unity a
		/// non-looping clip stops on its own when it ends.
		/// </summary>
		public void Play () { _playing = true; }
		public void Stop () { _playing = false; }

		public void PlayOneShot (AudioClip clip)
		{
			_lastShot = clip;
			_shots++;
		}

		public override string ToString ()
		{
			return string.Format ("AudioSource {0}{1}{2}, pitch {3:0.##}, one-shots {4}{5}", clip ? clip.name + " " : "", _playing ? "playing" : "stopped", loop ? " loop" : "",
				pitch, _shots, _lastShot ? ", last " + _lastShot.name : "");
		}
	}

	public class Animator : Behaviour
	{
		readonly Dictionary<int, float> _floats = new Dictionary<int, float> ();
		static readonly Dictionary<int, string> _names = new Dictionary<int, string> ();

		public static int StringToHash (string name)
		{
			// This polynomial hash gives ids that differ from Unity's own, so an id only matches
			// others made by this same method.
			int hash = 17;
			foreach (char c in name)
				hash = hash * 31 + c;
			_names [hash] = name;
			return hash;
		}

		public void SetFloat (int id, float value) { _floats [id] = value; }

		public override string ToString ()
		{
			return "Animator" + string.Concat (_floats.Select (p => string.Format (" {0}={1:0.###}", _names.ContainsKey (p.Key) ? _names [p.Key] : p.Key.ToString (), p.Value)));
		}
	}

	public class GUITexture : Behaviour
	{
		public Color color = Color.white;
		public override string ToString () { return "GUITexture color " + color; }
	}

	public class Sprite : Object
	{
		public Sprite (string name) { this.name = name; }
	}
}
