// Stand-in for the Unity engine's objects and components: only what src/ calls; no drawing, no physics.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine;

public class Object {
	internal bool destroyed;

	public virtual string name { get; set; }

	/// <summary>
	/// Only a GameObject can be cloned here, since a component fails the cast; Unity clones the
	/// component's GameObject and returns the copy's component.
	/// </summary>
	public static Object Instantiate (Object original) {
		return Copy((GameObject)original, null);
	}

	public static Object Instantiate (Object original, Vector3 position, Quaternion rotation) {
		GameObject copy = Copy((GameObject)original, null);
		copy.transform.Place(position, rotation.euler);
		return copy;
	}

	static GameObject Copy (GameObject original, Transform parent) {
		GameObject copy = new GameObject(original.name);
		copy.active = original.active;
		copy.transform.Place(original.transform.position, original.transform.eulerAngles);
		copy.transform.parent = parent;
		foreach (Component c in original.components.Skip(1))
			copy.Add(c.Copy());
		foreach (Transform child in original.transform.children)
			Copy(child.gameObject, copy.transform);
		return copy;
	}

	/// <summary>
	/// Destruction is immediate here; Unity delays it until after the current Update loop.
	/// </summary>
	public static void Destroy (Object o) {
		if (o is GameObject go) {
			go.transform.parent = null;
			foreach (Transform t in go.transform.Tree().ToList()) {
				Engine.scene.Remove(t.gameObject);
				t.gameObject.destroyed = true;
				t.gameObject.components.ForEach(c => c.destroyed = true);
			}
		} else if (o is Component c) {
			c.gameObject.components.Remove(c);
			c.destroyed = true;
		}
	}

	static bool Dead (Object o) {
		return o is null || o.destroyed;
	}

	public static bool operator == (Object a, Object b) {
		return Dead(a) ? Dead(b) : ReferenceEquals(a, b);
	}

	public static bool operator != (Object a, Object b) {
		return !(a == b);
	}

	public static implicit operator bool (Object o) {
		return !Dead(o);
	}
}

public class GameObject : Object {
	public Transform transform;
	internal List<Component> components = new List<Component>();
	internal bool active = true;

	public GameObject () : this("New Game Object") {
	}

	public GameObject (string name) {
		this.name = name;
		transform = (Transform)AddComponent(typeof(Transform));
		Engine.scene.Add(this);
	}

	public Renderer renderer {
		get { return (Renderer)GetComponent(typeof(Renderer)); }
	}

	public static GameObject Find (string name) {
		return Engine.scene.FirstOrDefault(o => o.active && o.name == name);
	}

	public Component GetComponent (Type type) {
		return components.FirstOrDefault(type.IsInstanceOfType);
	}

	public Component AddComponent (Type type) {
		return Add((Component)Activator.CreateInstance(type));
	}

	internal Component Add (Component c) {
		c.gameObject = this;
		components.Add(c);
		return c;
	}

	public void SetActiveRecursively (bool state) {
		foreach (Transform t in transform.Tree())
			t.gameObject.active = state;
	}
}

public class Component : Object {
	public GameObject gameObject;

	public override string name {
		get { return gameObject.name; }
		set { gameObject.name = value; }
	}

	public Transform transform {
		get { return gameObject.transform; }
	}

	public Rigidbody rigidbody {
		get { return (Rigidbody)gameObject.GetComponent(typeof(Rigidbody)); }
	}

	public Animation animation {
		get { return (Animation)gameObject.GetComponent(typeof(Animation)); }
	}

	public Component[] GetComponentsInChildren (Type type) {
		return transform.Tree().SelectMany(t => t.gameObject.components).Where(type.IsInstanceOfType).ToArray();
	}

	internal virtual Component Copy () {
		return (Component)MemberwiseClone();
	}
}

public class Transform : Component {
	Vector3 place;
	Vector3 angles;
	internal Transform above;
	internal List<Transform> children = new List<Transform>();

	public Vector3 position {
		get { return place; }
		set { Shift(value - place, 0); }
	}

	public Vector3 eulerAngles {
		get { return angles; }
	}

	public Transform parent {
		set {
			above?.children.Remove(this);
			above = value;
			above?.children.Add(this);
		}
	}

