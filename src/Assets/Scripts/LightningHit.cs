using UnityEngine;

public class LightningHit : MonoBehaviour {

	public GameObject lightningEx ;

	public float damage ;

	void Start () {
	
	}
	
	void OnTriggerEnter (Collider hit){

		if (hit.transform.tag == "Player" || hit.tag == "Player"){

			Vector3 ext = ((transform.parent.position - hit.transform.position) / Vector3.Distance(hit.transform.position , transform.parent.position)) + hit.transform.position ;

			hit.transform.SendMessage("BeenHit" , ext , SendMessageOptions.DontRequireReceiver) ;

			hit.transform.SendMessage("Hit" , damage , SendMessageOptions.DontRequireReceiver) ;

		GameObject instance = Instantiate(lightningEx , hit.transform.position , Quaternion.identity) as GameObject ;

		}

	}

	void Hit (float dam){

transform.parent.SendMessage("Hit" , dam ) ;

	}

	void Update () {
	
	}
}
