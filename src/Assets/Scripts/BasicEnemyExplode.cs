/*
 * Breaks an enemy into flying debris that fades away. Start pushes and spins each child that has a
 * Rigidbody. Update then dims the parts' particles over four seconds, turns on their contact
 * handling after about one second, fades the parts themselves and finally destroys the root.
 */
using UnityEngine;

public class BasicEnemyExplode : MonoBehaviour {
	
	public float particleRate;
	
	public float alpha;
	
	private bool turnOn;
	
	// Use this for initialization
	void Start () {
	
		particleRate = 4;
	
	
		foreach (Transform part in transform) {
			if (part.GetComponent<Rigidbody>()) {
				// Each part is pushed away from a point 3 units below this object's centre, with
				// force equal to that offset times 200, so parts farther out fly harder.
				part.GetComponent<Rigidbody>().AddForce ((part.transform.position-(transform.position+(new Vector3 (0f,-3f,0f)))) *200);
				part.GetComponent<Rigidbody>().AddTorque (new Vector3 (0,0,100));
			}
		}
	}
	
	// Update is called once per frame
	void Update () {
		// The turnOn flag makes this block run once. It waits until particleRate has dropped from
		// 4 to 3, which takes about one second.
		if (!turnOn && particleRate <= 3) {
			foreach (Transform part in transform) {
				if (part.GetComponent<Rigidbody>()) {
					part.gameObject.GetComponent<EnemyPartContact>().enabled = true;
					part.gameObject.GetComponent<BoxCollider>().enabled = true;
				}
			}
			turnOn = true;
		}
		
		if (particleRate > 0) {
			particleRate = Mathf.MoveTowards(particleRate, 0, Time.deltaTime);
			
			foreach (Transform part in transform) {
				if (part.GetComponent<Rigidbody>()) {
					// Particle colour and alpha scale with particleRate/4. For example, a rate of
					// 2 gives (0.5, 0.5, 0.5, 0.5).
					part.GetComponent<ParticleSystem>().startColor = new Color(1,1,1,1) * particleRate/4;
				}
			}
		}
		else {
			// Fading starts from alpha's inspector value and falls by 1 per second. Parts go to
			// RGB alpha/2, and the root is destroyed at zero.
			alpha -= Time.deltaTime;
			foreach (Transform part in transform) {
				if (part.GetComponent<Rigidbody>()) {
					part.GetComponent<Renderer>().material.color = new Color(alpha/2,alpha/2,alpha/2,alpha);
				}
			}
			if (alpha <= 0) {
				Destroy(gameObject);
			}
		}
	}
}
