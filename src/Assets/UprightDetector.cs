/*
 * Trigger kept 25 units ahead of and 10 above master; lasers not named EnemyLaser set
 * masterScript.shield, and non-Seeker bombs become catchObj unless the master is already catching.
 */
using UnityEngine;

public class UprightDetector : MonoBehaviour 
{
	public Transform master;
	
	public UprightEnemy masterScript;

	// Use this for initialization
	void Start () {
	
	}
	
	void OnTriggerEnter (Collider en)
	{
		if (en.tag == "Laser" && en.name != "EnemyLaser")
		{
			masterScript.shield = true;
		}
		
		if (en.tag == "Bomb" && !masterScript.catching && !en.name.Contains("Seeker"))
		{
			masterScript.catchObj = en.transform;
		}
		
	}

	void Hit (float ht)
	{
		

	}

	// Update is called once per frame
	void Update () {
	
		transform.position = master.TransformDirection (Vector3.forward) * 25 + master.position + new Vector3 (0,10,0);
	}
}
