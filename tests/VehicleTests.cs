/*
 * Drives the vehicle and cart scenes through Engine frames. Chosen builds a scene, lets one frame
 * pass so the body choice is up, clicks OK and returns the Player, and Step measures one frame's z
 * movement as a speed. The tests check that the shown body sits at (0, 5, -4) and turns with the
 * chassis, and that arrows and the < and > buttons cycle the bodies with wrap-around. They also
 * check that driving, turning, camera follow and crashes leave the expected objects.
 */
using UnityEngine;
using Xunit;

public class VehicleTests {
	static Transform Chosen (string scene) {
		Scenes.Build(scene);
		Engine.Frame();
		Engine.Click("OK");
		Engine.Frame();
		return GameObject.Find("Player").transform;
	}

	static float Step (Transform player, params string[] keys) {
		float z = player.position.z;
		Engine.Frame(keys);
		return player.position.z - z;
	}

	[Fact]
	public void ChoosesABodyAndBuildsThePlayer () {
		Scenes.Build("vehicle");
		Engine.Frame();
		Engine.Frame();
		Transform shown = GameObject.Find("Body0").transform;
		Assert.Equal(new Vector3(0, 5, -4), shown.position);
		Assert.True(shown.eulerAngles.y > 0);
		Assert.Equal(shown.eulerAngles.y, GameObject.Find("Chassis").transform.eulerAngles.y);
		Assert.False(GameObject.Find("Body1"));
		Color first = shown.gameObject.renderer.material.color;
		Engine.Frame("right");
		Color chosen = GameObject.Find("Body1").renderer.material.color;
		Assert.NotEqual(first, chosen);
		Engine.Frame("space");
		Transform player = GameObject.Find("Player").transform;
		Assert.NotNull(player.gameObject.GetComponent(typeof(Rigidbody)));
		Assert.Equal(chosen, player.Find("Body").gameObject.renderer.material.color);
		Assert.False(GameObject.Find("Body1") || GameObject.Find("Chassis"));
	}

	[Fact]
	public void ChoiceWrapsBothWaysAndArrowsDoNotDriveWhileShown () {
		Scenes.Build("vehicle");
		Engine.Frame();
		Engine.Frame("left");
		// With two bodies, left from the first wraps to the second, and right wraps back.
		Assert.True(GameObject.Find("Body1") && !GameObject.Find("Body0"));
		Engine.Frame("right");
		Assert.True(GameObject.Find("Body0") && !GameObject.Find("Body1"));
		Engine.Click("<");
		Engine.Frame();
		Assert.True(GameObject.Find("Body1"));
		Engine.Click(">");
		Engine.Frame();
		Assert.True(GameObject.Find("Body0"));
		for (int i = 0; i < 20; i++)
			Engine.Frame("up");
		// While the choice is shown, twenty frames of up must leave the chassis at its z of -4.
		Assert.Equal(-4, GameObject.Find("Chassis").transform.position.z, 3);
	}

	[Fact]
	public void DrivesTurnsAndIsFollowed () {
		Transform player = Chosen("vehicle");
		Transform camera = GameObject.Find("Main Camera").transform;
		for (int i = 0; i < 50; i++)
			Engine.Frame("up");
		Assert.Equal(1.47f, player.position.z, 2);
		for (int i = 0; i < 150; i++)
			Engine.Frame("up");
		// After 200 frames of up the step is expected at 0.08 per frame; one frame with no key
		// must then slow it but still move it.
		Assert.Equal(0.08f, Step(player, "up"), 3);
		Assert.InRange(camera.position.z, player.position.z - 10, player.position.z - 7);
		Engine.Frame();
		Assert.InRange(Step(player), 0.01f, 0.075f);
		for (int i = 0; i < 300; i++)
			Engine.Frame("down");
		Assert.Equal(-0.04f, Step(player, "down"), 2);
		for (int i = 0; i < 10; i++)
			Engine.Frame("right");
		// Ten frames of right are expected to turn 20°, which is 2° per frame.
		Assert.Equal(20, player.eulerAngles.y, 2);
	}

	[Fact]
	public void CrashLeavesBodyAsDebrisAndShowsTheChoiceAgain () {
		Transform player = Chosen("vehicle");
		Engine.Frame("space");
		Assert.Null(player.gameObject.GetComponent(typeof(Rigidbody)));
		Assert.Null(player.Find("Wheel1"));
		Assert.NotNull(player.Find("Body").gameObject.GetComponent(typeof(Rigidbody)));
		// After 20 quiet frames the player must still exist; after 30 it must be gone, with the
		// body choice shown again.
		for (int i = 0; i < 20; i++)
			Engine.Frame();
		Assert.True(GameObject.Find("Player"));
		for (int i = 0; i < 10; i++)
			Engine.Frame();
		Assert.False(GameObject.Find("Player"));
		Assert.Null(GameObject.Find("Debris").GetComponent(typeof(Rigidbody)));
		Assert.True(GameObject.Find("Body0") && GameObject.Find("Chassis"));
	}

	[Fact]
	public void CartLeavesBoxAsDebrisAndBuildsANewPlayer () {
		Transform player = Chosen("cart");
		for (int i = 0; i < 30; i++)
			Engine.Frame("up");
		Engine.Frame("space");
		Assert.Null(player.Find("Wheels"));
		for (int i = 0; i < 30; i++)
			Engine.Frame();
		Assert.Equal(player.position, GameObject.Find("Debris").transform.position);
		Assert.True(player.position.z > 0.5f);
		Transform next = GameObject.Find("Player").transform;
		Assert.Equal(new Vector3(0, 0.2f, 0), next.position);
		Assert.NotNull(next.Find("Box"));
	}
}
