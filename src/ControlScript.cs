/*
 * Spawns one instance of the assigned prefab at start and draws two buttons. One replaces that
 * instance once it is named "Debris". The other posts a delete request to the url field and
 * respawns the instance.
 */
using System;


using UnityEngine;

using System.Collections;



[Serializable]

public class ControlScript : MonoBehaviour {

	private GameObject player = null;

	public GameObject prefab;

	private string url = "http://robot.example/robot/database.php";



	public void Start () {

		player = (GameObject)Instantiate(prefab);

	}

	

	public void OnGUI () {

		if (player.transform.name == "Debris" && GUI.Button(new Rect(20, 20, 80, 20), "New robot") == true) {

			Destroy(player);

			player = (GameObject)Instantiate(prefab);

		}

		if (GUI.Button(new Rect(20, 50, 80, 20), "Delete all") == true) {

			// The request runs as a coroutine, so the respawn below happens without waiting for
			// the server's reply.
			StartCoroutine("Delete");

			Destroy(player);

			player = (GameObject)Instantiate(prefab);

		}

	}

	

	public IEnumerator Delete () {

		WWWForm form;

		WWW www;

		form = new WWWForm();

		form.AddField("action", "delete");

		www = new WWW(url, form);

		// Yielding the WWW suspends the coroutine until the request finishes. The response itself
		// is never read.
		yield return www;

		print("deleted");

	}

	

	public void Main () {

	}

}
