/*
 * Driving model for the vehicle that InstantiateControl builds. Input is ignored while the part
 * picker is open. Space frees the "Body" child, removes the four wheel children and starts
 * NewPlayer. NewPlayer waits for the body to settle, renames it "Debris", destroys the vehicle and
 * reopens the picker.
 */
using System;

using UnityEngine;

using System.Collections;



[Serializable]

public class PlayerControls2 : MonoBehaviour {

	private float spCur;

	private float spMax;

	private float spAcc;

	private float spDec;

	private float spRot;

	private bool playerHasControl;

	private InstantiateControl instantiateControl;



	public PlayerControls2 () {

		spCur = 0;

		spMax = 4;

		spAcc = 3;

		spDec = 4;

		spRot = 100;

		playerHasControl = true;

	}



	public void Start () {

		instantiateControl = (InstantiateControl)GameObject.Find("_Controller").GetComponent(typeof(InstantiateControl));

	}



	public void Update () {

		// GetGui keeps the vehicle still while the picker is shown.
		if ((playerHasControl == true) && (instantiateControl.GetGui() == false)) {

			transform.Translate(Vector3.forward * spCur * Time.smoothDeltaTime);

			if (Input.GetKey(KeyCode.UpArrow)) {

				if (spCur < spMax)

					spCur+=spAcc * Time.smoothDeltaTime;

			}

			else if (Input.GetKey(KeyCode.DownArrow)) {

				// Reverse stops building past -2 units per second and builds at half the
				// acceleration.
				if (spCur > spMax * -1 / 2)

					spCur-=spAcc / 2 * Time.smoothDeltaTime;

			}

			else if (Mathf.Abs(spCur) > 0) {

				// With spDec 4, at speed 4 and dt 0.02, each frame removes 0.32, half the box
				// vehicle's decay.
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

				// Removing the vehicle's Rigidbody leaves only the body under physics.
				Destroy(rigidbody);

				// The wreck needs children named Body and Wheel1 through Wheel4.
				GameObject body = transform.Find("Body").gameObject;

				body.AddComponent(typeof(Rigidbody));

				GameObject wheel1 = transform.Find("Wheel1").gameObject;

				GameObject wheel2 = transform.Find("Wheel2").gameObject;

				GameObject wheel3 = transform.Find("Wheel3").gameObject;

				GameObject wheel4 = transform.Find("Wheel4").gameObject;

				Destroy(wheel1);

				Destroy(wheel2);

				Destroy(wheel3);

				Destroy(wheel4);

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

		GameObject body;

		Rigidbody r;

		body = transform.Find("Body").gameObject;

		r = (Rigidbody)body.GetComponent(typeof(Rigidbody));

		// The half-second wait gives the body time to start falling before the rest check.
		yield return new WaitForSeconds (0.5f);

		// Polls once per frame until the body's speed is 0.01 or less.
		while (r.velocity.magnitude > 0.01f) {

			yield return null;

		}

		Destroy(r);

		body.transform.name = "Debris";

		// Detaching first keeps the debris in the scene after this object is destroyed.
		transform.DetachChildren();

		Destroy(gameObject);

		// ShowGui rebuilds the previews and reopens the picker for the next vehicle.
		instantiateControl.ShowGui();

	}

	

	public void Main () {

	}

}
