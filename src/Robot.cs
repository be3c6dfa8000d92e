/*
 * Runs a robot that snaps its height to the ground found by downward raycasts, walks and turns
 * with the arrow keys, and falls apart into physics-driven parts when space is pressed. Start
 * launches GetData, which clears earlier debris, downloads ';'-separated part records and places
 * debris prefabs under a fresh "_Debris" root. After the break, Decay waits, then posts each
 * part's position and Euler angles in four sequential write requests. The hasControl flag is
 * shared between the two halves: once Update clears it on space, the arrow keys stop working.
 */
using UnityEngine;
using System.Collections;
using UnityScript.Lang;

[System.Serializable]
public class Robot : MonoBehaviour {
	/// <summary>
	/// Cleared when the robot breaks apart; it gates the arrow-key movement in Update but not the
	/// space-key handler.
	/// </summary>
	private bool hasControl = true;
	private string url = "http://robots.example/robot/database.php";
	
	public GameObject pTorso;
	public GameObject pHead;
	public GameObject pLegL;
	public GameObject pLegR;
	public GameObject prefab;
	
	/// <summary>
	/// Holds the debris built by GetData so that the next GetData call can destroy it before
	/// loading again.
	/// </summary>
	private Array debrisObjects = new Array();
	public GameObject debrisLeg;
	public GameObject debrisTorso;
	public GameObject debrisHead;
	
	// Use this for initialization
	public void Start () {	
		// Runs as a coroutine, so the rest of Start continues before the download finishes.
		StartCoroutine("GetData");	
		
		// Both clips sit on layer 1, so Play on one stops the other within that layer.
		animation["walk"].layer = 1;
		animation["idle"].layer = 1;
		
		// One random color per robot, scaled by 1.4 in every component, alpha included; for
		// example, 0.5 becomes 0.7.
		Color mycolor = new Color(Random.value, Random.value, Random.value, 1);
		foreach(Renderer r in GetComponentsInChildren(typeof(Renderer)))
		{
			r.material.color = mycolor * 1.4f;
		}
		
		// These lookups overwrite any Inspector assignments; a missing child name makes Find
		// return null, and reading gameObject from it throws.
		pTorso = transform.Find("Torso").gameObject;
		pHead = transform.Find("Head").gameObject;
		pLegL = transform.Find("LegL").gameObject;
		pLegR = transform.Find("LegR").gameObject;
	}
	
