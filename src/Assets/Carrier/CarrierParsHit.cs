using UnityEngine;

public class CarrierParsHit : MonoBehaviour {

	public GameObject splash;
	public GameObject lavaSplash;
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
		RaycastHit hit;
		if (Physics.Raycast (transform.position, -Vector3.up, out hit, 20)) {
			if (hit.transform.tag == "Water") {
				GameObject spl = Instantiate (splash, transform.position, Quaternion.identity) as GameObject;
				Destroy(gameObject);
			}else if(hit.transform.tag == "Lava"){
				GameObject spl = Instantiate (lavaSplash, transform.position, Quaternion.identity) as GameObject;
				Destroy(gameObject);
			}
		}
	}
}
