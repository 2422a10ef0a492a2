/*
 * Runs a destructible target on the boss that flashes when hit, aims at the player ship and fires
 * lasers. Start builds its private materials, a child aimer and a charge ring. Hit and
 * HitSecondary start the flash and restart the fire countdown. Update plays the flash and removes
 * the target with an explosion and a pickup when health runs out. While its firing conditions
 * hold, it counts toward a shot, charges for half a second and fires.
 */
using UnityEngine;

public class FactoryBossWeakPoint : MonoBehaviour {

	/// <summary>
	/// Selects the firing rules. Single targets fire only in the boss's second phase while the
	/// player is below y 0; the others fire only while the claws are fully open and no massive
	/// attack is running.
	/// </summary>
	public bool single;

	public Material shockerM;
	public Material shockerMHit;
	public Renderer pillar;
	public float health;
	public float maxHealth;
	public GameObject explode;
	public float hitF;
	public float hitChange;

	public Rigidbody laser;
	public float laserTimer;
	public Transform player;
	public Transform aimer;

	public FactoryBoss boss;

	public Material mat;
	public bool audioPlayed;
	public float alphCharge;
	public float alph;

	public GameObject pickup;

	//RINGS
	public GameObject ringFab;
	public Transform ring;

	// Use this for initialization
	void Start () {
		health = maxHealth;
		pillar = GetComponent<Renderer>();
		shockerM = pillar.material;
		// Copies the hit material so that changing its colour does not alter the shared asset.
		shockerMHit = Instantiate(shockerMHit) as Material;
		player = GameObject.Find("ShipControl").transform;

		GameObject aim = new GameObject();
		aim.name = "Aimer";
		aim.transform.parent = this.transform;
		aim.transform.localPosition = new Vector3(0,0,0.03f);
		aimer = aim.transform;

		// A private copy of the renderer's material replaces the earlier shockerM value, so
		// darkening and emission apply to this target only.
		mat = Instantiate(GetComponent<Renderer>().material) as Material;
		GetComponent<Renderer>().material = mat;
		shockerM = mat;

		GameObject ringAim = Instantiate(ringFab, transform.position, transform.rotation) as GameObject;
		ring = ringAim.transform as Transform;
		ring.parent = transform;
		ring.localPosition = Vector3.zero;
		ring.localEulerAngles = new Vector3(-12, 0, 0);
	}

	/// <summary>
	/// Flashes without damage and with the hit sound muted; like Hit, it resets laserTimer, which
	/// delays the next shot.
	/// </summary>
	void HitSecondary () {
		hitF = 1;
		GetComponent<AudioSource>().volume = 0;
		laserTimer = 0;
	}
	void Hit (float dam) {
		health -= dam;
		hitF = 1;
		GetComponent<AudioSource>().volume = 1;
		laserTimer = 0;
	}
	void Shoot () {
		// The shot spawns one unit ahead of the aimer and travels at 60 units per second along the
		// aimer's forward axis.
		Rigidbody newShot = Instantiate(laser, aimer.position + aimer.TransformDirection(Vector3.forward), aimer.rotation) as Rigidbody;
		newShot.velocity = aimer.TransformDirection (Vector3.forward * 60);
		newShot.name = "EnemyLaser";
	}
	
	// Update is called once per frame
	void Update () {
		//Damaged Flash
		if(hitF > 0){
			hitF = Mathf.MoveTowards(hitF, 0, Time.deltaTime);
			// The base material darkens with lost health; at half health it shows mid grey.
			shockerM.color = Color.white * (health / maxHealth);
			shockerMHit.color = Color.white * hitF;
			shockerMHit.SetColor("_Emission", Color.white * hitF);
			hitChange += Time.deltaTime;
			// The flicker interval grows as the flash fades: 0.02 seconds at hitF 1 and 0.2
			// seconds at hitF 0.1.
			if(hitChange >= 0.02f / hitF){
				if(pillar.material == shockerM){ 
					pillar.material = shockerMHit;
					GetComponent<AudioSource>().Play ();
				}else{
					pillar.material = shockerM;
					GetComponent<AudioSource>().pitch = hitChange * 0.5f + 2;
				}
				hitChange = 0;
			}
			if(hitF <= 0){ 
				pillar.material = shockerM;
			}
			transform.GetComponent<Renderer>().material = pillar.material;
		}

		if(health <= 0){
			GameObject pick = Instantiate(pickup, transform.position, Quaternion.identity) as GameObject;
			pick.GetComponent<PickupScript>().pickupSize = 2;

			Instantiate(explode, transform.position, Quaternion.identity);
			Destroy (this.gameObject);
			pillar.material = shockerM;
			transform.GetComponent<Renderer>().material = pillar.material;
		}

		//Aim Towards Player
		aimer.LookAt(player);

		//Shoot at enemy if expanded + facing in direction of enemy
		if((aimer.localEulerAngles.y < 90f && boss.massiveAttack == false && boss.expansion == 1 && single == false) || (aimer.localEulerAngles.y > 270f &&  boss.massiveAttack == false && boss.expansion == 1 && single == false)){
			// A yaw under 90 or over 270 puts the player within 90 degrees either side of the
			// aimer's forward. The timer grows at a random-ratio rate, and any frame where the
			// conditions fail resets it.
			laserTimer += Time.deltaTime * Random.value / Random.value;
		}else 
		if((aimer.localEulerAngles.y < 90f && boss.secondPhase && single && player.position.y < 0) || (aimer.localEulerAngles.y > 270f && boss.secondPhase && single && player.position.y < 0)){
			laserTimer += Time.deltaTime * Random.value / Random.value;
		}else{
			laserTimer = 0;
		}

		//LASER
		if(laserTimer >= 3f && !single || laserTimer >= 10f && single){

			// Past 3 seconds (10 for single), alph drains over half a second while the ring grows
			// to scale 0.2. Reaching 0 fires and resets the timer; the other branch then refills
			// alph and shrinks the ring.
			alph = Mathf.MoveTowards(alph, 0, Time.deltaTime * 2);
			ring.localScale = Vector3.one * (1-alph) * 0.2f;

			//Sticky Medium
			alphCharge += Time.deltaTime * 8;
			if(alphCharge >= 1){
				alphCharge = 0;
			}
			
			// While charging, emission cycles from red toward white eight times a second as
			// alphCharge wraps at 1.
			mat.SetColor("_EmissionColor", new Color(1, alphCharge, alphCharge));

			if(!audioPlayed){
				GetComponent<AudioSource>().Play();
				GetComponent<AudioSource>().pitch = 1 + Random.value * 0.2f;
				audioPlayed = true;
			}

			if(alph == 0){
				Shoot();
				laserTimer = 0;

				ring.gameObject.GetComponent<AudioSource>().Play();
				ring.gameObject.GetComponent<AudioSource>().pitch = Random.value * 0.4f + 0.8f;
			}
		}else{
			mat.SetColor("_EmissionColor", new Color(1, alph, alph));
			alph = Mathf.MoveTowards(alph, 1, Time.deltaTime * 5);

			audioPlayed = false;

			ring.localScale = Vector3.Lerp(ring.localScale, Vector3.zero, Time.deltaTime * 5);
		}

	}
}
