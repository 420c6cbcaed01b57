// Stand-in for Unity's UI, audio mixer and event system packages: Text, Image, RawImage and
// Button (onClick wired by the scene, as Unity's inspector does), AudioMixerSnapshot, the drag
// handler interfaces and PointerEventData.
using System;
using System.Collections.Generic;

namespace UnityEngine.UI
{
	public class Text : Behaviour
	{
		public string text = "";
		public override string ToString () { return "Text \"" + text + "\""; }
	}

	public class Image : Behaviour
	{
		public Sprite sprite;
		public override string ToString () { return "Image " + (sprite ? sprite.name : "none"); }
	}

	public class RawImage : Behaviour
	{
		public Color color = Color.white;
		public override string ToString () { return "RawImage color " + color; }
	}

	public class Button : Behaviour
	{
		public class ButtonClickedEvent
		{
			readonly List<Action> _listeners = new List<Action> ();
			public void AddListener (Action call) { _listeners.Add (call); }

			public void Invoke ()
			{
				foreach (Action a in _listeners.ToArray ())
					a ();
			}
		}

		public bool interactable = true;
		public ButtonClickedEvent onClick = new ButtonClickedEvent ();
		public override string ToString () { return "Button" + (interactable ? "" : " not interactable"); }
	}
}

namespace UnityEngine.Audio
{
	public class AudioMixerSnapshot : Object
	{
		public AudioMixerSnapshot (string name) { this.name = name; }

		/// <summary>The snapshot in force: the one most recently transitioned to, none at the program's start.</summary>
		public static AudioMixerSnapshot current;

		public void TransitionTo (float timeToReach) { current = this; }
	}
}

namespace UnityEngine.EventSystems
{
	public class PointerEventData
	{
		public Vector2 delta;
	}

	public interface IBeginDragHandler
	{
		void OnBeginDrag (PointerEventData eventData);
	}

	public interface IDragHandler
	{
		void OnDrag (PointerEventData eventData);
	}

	public interface IEndDragHandler
	{
		void OnEndDrag (PointerEventData eventData);
	}
}
