// Stand-in for the Unity engine's GUI, sound and animation. Nothing is rendered or heard: each frame's
// drawn items are kept for the start to print, and each sound played is printed as a line.
using System.Collections.Generic;

namespace UnityEngine {

	// Blank placeholders that carry a name.
	public class Texture2D : Object {
		public int width, height;

		public Texture2D(int width, int height) {
			this.width = width; this.height = height;
		}
	}

	public class AudioClip : Object { }

	public class GUIStyle { }

	public struct Color {
		public float r, g, b;
		public static readonly Color black = new Color(), white = new Color { r = 1, g = 1, b = 1 };
	}

	public struct Rect {
		public float x, y, width, height;

		public Rect(float x, float y, float width, float height) {
			this.x = x; this.y = y; this.width = width; this.height = height;
		}

		public bool Contains(Vector2 point) {
			return point.x >= x && point.x < x + width && point.y >= y && point.y < y + height;
		}

		public override string ToString() {
			return "at " + x + "," + y + " size " + width + "x" + height;
		}
	}

	public enum EventType { Layout, MouseUp, Repaint }

	// The event that OnGUI is running for.
	public class Event {
		public static Event current = new Event();
		public EventType type;
	}

	public static class GUI {
		public static Color color;
		// What the last OnGUI drew, one line an item.
		public static List<string> drawn = new List<string>();

		public static void Label(Rect position, string text, GUIStyle style) {
			drawn.Add(text + " " + position);
		}

		public static void DrawTexture(Rect position, Texture2D image) {
			drawn.Add("[" + image.name + "] " + position);
		}

		public static void DrawTextureWithTexCoords(Rect position, Texture2D image, Rect texCoords) {
			DrawTexture(position, image);
		}

		// True for the click event when the click falls inside position.
		public static bool Button(Rect position, Texture2D image, GUIStyle style) {
			DrawTexture(position, image);
			return Event.current.type == EventType.MouseUp && Input.click is Vector2 click && position.Contains(click);
		}
	}

	public class AudioSource : Component {
		public AudioClip clip;
		public float pitch = 1;
		public bool isPlaying;

		public void Play() {
			isPlaying = true;
			PlayOneShot(clip);
		}

		public void Stop() {
			isPlaying = false;
		}

		public void PlayOneShot(AudioClip clip) {
			System.Console.WriteLine("play " + clip.name);
		}
	}

	public enum WrapMode { Once, Loop }

	// A named clip with a length and events: at a time, a method sent to the object's scripts.
	public class AnimationState {
		public string name;
		public float length;
		public WrapMode wrapMode;
		public (float time, string method)[] events = { };
	}

	public class Animation : Component {
		public List<AnimationState> clips = new List<AnimationState>();
		AnimationState playing;
		float time;

		public AnimationState this[string name] { get { return clips.Find(c => c.name == name); } }

		public bool isPlaying { get { return playing != null; } }

		public void Play() {
			Play(clips[0].name);
		}

		public void Play(string name) {
			playing = this[name];
			time = 0;
		}

		public void Rewind() {
			time = 0;
		}

		internal void Step() {
			if (playing == null) return;
			float from = time;
			time += Time.deltaTime;
			foreach (var e in playing.events)
				if (e.time > from && e.time <= time) Engine.Send(gameObject, e.method);
			if (time >= playing.length) {
				if (playing.wrapMode == WrapMode.Loop) time -= playing.length;
				else playing = null;
			}
		}
	}
}
