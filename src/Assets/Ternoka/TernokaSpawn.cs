using UnityEngine;

public class TernokaSpawn : MonoBehaviour {
	public Ternoka master;
	public Transform player;
	
	public bool activate;
	public int maxSpawns;
	public GameObject spawn;
	public Transform[] spawnPos;
	
	public GameObject[] spawns;
	public int activeTer;
	
	public float spawnTimer;
	
	void Start () {
	
	}
	
	void Destruct () {
		for (int i = 0; i < maxSpawns; i ++ ) { 
			if (spawns[i]) {
				spawns[i].transform.GetChild (1).SendMessage ("Destruct");
			}
		}
	}
	
	void Spawn () {
		int posInt = 0;
		for (int i = 0; i < maxSpawns; i++) {
			if (Vector3.Distance (spawnPos[i].position, player.position) < Vector3.Distance (spawnPos[posInt].position, player.position)) {
				posInt = i;
			}
		}
		
		GameObject temp = Instantiate (spawn, spawnPos[posInt].position, spawnPos[posInt].rotation) as GameObject;
		temp.transform.GetChild (1).gameObject.GetComponent<Ternokian> ().collide.enabled = false;
		temp.transform.GetChild (1).gameObject.GetComponent<Ternokian> ().swim = true;
		temp.transform.GetChild (1).gameObject.GetComponent<Ternokian> ().laserTimer = 0;
		temp.transform.GetChild (1).GetComponent<Rigidbody> ().AddForce (spawnPos[posInt].TransformDirection (Vector3.up) * 5000);
		temp.transform.Rotate (-90, 0, 0);
		
		if (!GameObject.Find ("Enemies")) {
			GameObject newObj = new GameObject ();
			newObj.name = "Enemies";
		}
		temp.transform.parent = GameObject.Find ("Enemies").transform;
		spawnTimer = 0;
		
		for (int i = 0; i < maxSpawns; i++) {
			if (!spawns[i]) {
				spawns[i] = temp;
				break;
			}
		}
	}
	
	void CheckTer () {
		int transAct = 0;
		for (int i = 0; i < maxSpawns; i++) {
			if (spawns[i]) {
				transAct += 1;
			}
		}
		activeTer = transAct;
	}
	
	void Update () {
		if (master.active && !master.unshelled) {
			CheckTer ();
			if (activeTer < maxSpawns) {
				spawnTimer += Time.deltaTime;
				if (spawnTimer > 5) {
					Spawn ();
				}
			} else {
				spawnTimer = 0;
			}
		} else {
			if (activeTer > 0) {
				CheckTer ();
				for (int i = 0; i < maxSpawns; i++) {
					if (spawns[i]) {
						spawns[i].transform.GetChild (1).SendMessage ("Destruct");
					}
				}
			}
		}
	}
}
