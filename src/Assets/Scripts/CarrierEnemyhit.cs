/*
 * Tracks carrier health. When health runs out it spawns the explode prefab and deactivates the
 * object, first refilling health.
 */
using UnityEngine;

public class CarrierEnemyhit : MonoBehaviour {
	public bool disabled;
	public float health;
	public float maxHealth;

	public GameObject explode;

	// Use this for initialization
	void Start () {
		health = maxHealth;
	}
	
	void Hit (float dam) {
		health -= dam;
	}
	
	// Update is called once per frame
	void Update () {
		// Setting disabled refills health once, and the flag is then cleared.
		if (disabled) {
			health = maxHealth;
			disabled = false;
		}
		if (health <= 0) {
			health = maxHealth;
			Instantiate (explode, transform.position, Quaternion.identity);
			gameObject.SetActive (false);
			
		}
	}
}
