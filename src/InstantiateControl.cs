/*
 * Runs a part picker before each vehicle spawns. Init places a colored preview of every body
 * prefab and every wheel prefab near the main camera, with only the selected body shown. The arrow
 * keys or the "<" and ">" buttons cycle the selection. OK or space calls NewPlayer, closes the
 * picker and destroys the previews. ShowGui reopens the picker, and GetGui lets drivers ignore
 * input while it is open.
 */
using System;

using UnityEngine;



[Serializable]

public class InstantiateControl : MonoBehaviour {

	public GameObject[] prefBodies;

	public GameObject[] prefWheels;

	/// <summary>
	/// Preview copies, index-aligned with prefBodies and prefWheels.
	/// </summary>
	private GameObject[] selectionBodies;

	private GameObject[] selectionWheels;

	/// <summary>
	/// Index of the shown body, kept in range by Mathf.Repeat.
	/// </summary>
	private int selectionBody;

	/// <summary>
	/// Set only to 0 in Init, so NewPlayer uses the first wheel prefab.
	/// </summary>
	private int selectionWheel;

	private Vector3 selectionOffset = new Vector3(0, -3, 3);

	private Vector3 selectionPos;

	public GameObject ground;

	private bool hasGui = true;



	public void OnGUI () {

		if (hasGui == true) {

			if (GUI.Button(new Rect(10, 10, 50, 20), "<") == true) {

				selectionBody = selectionBody - 1;

				// Wraps below zero: with 3 bodies, -1 becomes 2.
				selectionBody = (int)Mathf.Repeat(selectionBody, selectionBodies.Length);

				SetParts();

			}

			if (GUI.Button(new Rect(70, 10, 50, 20), ">") == true) {

				selectionBody = selectionBody + 1;

				selectionBody = (int)Mathf.Repeat(selectionBody, selectionBodies.Length);

				SetParts();

			}

			if (GUI.Button(new Rect(10, 60, 110, 20), "OK") == true) {

				// NewPlayer runs before the previews are destroyed because it copies the selected
				// preview's color.
				NewPlayer();

				hasGui = false;

				int i;

				for (i = 0; i < selectionBodies.Length; i+=1) {

					Destroy(selectionBodies[i]);

				}

				for (i = 0; i < selectionWheels.Length; i+=1) {

					Destroy(selectionWheels[i]);

				}

			}

		}

	}

	

	public void SetParts () {

		int i;

		for (i = 0; i < prefBodies.Length; i+=1) {

			// Activates only the selected body. SetActiveRecursively also toggles its children.
			selectionBodies[i].SetActiveRecursively(selectionBody == i);

		}

	}

	

	public void Update () {

		if (hasGui == true) {

			if (Input.GetKeyDown(KeyCode.LeftArrow)) {

				selectionBody = selectionBody - 1;

				selectionBody = (int)Mathf.Repeat(selectionBody, selectionBodies.Length);

				SetParts();

			}

			else if (Input.GetKeyDown(KeyCode.RightArrow)) {

				selectionBody = selectionBody + 1;

				selectionBody = (int)Mathf.Repeat(selectionBody, selectionBodies.Length);

				SetParts();

			}

			if (Input.GetKeyDown("space")) {

				NewPlayer();

				hasGui = false;

				int i;

				for (i = 0; i < selectionBodies.Length; i+=1) {

					Destroy(selectionBodies[i]);

				}

				for (i = 0; i < selectionWheels.Length; i+=1) {

					Destroy(selectionWheels[i]);

				}

			}

			// While the picker is open, all previews spin at 20 degrees per second around the
			// vertical axis.
			int i2;

			for (i2 = 0; i2 < selectionBodies.Length; i2+=1) {

				selectionBodies[i2].transform.Rotate(Vector3.up * Time.smoothDeltaTime * 20);

			}

			for (i2 = 0; i2 < selectionWheels.Length; i2+=1) {

				selectionWheels[i2].transform.Rotate(Vector3.up * Time.smoothDeltaTime * 20);

			}

		}

	}

	

	public void Start () {

		Init();

	}

	

	public void Init () {

		// Previews sit 3 units below the camera and 3 units along world z.
		selectionPos = Camera.main.transform.position + selectionOffset;

		selectionBody = 0;

		selectionWheel = 0;

		selectionBodies = new GameObject[prefBodies.Length];

		selectionWheels = new GameObject[prefWheels.Length];

		int i;

		for (i = 0; i < prefBodies.Length; i+=1) {

			selectionBodies[i] = (GameObject)Instantiate(prefBodies[i], selectionPos, Quaternion.identity);

			// Gives each preview body a random opaque color, which NewPlayer copies to the spawned
			// body.
			selectionBodies[i].renderer.material.color = new Color(UnityEngine.Random.value, UnityEngine.Random.value, UnityEngine.Random.value, 1);

			selectionBodies[i].SetActiveRecursively(selectionBody == i);

		}

		for (i = 0; i < prefWheels.Length; i+=1) {

			// Wheels sit 0.3 below the bodies and stay visible whatever body is selected.
			selectionWheels[i] = (GameObject)Instantiate(prefWheels[i], selectionPos - new Vector3(0, 0.3f, 0), Quaternion.identity);

		}

	}

	

	public void ShowGui () {

		hasGui = true;

		// Init resets the selection to the first body and rebuilds every preview.
		Init();

	}

	

	public bool GetGui () {

		return hasGui;

	}

	

	public void NewPlayer () {

		GameObject body = (GameObject)Instantiate(prefBodies[selectionBody]);

		GameObject wheels = (GameObject)Instantiate(prefWheels[selectionWheel]);

		// Lifts the new vehicle 0.2 units above its spawn point.
		wheels.transform.Translate(new Vector3(0, 0.2f, 0));

		body.renderer.material.color = selectionBodies[selectionBody].renderer.material.color;

		// The body becomes a child of the wheels. The wheels carry the Rigidbody and the name
		// "Player" that the camera looks up.
		body.transform.parent = wheels.transform;

		wheels.AddComponent(typeof(Rigidbody));

		body.transform.name = "Body";

		wheels.transform.name = "Player";

	}

	

	public void Main () {

	}

}
