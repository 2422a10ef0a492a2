/*
 * Spawns up to three Ternokians while the player is within 100 units, and keeps its list of them
 * compact every frame. Hits lower its health and start a material flash. At zero health it speeds
 * up the flash and then replaces itself with wreckage, an explosion and a pickup.
 */
using UnityEngine;

public class ternokSpawner : MonoBehaviour {
	public Animation anim;
	public Transform player;
	public float health;
	public float maxHealth;
	public Material basicM, hurtM;
	public int enemiesActive;
	public bool spawn;
	public GameObject ternokian;
	public GameObject[] ternokians;
	public float SpawnTimer;
	public GameObject spawnBase, spawnDestroyed, explode;
	private bool spawned;
	public float hurtTimer, hurtFlash;
	private bool alternate;
	public Renderer mesh;
	public bool death;
	public float deathTimer;
	public GameObject pickup;
	public Transform deathSmoke;
	void Start () {
		player = GameObject.Find ("ShipControl").transform;
		health = maxHealth;
		anim ["Idle"].speed = 0.2f;
		anim.Play ("Idle");
		anim ["Spawn"].blendMode = AnimationBlendMode.Additive;
		// Per-instance copies let the red health tint and the hurt texture change this spawner
		// alone.
		basicM = Instantiate (mesh.material) as Material;
		mesh.material = basicM;
		hurtM = Instantiate (hurtM) as Material;
		hurtM.SetTexture ("_MainTex", basicM.GetTexture ("_MainTex"));


	}
	void Spawn () {
		GameObject newTer = Instantiate (ternokian, transform.position, transform.rotation) as GameObject;
		newTer.transform.GetChild (1).gameObject.GetComponent<Ternokian> ().collide.enabled = false;
		newTer.transform.GetChild (1).gameObject.GetComponent<Ternokian> ().swim = true;
		newTer.transform.GetChild (1).GetComponent<Rigidbody> ().AddForce (transform.TransformDirection (Vector3.up) * 2000);

		newTer.transform.Rotate (-90, 0, 0);
		newTer.transform.parent = GameObject.Find ("Enemies").transform;
		// The slot index is the current live count, and spawning is gated at fewer than three, so
		// the array needs at least three slots.
		ternokians [enemiesActive] = newTer;
		newTer.name = "Ternokian" + (enemiesActive);
	}
	/// <summary>
	/// Walking backward means the entries shifted down were already counted: [A, dead, B] becomes
	/// [A, B, null] with a count of 2.
	/// </summary>
	void CheckTer () {
		enemiesActive = 0;
		for (int i = ternokians.Length - 1; i >= 0; i--) {
			if (ternokians [i]) {
				enemiesActive++;
			} else {
				ternokians [i] = null;
				for (int j = i; j < ternokians.Length - 1; j++) {
					ternokians [j] = ternokians [j + 1];
				}
				ternokians [ternokians.Length - 1] = null;
			}
		}
	}
	void Hit (float ht) {
		health -= ht;
		hurtTimer = 1;
	}
	void BeenHit (Vector3 ps) {
		
	}
	void Update () {
		if (spawn && !death) {
			anim.Blend ("Spawn");
			if (anim ["Spawn"].time >= 0.7 && !spawned) {				
				Spawn ();
				spawned = true;
			}
			if (anim ["Spawn"].time >= anim ["Spawn"].length) {
				spawn = false;
				spawned = false;
			}
		} else {
			anim.CrossFade ("Idle");
		}
		if (Vector3.Distance (player.position, transform.position) <= 100) {
			SpawnTimer += Time.deltaTime * Random.value/Random.value;
		} else {
			SpawnTimer = 0;
		}
		CheckTer ();
		// The timer rises by frame time times a ratio of random values, and it is held at zero
		// while three enemies are alive.
		if (SpawnTimer >= 25 && enemiesActive < 3) {
			spawn = true;
			SpawnTimer = 0;
		}
		if (enemiesActive == 3) {
			SpawnTimer = 0;
		}
		if (health <= 0) {
			death = true;
			deathTimer += Time.deltaTime * 3;
			// During death, hurtTimer is pinned above 0.5 so the flashing never stops; deathTimer
			// reaches 2 after about 0.67 seconds.
			hurtTimer = 0.5f + (deathTimer / 5);
			anim ["Idle"].speed = (0.2f + (deathTimer * 5));
			if (deathTimer >= 2) {
				transform.SendMessage ("Destruct");
				Instantiate (explode, transform.position, transform.rotation);
				Destroy (spawnBase);
				Destroy(mesh.gameObject);
				spawnDestroyed.SetActive (true);
				deathSmoke.LookAt (GameObject.Find ("Planetoid").transform.position, Vector3.up);
				deathSmoke.Rotate (180, 0, 0);
				GameObject pickUp = Instantiate (pickup, transform.position, Quaternion.identity) as GameObject;
				pickUp.GetComponent<PickupScript> ().pickupSize = 2;
				Destroy (this.gameObject);
			}
		}
		if (hurtTimer > 0) {
			hurtTimer -= Time.deltaTime;
			hurtFlash += Time.deltaTime;
			// The swap interval is 0.005 divided by hurtTimer: every frame at hurtTimer 1, and
			// every 0.05 seconds at 0.1.
			if (hurtFlash >= 0.005f/hurtTimer) {
				if (alternate) {
					mesh.material = basicM;
					alternate = false;
				} else {
					GetComponent<AudioSource>().Play ();
					GetComponent<AudioSource>().volume = 1;
					GetComponent<AudioSource>().pitch = ((hurtTimer * 0.5f) + 1f + deathTimer * 2);
					mesh.material = hurtM;
					alternate = true;
				}
				hurtFlash = 0;
			}
			if (hurtTimer <= 0) {
				mesh.material = basicM;
				hurtTimer = 0;
				// Green and blue scale with remaining health, so 25 out of 100 gives (1, 0.25,
				// 0.25).
				basicM.color = new Color (1, (health/maxHealth), (health/maxHealth));
			}
		}
	}
}
