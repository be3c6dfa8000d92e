/*
 * Drives a box vehicle whose speed ramps up under the up arrow, brakes into a slower reverse, and
 * decays when no key is held. Space wrecks it: the vehicle loses its physics body, the "Box" child
 * gets one, "Wheels" is removed, and NewPlayer starts. NewPlayer waits for the box to settle,
 * leaves it as "Debris", and asks the InstantiateControl on "_Controller" for a new vehicle.
 */
using System;

using UnityEngine;

using System.Collections;



[Serializable]

public class PlayerControls : MonoBehaviour {

	private float spCur;

	private float spMax;

	private float spAcc;

	private float spDec;

	private float spRot;

	private bool playerHasControl;

	private InstantiateControl instantiateControl;



	public PlayerControls () {

		spCur = 0;

		spMax = 4;

		spAcc = 3;

		spDec = 8;

		spRot = 100;

		playerHasControl = true;

	}



	public void Start () {

		// An object named "_Controller" with an InstantiateControl must exist when this starts.
		instantiateControl = (InstantiateControl)GameObject.Find("_Controller").GetComponent(typeof(InstantiateControl));

	}



	public void Update () {

		if (playerHasControl == true) {

			RaycastBounds();

			// Moves by the previous frame's speed before input updates it.
			transform.Translate(Vector3.forward * spCur * Time.smoothDeltaTime);

			if (Input.GetKey(KeyCode.UpArrow)) {

				if (spCur < spMax)

					spCur+=spAcc * Time.smoothDeltaTime;

			}

			else if (Input.GetKey(KeyCode.DownArrow)) {

				// Reverse stops building past -2 units per second, half of spMax, and builds at
				// half the acceleration.
				if (spCur > spMax * -1 / 2)

					spCur-=spAcc / 2 * Time.smoothDeltaTime;

			}

			else if (Mathf.Abs(spCur) > 0) {

				// Removes spCur*dt*8 each frame. At speed 4 and dt 0.02 that takes off 0.64, so
				// speed falls by a fixed fraction per frame.
				spCur-=spCur * Time.smoothDeltaTime * spDec;

			}

			else {

				spCur = 0;

			}

			if (Input.GetKey(KeyCode.RightArrow))

				transform.Rotate(Vector3.up * spRot * Time.smoothDeltaTime);

			else if (Input.GetKey(KeyCode.LeftArrow))

				transform.Rotate(Vector3.up * spRot * -1 * Time.smoothDeltaTime);

			if (Input.GetKeyDown("space")) {

				Destroy(rigidbody);

				GameObject box = transform.Find("Box").gameObject;

				box.AddComponent(typeof(Rigidbody));

				GameObject wheels = transform.Find("Wheels").gameObject;

				Destroy(wheels);

				playerHasControl = false;

				StartCoroutine("NewPlayer");

			}

		}

	}

	

	public void RaycastBounds () {

		RaycastHit hit;

		if (Physics.Raycast(transform.position, -Vector3.up, out hit) == true) {

		}

	}

	

	public IEnumerator NewPlayer () {

		GameObject box;

		Rigidbody r;

		box = transform.Find("Box").gameObject;

		r = (Rigidbody)box.GetComponent(typeof(Rigidbody));

		// The half-second wait lets the new Rigidbody start moving before the stillness check.
		yield return new WaitForSeconds (0.5f);

		// Polls once per frame until the box's speed is 0.01 or less.
		while (r.velocity.magnitude > 0.01f) {

			yield return null;

		}

		Destroy(r);

		box.transform.name = "Debris";

		// Detaching keeps the box in the scene when this object is destroyed.
		transform.DetachChildren();

		Destroy(gameObject);

		instantiateControl.NewPlayer();

	}

	

	public void Main () {

	}

}
