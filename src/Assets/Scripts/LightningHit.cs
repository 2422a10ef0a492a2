/*
 * Damages the player when the strike's trigger touches them, and relays damage dealt to the strike
 * up to its parent.
 */
using UnityEngine;

public class LightningHit : MonoBehaviour {

	public GameObject lightningEx ;

	public float damage ;

	void Start () {
	
	}
	
	void OnTriggerEnter (Collider hit){

		if (hit.transform.tag == "Player" || hit.tag == "Player"){

			// Adds the unit vector from the player toward the parent to the player's position,
			// giving a point one unit from the player toward the strike source.
			Vector3 hitPoint = ((transform.parent.position - hit.transform.position) / Vector3.Distance(hit.transform.position , transform.parent.position)) + hit.transform.position ;

			hit.transform.SendMessage("BeenHit" , hitPoint , SendMessageOptions.DontRequireReceiver) ;

			hit.transform.SendMessage("Hit" , damage , SendMessageOptions.DontRequireReceiver) ;

		Instantiate(lightningEx , hit.transform.position , Quaternion.identity);

		}

	}

	void Hit (float dam){

transform.parent.SendMessage("Hit" , dam ) ;

	}

	void Update () {
	
	}
}
