/*
 * Runs the robot and test scenes against the in-memory database server. The static constructor
 * starts that server on a free loopback port in a background thread and makes it the default HTTP
 * proxy, so every WWW request reaches it. Each test first empties the server, then builds a scene
 * and runs frames with held keys or clicks. It then checks transforms, the debris under _Debris,
 * the printed text and the stored rows.
 */
using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Net.Sockets;
using System.Threading;
using UnityEngine;
using Xunit;

public class RobotTests {
	const string Url = "http://robots.example/robot/database.php";

	static RobotTests () {
		TcpListener free = new TcpListener(IPAddress.Loopback, 0);
		free.Start();
		int port = ((IPEndPoint)free.LocalEndpoint).Port;
		free.Stop();
		new Thread(() => Database.Main(new[] { port.ToString() })) { IsBackground = true }.Start();
		HttpClient.DefaultProxy = new WebProxy("http://127.0.0.1:" + port);
	}

	public RobotTests () {
		// The server thread may not be listening yet, so the delete is repeated until it gets an
		// answer.
		while (Post("action", "delete").error != null)
			Thread.Sleep(20);
	}

	static WWW Post (params string[] fields) {
		WWWForm form = new WWWForm();
		for (int i = 0; i < fields.Length; i += 2)
			form.AddField(fields[i], fields[i + 1]);
		return new WWW(Url, form);
	}

	static void Frames (int count, params string[] keys) {
		for (int i = 0; i < count; i++)
			Engine.Frame(keys);
	}

	static string Printed (Action action) {
		TextWriter console = Console.Out;
		StringWriter printed = new StringWriter();
		Console.SetOut(printed);
		action();
		Console.SetOut(console);
		return printed.ToString();
	}

	static Component[] Debris () {
		return GameObject.Find("_Debris").transform.GetComponentsInChildren(typeof(Renderer));
	}

	static Transform Robot () {
		return GameObject.Find("Robot").transform;
	}

	[Fact]
	public void LoadsDebrisOfKnownPartsOrPrintsTheError () {
		// Each write is stored as id:type:a:b:c:u:v:w:x:y:z, with 0 for a missing field. The test
		// expects a, b and c as the position, v as the y angle, and no debris for the type test.
		Post("action", "write", "type", "LegL", "a", "1", "b", "2", "c", "3", "v", "90");
		Post("action", "write", "type", "Head", "a", "4", "b", "5", "c", "6");
		Post("action", "write", "type", "test", "a", "7");
		Scenes.Build("robot");
		Frames(3);
		Component[] debris = Debris();
		Assert.Equal(new[] { "DebrisLeg", "DebrisHead" }, debris.Select(d => d.name));
		Assert.Equal(new Vector3(1, 2, 3), debris[0].transform.position);
		Assert.Equal(90, debris[0].transform.eulerAngles.y);
		Assert.Equal(new Vector3(4, 5, 6), debris[1].transform.position);

		IWebProxy server = HttpClient.DefaultProxy;
		// Nothing listens on port 1, so the request fails; the scene is expected to print that
		// same message and load no debris.
		HttpClient.DefaultProxy = new WebProxy("http://127.0.0.1:1");
		string error = new WWW(Url).error;
		Scenes.Build("robot");
		string printed = Printed(() => Frames(3));
		// The proxy is restored before the asserts, so a failed assert does not cut later tests
		// off from the server.
		HttpClient.DefaultProxy = server;
		Assert.Contains(error, printed);
		Assert.Empty(Debris());
	}

	[Fact]
	public void WalksAlongMinusRightAndTurns () {
		Scenes.Build("robot");
		Frames(3);
		Frames(10, "up");
		Assert.True(Robot().gameObject.GetComponent(typeof(Animation)) is Animation clips && clips.isPlaying && clips["walk"].time > 0);
		Assert.Equal(-1.2f, Robot().position.x, 3);
		Frames(25, "right");
		Assert.Equal(60, Robot().eulerAngles.y, 2);
		// Walking moves along minus right, which at 60° is (-0.5, 0, 0.866). So 1.2 more gives x =
		// -1.2 - 0.6 = -1.8 and z = 1.039.
		Frames(10, "up");
		Assert.Equal(-1.8f, Robot().position.x, 3);
		Assert.Equal(1.039f, Robot().position.z, 3);
		Frames(45, "left");
		// At the 2.4° per frame seen above, 45 frames of left give 60 - 108 = -48, which Repeat
		// wraps to 312.
		Assert.Equal(312, Robot().eulerAngles.y, 2);
	}

	[Fact]
	public void FallsApartAndSavesItsParts () {
		Scenes.Build("robot");
		Frames(3);
		Frames(10, "up");
		Engine.Frame("space");
		Transform robot = Robot();
		foreach (string part in new[] { "Torso", "Head", "LegL", "LegR" })
			Assert.NotNull(robot.Find(part).gameObject.GetComponent(typeof(Rigidbody)));
		Frames(10, "up");
		Assert.Equal(-1.2f, robot.position.x, 3);
		Frames(80);
		Assert.Equal("", new WWW(Url).data);
		string printed = Printed(() => Frames(20));
		Assert.Equal("Debris", robot.name);
		Assert.Equal("LEG:DONE\nLEG2:DONE\nTORSO:DONE\nHEAD:DONE\n", printed);
		// The saved x values are the walked -1.2 plus each part's offset, so LegL is -1.7 and LegR
		// is -0.7; fields that were not sent are 0.
		Assert.Matches(@"^\d+:LegL:-1.7\d*:1:0:0:0:0:0:0:0;\d+:LegR:-0.7\d*:1:0:0:0:0:0:0:0;\d+:Torso:-1.2\d*:2:0:0:0:0:0:0:0;\d+:Head:-1.2\d*:3:0:0:0:0:0:0:0;$", new WWW(Url).data);
	}

	[Fact]
	public void NewRobotOnlyForDebrisLoadsTheSavedParts () {
		Scenes.Build("robot");
		Frames(3);
		Transform first = Robot();
		Engine.Click("New robot");
		Frames(3);
		Assert.True(first);
		Engine.Frame("space");
		Frames(110);
		Engine.Click("New robot");
		Frames(3);
		Assert.False(first);
		Assert.Equal(4, Debris().Length);
		Assert.Equal(new Vector3(0, 3, 0), Debris().Single(d => d.name == "DebrisHead").transform.position);
	}

	[Fact]
	public void DeleteAllEmptiesTheServerAndStartsANewRobot () {
		Post("action", "write", "type", "Torso");
		Scenes.Build("robot");
		Frames(3);
		Transform first = Robot();
		Engine.Click("Delete all");
		Frames(3);
		Assert.Equal("", new WWW(Url).data);
		Assert.False(first);
		Assert.True(Robot());
		Assert.Empty(Debris());
	}

	[Fact]
	public void TestSceneShowsARowPieceEachAndTheProgress () {
		Post("action", "write", "type", "test", "x", "1", "y", "2", "z", "3", "b", "45");
		Scenes.Build("test");
		Frames(2);
		Assert.Equal(new Vector3(1, 2, 3), GameObject.Find("Piece").transform.position);
		Assert.Equal(45, GameObject.Find("Piece").transform.eulerAngles.y);
		Post("action", "write", "type", "test", "x", "4");
		Engine.Click("GetData");
		Frames(2);
		string shown = Printed(Engine.Show);
		Assert.Equal(2, shown.Split('\n').Count(l => l.StartsWith("Piece")));
		Assert.Contains("\n1\n[GetData]\n", shown);
	}
}