	// Update is called once per frame
	public void Update () {
		// Each component stays 0 when its ray misses.
		Vector4 feet = new Vector4(0,0,0,0);
		RaycastHit hit = new RaycastHit();
		// Rays start 2.5 units above points offset 0.7 along world X and Z, then cast up to 10
		// units down along the robot's local down axis.
		if(Physics.Raycast(transform.position + new Vector3(0.7f * -1,2.5f,0), -transform.up, out hit, 10)) feet.x = hit.point.y;
		if(Physics.Raycast(transform.position + new Vector3(0.7f,2.5f,0), -transform.up, out hit, 10))feet.y = hit.point.y;
		if(Physics.Raycast(transform.position + new Vector3(0,2.5f,0), -transform.up, out hit, 10))
		{}
		if(Physics.Raycast(transform.position + new Vector3(0,2.5f,0.7f), -transform.up, out hit, 10))feet.z = hit.point.y;
		if(Physics.Raycast(transform.position + new Vector3(0,2.5f,0.7f * -1), -transform.up, out hit, 10))feet.w = hit.point.y;
		
		Vector3 pos = transform.position;
		// The highest hit wins; for example, hits at 1.2, 1.5 and 0.8 plus one miss (0) give y =
		// 1.5, and if every ray misses, y becomes 0.
		pos.y = Mathf.Max(Mathf.Max(feet.x, feet.y), Mathf.Max(feet.z, feet.w));
		transform.position = pos;

		
		Debug.DrawRay (transform.position + new Vector3(0.7f,2.5f,0), -transform.up * 5, Color.blue);
		Debug.DrawRay (transform.position + new Vector3(0.7f * -1,2.5f,0), -transform.up * 5, Color.blue);
		
		if(hasControl)
		{

			if (Input.GetKey ("up"))
			{
				animation.Play("walk");
				
				float length = (animation["walk"].length / 2) - Mathf.Abs((animation["walk"].length / 2) - animation["walk"].time);
				length = 0.6f;
				
				RaycastHit hit2 = new RaycastHit();
				// Steps along local -X at 0.6 × 10 = 6 units per second, but only when a 2-unit
				// ray from 3 units up finds nothing ahead.
				if(!Physics.Raycast(transform.position + new Vector3(0,3,0), -transform.right, out hit2, 2)) transform.Translate(Vector3.right * Time.smoothDeltaTime * (length * -1) * 10);
			}
		
			// Turns 120 degrees per second about the local up axis.
			if (Input.GetKey("right"))
				transform.Rotate(Vector3.up * 120 * Time.smoothDeltaTime);
			else if (Input.GetKey("left"))
				transform.Rotate(Vector3.up * -120 * Time.smoothDeltaTime);
		}
				

		if (Input.GetKeyDown ("space"))
		{
			
			// Gives each part a Rigidbody so physics takes over, disables input, and starts Decay,
			// which samples the parts after they fall.
			animation.Play("idle");
			
			pTorso.AddComponent(typeof(Rigidbody));
			pHead.AddComponent(typeof(Rigidbody));
			pLegL.AddComponent(typeof(Rigidbody));
			pLegR.AddComponent(typeof(Rigidbody));
			
			hasControl = false;	
			StartCoroutine ("Decay");			
		}
	}
	
	/// <summary>
	/// Posts a form that carries only the delete action, then logs once the request finishes,
	/// whatever its outcome.
	/// </summary>
	public IEnumerator Delete() {
		var form = new WWWForm();
		form.AddField( "action", "delete" );
								
		var w = new WWW(url, form);
		yield return w;
		print("deleted");
	}
	
	public IEnumerator Decay() {
		// The two-second wait gives the parts time to fall before their transforms are read.
		yield return new WaitForSeconds(2.0f);
		
		// Field layout: type names the part, a/b/c hold the world position and u/v/w the Euler
		// angles; GetData parses them back in the same order as fields 1–7.
		var form = new WWWForm();
		form.AddField( "action", "write" );
				
		//Left Leg
		form.AddField( "type", "LegL" );				
		form.AddField( "a", pLegL.transform.position.x.ToString() );
		form.AddField( "b", pLegL.transform.position.y.ToString() );
		form.AddField( "c", pLegL.transform.position.z.ToString() );

		form.AddField( "u", pLegL.transform.eulerAngles.x.ToString() );
		form.AddField( "v", pLegL.transform.eulerAngles.y.ToString() );
		form.AddField( "w", pLegL.transform.eulerAngles.z.ToString() );
		
		// Uploads run one after another, so each later part is sampled only after the earlier
		// requests complete.
		var w = new WWW(url, form);
		yield return w;
		if(w.error != null)
			print(w.error);
			
		print("LEG:DONE");
			
				
		//Right Leg
		form = new WWWForm();
		form.AddField( "action", "write" );
		form.AddField( "type", "LegR" );
		
		form.AddField( "a", pLegR.transform.position.x.ToString() );
		form.AddField( "b", pLegR.transform.position.y.ToString() );
		form.AddField( "c", pLegR.transform.position.z.ToString() );
		
		form.AddField( "u", pLegR.transform.eulerAngles.x.ToString() );
		form.AddField( "v", pLegR.transform.eulerAngles.y.ToString() );
		form.AddField( "w", pLegR.transform.eulerAngles.z.ToString() );
			
		w = new WWW(url, form);
		yield return w;
		if(w.error != null)
			print(w.error);
		
		print("LEG2:DONE");
		
		
		//Torso
		form = new WWWForm();
		form.AddField( "action", "write" );
		form.AddField( "type", "Torso" );
				
		form.AddField( "a", pTorso.transform.position.x.ToString() );
		form.AddField( "b", pTorso.transform.position.y.ToString() );
		form.AddField( "c", pTorso.transform.position.z.ToString() );

		form.AddField( "u", pTorso.transform.eulerAngles.x.ToString() );
		form.AddField( "v", pTorso.transform.eulerAngles.y.ToString() );
		form.AddField( "w", pTorso.transform.eulerAngles.z.ToString() );
		
		w = new WWW(url, form);
		yield return w;
		if(w.error != null)
			print(w.error);
			
		print("TORSO:DONE");
		
		
		//Head
		form = new WWWForm();
		form.AddField( "action", "write" );
		form.AddField( "type", "Head" );
				
		form.AddField( "a", pHead.transform.position.x.ToString() );
		form.AddField( "b", pHead.transform.position.y.ToString() );
		form.AddField( "c", pHead.transform.position.z.ToString() );

		form.AddField( "u", pHead.transform.eulerAngles.x.ToString() );
		form.AddField( "v", pHead.transform.eulerAngles.y.ToString() );
		form.AddField( "w", pHead.transform.eulerAngles.z.ToString() );
		
		w = new WWW(url, form);
		yield return w;
		if(w.error != null)
			print(w.error);
			
		print("HEAD:DONE");
		
		
		// Renamed only after all four uploads; the robot object itself is not destroyed.
		transform.name = "Debris";
	}
	
