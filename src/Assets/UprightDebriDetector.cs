using UnityEngine;

public class UprightDebriDetector : MonoBehaviour {

	public Transform master;
	public UprightEnemy masterScript;

	// Use this for initialization
	void Start () {
	
	}
	
	void OnTriggerEnter (Collider en)
	{
		// Only the first debris is latched while master is not already throwing.
		if (en.tag == "Debris" && !masterScript.throwDebris)
		{
			masterScript.throwDebris = true;
			masterScript.debris = en.transform;
		}
	}

	// Update is called once per frame
	void Update () {
	
		// The offset is added in world space: 5 ahead, 2 down.
		transform.position = master.TransformDirection (Vector3.forward) * 5 + master.position + new Vector3 (0,-2,0);
	}
}
