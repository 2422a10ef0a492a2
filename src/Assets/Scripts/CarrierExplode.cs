/*
 * Plays a carrier's explosion. Start flings and spins each Rigidbody child and sets a first
 * pattern on four electric effects. Update flickers those effects in fixed on/off steps while
 * growing and spinning them, then destroys them.
 */
using UnityEngine;

public class CarrierExplode : MonoBehaviour {
	
	public Transform[] electrics;
	public float counter;
	
	// Use this for initialization
	void Start () {
		foreach (Transform part in transform) {
			if (part.GetComponent<Rigidbody>()) {
				// The force is 1000 times the offset from a point 2 units below, and the torque is
				// mostly about Z.
				part.GetComponent<Rigidbody>().AddForce ((part.transform.position-(transform.position+(new Vector3 (0f,-2f,0f)))) *1000);
				part.GetComponent<Rigidbody>().AddTorque (new Vector3 (0,2000,10000));
			}
		}
		
		electrics[0].GetComponent<Renderer>().enabled = true;
		electrics[1].GetComponent<Renderer>().enabled = false;
		electrics[2].GetComponent<Renderer>().enabled = false;
		electrics[3].GetComponent<Renderer>().enabled = true;
	}
	
	// Update is called once per frame
	void Update () {
		// counter is exactly 0 only before its first increment, so this step lasts one frame.
		if (counter == 0) {
			electrics[0].GetComponent<Renderer>().enabled = true;
			electrics[1].GetComponent<Renderer>().enabled = true;
			electrics[2].GetComponent<Renderer>().enabled = true;
			electrics[3].GetComponent<Renderer>().enabled = true;
		}
		else if (counter <= 1) {
			electrics[0].GetComponent<Renderer>().enabled = false;
			electrics[1].GetComponent<Renderer>().enabled = false;
			electrics[2].GetComponent<Renderer>().enabled = false;
			electrics[3].GetComponent<Renderer>().enabled = false;
		}
		else if (counter <= 2) {
			electrics[0].GetComponent<Renderer>().enabled = true;
			electrics[1].GetComponent<Renderer>().enabled = true;
			electrics[2].GetComponent<Renderer>().enabled = true;
			electrics[3].GetComponent<Renderer>().enabled = true;
		}
		else if (counter <= 3) {
			electrics[0].GetComponent<Renderer>().enabled = true;
			electrics[1].GetComponent<Renderer>().enabled = false;
			electrics[2].GetComponent<Renderer>().enabled = true;
			electrics[3].GetComponent<Renderer>().enabled = false;
		}
		else if (counter <= 4) {
			electrics[0].GetComponent<Renderer>().enabled = true;
			electrics[1].GetComponent<Renderer>().enabled = true;
			electrics[2].GetComponent<Renderer>().enabled = true;
			electrics[3].GetComponent<Renderer>().enabled = true;
		}
		else if (electrics[0]){
			Destroy(electrics[0].gameObject);
			Destroy(electrics[1].gameObject);
			Destroy(electrics[2].gameObject);
			Destroy(electrics[3].gameObject);
			electrics[0] = null;
			electrics[1] = null;
			electrics[2] = null;
			electrics[3] = null;
		}
		
		// Growth of 1% per frame and the spinning stop before counter passes 4, so the destroyed
		// slots are never touched.
		if (counter < 4) {
			electrics[0].localScale = electrics[0].localScale * 1.01f;
			electrics[1].localScale = electrics[1].localScale * 1.01f;	
			electrics[2].localScale = electrics[2].localScale * 1.01f;	
			electrics[3].localScale = electrics[3].localScale * 1.01f;	
			electrics[0].Rotate(0,30,0);
			electrics[1].Rotate(0,60,0);
			electrics[2].Rotate(0,30,30);
			electrics[3].Rotate(0,30,0);
		}
		
		// counter rises 20 per second, so each pattern step lasts 0.05 seconds and the effects go
		// after about 0.2 seconds.
		counter += Time.deltaTime * 20;
	}
}
