// Stand-in for the Unity engine, not a rebuild: the scene's objects, their components and messages,
// Invoke, and a frame of 60 a second that the start runs with Engine.Frame.
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine {

	public static class Engine {
		internal static List<GameObject> objects = new List<GameObject>();
		internal static List<Object> doomed = new List<Object>();
		internal static List<Invocation> invokes = new List<Invocation>();

		public static void Clear() {
			objects.Clear(); doomed.Clear(); invokes.Clear(); Physics.touching.Clear();
			Time.time = 0; Time.timeScale = 1;
			Input.anyKey = false; Input.keysDown.Clear(); Input.click = null;
		}

		// A scene object: alive and not part of a prefab.
		internal static bool Live(GameObject g) {
			var root = g;
			while (root.transform.parent != null) root = root.transform.parent.gameObject;
			return !root.prefab && objects.Contains(g);
		}

		internal static List<T> Components<T>() {
			return objects.Where(Live).SelectMany(g => g.components.OfType<T>()).ToList();
		}

		internal static void Call(MonoBehaviour b, string method, params object[] args) {
			var m = b.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
			if (m != null && Live(b.gameObject)) m.Invoke(b, args);
		}

		internal static void Send(GameObject g, string method, params object[] args) {
			foreach (var b in g.components.OfType<MonoBehaviour>().ToList()) Call(b, method, args);
		}

		static void Send(string method) {
			foreach (var b in Components<MonoBehaviour>()) if (b.startCalled) Call(b, method);
		}

		public static void Frame() {
			// Each frame is a fixed sixtieth of a second times timeScale, with one FixedUpdate per
			// frame. This differs from Unity, where deltaTime follows real frame time and
			// FixedUpdate may run zero or several times a frame.
			Time.deltaTime = Time.timeScale / 60;
			Time.time += Time.deltaTime;
			foreach (var b in Components<MonoBehaviour>()) if (!b.startCalled) { b.startCalled = true; Call(b, "Start"); }
			Send("FixedUpdate");
			Physics.Step();
			Send("Update");
			foreach (var i in invokes.ToList())
				if (i.due <= Time.time && invokes.Contains(i)) {
					if (i.rate > 0) i.due += i.rate; else invokes.Remove(i);
					Call(i.behaviour, i.method);
				}
			foreach (var a in Components<Animation>()) a.Step();
			// OnGUI runs once for each event: layout, a click if there is one, then repaint.
			foreach (var type in new[] { EventType.Layout, EventType.MouseUp, EventType.Repaint })
				if (type != EventType.MouseUp || Input.click != null) {
					Event.current.type = type;
					GUI.drawn.Clear();
					Send("OnGUI");
				}
			foreach (var o in doomed.ToList()) Object.DestroyImmediate(o);
			doomed.Clear();
			Input.keysDown.Clear(); Input.click = null;
		}

		public static void Quit() {
			Send("OnApplicationQuit");
		}

		internal static List<GameObject> Children(GameObject g) {
			return objects.Where(o => o.transform.parent == g.transform).ToList();
		}

		internal static void Remove(GameObject g) {
			foreach (var child in Children(g)) Remove(child);
			objects.Remove(g);
		}
	}

	class Invocation {
		public MonoBehaviour behaviour;
		public string method;
		public float due, rate;
	}

	public class Object {
		public string name;

		// Clones the object (given a component, its whole object) with its children; references into
		// the original point at the clone's.
		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) {
			var map = new Dictionary<Object, Object>();
			var copy = Clone(original is Component c ? c.gameObject : (GameObject)original, map);
			copy.name += "(Clone)";
			foreach (var k in map.Values.OfType<Component>())
				for (var t = k.GetType(); t != null; t = t.BaseType)
					foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
						if (f.GetValue(k) is Object v && map.TryGetValue(v, out var n)) f.SetValue(k, n);
			copy.transform.position = position;
			copy.transform.rotation = rotation;
			foreach (var b in map.Values.OfType<MonoBehaviour>()) Engine.Call(b, "Awake");
			return map[original];
		}

		static GameObject Clone(GameObject g, Dictionary<Object, Object> map) {
			var copy = new GameObject(g.name) { tag = g.tag };
			map[g] = copy;
			copy.components.Clear();
			foreach (var c in g.components) {
				var k = (Component)c.MemberwiseClone();
				map[c] = k;
				copy.components.Add(k);
			}
			foreach (var child in Engine.Children(g)) Clone(child, map);
			return copy;
		}

		public static void Destroy(Object obj) {
			if (obj != null) Engine.doomed.Add(obj);
		}

		public static void DestroyObject(Object obj) {
			Destroy(obj);
		}

		public static void DestroyImmediate(Object obj) {
			// Only a GameObject is removed; destroying a component does nothing in this stub,
			// unlike Unity, which removes that component.
			if (obj is GameObject g) Engine.Remove(g);
		}
	}

	public class GameObject : Object {
		public string tag = "Untagged";
		// A prefab and its children are held out of the scene.
		public bool prefab;
		internal List<Component> components = new List<Component>();

		public GameObject(string name) {
			this.name = name;
			Engine.objects.Add(this);
			AddComponent<Transform>();
		}

		public Transform transform { get { return GetComponent<Transform>(); } }

		public T GetComponent<T>() {
			return components.OfType<T>().FirstOrDefault();
		}

		public T AddComponent<T>() where T : Component, new() {
			var c = new T { gameObject = this };
			components.Add(c);
			if (c is MonoBehaviour b) Engine.Call(b, "Awake");
			return c;
		}

		public static GameObject Find(string name) {
			return Engine.objects.Find(g => g.name == name && Engine.Live(g));
		}
	}

	public class Component : Object {
		public GameObject gameObject;
		public Transform transform { get { return gameObject.transform; } }
		public string tag { get { return gameObject.tag; } set { gameObject.tag = value; } }
		public Animation animation { get { return gameObject.GetComponent<Animation>(); } }
		public AudioSource audio { get { return gameObject.GetComponent<AudioSource>(); } }
		public Rigidbody rigidbody { get { return gameObject.GetComponent<Rigidbody>(); } }
	}

	public class Transform : Component {
		Vector3 local;
		Transform up;
		public Quaternion rotation;

		// World position; a child keeps its offset from its parent.
		public Vector3 position {
			// The offset ignores the parent's rotation and scale, unlike Unity, where a child's
			// world position follows both.
			get { return up == null ? local : up.position + local; }
			set { local = up == null ? value : value - up.position; }
		}

		public Transform parent {
			get { return up; }
			set { var p = position; up = value; position = p; }
		}
	}

	public class MonoBehaviour : Component {
		internal bool startCalled;

		public void Invoke(string methodName, float time) {
			InvokeRepeating(methodName, time, 0);
		}

		public void InvokeRepeating(string methodName, float time, float repeatRate) {
			Engine.invokes.Add(new Invocation { behaviour = this, method = methodName, due = Time.time + time, rate = repeatRate });
		}

		public void CancelInvoke(string methodName) {
			Engine.invokes.RemoveAll(i => i.behaviour == this && i.method == methodName);
		}
	}

	public static class Time {
		public static float deltaTime = 1 / 60f, timeScale = 1, time;
	}

	public static class Input {
		public static bool anyKey;
		public static HashSet<KeyCode> keysDown = new HashSet<KeyCode>();
		// A click at a GUI pixel (y from the top).
		public static Vector2? click;

		public static bool GetKeyDown(KeyCode key) {
			return keysDown.Contains(key);
		}
	}

	public enum KeyCode { F12 }

	public static class Screen {
		/// <summary>
		/// The size is fixed here, unlike Unity, where these values follow the actual screen or
		/// window.
		/// </summary>
		public const int width = 1024, height = 768;
	}

	public static class Debug {
		public static void Log(object message) {
			System.Console.WriteLine(message);
		}
	}
}
