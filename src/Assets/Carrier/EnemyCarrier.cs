/*
 * Runs an enemy carrier that opens eight door panels when the player comes close and launches
 * enemies from eight spots, one at a time. Update drives Doors every frame and counts down three
 * timers: the launch delay, the five-second gap between launches and the ten-second recharge. It
 * calls CheckEnemies only while the doors are open and no launch is pending. CheckEnemies launches
 * through MakeEnemy when fewer than two launched enemies remain. Once every spot has been used, it
 * closes the doors and starts the recharge. Doors reactivates all spots when a close finishes.
 */
using UnityEngine;

public class EnemyCarrier : MonoBehaviour {

	public Transform player;

	public Transform[] doors;
	public bool openDoors;
	public bool opened;
	public bool closingDoors;

	public GameObject EnemyFab;
	public Transform[] enemiesSpots;
	public Transform[] enemiesActive;
	public bool makeEnemy;
	public int enemyPos;
	public int enemyCount;
	public float makeEnemyTimout;
	public bool doorAudioPlayed;
	public bool doorAudioPlayedB;
	public float enemyDisTimer;
	public float enemiesRecharge;

	public Transform enemies;

	// Use this for initialization
	void Start () {
		// The doors array needs eight entries; every panel starts closed at its local origin.
		for(int i = 0; i < 8; i++){
			doors[i].localPosition = Vector3.zero;
		}

		player = GameObject.Find("ShipControl").transform;

		enemies = GameObject.Find("Enemies").transform;
	}

	void MakeEnemy(int pos){
		GameObject newEnemy = Instantiate (EnemyFab, enemiesSpots [pos].position, enemiesSpots [pos].rotation) as GameObject;
		newEnemy.transform.parent = enemies;
		// Enemies from spots 0, 2, 4 and 5 are turned 180° so they launch facing the other way.
		if (pos == 2 || pos == 4 || pos == 5 || pos == 0) {
			newEnemy.transform.Rotate (0, 180, 0);
		}
		GameObject body = newEnemy.transform.GetChild (1).gameObject;
		// The enemy's AI and its collision cube stay off while the body is pushed out along its
		// forward direction. Update turns both back on 0.2 s later and finds this enemy through
		// enemyPos, so enemyPos must be set before this call, as CheckEnemies does.
		body.GetComponent<BasicEnemy>().enabled = false; 
		body.GetComponent<Rigidbody> ().AddForce (newEnemy.transform.TransformDirection (Vector3.forward) * 1000);
		// The spot is deactivated so it cannot be picked again until the doors finish closing.
		enemiesSpots[pos].gameObject.SetActive(false);
		enemiesSpots[pos].gameObject.GetComponent<CarrierEnemyhit>().disabled = true;
		body.GetComponent<BasicEnemy> ().collisionCube.gameObject.SetActive (false);
		enemiesActive [pos] = newEnemy.transform;
		makeEnemyTimout = 0.2f;
		// Sets the five-second wait before CheckEnemies may launch again.
		enemyDisTimer = 5f;
	}

