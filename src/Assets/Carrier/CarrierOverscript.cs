/*
 * Shows this object's direct children while the player is within 200 units on the horizontal X–Z
 * plane, and hides them beyond that distance. The appeared and disappeared flags make each toggle
 * run once per crossing instead of every frame.
 */
using UnityEngine;

public class CarrierOverscript : MonoBehaviour {
	public Transform player;
	public bool appeared;
	public bool disappeared;

	// Use this for initialization
	void Start () {
		// The player is found by name once, at start.
		player = GameObject.Find("ShipControl").transform;
	}
	
	// Update is called once per frame
	void Update () {
		if (!appeared) {
			if (Vector2.Distance (new Vector2 (transform.position.x, transform.position.z), new Vector2 (player.position.x, player.position.z)) <= 200) {
				foreach(Transform child in transform) {
					child.gameObject.SetActive(true);
				}
				appeared = true;
				disappeared = false;
			}
		}

		if (!disappeared) {
			if (Vector2.Distance (new Vector2 (transform.position.x, transform.position.z), new Vector2 (player.position.x, player.position.z)) > 200) {
				foreach(Transform child in transform) {
					child.gameObject.SetActive(false);
				}
				appeared = false;
				disappeared = true;
			}
		}
	}
}
