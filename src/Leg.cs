/*
 * Plays a leg's walk clip while the up arrow is held and switches to idle on release. Leg1 starts
 * half a clip ahead, so the two legs step out of phase.
 */
using System;

using UnityEngine;



[Serializable]

public class Leg : MonoBehaviour {

	public Leg () {

	}



	public void Start () {

		if (transform.name == "Leg1")

			animation["walk"].time = animation["walk"].length / 2;

		else

			animation["walk"].time = 0;

		// Walk plays at double speed.
		animation["walk"].speed = 2;

	}

	

	public void Update () {

		if (Input.GetKey(KeyCode.UpArrow) && (animation.isPlaying == false)) {

			animation.Play("walk");

		}

		if (Input.GetKeyUp(KeyCode.UpArrow)) {

			animation.Play("idle");

			// Restoring the start times on release keeps the half-clip offset for the next walk.
			if (transform.name == "Leg1")

				animation["walk"].time = animation["walk"].length / 2;

			else

				animation["walk"].time = 0;

		}

	}

	

	public void Main () {

	}

}
