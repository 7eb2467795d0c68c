// Stand-in for Unity's player loop, driven by the host: Boot starts a launch with its first scene, Frame runs one
// frame of fixed length (Start, FixedUpdate and a physics step, Update, Invoke, coroutines, LateUpdate, OnGUI, then
// a pending LoadLevel) and Asset makes a prefab. Collisions are not computed: the host sends OnCollisionEnter.
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine {

	public static class Engine {
		public const float dt = 0.02f;
		internal static List<GameObject> objects = new List<GameObject>();
		internal static List<(MonoBehaviour owner, string name, double at)> invokes = new List<(MonoBehaviour, string, double)>();
		internal static List<Routine> routines = new List<Routine>();
		internal static List<System.Action> later = new List<System.Action>();
		internal static double time, fixedTime, levelStart;
		internal static bool loading;
		internal static string pending;
		static Dictionary<(System.Type, string), MethodInfo> methods = new Dictionary<(System.Type, string), MethodInfo>();

		internal class Routine {
			public MonoBehaviour owner;
			public string name;
			public IEnumerator body;
		}

		public static void Boot(string scene) {
			foreach (var g in objects.ToArray()) g.Kill();
			invokes.Clear();
			routines.Clear();
			later.Clear();
			time = fixedTime = 0;
			Time.timeScale = 1;
			Random.seed = 0;
			Prime31.AdMobAndroidManager.Reset();
			Load(scene);
		}

		// Builds the scene the host registered, with Awake deferred until the Inspector's fields are set.
		static void Load(string scene) {
			foreach (var g in objects.ToArray()) if (!g.keep && g.transform.parent == null) g.Kill();
			int first = objects.Count;
			loading = true;
			Application.scenes[scene]();
			loading = false;
			Application.loadedLevelName = scene;
			levelStart = time;
			foreach (var g in objects.Skip(first).ToArray()) if (g.transform.parent == null) g.Wake();
		}

		// A prefab: an object that lives outside the scene, for Instantiate to copy.
		public static GameObject Asset(string name) {
			var g = new GameObject(name);
			g.asset = true;
			return g;
		}

		public static void Frame() {
			var due = later.ToArray();
			later.Clear();
			var all = Live<MonoBehaviour>().ToList();
			foreach (var c in all) if (!c.started && c.live) { c.started = true; c.Send("Start"); }
			if (Time.timeScale > 0) {
				foreach (var c in all) if (c.live) c.Send("FixedUpdate");
				float h = dt * Time.timeScale;
				foreach (var r in Live<Rigidbody>()) {
					if (r.constraints == RigidbodyConstraints.None) {
						r.velocity += (new Vector3(0, -9.81f, 0) + r.force) * h;
						r.transform.position += r.velocity * h;
					}
					r.force = Vector3.zero;
				}
				fixedTime += h;
			}
			time += dt * Time.timeScale;
			foreach (var a in due) a();
			var running = routines.ToArray();
			foreach (var c in all) if (c.live) c.Send("Update");
			foreach (var i in invokes.Where(i => i.at <= time).ToList()) {
				invokes.Remove(i);
				if (i.owner) i.owner.Send(i.name);
			}
			foreach (var r in running) {
				if (!routines.Contains(r)) continue;
				if (!r.owner.live) routines.Remove(r);
				else if (!(r.body.Current is WaitForSeconds w && w.until > time)) Step(r);
			}
			foreach (var c in all) if (c.live) c.Send("LateUpdate");
			foreach (var c in all) if (c.live) c.Send("OnGUI");
			Input.buttonDown = Input.buttonUp = false;
			if (pending != null) {
				var scene = pending;
				pending = null;
				Load(scene);
			}
		}

		internal static IEnumerable<T> Live<T>() where T : Component => objects.ToArray().SelectMany(g => g.components.OfType<T>()).Where(c => c.live);

		internal static MethodInfo Method(System.Type type, string name) {
			if (!methods.TryGetValue((type, name), out var m))
				methods[(type, name)] = m = type.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).Where(x => x.Name == name).OrderBy(x => x.GetParameters().Length).FirstOrDefault();
			return m;
		}

		// A coroutine runs until its first yield at once, then resumes once a frame when what it waits for is done.
		internal static void Begin(MonoBehaviour owner, string name, IEnumerator body) {
			var r = new Routine { owner = owner, name = name, body = body };
			routines.Add(r);
			Step(r);
		}

		static void Step(Routine r) {
			try {
				if (!r.body.MoveNext()) routines.Remove(r);
			} catch (System.Exception e) {
				System.Console.Error.WriteLine(e);
				routines.Remove(r);
			}
		}
	}
}