	void Doors(){
		// Opening runs only when no recharge is pending and no close is in progress; in every
		// other case the doors close.
		if (openDoors && !closingDoors && enemiesRecharge == 0) {
			if(!doorAudioPlayed){
				GetComponent<AudioSource>().pitch = 1.5f;
				GetComponent<AudioSource>().Play();
				doorAudioPlayed = true;
			}
			// The panels open in a cascade. Each one starts moving only after the previous one
			// passes its threshold, and each moves at 0.01 units per second.
			doors [3].localPosition = Vector3.MoveTowards (doors [3].localPosition, new Vector3 (0.005f, 0, 0), Time.deltaTime / 100);
			if (doors [3].localPosition.x >= 0.004) {
				doors [2].localPosition = Vector3.MoveTowards (doors [2].localPosition, new Vector3 (0.0054f, 0, 0), Time.deltaTime / 100);
			}
			if (doors [2].localPosition.x >= 0.0044) {
				doors [1].localPosition = Vector3.MoveTowards (doors [1].localPosition, new Vector3 (0.006f, 0, 0), Time.deltaTime / 100);
			}
			if (doors [1].localPosition.x >= 0.005) {
				doors [0].localPosition = Vector3.MoveTowards (doors [0].localPosition, new Vector3 (0.0044f, 0, 0), Time.deltaTime / 100);
			}
			// opened becomes true once door 0 reaches x 0.004, slightly before its 0.0044 target.
			if (doors [0].localPosition.x >= 0.004) {
				opened = true;
			} else {
				opened = false;
			}
			
			// Doors 4 to 7 copy doors 0 to 3, so the second side mirrors the first.
			doors [4].localPosition = doors [0].localPosition;
			doors [5].localPosition = doors [1].localPosition;
			doors [6].localPosition = doors [2].localPosition;
			doors [7].localPosition = doors [3].localPosition;

			doorAudioPlayedB = false;
		} else {
			doorAudioPlayed = false;
			opened = false;
			if(!doorAudioPlayedB){
				GetComponent<AudioSource>().pitch = 1.3f;
				GetComponent<AudioSource>().Play();
				doorAudioPlayedB = true;
			}
			// Closing runs in reverse order. Each panel waits until the previous one sits exactly
			// at x 0, a value MoveTowards reaches exactly.
			doors [0].localPosition = Vector3.MoveTowards (doors [0].localPosition, Vector3.zero, Time.deltaTime / 100);
			if (doors [0].localPosition.x == 0) {
				doors [1].localPosition = Vector3.MoveTowards (doors [1].localPosition, Vector3.zero, Time.deltaTime / 100);
			}
			if (doors [1].localPosition.x == 0) {
				doors [2].localPosition = Vector3.MoveTowards (doors [2].localPosition, Vector3.zero, Time.deltaTime / 100);
			}
			if (doors [2].localPosition.x == 0) {
				doors [3].localPosition = Vector3.MoveTowards (doors [3].localPosition, Vector3.zero, Time.deltaTime / 100);
			}
			// Spots are restored only at the end of a close, and clearing closingDoors then lets
			// the doors open again.
			if (doors [3].localPosition.x == 0 && closingDoors) {
				for(int i = 0; i < 8; i++){
					enemiesSpots [i].gameObject.SetActive (true);
				}
				closingDoors = false;
			}
			
			doors [4].localPosition = doors [0].localPosition;
			doors [5].localPosition = doors [1].localPosition;
			doors [6].localPosition = doors [2].localPosition;
			doors [7].localPosition = doors [3].localPosition;
		}
	}

	void CheckEnemies(){
		int oldCount = enemyCount;
		enemyCount = 0;
		for (int i = 0; i < enemiesActive.Length; i++) {
			// A destroyed enemy's Transform tests false, so its slot is nulled and not counted.
			if(enemiesActive[i]){
				enemyCount ++;
			}else{
				enemiesActive[i] = null;
			}
		}
		// When the count drops, meaning an enemy was destroyed, the five-second gap restarts.
		if (oldCount > enemyCount) {
			enemyDisTimer = 5f;
		}
		// The break makes each call launch at most one enemy. For example, with one enemy left and
		// the gap elapsed, the lowest-numbered active spot launches next.
		if (enemyCount < 2 && enemyDisTimer == 0f) {
			for (int i = 0; i < 8; i++) {
				if(enemiesSpots[i].gameObject.activeSelf){
					enemyPos = i;
					MakeEnemy (i);
					break;
				}
			}
		}
		// Once the gap has elapsed and all eight spots are used, the doors close and the
		// ten-second recharge blocks reopening.
		if (enemyDisTimer == 0) {
			bool allSpotsOut = true;
			for (int i = 0; i < 8; i++) {
				if( 	enemiesSpots[i].gameObject.activeSelf){
					allSpotsOut = false;
					break;
				}
			}
			if(allSpotsOut){
				closingDoors = true;
				openDoors = false;
				enemiesRecharge = 10F;
			}
		}
	}

	// Update is called once per frame
	void Update () {
		Doors ();

		if (makeEnemyTimout > 0f) {
			makeEnemyTimout -= Time.deltaTime;
			if(makeEnemyTimout <= 0f){
				GameObject body = enemiesActive [enemyPos].GetChild (1).gameObject;
				body.GetComponent<BasicEnemy> ().enabled = true;
				body.GetComponent<BasicEnemy> ().collisionCube.gameObject.SetActive (true);
				makeEnemyTimout = 0f;
			}
		}

		// Comparing with exactly zero works because each timer is clamped to 0 when it runs out.
		if (opened && makeEnemyTimout == 0f) {
			CheckEnemies();
		}

		if (enemyDisTimer > 0f) {
			enemyDisTimer -= Time.deltaTime;
			if(enemyDisTimer <= 0f){
				enemyDisTimer = 0f;
			}
		}

		if (enemiesRecharge > 0f) {
			enemiesRecharge -= Time.deltaTime;
			if(enemiesRecharge <= 0f){
				enemiesRecharge = 0;
			}
		}

		// Doors open within 80 units and close beyond 100. Between 80 and 100 they keep their
		// current state.
		if (Vector2.Distance (new Vector2 (transform.position.x, transform.position.z), new Vector2 (player.position.x, player.position.z)) <= 80) {
			openDoors = true;
		} else if (Vector2.Distance (new Vector2 (transform.position.x, transform.position.z), new Vector2 (player.position.x, player.position.z)) >= 100) {
			openDoors = false;
			closingDoors = true;
		} 
	}


}
