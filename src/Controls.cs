/*
 * Drives a walking object with the arrow keys. Left and right turn it, up moves it, and space
 * breaks it apart.
 */
using System;

using UnityEngine;



[Serializable]

public class Controls : MonoBehaviour {

	private float spRot;



	public Controls () {

		// Turn rate in degrees per second, so a full turn takes three seconds.
		spRot = 120;

	}



	public void Update () {

		if (Input.GetKey(KeyCode.RightArrow))

			transform.Rotate(Vector3.up * Time.smoothDeltaTime * spRot);

		else if (Input.GetKey(KeyCode.LeftArrow))

			transform.Rotate(Vector3.up * Time.smoothDeltaTime * spRot * -1);

		// Forward is the negative local x axis, at 5 units per second.
		if (Input.GetKey(KeyCode.UpArrow))

			transform.Translate(Vector3.right * Time.smoothDeltaTime * -5);

		// Removes both legs, gives "Cube" physics, and detaches the remaining children so they
		// outlive the destroyed parent.
		if (Input.GetKey("space")) {

			GameObject leg1 = transform.Find("Leg1").gameObject;

			GameObject leg2 = transform.Find("Leg2").gameObject;

			Destroy(leg1);

			Destroy(leg2);

			GameObject cube = transform.Find("Cube").gameObject;

			cube.AddComponent(typeof(Rigidbody));

			transform.DetachChildren();

			Destroy(gameObject);

		}

	}

	

	public void Main () {

	}

}
