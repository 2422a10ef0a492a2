/*
 * Runs a spawn hatch as a small state machine driven entirely from Update. When no enemy exists,
 * the doors are shut and the "ShipControl" object is within 85 units, a timer spawns an enemy on
 * the lifter and sets open. Opening swings the doors and then raises the lifter while the enemy
 * rides on top. Closing reverses this once the enemy has moved 10 units away, or is gone after the
 * lift reached the top.
 */
using UnityEngine;

public class EnemyHatch : MonoBehaviour {
	public Transform player;
	public bool open;
	public bool close;
	public float doorOpen;
	public float liftHeight;
	public Transform lifter;
	public Transform[] doors;
	public Collider cover;

	public GameObject enemyFab;
	public GameObject enemy;
	public BasicEnemy enemyScript;
	public float doorShutTimer;

	// Use this for initialization
	void Start () {
		// Start looks up the player object by name, so an object called "ShipControl" must exist.
		player = GameObject.Find("ShipControl").transform;
	}
	
	// Update is called once per frame
	void Update () {

		// Opening runs in two stages. doorOpen goes 0 to 1 at one unit per second, and the lift
		// only starts once the doors are half open.
		if (open) {
			// This is reset to zero on every opening frame, for as long as open is set.
			enemyScript.shootTimer = 0;
			doorOpen = Mathf.MoveTowards(doorOpen, 1, Time.deltaTime);
			for (int i = 0; i < 6; i++) {
				doors[i].localPosition = new Vector3(0, 0.15f - (0.1f * doorOpen), 0.49f);
				doors[i].localEulerAngles = new Vector3(0, -40 * doorOpen, 0);
			}

			if (doorOpen >= 0.5f) {
				liftHeight = Mathf.MoveTowards(liftHeight, 1, Time.deltaTime);
				cover.enabled = false;
			}

			// The exact comparison works because MoveTowards lands exactly on its target.
			if (liftHeight == 1) {
				open = false;
			}

			// This maps liftHeight 0..1 to local Y -0.2..0.14. For example, 0.5 gives 0.17 - 0.2 =
			// -0.03.
			lifter.localPosition = new Vector3(0, liftHeight * 0.34f - 0.2f, 0);

			if (enemy) {
				enemy.transform.position = lifter.position + new Vector3(0,3,0);
			}
		}

		// Closing is the reverse order: the lift lowers first, and the doors only start shutting
		// once it is at or below half height.
		if (close) {
			cover.enabled = true;
			liftHeight = Mathf.MoveTowards(liftHeight, 0, Time.deltaTime);
			for (int i = 0; i < 6; i++) {
				doors[i].localPosition = new Vector3(0, 0.15f - (0.1f * doorOpen), 0.49f);
				doors[i].localEulerAngles = new Vector3(0, -40 * doorOpen, 0);
			}
			if (liftHeight <= 0.5f) {
				doorOpen = Mathf.MoveTowards(doorOpen, 0, Time.deltaTime);
			}

			if (doorOpen == 0) {
				close = false;
			}

			lifter.localPosition = new Vector3(0, liftHeight * 0.34f - 0.2f, 0);
		}

		if (enemy) {
			if (Vector3.Distance(enemy.transform.position, transform.position) >= 10) {
				close = true;
			}
		}

		// If the enemy is destroyed while the lift is fully up, the hatch closes itself.
		if (!enemy) {
			if (liftHeight == 1 && !close) {
				close = true;
			}
		}

		if (!enemy && doorOpen == 0 && Vector3.Distance(transform.position, player.position) <= 85 && !open) {
			// This timer is never cleared when the player leaves range, so time spent in range
			// adds up across visits.
			doorShutTimer += Time.deltaTime;

			if (doorShutTimer >= 2) {
				open = true;
				doorShutTimer = 0;
				enemy = Instantiate(enemyFab, lifter.position + new Vector3(0,3,0), lifter.rotation) as GameObject;
				enemy.transform.parent = GameObject.Find("Enemies").transform;
				// The BasicEnemy is expected on the prefab's second child, at index 1.
				enemyScript = enemy.transform.GetChild(1).gameObject.GetComponent<BasicEnemy>();
			}
		}


	}
}
