using UnityEngine;

public class BoundsCube : MonoBehaviour {
	
	public float mass;

	// Use this for initialization
	void Start () {
	
	}
	
	void Hit (float ht) {
		// Relays to the parent, so an unparented cube throws here.
		transform.parent.SendMessage("Hit", ht);
	}
	
	void BeenHit (Vector3 ht) {
		// Unity logs an error if no parent component handles BeenHit.
		transform.parent.SendMessage("BeenHit", ht);
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
