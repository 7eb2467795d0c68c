// Stand-in for the iTween tween plug-in, written from its callers in src/: each tween is a component on its target
// that, after "delay", moves its value to the target over "time", frame by frame; every ease type runs linearly and
// "ignoretimescale" tweens run on while timeScale is 0.
using System.Collections;
using UnityEngine;

public class iTween : MonoBehaviour {

	public enum EaseType { linear, easeInOutCubic, easeOutBounce }

	string kind;
	Hashtable args;
	float elapsed;
	System.Action<float> apply;

	public static Hashtable Hash(params object[] args) {
		var hash = new Hashtable(System.StringComparer.OrdinalIgnoreCase);
		for (int i = 0; i < args.Length; i += 2) hash[args[i]] = args[i + 1];
		return hash;
	}

	public static void MoveTo(GameObject target, Vector3 position, float time) => MoveTo(target, Hash("position", position, "time", time));
	public static void MoveTo(GameObject target, Hashtable args) => Add(target, "move", args);
	public static void MoveBy(GameObject target, Hashtable args) => Add(target, "moveby", args);
	public static void ScaleTo(GameObject target, Hashtable args) => Add(target, "scale", args);
	public static void RotateTo(GameObject target, Vector3 rotation, float time) => Add(target, "rotate", Hash("rotation", rotation, "time", time));
	public static void ValueTo(GameObject target, Hashtable args) => Add(target, "value", args);

	public static void Stop(GameObject target) {
		foreach (var tween in target.GetComponentsInChildren<iTween>()) if (tween.gameObject == target) Destroy(tween);
	}

	static void Add(GameObject target, string kind, Hashtable args) {
		var tween = target.AddComponent<iTween>();
		tween.kind = kind;
		tween.args = args;
	}

	float Get(string key, float value) => args.Contains(key) ? System.Convert.ToSingle(args[key]) : value;

	void Update() {
		elapsed += args.Contains("ignoretimescale") && (bool)args["ignoretimescale"] ? Engine.dt : Time.deltaTime;
		float t = elapsed - Get("delay", 0), time = Get("time", 1);
		if (t < 0) return;
		if (apply == null) Begin();
		apply(time > 0 ? System.Math.Min(t / time, 1) : 1);
		if (t >= time) Destroy(this);
	}

	// The start value is taken when the tween begins, after its delay.
	void Begin() {
		var tr = transform;
		Vector3 from = kind == "scale" ? tr.localScale : tr.position, to = from;
		System.Action<Vector3> set = v => tr.position = v;
		if (kind == "move") to = (Vector3)args["position"];
		if (kind == "moveby") to = from + new Vector3(Get("x", 0), Get("y", 0), Get("z", 0));
		if (kind == "scale") {
			to = args.Contains("scale") ? (Vector3)args["scale"] : new Vector3(Get("x", from.x), Get("y", from.y), Get("z", from.z));
			set = v => tr.localScale = v;
		}
		apply = k => set(Vector3.Lerp(from, to, k));
		var rotation = tr.rotation;
		if (kind == "rotate") apply = k => tr.rotation = Quaternion.Slerp(rotation, Quaternion.Euler((Vector3)args["rotation"]), k);
		if (kind == "value") apply = k => gameObject.SendMessage((string)args["onupdate"], Get("from", 0) + (Get("to", 0) - Get("from", 0)) * k);
	}
}
