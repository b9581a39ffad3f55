// Stand-in for the Unity engine (namespace UnityEngine), the host of every script. It keeps the scene's
// objects and, one frame per Application.RunFrame, runs their Start and Update, coroutines, Invoke and
// Destroy on game time. No rendering, physics engine, scene files or serialization: the start builds the
// objects a scene would hold and fires what animations and physics would through GameObject.SendMessage.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine {
	public class Object {
		public string name;
		internal bool destroyed;

		// A destroyed object compares equal to null, as in Unity.
		static bool Dead (Object o) { return ReferenceEquals(o, null) || o.destroyed; }
		public static bool operator == (Object a, Object b) { return Dead(a) ? Dead(b) : ReferenceEquals(a, b); }
		public static bool operator != (Object a, Object b) { return !(a == b); }

		/// <summary>Copies a GameObject with its components and their fields; the copy's references to the
		/// original or its components point at the copy's own. Its Start runs in the next frame.</summary>
		public static Object Instantiate (Object original, Vector3 position, Quaternion rotation) {
			GameObject source = (GameObject)original;
			GameObject copy = new GameObject(source.name, source.tag);
			copy.activeSelf = source.activeSelf;
			Dictionary<Object, Object> own = new Dictionary<Object, Object> { { source, copy }, { source.transform, copy.transform } };
			foreach (Component c in source.components.Skip(1)) {
				Component clone = (Component)c.MemberwiseClone();
				own[c] = clone;
				copy.components.Add(clone);
			}
			foreach (Component c in copy.components.Skip(1))
				for (Type t = c.GetType(); t != typeof(Object); t = t.BaseType)
					foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)) {
						Object value = f.GetValue(c) as Object;
						if (f.IsDefined(typeof(NonSerializedAttribute))) f.SetValue(c, null);
						else if (!ReferenceEquals(value, null) && own.ContainsKey(value)) f.SetValue(c, own[value]);
					}
			copy.transform.localScale = source.transform.localScale;
			copy.transform.position = position;
			copy.transform.rotation = rotation;
			return copy;
		}

		/// <summary>Takes effect at the end of the frame, or of the first frame after the delay.</summary>
		public static void Destroy (Object obj, float t = 0) {
			Application.destroys.Add((obj, Time.time + t));
		}

		public override bool Equals (object other) { return ReferenceEquals(this, other); }
		public override int GetHashCode () { return base.GetHashCode(); }
	}

	public class GameObject : Object {
		internal List<Component> components = new List<Component>();
		public string tag;
		public bool activeSelf = true;
		public Transform transform;

		/// <summary>A prefab is kept out of the scene: it gets no Start or Update and is only copied.</summary>
		public GameObject (string name = "GameObject", string tag = "Untagged", bool prefab = false) {
			this.name = name;
			this.tag = tag;
			transform = AddComponent<Transform>();
			if (!prefab) Application.objects.Add(this);
		}

		public T AddComponent<T> () where T : Component, new() {
			T component = new T();
			component.gameObject = this;
			components.Add(component);
			return component;
		}

		public T GetComponent<T> () { return components.OfType<T>().FirstOrDefault(); }
		public void SetActive (bool value) { activeSelf = value; }
		public bool CompareTag (string tag) { return this.tag == tag; }

		public static GameObject FindGameObjectWithTag (string tag) {
			return Application.objects.FirstOrDefault(o => o.activeSelf && o.tag == tag);
		}

		public static GameObject Find (string name) {
			return Application.objects.FirstOrDefault(o => o.activeSelf && o.name == name);
		}

		/// <summary>Calls the named method on every script of this object that has it.</summary>
		public void SendMessage (string methodName, object value = null) {
			foreach (MonoBehaviour behaviour in components.OfType<MonoBehaviour>().ToList()) behaviour.Call(methodName, value);
		}
	}

	public class Component : Object {
		public GameObject gameObject;
		public Transform transform { get { return gameObject.transform; } }
		public T GetComponent<T> () { return gameObject.GetComponent<T>(); }
		public bool CompareTag (string tag) { return gameObject.CompareTag(tag); }
	}

	public class Transform : Component {
		public Vector3 position;
		public Quaternion rotation;
		public Vector3 localScale = new Vector3(1, 1, 1);
		public Transform parent;
	}

	public class Collider2D : Component {
	}

	public class MonoBehaviour : Component {
		[NonSerialized] internal bool started;

		internal void Call (string methodName, object value = null) {
			MethodInfo method = GetType().GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
			if (method != null) method.Invoke(this, method.GetParameters().Length == 0 ? null : new[] { value });
		}

		/// <summary>Runs the routine up to its first yield; a WaitForSeconds resumes it that much game time later.</summary>
		public void StartCoroutine (IEnumerator routine) {
			if (!routine.MoveNext()) return;
			WaitForSeconds wait = routine.Current as WaitForSeconds;
			Application.timers.Add((this, null, Time.time + (wait == null ? 0 : wait.seconds), () => StartCoroutine(routine)));
		}

		public void Invoke (string methodName, float time) {
			Application.timers.Add((this, methodName, Time.time + time, () => Call(methodName)));
		}

		public void CancelInvoke (string methodName) {
			Application.timers.RemoveAll(t => ReferenceEquals(t.owner, this) && t.name == methodName);
		}
	}

	public class WaitForSeconds {
		internal float seconds;
		public WaitForSeconds (float seconds) { this.seconds = seconds; }
	}

	public class SerializeField : Attribute {
	}

	public class TextAsset : Object {
		public string text;
	}

	/// <summary>Loads the files that ship in the output's Resources folder, named without their extension.</summary>
	public static class Resources {
		public static T Load<T> (string path) where T : Object {
			string file = Directory.GetFiles(Path.Combine(AppContext.BaseDirectory, "Resources"), path + ".*").FirstOrDefault();
			return file == null ? null : new TextAsset { name = path, text = File.ReadAllText(file) } as T;
		}
	}

	public static class Application {
		internal static List<GameObject> objects = new List<GameObject>();
		internal static List<(Object owner, string name, float at, Action run)> timers = new List<(Object, string, float, Action)>();
		internal static List<(Object obj, float at)> destroys = new List<(Object, float)>();
		public static string loadedLevelName;

		/// <summary>No scene files exist: the current objects are cleared and the level's name is kept.</summary>
		public static void LoadLevel (string name) {
			foreach (GameObject o in objects.ToList()) Kill(o);
			timers.Clear();
			destroys.Clear();
			loadedLevelName = name;
		}

		/// <summary>One frame: due Starts, then Updates, then due coroutines and Invokes, then due Destroys.</summary>
		public static void RunFrame (float deltaTime) {
			Time.deltaTime = deltaTime;
			Time.time += deltaTime;
			List<MonoBehaviour> live = objects.Where(o => o.activeSelf).SelectMany(o => o.components.OfType<MonoBehaviour>()).ToList();
			foreach (MonoBehaviour behaviour in live)
				if (!behaviour.started && !behaviour.destroyed) {
					behaviour.started = true;
					behaviour.Call("Start");
				}
			foreach (MonoBehaviour behaviour in live)
				if (!behaviour.destroyed && behaviour.gameObject.activeSelf) behaviour.Call("Update");
			foreach (var timer in timers.Where(t => t.at <= Time.time).ToList()) {
				timers.Remove(timer);
				if (!timer.owner.destroyed) timer.run();
			}
			foreach (var pending in destroys.Where(d => d.at <= Time.time).ToList()) {
				destroys.Remove(pending);
				Kill(pending.obj);
			}
			Input.pressed.Clear();
		}

		static void Kill (Object obj) {
			obj.destroyed = true;
			if (!(obj is GameObject gameObject)) return;
			objects.Remove(gameObject);
			foreach (Component component in gameObject.components) component.destroyed = true;
		}
	}

	public static class Time {
		public static float deltaTime;
		public static float time;
	}

	public enum KeyCode { Escape }

	public static class Input {
		internal static HashSet<KeyCode> pressed = new HashSet<KeyCode>();
		/// <summary>Holds the key down for the next frame.</summary>
		public static void Press (KeyCode key) { pressed.Add(key); }
		public static bool GetKeyDown (KeyCode key) { return pressed.Contains(key); }
	}

	public static class Random {
		static System.Random generator = new System.Random();
		public static int Range (int min, int max) { return generator.Next(min, max); }
	}

	public static class Mathf {
		public const float Rad2Deg = (float)(180 / Math.PI);
		public static float Atan2 (float y, float x) { return (float)Math.Atan2(y, x); }
		public static int RoundToInt (float f) { return (int)Math.Round(f); }
	}

	public struct Vector3 {
		public float x, y, z;
		public Vector3 (float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
		public static Vector3 forward { get { return new Vector3(0, 0, 1); } }
		public static Vector3 operator - (Vector3 a, Vector3 b) { return new Vector3(a.x - b.x, a.y - b.y, a.z - b.z); }

		public static float Distance (Vector3 a, Vector3 b) {
			Vector3 d = a - b;
			return (float)Math.Sqrt(d.x * d.x + d.y * d.y + d.z * d.z);
		}

		/// <summary>Moves at most maxDistanceDelta toward target and lands exactly on it.</summary>
		public static Vector3 MoveTowards (Vector3 current, Vector3 target, float maxDistanceDelta) {
			float distance = Distance(current, target);
			if (distance <= maxDistanceDelta || distance == 0) return target;
			float k = maxDistanceDelta / distance;
			return new Vector3(current.x + (target.x - current.x) * k, current.y + (target.y - current.y) * k, current.z + (target.z - current.z) * k);
		}
	}

	public struct Quaternion {
		public float x, y, z, w;
		public static Quaternion AngleAxis (float angle, Vector3 axis) {
			double half = angle * Math.PI / 360;
			float s = (float)Math.Sin(half);
			return new Quaternion { x = axis.x * s, y = axis.y * s, z = axis.z * s, w = (float)Math.Cos(half) };
		}
	}

	public struct Rect {
		public float x, y, width, height;
		public Rect (float x, float y, float width, float height) { this.x = x; this.y = y; this.width = width; this.height = height; }
	}
}
