using UnityEngine;

public class PlanetRotatingTest : MonoBehaviour {
	
	public Transform planetoid;
	
	// Use this for initialization
	void Start () {
		if(GameObject.Find("Planetoid")) {
			planetoid = GameObject.Find("Planetoid").transform;}
		else {
			// With no Planetoid, the component removes itself, so Update never runs without a
			// planet.
			enabled = false;
			Destroy (this);}
		}
	
	// Update is called once per frame
	void Update () {
		
		Vector3 dir = transform.position - planetoid.position;
		// Turns the object so its up axis points away from the planet while keeping its heading.
		transform.rotation = Quaternion.FromToRotation(transform.up, dir) * transform.rotation;
		
		}
}
