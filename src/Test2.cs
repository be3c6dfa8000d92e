/*
 * Test scene that spawns a player prefab and loads debris from the same server on start and
 * whenever the GetData button is clicked. GetData destroys the previous debris, then instantiates
 * one debris per record. PostData sends the player's transform and then reloads.
 */
using UnityEngine;
using System.Collections;
using UnityScript.Lang;

[System.Serializable]
public class Test2 : MonoBehaviour {

	private string url = "http://robots.example/robot/database.php"; 
	/// <summary>
	/// Read right after each request is created, before it is awaited; OnGUI only displays it.
	/// </summary>
	private float prog;
	public GameObject prefab;
	private GameObject player;
	public GameObject debris;
	private Array debrisObjects = new Array();
	public void OnGUI(){
	
        GUI.Label (new Rect (10,10,100,30), prog.ToString());
        
        // Each click starts another GetData; overlapping runs clear and fill the same list.
        if(GUI.Button(new Rect(10,50,100,25), "GetData"))
        {        
			StartCoroutine ("GetData");
		}      
    }
	
	// Use this for initialization
	public void Start () {		
		player = (GameObject)Instantiate (prefab);
				
		StartCoroutine ("GetData");
	
	}
	
	// Update is called once per frame
	public void Update () {

		
	}
	
	public IEnumerator GetData() {
		for(var i = 0; i < debrisObjects.length;++i)
		{
			Destroy (debrisObjects[i] as GameObject);
		}
		debrisObjects.Clear();
		
		var w = new WWW(url);
		prog = w.progress;
		yield return w;
        if (w.error != null)
            print(w.error);
        
        var data = w.data;
        
        var lines = data.Split(";"[0]);
        // Skips the piece after the trailing ';'. Unlike Robot's layout, fields 2–4 are Euler
        // angles and 8–10 are the position, so each record needs at least 11 fields.
        for(var i = 0; i < lines.Length -1; ++i)
        {
        	var props = lines[i].Split(":"[0]);        	
        	var a = System.Convert.ToSingle(props[2]);
        	var b = System.Convert.ToSingle(props[3]);
        	var c = System.Convert.ToSingle(props[4]);
        	
        	var x = System.Convert.ToSingle(props[8]);
        	var y = System.Convert.ToSingle(props[9]);
        	var z = System.Convert.ToSingle(props[10]);
        	
        	var dpos = new Vector3(x,y,z);
        	var drot = Quaternion.Euler(a,b,c);
			GameObject test = (GameObject)Instantiate (debris, dpos, drot);
			
			debrisObjects.push(test);
        }
	}
	
	public IEnumerator PostData() {		
		var form = new WWWForm();
		// Sends action "delete" with type "test", the position as x/y/z and the angles as a/b/c.
		form.AddField( "type", "test" );        
		form.AddField( "action", "delete" );        
		
		form.AddField( "x", player.transform.position.x.ToString() );
		form.AddField( "y", player.transform.position.y.ToString() );
		form.AddField( "z", player.transform.position.z.ToString() );

		form.AddField( "a", player.transform.eulerAngles.x.ToString() );
		form.AddField( "b", player.transform.eulerAngles.y.ToString() );
		form.AddField( "c", player.transform.eulerAngles.z.ToString() );
		
		var w = new WWW(url, form);
		prog = w.progress;
		yield return w;
		if(w.error != null)
			print(w.error);
			
		print("upload complete");
		
		// Reloads so that the spawned debris reflects the server after the upload.
		StartCoroutine ("GetData");
	}
}
