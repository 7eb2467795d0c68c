// Stand-in for Unity's engine (namespace UnityEngine): only the types and members that src/ calls, doing their
// work plainly, with no drawing, no sound and no collision detection. Engine.cs runs the player loop.
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine {

	public class Object {
		public string name;
		internal bool destroyed;
		internal Object Clone() => (Object)MemberwiseClone();

		// As in Unity, a destroyed object equals null.
		public static bool operator ==(Object a, Object b) => a is null || a.destroyed ? b is null || b.destroyed : ReferenceEquals(a, b);
		public static bool operator !=(Object a, Object b) => !(a == b);
		public static implicit operator bool(Object o) => o != null;

		public static void Destroy(Object o) {
			// Destroy acts at once here, and the object equals null on the next line. Unity waits
			// until the end of the frame and sends OnDisable and OnDestroy, which this stub never
			// sends.
			if (o is GameObject g) g.Kill();
			else if (o is Component c && o) { c.destroyed = true; c.gameObject.components.Remove(c); }
		}

		public static void DontDestroyOnLoad(Object o) {
			((o as GameObject) ?? ((Component)o).gameObject).keep = true;
		}

		public static T FindObjectOfType<T>() where T : Component => Engine.Live<T>().FirstOrDefault();

		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) {
			// Here the original must be a GameObject. Unity also accepts a component, cloning its
			// object and returning the copied component, where this cast throws.
			var g = (GameObject)Instantiate(original);
			g.transform.position = position;
			g.transform.rotation = rotation;
			return g;
		}

		// A deep copy of the hierarchy whose references into it point at the copy.
		public static Object Instantiate(Object original) {
			var map = new Dictionary<Object, Object>();
			var g = ((GameObject)original).Copy(map, null);
			foreach (var c in map.Values.OfType<Component>())
				for (var t = c.GetType(); t != typeof(Component); t = t.BaseType)
					foreach (var f in t.GetFields(System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.DeclaredOnly)) {
						if (f.GetValue(c) is Object o && map.TryGetValue(o, out var copy)) f.SetValue(c, copy);
						if (f.GetValue(c) is Object[] a) {
							a = (Object[])a.Clone();
							for (int i = 0; i < a.Length; i++) if (a[i] is not null && map.TryGetValue(a[i], out var e)) a[i] = e;
							f.SetValue(c, a);
						}
					}
			g.Wake();
			return g;
		}
	}

	public class GameObject : Object {
		internal List<Component> components = new List<Component>();
		internal bool asset, keep, active = true;
		public Transform transform;
		public string tag = "Untagged";

		public GameObject(string name = "GameObject") {
			this.name = name;
			components.Add(transform = new Transform { gameObject = this });
			Engine.objects.Add(this);
		}

		public bool activeSelf => active;
		public bool activeInHierarchy => active && !asset && !destroyed && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);
		public Rigidbody rigidbody => GetComponent<Rigidbody>();

		public T AddComponent<T>() where T : Component, new() {
			var c = new T { gameObject = this };
			components.Add(c);
			if (activeInHierarchy && !Engine.loading) c.Wake();
			return c;
		}

		public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();
		/// <summary>
		/// Inactive children are searched too, whereas Unity's parameterless
		/// GetComponentsInChildren skips inactive objects.
		/// </summary>
		public T[] GetComponentsInChildren<T>() => components.OfType<T>().Concat(transform.children.SelectMany(t => t.gameObject.GetComponentsInChildren<T>())).ToArray();

		// As in Unity, only a change of state wakes the hierarchy: activating an active object calls no OnEnable.
		public void SetActive(bool value) {
			if (active == value) return;
			// Deactivating sends no OnDisable here, unlike Unity.
			active = value;
			if (value) Wake();
		}

		public void SendMessage(string methodName, object value = null) {
			// A method that no component has is ignored silently, whereas Unity's default
			// SendMessage logs an error when no receiver is found.
			foreach (var c in components.ToArray()) c.Send(methodName, value);
		}

		// Awake once, then OnEnable, for each script in the active hierarchy.
		internal void Wake() {
			if (!activeInHierarchy || Engine.loading) return;
			foreach (var c in components.ToArray()) c.Wake();
			foreach (var t in transform.children.ToArray()) t.gameObject.Wake();
		}

		internal void Kill() {
			if (!this) return;
			foreach (var t in transform.children.ToArray()) t.gameObject.Kill();
			foreach (var c in components) c.destroyed = true;
			destroyed = true;
			transform.parent = null;
			Engine.objects.Remove(this);
		}

		internal GameObject Copy(Dictionary<Object, Object> map, Transform parent) {
			var g = (GameObject)MemberwiseClone();
			g.asset = false;
			g.components = new List<Component>();
			Engine.objects.Add(g);
			foreach (var c in components) {
				var k = (Component)c.Clone();
				k.gameObject = g;
				k.awoken = k.started = false;
				g.components.Add(k);
				map[c] = k;
			}
			g.transform = (Transform)map[transform];
			g.transform.children = new List<Transform>();
			g.transform.parentTransform = null;
			g.transform.parent = parent;
			foreach (var t in transform.children) t.gameObject.Copy(map, g.transform);
			return g;
		}
	}

	public class Component : Object {
		public GameObject gameObject;
		internal bool awoken, started;

		public Transform transform => gameObject.transform;
		public GUITexture guiTexture => GetComponent<GUITexture>();
		public T GetComponent<T>() => gameObject.GetComponent<T>();
		public T[] GetComponentsInChildren<T>() => gameObject.GetComponentsInChildren<T>();

		internal bool live => !destroyed && gameObject.activeInHierarchy && (this is not Behaviour b || b.enabled);

		internal void Wake() {
			if (!awoken) { awoken = true; Send("Awake"); }
			if (live) Send("OnEnable");
		}

		// Calls a message method by name, private ones too, as Unity does; an exception is logged, not thrown.
		internal void Send(string methodName, object value = null) {
			var m = Engine.Method(GetType(), methodName);
			try {
				m?.Invoke(this, m.GetParameters().Length == 0 ? null : new[] { value });
			} catch (System.Reflection.TargetInvocationException e) {
				System.Console.Error.WriteLine(e.InnerException);
			}
		}
	}

	public class Behaviour : Component {
		public bool enabled = true;
	}

	public class MonoBehaviour : Behaviour {
		public static void print(object message) => System.Console.WriteLine(message);

		public void Invoke(string methodName, float time) => Engine.invokes.Add((this, methodName, Engine.time + time));

		public void StartCoroutine(string methodName) => Engine.Begin(this, methodName, (IEnumerator)Engine.Method(GetType(), methodName).Invoke(this, null));
		public void StartCoroutine(IEnumerator routine) => Engine.Begin(this, null, routine);
		public void StopCoroutine(string methodName) => Engine.routines.RemoveAll(r => r.owner == this && r.name == methodName);
	}

	public class Transform : Component {
		internal Transform parentTransform;
		internal List<Transform> children = new List<Transform>();
		public Vector3 localPosition;
		public Vector3 localScale = new Vector3(1, 1, 1);
		public Quaternion rotation = Quaternion.identity;

		public Transform parent {
			get => parentTransform;
			set { parentTransform?.children.Remove(this); parentTransform = value; value?.children.Add(this); }
		}

		// Parents translate their children; their scale and rotation are not applied.
		public Vector3 position {
			get => parentTransform ? parentTransform.position + localPosition : localPosition;
			set => localPosition = parentTransform ? value - parentTransform.position : value;
		}
	}

	public struct Vector3 {
		public float x, y, z;
		public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
		public static Vector3 zero => new Vector3(0, 0, 0);
		public static Vector3 up => new Vector3(0, 1, 0);
		public static Vector3 right => new Vector3(1, 0, 0);
		public static Vector3 left => new Vector3(-1, 0, 0);
		public float magnitude => (float)System.Math.Sqrt(x * x + y * y + z * z);
		public Vector3 normalized => magnitude > 1e-5f ? this / magnitude : zero;
		public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
		public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
		public static Vector3 operator *(Vector3 a, float d) => new Vector3(a.x * d, a.y * d, a.z * d);
		public static Vector3 operator *(float d, Vector3 a) => a * d;
		public static Vector3 operator /(Vector3 a, float d) => a * (1 / d);
		public static float Distance(Vector3 a, Vector3 b) => (a - b).magnitude;
		public static Vector3 Lerp(Vector3 a, Vector3 b, float t) => a + (b - a) * t;
		public static implicit operator Vector3(Vector2 v) => new Vector3(v.x, v.y, 0);
	}

	public struct Vector2 {
		public float x, y;
		public Vector2(float x, float y) { this.x = x; this.y = y; }
	}

	public struct Quaternion {
		public float x, y, z, w;
		public Quaternion(float x, float y, float z, float w) { this.x = x; this.y = y; this.z = z; this.w = w; }
		public static Quaternion identity => new Quaternion(0, 0, 0, 1);
		static Quaternion Of(System.Numerics.Quaternion q) => new Quaternion(q.X, q.Y, q.Z, q.W);
		// Unity turns about z, then x, then y: roll, pitch, yaw.
		public static Quaternion Euler(Vector3 e) => Of(System.Numerics.Quaternion.CreateFromYawPitchRoll(e.y * Mathf.Deg2Rad, e.x * Mathf.Deg2Rad, e.z * Mathf.Deg2Rad));
		public static Quaternion LookRotation(Vector3 f) => Of(System.Numerics.Quaternion.CreateFromYawPitchRoll((float)System.Math.Atan2(f.x, f.z), -(float)System.Math.Atan2(f.y, System.Math.Sqrt(f.x * f.x + f.z * f.z)), 0));
		public static Quaternion Slerp(Quaternion a, Quaternion b, float t) => Of(System.Numerics.Quaternion.Slerp(new System.Numerics.Quaternion(a.x, a.y, a.z, a.w), new System.Numerics.Quaternion(b.x, b.y, b.z, b.w), System.Math.Clamp(t, 0, 1)));
	}

	public struct Color {
		public float r, g, b, a;
		public Color(float r, float g, float b, float a = 1) { this.r = r; this.g = g; this.b = b; this.a = a; }
		public static Color white => new Color(1, 1, 1);
		public static Color green => new Color(0, 1, 0);
		public static Color red => new Color(1, 0, 0);
	}

	public struct Rect {
		public float x, y, width, height;
		public Rect(float x, float y, float width, float height) { this.x = x; this.y = y; this.width = width; this.height = height; }
	}

	public static class Mathf {
		public const float Deg2Rad = (float)System.Math.PI / 180;
		public static float Abs(float f) => System.Math.Abs(f);
	}

	public static class Random {
		static System.Random random = new System.Random(0);
		public static int seed { set { random = new System.Random(value); } }
		public static int Range(int min, int max) => random.Next(min, max);
		public static float Range(float min, float max) => min + (float)random.NextDouble() * (max - min);
	}

	public static class Time {
		public static float timeScale = 1;
		public static float deltaTime => Engine.dt * timeScale;
		public static float fixedTime => (float)Engine.fixedTime;
		public static float timeSinceLevelLoad => (float)(Engine.time - Engine.levelStart);
	}

	// The host sets the screen and the pointer; a button press or release lasts one frame.
	public static class Screen {
		/// <summary>
		/// Fixed at 1920 by 1080, whereas Unity reports the real screen size.
		/// </summary>
		public static int width = 1920, height = 1080;
	}

	public static class Input {
		public static Vector3 mousePosition;
		public static bool buttonDown, buttonUp;
		/// <summary>
		/// The button number is ignored, so every button reads as the one the host pressed; Unity
		/// tells the buttons apart.
		/// </summary>
		public static bool GetMouseButtonDown(int button) => buttonDown;
		public static bool GetMouseButtonUp(int button) => buttonUp;
	}

	public static class Application {
		public static Dictionary<string, System.Action> scenes = new Dictionary<string, System.Action>();
		public static string loadedLevelName;
		public static void LoadLevel(string name) => Engine.pending = name;
	}

	// Kept in a file, one "key<TAB>value" a line, so that a later launch sees them.
	public static class PlayerPrefs {
		public static string path = "PlayerPrefs.txt";
		static Dictionary<string, string> All() => File.Exists(path) ? File.ReadAllLines(path).Select(l => l.Split('\t', 2)).ToDictionary(p => p[0], p => p[1]) : new Dictionary<string, string>();
		static void Set(string key, string value) {
			var all = All();
			all[key] = value;
			File.WriteAllLines(path, all.Select(p => p.Key + "\t" + p.Value));
		}
		public static bool HasKey(string key) => All().ContainsKey(key);
		public static string GetString(string key) => All().GetValueOrDefault(key, "");
		public static void SetString(string key, string value) => Set(key, value);
		public static int GetInt(string key, int defaultValue = 0) => All().TryGetValue(key, out var v) ? int.Parse(v) : defaultValue;
		public static void SetInt(string key, int value) => Set(key, value.ToString());
	}

	// Reads file:// and http:// addresses; a failed read leaves the text empty and is logged.
	public class WWW {
		public string text = "";
		public WWW(string url) {
			// The whole text is read before the constructor returns. Unity's WWW starts the
			// download and returns at once, filling in text when the download is done.
			try {
				text = url.StartsWith("file:") ? File.ReadAllText(new System.Uri(url).LocalPath) : new System.Net.Http.HttpClient().GetStringAsync(url).Result;
			} catch (System.Exception e) {
				System.Console.Error.WriteLine(e.Message);
			}
		}
	}

	public class WaitForSeconds {
		internal double until;
		public WaitForSeconds(float seconds) { until = Engine.time + seconds; }
	}

	public class Camera : Behaviour {
		public float orthographicSize = 5;
		/// <summary>
		/// The first live camera of any tag, whereas Unity's Camera.main looks for a camera tagged
		/// MainCamera.
		/// </summary>
		public static Camera main => FindObjectOfType<Camera>();
	}

	public class Sprite : Object {
		public Rect rect;
	}

	public class SpriteRenderer : Component {
		public bool enabled = true;
		public Sprite sprite;
		public Color color = Color.white;
		public int sortingOrder;
	}

	public class Animator : Behaviour {
		public string state;
		public void Play(string stateName) => state = stateName;
	}

	public class AudioSource : Behaviour {
		public bool isPlaying;
		public void Play() => isPlaying = true;
		public void Stop() => isPlaying = false;
	}

	public class GUITexture : Behaviour {
		public Color color;
		public Rect pixelInset;
	}

	public class GUIStyle {
	}

	public static class GUI {
		public static string label;
		public static void Label(Rect position, string text, GUIStyle style) => label = text;
	}

	public enum RigidbodyConstraints { None = 0, FreezeAll = 126 }

	public class Rigidbody : Component {
		public Vector3 velocity;
		public RigidbodyConstraints constraints;
		internal Vector3 force;
		public void AddForce(Vector3 f) => force += f;
	}

	public class ParticleEmitter : Component {
		public bool emit = true;
	}

	public class Collision {
	}

	public struct RaycastHit {
	}

	public class HideInInspector : System.Attribute {
	}
}
