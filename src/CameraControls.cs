/*
 * Makes the camera follow the object named "Player". It looks the object up each frame until one
 * exists, then eases toward a point 8 units above and 7 behind it.
 */
using System;

using UnityEngine;




[Serializable]

public class CameraControls : MonoBehaviour {

	private Transform target;



	/// <summary>
	/// Each frame the camera closes 2*dt of the gap to its goal. At dt 0.02 that is 4 percent, so
	/// the motion slows as it nears.
	/// </summary>
	public void Update () {

		if (target == null) {

			if (GameObject.Find("Player"))

				target = GameObject.Find("Player").transform;

		}

		else

			transform.position = transform.position + (target.position + new Vector3(0, 8, -7) - transform.position) * Time.smoothDeltaTime * 2;

	}

	

	public void Main () {

	}

}