	/// <summary>
	/// Up ignores rotation here, and right uses only the y angle; in Unity both follow the full
	/// rotation.
	/// </summary>
	public Vector3 up {
		get { return Vector3.up; }
	}

	public Vector3 right {
		get { return Turn(Vector3.right, angles.y); }
	}

	/// <summary>
	/// Only a direct child with exactly this name is found; Unity also follows a path split by '/'.
	/// </summary>
	public Transform Find (string name) {
		return children.FirstOrDefault(c => c.name == name);
	}

	/// <summary>
	/// Only the y angle is applied here; Unity rotates about all three axes.
	/// </summary>
	public void Rotate (Vector3 eulers) {
		Shift(new Vector3(), eulers.y);
	}

	public void Translate (Vector3 translation) {
		Shift(Turn(translation, angles.y), 0);
	}

	public void DetachChildren () {
		foreach (Transform c in children.ToList())
			c.parent = null;
	}

	internal void Place (Vector3 position, Vector3 euler) {
		Shift(position - place, euler.y - angles.y);
		angles.x = euler.x;
		angles.z = euler.z;
	}

	internal IEnumerable<Transform> Tree () {
		return children.SelectMany(c => c.Tree()).Prepend(this);
	}

	void Shift (Vector3 move, float turn) {
		Vector3 pivot = place;
		foreach (Transform t in Tree()) {
			t.place = pivot + Turn(t.place - pivot, turn) + move;
			t.angles.y = Mathf.Repeat(t.angles.y + turn, 360);
		}
	}

	static Vector3 Turn (Vector3 v, float degrees) {
		double r = degrees * Math.PI / 180;
		float cos = (float)Math.Cos(r), sin = (float)Math.Sin(r);
		return new Vector3(v.x * cos + v.z * sin, v.y, v.z * cos - v.x * sin);
	}
}

public class Behaviour : Component {
}

public class MonoBehaviour : Behaviour {
	const BindingFlags Any = BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance;
	internal bool started;

	public void StartCoroutine (string methodName) {
		Engine.Begin(this, (IEnumerator)GetType().GetMethod(methodName, Any).Invoke(this, null));
	}

	public static void print (object message) {
		Console.WriteLine(message);
	}

	internal void Call (string method) {
		GetType().GetMethod(method, Any, Type.EmptyTypes)?.Invoke(this, null);
	}

	internal override Component Copy () {
		Component copy = (Component)Activator.CreateInstance(GetType());
		foreach (FieldInfo f in GetType().GetFields())
			f.SetValue(copy, f.GetValue(this));
		return copy;
	}
}

public class Camera : Component {
	public static Camera main {
		// Any live camera counts here; Unity takes the first enabled camera tagged MainCamera.
		get { return Engine.Live<Camera>().FirstOrDefault(); }
	}
}

public class Rigidbody : Component {
	public Vector3 velocity;
}

public class Renderer : Component {
	public Material material = new Material();

	internal override Component Copy () {
		Renderer copy = (Renderer)base.Copy();
		copy.material = new Material { color = material.color };
		return copy;
	}
}

public class Material {
	public Color color;
}

public class Animation : Component {
	Dictionary<string, AnimationState> states = new Dictionary<string, AnimationState>();
	internal string clip;

	/// <summary>
	/// An unknown name makes a new state here, where Unity gives null.
	/// </summary>
	public AnimationState this[string name] {
		get {
			if (!states.ContainsKey(name))
				states[name] = new AnimationState();
			return states[name];
		}
	}

	public bool isPlaying {
		get { return clip != null; }
	}

	public void Play (string animation) {
		clip = animation;
	}

	internal void Advance () {
		if (clip == null)
			return;
		AnimationState s = this[clip];
		s.time += Time.smoothDeltaTime * s.speed;
		if (s.time >= s.length) {
			s.time = 0;
			clip = null;
		}
	}

	internal override Component Copy () {
		Animation copy = (Animation)base.Copy();
		copy.states = states.ToDictionary(p => p.Key, p => (AnimationState)p.Value.Copy());
		return copy;
	}
}

public class AnimationState {
	public float time;
	public float length = 1;
	public float speed = 1;
	public int layer;

	internal object Copy () {
		return MemberwiseClone();
	}
}
