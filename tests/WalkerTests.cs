/*
 * Walks, turns and breaks the walker scene, and turns off parallel test runs for the whole
 * assembly, since Engine's scene and the HTTP proxy are static and shared by all tests.
 */
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class WalkerTests {
	static Animation Clips (string leg) {
		return (Animation)GameObject.Find(leg).GetComponent(typeof(Animation));
	}

	[Fact]
	public void WalksTurnsFollowedAndFallsApart () {
		Scenes.Build("walker");
		Transform camera = GameObject.Find("Main Camera").transform;
		for (int i = 0; i < 5; i++)
			Engine.Frame("up");
		Assert.True(Clips("Leg1").isPlaying && Clips("Leg2").isPlaying);
		// The two legs' walk clips are expected to stay half a second apart.
		Assert.Equal(0.5f, Clips("Leg1")["walk"].time - Clips("Leg2")["walk"].time, 3);
		for (int i = 5; i < 30; i++)
			Engine.Frame("up");
		Engine.Frame();
		Transform player = GameObject.Find("Player").transform;
		Assert.Equal(-3, player.position.x, 2);
		Assert.Equal(0, player.position.z, 2);
		Assert.InRange(camera.position.x, -3, -1);
		Assert.True(Clips("Leg1")["idle"].time > 0);
		Assert.Equal(0.5f, Clips("Leg1")["walk"].time - Clips("Leg2")["walk"].time, 3);
		for (int i = 0; i < 20; i++)
			Engine.Frame("right");
		// Twenty frames of right give 48°, which is 2.4° per frame.
		Assert.Equal(48, player.eulerAngles.y, 2);
		Engine.Frame("space");
		Assert.False(GameObject.Find("Player") || GameObject.Find("Leg1") || GameObject.Find("Leg2"));
		Assert.NotNull(GameObject.Find("Cube").GetComponent(typeof(Rigidbody)));
		Assert.Equal(-3, GameObject.Find("Cube").transform.position.x, 2);
	}
}
