/*
 * Spins the cloud layer about its local z axis and fades it by how far the camera sits above it.
 * The layer is hidden at or below the camera, ramps linearly over dist, and is fully opaque beyond
 * that.
 */
using UnityEngine;

public class CloudsRotate : MonoBehaviour {
	
	public float rot;
	
	public Transform cam;
	
	public Color cloudColor;
	
	public float dist;
	
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
		transform.Rotate(new Vector3(0,0,rot) * Time.deltaTime);
		float alpha;
		if(cam.position.y <= transform.position.y) {
			GetComponent<Renderer>().enabled = false;
			alpha = 0;
			}
		else {
			GetComponent<Renderer>().enabled = true;
			float diff = cam.position.y - transform.position.y;
			if(diff <= dist) {
			// For example, diff 5 with dist 20 gives alpha 0.25, which scales cloudColor's own
			// alpha below.
			alpha = diff/dist;
			}
			else {
			alpha = 1;
			}
		}
		
		GetComponent<Renderer>().material.SetColor("_TintColor",new Color(cloudColor.r,cloudColor.g,cloudColor.b,cloudColor.a * alpha));
	}
}