	public IEnumerator GetData() {
		// Destroying the old root also removes the debris parented to it on the previous load.
		if(GameObject.Find("_Debris"))
			Destroy(GameObject.Find("_Debris"));
		
		for(var i = 0; i< debrisObjects.length;++i)
		{
			Destroy (debrisObjects[i] as GameObject);
		}
		debrisObjects.Clear();
		
		var w = new WWW(url);
		yield return w;
        // The error is only logged; parsing still goes on.
        if (w.error != null)
            print(w.error);
        
        var data = w.data;
        print (data);
        
        // The loop skips the final piece that a trailing ';' leaves, so "r1;r2;" gives three
        // pieces and two parsed records. Each record is ':'-separated with index 0 unused, and a
        // short record or non-numeric field throws and ends the coroutine.
        var lines = data.Split(";"[0]);
        for(var i = 0; i < lines.Length -1; ++i)
        {
        	var props = lines[i].Split(":"[0]);
        	var a = System.Convert.ToSingle(props[2]);
        	var b = System.Convert.ToSingle(props[3]);
        	var c = System.Convert.ToSingle(props[4]);
        	
        	var u = System.Convert.ToSingle(props[5]);
        	var v = System.Convert.ToSingle(props[6]);
        	var w2 = System.Convert.ToSingle(props[7]);

			string type = props[1];
        	
        	var dpos = new Vector3(a,b,c);
        	var drot = Quaternion.Euler(u,v,w2);
        	GameObject debris = null;
        	
 			// Both legs share one prefab; records with any other type are skipped.
 			if(type == "LegL" || type == "LegR")
 			{
				debris = (GameObject)Instantiate (debrisLeg, dpos, drot);
				debrisObjects.push(debris);
 			}else if(type == "Torso")
 			{
				debris = (GameObject)Instantiate (debrisTorso, dpos, drot);
				debrisObjects.push(debris);
 			}else if(type == "Head")
 			{
				debris = (GameObject)Instantiate (debrisHead, dpos, drot);
				debrisObjects.push(debris);
 			}
        }
        
        // A root is created even when there are no records; parenting the debris under it lets the
        // next load clear everything through the "_Debris" lookup.
        var newRoot = new GameObject();
        newRoot.transform.name = "_Debris";
        
        for(var i = 0;i < debrisObjects.length;++i)
        {
        	(debrisObjects[i] as GameObject).transform.parent = newRoot.transform;
		}
	}
}
