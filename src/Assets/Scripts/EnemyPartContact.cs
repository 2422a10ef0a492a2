/*
 * Handles debris parts entering triggers. A Water or Lava trigger spawns the matching splash
 * rotated -90 about X and destroys the part; Terrain does nothing. BasicEnemyExplode enables this
 * component together with the part's BoxCollider.
 */
using UnityEngine;

public class EnemyPartContact : MonoBehaviour {
	
	public GameObject splash;
	public GameObject lavaSplash;
	
	void Start () {
	}
	
	void OnTriggerEnter (Collider en) {
		if (en.tag == "Water") {
			// splash
			GameObject newSplash = Instantiate (splash, transform.position, Quaternion.identity) as GameObject;
			newSplash.transform.Rotate(-90,0,0);
			Destroy (gameObject);
		}
		if (en.tag == "Lava") {
			// splash
			GameObject newSplash = Instantiate (lavaSplash, transform.position, Quaternion.identity) as GameObject;
			newSplash.transform.Rotate(-90,0,0);
			Destroy (gameObject);
		}
		if (en.tag == "Terrain") {
		}
	}
	
	void Update () {
	}
}
