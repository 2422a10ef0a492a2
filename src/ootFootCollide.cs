/*
 * Spawns a splash or terrain-hit effect, rotated -90 degrees on X, when this trigger enters a
 * collider tagged Water or Terrain. hitF acts as a short cooldown.
 */
using UnityEngine;

public class ootFootCollide : MonoBehaviour {

public GameObject splash;
public GameObject terrainHit;
public float hitF;

	// Use this for initialization
	void Start () {
	
	}

	void OnTriggerEnter(Collider en){
		if (hitF == 0) {
			if (en.tag == "Terrain") {
				GameObject fxClone = Instantiate(terrainHit, transform.position, Quaternion.identity) as GameObject;
				fxClone.transform.Rotate(-90,0,0);
			}

			if (en.tag == "Water") {
				GameObject fxClone = Instantiate(splash, transform.position, Quaternion.identity) as GameObject;
				fxClone.transform.Rotate(-90,0,0);
			}
			// hitF is set on any trigger contact, tagged or not, and decays at 10 per second,
			// giving about a 0.1 s cooldown.
			hitF = 1;
		}
	}

	// Update is called once per frame
	void Update () {

		if (hitF > 0) {
			hitF = Mathf.MoveTowards(hitF, 0, Time.deltaTime*10);
		}

	}
}
