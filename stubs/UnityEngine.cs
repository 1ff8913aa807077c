// Stand-in for the Unity engine (its 4.6 API): not the engine, only the objects, components,
// transforms and frame loop that the game's scripts call, doing for real what they rely on.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine {

	/// <summary>
	/// A point, a size or a set of angles.
	/// </summary>
	public struct Vector3 {

		/// <summary>
		/// The coordinates.
		/// </summary>
		public float x, y, z;

		/// <summary>
		/// The zero vector.
		/// </summary>
		public static readonly Vector3 zero = new Vector3(0, 0);

		/// <summary>
		/// Makes a vector.
		/// </summary>
		public Vector3 (float x, float y, float z = 0) {
			this.x = x;
			this.y = y;
			this.z = z;
		}

		/// <summary>
		/// Adds two vectors.
		/// </summary>
		public static Vector3 operator + (Vector3 a, Vector3 b) { return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z); }

		/// <summary>
		/// Subtracts two vectors.
		/// </summary>
		public static Vector3 operator - (Vector3 a, Vector3 b) { return new Vector3(a.x - b.x, a.y - b.y, a.z - b.z); }

		/// <summary>
		/// Scales a vector.
		/// </summary>
		public static Vector3 operator * (Vector3 a, float d) { return new Vector3(a.x * d, a.y * d, a.z * d); }
	}

	/// <summary>
	/// The base of everything the engine holds.
	/// </summary>
	public class Object {

		/// <summary>
		/// The name.
		/// </summary>
		public string name;

		/// <summary>
		/// Clones the object's whole hierarchy into the scene, points the references that lie inside
		/// the original at the clone's own, and wakes the clone.
		/// </summary>
		public static Object Instantiate (Object original) {
			GameObject root = original as GameObject ?? ((Component)original).gameObject;
			Dictionary<Object, Object> clones = new Dictionary<Object, Object>();
			foreach (GameObject go in root.Hierarchy()) {
				GameObject clone = (GameObject)go.MemberwiseClone();
				clone.name = go == root ? go.name + "(Clone)" : go.name;
				clone.prefab = false;
				clone.components = go.components.Select(c => (Component)c.MemberwiseClone()).ToList();
				for (int i = 0; i < go.components.Count; i++) {
					clones[go.components[i]] = clone.components[i];
				}
				clones[go] = clone;
				GameObject.all.Add(clone);
			}
			foreach (Object clone in clones.Values) {
				for (Type type = clone.GetType(); type != null; type = type.BaseType) {
					foreach (FieldInfo field in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)) {
						Object value = field.GetValue(clone) as Object;
						if (value != null && clones.ContainsKey(value)) {
							field.SetValue(clone, clones[value]);
						}
					}
				}
			}
			Engine.Each(0, "Awake");
			return clones[original];
		}

		/// <summary>
		/// Destroys a game object and its children.
		/// </summary>
		public static void Destroy (Object obj) {
			DestroyImmediate(obj);
		}

		/// <summary>
		/// Destroys a game object and its children at once, with their pending invokes.
		/// </summary>
		public static void DestroyImmediate (Object obj) {
			foreach (GameObject go in ((GameObject)obj).Hierarchy()) {
				go.destroyed = true;
				GameObject.all.Remove(go);
			}
			Engine.invokes.RemoveAll(call => call.behaviour.gameObject.destroyed);
		}

		/// <summary>
		/// Finds the components of a type on the objects active in the scene.
		/// </summary>
		public static T[] FindObjectsOfType<T> () where T : Component {
			return GameObject.all.Where(go => go.activeInHierarchy).SelectMany(go => go.GetComponents<T>()).ToArray();
		}
	}

	/// <summary>
	/// An object of the scene, or of a prefab.
	/// </summary>
	public sealed class GameObject : Object {

		/// <summary>
		/// Every game object, in the scene or in a prefab, in the order made.
		/// </summary>
		internal static List<GameObject> all = new List<GameObject>();

		/// <summary>
		/// The components; the transform comes first.
		/// </summary>
		internal List<Component> components = new List<Component>();

		/// <summary>
		/// Whether it is set active.
		/// </summary>
		private bool active = true;

		/// <summary>
		/// Whether it was destroyed.
		/// </summary>
		internal bool destroyed;

		/// <summary>
		/// Whether this root is a prefab: kept out of the running scene, a template for Instantiate.
		/// </summary>
		public bool prefab;

		/// <summary>
		/// Makes an object with a transform.
		/// </summary>
		public GameObject (string name) {
			this.name = name;
			all.Add(this);
			AddComponent<Transform>();
		}

		/// <summary>
		/// The transform.
		/// </summary>
		public Transform transform { get { return (Transform)components[0]; } }

		/// <summary>
		/// The renderer.
		/// </summary>
		public Renderer renderer { get { return GetComponent<Renderer>(); } }

		/// <summary>
		/// The animation.
		/// </summary>
		public Animation animation { get { return GetComponent<Animation>(); } }

		/// <summary>
		/// Whether it is set active.
		/// </summary>
		public bool activeSelf { get { return active; } }

		/// <summary>
		/// Whether it and its parents are active in the running scene.
		/// </summary>
		public bool activeInHierarchy {
			get { return active && !prefab && !destroyed && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
		}

		/// <summary>
		/// Activates or deactivates it.
		/// </summary>
		public void SetActive (bool value) {
			active = value;
		}

		/// <summary>
		/// Gets the first component of a type.
		/// </summary>
		public T GetComponent<T> () where T : Component {
			return components.OfType<T>().FirstOrDefault();
		}

		/// <summary>
		/// Gets the components of a type.
		/// </summary>
		public T[] GetComponents<T> () where T : Component {
			return components.OfType<T>().ToArray();
		}

		/// <summary>
		/// Adds a component.
		/// </summary>
		public T AddComponent<T> () where T : Component, new() {
			T component = new T();
			component.gameObject = this;
			components.Add(component);
			return component;
		}

		/// <summary>
		/// This object and all below it.
		/// </summary>
		internal List<GameObject> Hierarchy () {
			return new[] { this }.Concat(all.Where(go => go.transform.parent == transform).SelectMany(go => go.Hierarchy())).ToList();
		}
	}

	/// <summary>
	/// A part of a game object.
	/// </summary>
	public class Component : Object {

		/// <summary>
		/// The game object.
		/// </summary>
		public GameObject gameObject { get; internal set; }

		/// <summary>
		/// The transform.
		/// </summary>
		public Transform transform { get { return gameObject.transform; } }

		/// <summary>
		/// The renderer.
		/// </summary>
		public Renderer renderer { get { return gameObject.renderer; } }

		/// <summary>
		/// The animation.
		/// </summary>
		public Animation animation { get { return gameObject.animation; } }

		/// <summary>
		/// Gets the first component of a type on the same object.
		/// </summary>
		public T GetComponent<T> () where T : Component {
			return gameObject.GetComponent<T>();
		}

		/// <summary>
		/// Gets the components of a type on the same object.
		/// </summary>
		public T[] GetComponents<T> () where T : Component {
			return gameObject.GetComponents<T>();
		}
	}

	/// <summary>
	/// A script.
	/// </summary>
	public class MonoBehaviour : Component {

		/// <summary>
		/// 0 before Awake, 1 before Start, 2 after.
		/// </summary>
		internal int stage;

		/// <summary>
		/// Calls a method of this script by name after some seconds.
		/// </summary>
		public void Invoke (string methodName, float time) {
			Engine.invokes.Add((this, methodName, Time.time + time));
		}

		/// <summary>
		/// Calls a method of this script by name, if it has one.
		/// </summary>
		internal void Send (string methodName, params object[] args) {
			MethodInfo method = GetType().GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
			if (method != null) {
				method.Invoke(this, args);
			}
		}
	}

	/// <summary>
	/// The position, rotation and scale of an object, relative to its parent.
	/// </summary>
	public sealed class Transform : Component {

		/// <summary>
		/// The parent.
		/// </summary>
		public Transform parent;

		/// <summary>
		/// The position relative to the parent.
		/// </summary>
		public Vector3 localPosition;

		/// <summary>
		/// The angles relative to the parent; z turns it.
		/// </summary>
		public Vector3 localEulerAngles;

		/// <summary>
		/// The scale relative to the parent.
		/// </summary>
		public Vector3 localScale = new Vector3(1, 1, 1);

		/// <summary>
		/// The position in the world.
		/// </summary>
		public Vector3 position {
			get { return parent == null ? localPosition : parent.TransformPoint(localPosition); }
			set { localPosition = parent == null ? value : parent.InverseTransformPoint(value); }
		}

		/// <summary>
		/// The top of the hierarchy.
		/// </summary>
		public Transform root { get { return parent == null ? this : parent.root; } }

		/// <summary>
		/// Finds a child by name.
		/// </summary>
		public Transform Find (string name) {
			return GameObject.all.First(go => go.transform.parent == this && go.name == name).transform;
		}

		/// <summary>
		/// Turns a point of this object's space into the world's.
		/// </summary>
		public Vector3 TransformPoint (Vector3 point) {
			Vector3 local = Turn(new Vector3(point.x * localScale.x, point.y * localScale.y, point.z), localEulerAngles.z) + localPosition;
			return parent == null ? local : parent.TransformPoint(local);
		}

		/// <summary>
		/// Turns a point of the world into this object's space.
		/// </summary>
		public Vector3 InverseTransformPoint (Vector3 point) {
			Vector3 local = Turn((parent == null ? point : parent.InverseTransformPoint(point)) - localPosition, -localEulerAngles.z);
			return new Vector3(local.x / localScale.x, local.y / localScale.y, local.z);
		}

		/// <summary>
		/// The world box around a box of this object's space.
		/// </summary>
		internal Bounds Box (Vector3 min, Vector3 max) {
			Vector3[] corners = { TransformPoint(min), TransformPoint(max), TransformPoint(new Vector3(min.x, max.y)), TransformPoint(new Vector3(max.x, min.y)) };
			Vector3 low = new Vector3(corners.Min(c => c.x), corners.Min(c => c.y), position.z);
			Vector3 high = new Vector3(corners.Max(c => c.x), corners.Max(c => c.y), position.z);
			return new Bounds((low + high) * 0.5f, high - low);
		}

		/// <summary>
		/// Turns a vector by some degrees.
		/// </summary>
		private static Vector3 Turn (Vector3 v, float degrees) {
			double a = degrees * Math.PI / 180;
			return new Vector3((float)(v.x * Math.Cos(a) - v.y * Math.Sin(a)), (float)(v.x * Math.Sin(a) + v.y * Math.Cos(a)), v.z);
		}
	}

	/// <summary>
	/// An axis-aligned box.
	/// </summary>
	public struct Bounds {

		/// <summary>
		/// The centre and the size.
		/// </summary>
		public Vector3 center, size;

		/// <summary>
		/// Makes a box.
		/// </summary>
		public Bounds (Vector3 center, Vector3 size) {
			this.center = center;
			this.size = size;
		}

		/// <summary>
		/// The lowest corner.
		/// </summary>
		public Vector3 min { get { return center - size * 0.5f; } }

		/// <summary>
		/// The highest corner.
		/// </summary>
		public Vector3 max { get { return center + size * 0.5f; } }

		/// <summary>
		/// Whether the two boxes overlap in x and y.
		/// </summary>
		public bool Intersects (Bounds other) {
			return min.x <= other.max.x && other.min.x <= max.x && min.y <= other.max.y && other.min.y <= max.y;
		}
	}

	/// <summary>
	/// The frame loop, which the engine runs.
	/// </summary>
	public static class Engine {

		/// <summary>
		/// The pending invokes.
		/// </summary>
		internal static List<(MonoBehaviour behaviour, string method, float time)> invokes = new List<(MonoBehaviour, string, float)>();

		/// <summary>
		/// The pairs of colliders that overlap.
		/// </summary>
		private static HashSet<(Collider2D, Collider2D)> touching = new HashSet<(Collider2D, Collider2D)>();

		/// <summary>
		/// Empties the scene, to build a new one.
		/// </summary>
		public static void Clear () {
			GameObject.all.Clear();
			invokes.Clear();
			touching.Clear();
			Time.time = 0;
		}

		/// <summary>
		/// Plays one frame of the given length.
		/// </summary>
		public static void Frame (float seconds) {
			Time.deltaTime = seconds;
			Time.time += seconds;
			Each(0, "Awake");
			Each(1, "Start");
			Triggers();
			Each(2, "Update");
			foreach (var call in invokes.Where(call => call.time <= Time.time).OrderBy(call => call.time).ToList()) {
				if (invokes.Remove(call)) {
					call.behaviour.Send(call.method);
				}
			}
			foreach (Animation animation in Object.FindObjectsOfType<Animation>()) {
				animation.Sample(seconds);
			}
		}

		/// <summary>
		/// Sends a message to each active script at the given stage, and moves it on.
		/// </summary>
		internal static void Each (int stage, string message) {
			foreach (MonoBehaviour behaviour in Object.FindObjectsOfType<MonoBehaviour>()) {
				if (behaviour.gameObject.activeInHierarchy && behaviour.stage == stage) {
					behaviour.stage = Math.Min(stage + 1, 2);
					behaviour.Send(message);
				}
			}
		}

		/// <summary>
		/// Sends OnTriggerEnter2D to both objects of each pair of colliders that begin to overlap.
		/// </summary>
		private static void Triggers () {
			Collider2D[] colliders = Object.FindObjectsOfType<Collider2D>().Where(c => c.enabled).ToArray();
			HashSet<(Collider2D, Collider2D)> now = new HashSet<(Collider2D, Collider2D)>();
			for (int i = 0; i < colliders.Length; i++) {
				for (int j = i + 1; j < colliders.Length; j++) {
					Collider2D a = colliders[i], b = colliders[j];
					if (a.transform.root == b.transform.root || !a.bounds.Intersects(b.bounds)) {
						continue;
					}
					now.Add((a, b));
					if (!touching.Contains((a, b))) {
						foreach (MonoBehaviour behaviour in a.GetComponents<MonoBehaviour>()) {
							behaviour.Send("OnTriggerEnter2D", b);
						}
						foreach (MonoBehaviour behaviour in b.GetComponents<MonoBehaviour>()) {
							behaviour.Send("OnTriggerEnter2D", a);
						}
					}
				}
			}
			touching = now;
		}
	}

	/// <summary>
	/// The time of frames.
	/// </summary>
	public static class Time {

		/// <summary>
		/// The length of this frame, and the time since the scene began.
		/// </summary>
		public static float deltaTime, time;
	}

	/// <summary>
	/// Math on floats.
	/// </summary>
	public static class Mathf {

		/// <summary>
		/// The smaller.
		/// </summary>
		public static float Min (float a, float b) { return Math.Min(a, b); }

		/// <summary>
		/// The larger.
		/// </summary>
		public static float Max (float a, float b) { return Math.Max(a, b); }
	}

	/// <summary>
	/// Random numbers.
	/// </summary>
	public static class Random {

		/// <summary>
		/// The generator.
		/// </summary>
		private static System.Random generator = new System.Random();

		/// <summary>
		/// An int from min up to max, max left out.
		/// </summary>
		public static int Range (int min, int max) { return generator.Next(min, max); }

		/// <summary>
		/// A float from min to max.
		/// </summary>
		public static float Range (float min, float max) { return min + (float)generator.NextDouble() * (max - min); }
	}

	/// <summary>
	/// The device's screen, in pixels.
	/// </summary>
	public static class Screen {

		/// <summary>
		/// The width and the height.
		/// </summary>
		public static int width = 1000, height = 600;
	}

	/// <summary>
	/// The application.
	/// </summary>
	public static class Application {

		/// <summary>
		/// The name of the scene loaded.
		/// </summary>
		public static string loadedLevelName;
	}

	/// <summary>
	/// Settings kept between starts; here, in memory.
	/// </summary>
	public static class PlayerPrefs {

		/// <summary>
		/// The values.
		/// </summary>
		private static Dictionary<string, int> values = new Dictionary<string, int>();

		/// <summary>
		/// Gets a value, or the default when it is not set.
		/// </summary>
		public static int GetInt (string key, int defaultValue = 0) { return values.TryGetValue(key, out int value) ? value : defaultValue; }

		/// <summary>
		/// Sets a value.
		/// </summary>
		public static void SetInt (string key, int value) { values[key] = value; }

		/// <summary>
		/// Deletes every value.
		/// </summary>
		public static void DeleteAll () { values.Clear(); }
	}
}
