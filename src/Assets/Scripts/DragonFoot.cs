/*
 * Plays a footstep sound at pitch 0.9 to 1.1 when it enters a Terrain-tagged collider other than
 * DragonPartsHit.
 */
using UnityEngine;

public class DragonFoot : MonoBehaviour {
	void Start () {
	}
	void OnTriggerEnter (Collider en){
		if (en.transform.tag == "Terrain" && en.transform.name != "DragonPartsHit"){
			GetComponent<AudioSource>().Play();
			GetComponent<AudioSource>().pitch = Random.value/5 + 0.9f;
		}
	}
	void Update () {
	}
}
