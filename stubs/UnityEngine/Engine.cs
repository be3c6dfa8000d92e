// Stand-in for the Unity host: the scene, the frame loop, keys and GUI clicks, driven by example/ and tests/; Show prints the scene.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine;

public static class Engine {
	internal static List<GameObject> scene = new List<GameObject>();
	internal static HashSet<string> keys = new HashSet<string>();
	internal static HashSet<string> lastKeys = new HashSet<string>();
	internal static List<string> drawn = new List<string>();
	internal static string click;
	static List<Routine> routines = new List<Routine>();
	static float time;
	static int frame;

	class Routine {
		public MonoBehaviour owner;
		public IEnumerator body;
		public int frame;
		public float until;
	}

	public static void Reset () {
		scene.Clear();
		routines.Clear();
		keys.Clear();
		lastKeys.Clear();
		drawn.Clear();
		click = null;
		time = 0;
		frame = 0;
	}

	public static GameObject Prefab (GameObject go) {
		foreach (Transform t in go.transform.Tree())
			scene.Remove(t.gameObject);
		return go;
	}

	public static void Click (string label) {
		click = label;
	}

	public static void Frame (params string[] held) {
		lastKeys = keys;
		keys = new HashSet<string>(held);
		foreach (MonoBehaviour b in Live<MonoBehaviour>().Where(b => !b.started)) {
			b.started = true;
			b.Call("Start");
		}
		foreach (MonoBehaviour b in Live<MonoBehaviour>().Where(b => b.started))
			b.Call("Update");
		drawn.Clear();
		// OnGUI runs once per frame here, where Unity calls it at least once per GUI event.
		foreach (MonoBehaviour b in Live<MonoBehaviour>().Where(b => b.started))
			b.Call("OnGUI");
		// Coroutines resume after OnGUI here, while Unity resumes those waiting on null or a time
		// right after Update.
		foreach (Routine r in routines.ToList())
			if (r.frame < frame && time >= r.until)
				Step(r);
		foreach (Animation a in Live<Animation>())
			a.Advance();
		click = null;
		time += Time.smoothDeltaTime;
		frame++;
	}

	internal static IEnumerable<T> Live<T> () where T : Component {
		return scene.SelectMany(o => o.components).OfType<T>().ToList().Where(c => !c.destroyed && c.gameObject.active);
	}

	internal static void Begin (MonoBehaviour owner, IEnumerator body) {
		Routine r = new Routine { owner = owner, body = body };
		routines.Add(r);
		Step(r);
	}

	static void Step (Routine r) {
		if (!r.owner.destroyed && r.body.MoveNext()) {
			r.frame = frame;
			r.until = time + (r.body.Current is WaitForSeconds w ? w.seconds : 0);
		} else
			routines.Remove(r);
	}

	public static void Show () {
		foreach (GameObject o in scene.Where(o => o.transform.above is null))
			Show(o.transform, "");
		foreach (string d in drawn)
			Console.WriteLine(d);
	}

	static void Show (Transform t, string indent) {
		if (!t.gameObject.active)
			return;
		Vector3 p = t.position;
		IEnumerable<string> parts = t.gameObject.components.Skip(1).Select(c => c switch {
			Renderer r => $"Renderer({r.material.color.r:F2}, {r.material.color.g:F2}, {r.material.color.b:F2})",
			Animation a when a.isPlaying => $"Animation({a.clip})",
			_ => c.GetType().Name
		});
		Console.WriteLine($"{indent}{t.name} ({p.x:F2}, {p.y:F2}, {p.z:F2}) {t.eulerAngles.y:F0}° {string.Join(" ", parts)}");
		foreach (Transform c in t.children)
			Show(c, indent + "  ");
	}
}
