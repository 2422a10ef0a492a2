/*
 * Keeps at most one enemy alive per spawner, creating it when the "ShipControl" object comes
 * within maxDist and removing it once it strays beyond maxDist. Distances are full 3D when a
 * "Planetoid" object exists, and horizontal X/Z otherwise. The left flag makes the player leave
 * the range before another spawn can happen. This stops an immediate respawn right after a
 * despawn.
 */
using UnityEngine;

public class EnemySpawner : MonoBehaviour {
	public bool ternok;

	public Transform player;
	public GameObject enemy;
	public GameObject eneymFab;
	public float maxDist;
	public bool left;

	public Transform climbTarget;

	// Use this for initialization
	void Start () {
		// Removing the Renderer makes the spawner marker invisible in play.
		Destroy(transform.GetComponent<Renderer>());
		player = GameObject.Find("ShipControl").transform;

		if (GameObject.Find("Planetoid")) {
			ternok = true;
		}
		left = true;
	}
	
	// Update is called once per frame
	void Update () {

		// An enemy destroyed elsewhere reads as false here, so control falls into the spawn
		// branch.
		if (enemy) {
			float dist = 0;
			
			if (ternok) {
				dist = Vector3.Distance(enemy.transform.position, player.position);
			} else {
				dist = Vector2.Distance(new Vector2(enemy.transform.position.x, enemy.transform.position.z), new Vector2(player.position.x, player.position.z));
			}

			if (dist > maxDist) {
				// Enemies with an EnemyRadar on their first child get a Destruct message instead
				// of being destroyed here.
				if (enemy.transform.GetChild(0).gameObject.GetComponent<EnemyRadar>()) {
				enemy.transform.GetChild(0).SendMessage("Destruct", SendMessageOptions.DontRequireReceiver);
				} else {
					Destroy(enemy);
				}
				// The reference is dropped either way. Because left is still false, the next spawn
				// needs the player to leave and re-enter the range.
				enemy = null;
			}
		} else {
			if (left) {
				float dist = 0;

				if (ternok) {
					dist = Vector3.Distance(transform.position, player.position);
				} else {
					dist = Vector2.Distance(new Vector2(transform.position.x, transform.position.z), new Vector2(player.position.x, player.position.z));
				}
				
				if (dist <= maxDist) {
					enemy = Instantiate(eneymFab, transform.position, transform.rotation) as GameObject;
					enemy.transform.parent = transform;
					left = false;

					// An optional climb target is handed to the BasicEnemy on the prefab's second
					// child, and its climb flags are set.
					if (climbTarget) {
							BasicEnemy tempSend = enemy.transform.GetChild(1).gameObject.GetComponent<BasicEnemy>();

							tempSend.climbTarget = climbTarget;
							tempSend.climbing = true;
							tempSend.climb = true;
					}
				}
			} else {
				float dist = 0;
				
				if (ternok) {
					dist = Vector3.Distance(transform.position, player.position);
				} else {
					dist = Vector2.Distance(new Vector2(transform.position.x, transform.position.z), new Vector2(player.position.x, player.position.z));
				}
				
				// Using >= here and <= for spawning means standing exactly at maxDist counts as
				// both in and out of range.
				if (dist >= maxDist) {
					left = true;
				}
			}


		}

	}
}
