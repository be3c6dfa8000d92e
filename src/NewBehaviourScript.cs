/*
 * A behaviour whose constructor, Update and Main are all empty, so it does nothing when attached.
 */
using System;

using UnityEngine;



[Serializable]

public class NewBehaviourScript : MonoBehaviour {

	public NewBehaviourScript () {

	}



	public void Update () {

	}

	

	public void Main () {

	}

}
