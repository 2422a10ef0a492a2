/*
 * Each frame casts a ray 20 units straight down. If it hits something tagged Water or Lava, it
 * spawns the matching splash and destroys this object; any other hit or a miss leaves it in place.
 */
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
				Instantiate (splash, transform.position, Quaternion.identity);
				Destroy(gameObject);
			}else if(hit.transform.tag == "Lava"){
				Instantiate (lavaSplash, transform.position, Quaternion.identity);
				Destroy(gameObject);
			}
		}
	}
}
