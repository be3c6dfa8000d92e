// Unity's part: builds a scene of src/'s scripts on the engine stand-in and runs it on typed commands.
using System;
using UnityEngine;

public static class Scenes {
	/// <summary>
	/// Each line read from standard input runs as a command, after which the scene tree and this
	/// frame's GUI text are printed; the loop ends with the input.
	/// </summary>
	public static void Main (string[] args) {
		Build(args[0]);
		string line;
		while ((line = Console.ReadLine()) != null) {
			Run(line);
			Engine.Show();
		}
	}

	/// <summary>
	/// 'click LABEL' runs one frame with that click and no key held. Otherwise the words are held
	/// keys with an optional count last: 'up 3' runs three frames holding up and then one empty
	/// frame that releases it, while '5' runs five empty frames.
	/// </summary>
	public static void Run (string line) {
		string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
		if (words.Length > 0 && words[0] == "click") {
			// Cutting the five letters of click and trimming keeps inner spaces, so 'click New
			// robot' clicks the label 'New robot'.
			Engine.Click(line.Trim().Substring(5).Trim());
			Engine.Frame();
			return;
		}
		int count;
		if (words.Length > 0 && int.TryParse(words[^1], out count))
			words = words[..^1];
		else
			count = 1;
		for (int i = 0; i < count; i++)
			Engine.Frame(words);
		if (words.Length > 0)
			Engine.Frame();
	}

	public static void Build (string scene) {
		// Clearing the engine first lets a scene be built again in one process; an unknown scene
		// name throws.
		Engine.Reset();
		if (scene == "walker")
			Walker();
		else if (scene == "vehicle")
			Vehicle(typeof(PlayerControls2), "Wheel1", "Wheel2", "Wheel3", "Wheel4");
		else if (scene == "cart")
			Vehicle(typeof(PlayerControls), "Box", "Wheels");
		else if (scene == "robot")
			Robots();
		else if (scene == "test")
			Test();
		else
			throw new ArgumentException("no scene " + scene);
	}

	static GameObject Make (string name, GameObject parent, params Type[] components) {
		GameObject go = new GameObject(name);
		go.transform.parent = parent?.transform;
		foreach (Type c in components)
			go.AddComponent(c);
		return go;
	}

	/// <summary>
	/// Once taken out of the scene, the object only serves as a template, and Find does not see it.
	/// </summary>
	static GameObject Placeholder (string name) {
		return Engine.Prefab(Make(name, null, typeof(Renderer)));
	}

	static void MainCamera () {
		Make("Main Camera", null, typeof(Camera), typeof(CameraControls)).transform.position = new Vector3(0, 8, -7);
	}

	static void Walker () {
		GameObject player = Make("Player", null, typeof(Controls));
		Make("Leg1", player, typeof(Leg), typeof(Animation)).transform.position = new Vector3(0, 0, 0.5f);
		Make("Leg2", player, typeof(Leg), typeof(Animation)).transform.position = new Vector3(0, 0, -0.5f);
		Make("Cube", player, typeof(Renderer)).transform.position = new Vector3(0, 1, 0);
		MainCamera();
	}

	static void Vehicle (Type controls, params string[] parts) {
		InstantiateControl choice = (InstantiateControl)Make("_Controller", null).AddComponent(typeof(InstantiateControl));
		choice.prefBodies = new[] { Placeholder("Body0"), Placeholder("Body1") };
		GameObject chassis = Make("Chassis", null, controls);
		foreach (string part in parts)
			Make(part, chassis, typeof(Renderer));
		// This takes the chassis and all its parts out of the scene at once.
		choice.prefWheels = new[] { Engine.Prefab(chassis) };
		MainCamera();
	}

	/// <summary>
	/// The finished robot tree is finally taken out of the scene and set as the prefab of a new
	/// controller object.
	/// </summary>
	static void Robots () {
		GameObject robot = Make("Robot", null, typeof(Animation));
		Make("Torso", robot, typeof(Renderer)).transform.position = new Vector3(0, 2, 0);
		Make("Head", robot, typeof(Renderer)).transform.position = new Vector3(0, 3, 0);
		Make("LegL", robot, typeof(Renderer)).transform.position = new Vector3(-0.5f, 1, 0);
		Make("LegR", robot, typeof(Renderer)).transform.position = new Vector3(0.5f, 1, 0);
		Robot script = (Robot)robot.AddComponent(typeof(Robot));
		script.debrisLeg = Placeholder("DebrisLeg");
		script.debrisTorso = Placeholder("DebrisTorso");
		script.debrisHead = Placeholder("DebrisHead");
		((ControlScript)Make("_Controller", null).AddComponent(typeof(ControlScript))).prefab = Engine.Prefab(robot);
	}

	static void Test () {
		Test2 test = (Test2)Make("Test", null).AddComponent(typeof(Test2));
		test.prefab = Placeholder("Player");
		test.debris = Placeholder("Piece");
	}
}
