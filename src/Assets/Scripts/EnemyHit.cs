using UnityEngine;

public class EnemyHit : MonoBehaviour {
	
	public Transform master;
	
	// Use this for initialization
	void Start () {
	}
	
	void Hit (float dam) {
		// Forwards damage so that hits on a part reduce the master's health.
		master.SendMessage ("Hit", dam);
	}
	
	void Destruct () {
		master.SendMessage ("Destruct");
	}
	
	// Update is called once per frame
	void Update () {
	}
}
