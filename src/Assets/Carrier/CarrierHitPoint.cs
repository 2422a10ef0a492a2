/*
 * Tracks the health of one carrier section, flashes its parts and shows electric sparks when it is
 * damaged, and removes the carrier's parent object once health reaches zero. Hit arrives by
 * message, lowers health and restarts two separate effects: a flash timer and a shock timer.
 * Update reads both timers every frame. The flash alternates a fading damaged material with a base
 * material tinted by remaining health. The shock effect flickers the elec pieces for half a
 * second. Update calls Death on any frame where health is zero or below.
 */
using UnityEngine;

public class CarrierHitPoint : MonoBehaviour {

	public float maxHealth;
	public float health;
	public Transform master;
	public Transform[] parts;
	public Material basicM;
	public Material damagedM;
	public float hitTimer;
	public float hitTimerInt;
	public GameObject explode;

	public Transform[] turrets;

	public Transform[] elec;
	public bool shock;
	public float shockTimer;
	public float scokerInt;
	private bool shockAudioPlayed;

	public GameObject pickup;

	void Start(){
		// Both materials are cloned so that tint changes affect only this section's parts.
		// damagedM takes basicM's texture, so the two materials differ only in colour.
		basicM = Instantiate (basicM) as Material;
		damagedM = Instantiate (damagedM) as Material;
		damagedM.SetTexture("_MainTex",basicM.GetTexture("_MainTex"));

		for (int i = 0; i < parts.Length; i++) {
			parts [i].GetComponent<Renderer> ().material = basicM;
		}
		health = maxHealth;
	}

	void Hit(float dam){
		// Once health is at or below zero, later hits clamp it to 0. The first lethal hit can
		// leave health negative, and Update still treats that as dead.
		if (health > 0) {
			health -= dam;
		} else {
			health = 0;
		}
		hitTimer = 1;
		shock = true;
		shockTimer = 0f;
		shockAudioPlayed = false;
	}

	void Death(){
		// Only the first three turrets are checked, so the turrets array needs at least three
		// entries. Each present slot that has an EnemyRadar is sent Destruct.
		for (int i = 0; i < 3; i++) {
			if(turrets[i] && turrets[i].gameObject.GetComponent<EnemyRadar>()){
				turrets [i].SendMessage ("Destruct", SendMessageOptions.DontRequireReceiver);
			}
		}
		GameObject ex = Instantiate (explode, transform.parent.position, transform.parent.rotation) as GameObject;
		GameObject newPickup = Instantiate (pickup, transform.parent.position, Quaternion.identity) as GameObject;
		newPickup.GetComponent<PickupScript> ().pickupSize = 3;
		Destroy (transform.parent.gameObject);
		ex.transform.parent = master.parent;
	}

	void Update () {
		if (hitTimer > 0) {
			// Dividing by 1.3 makes the flash last 1.3 seconds, as hitTimer runs from 1 down to 0.
			hitTimer -= Time.deltaTime/1.3f;
			hitTimerInt += Time.deltaTime;
			// The flash interval 0.02/hitTimer grows as the effect fades: every 0.02 s at hitTimer
			// 1 and every 0.04 s at 0.5. The base material returns halfway through each interval.
			// Brightness is hitTimer squared, so at 0.5 it is 0.25.
			if (hitTimerInt >= 0.02/hitTimer) {
				for (int i = 0; i < parts.Length; i++) {
					float h = hitTimer*hitTimer;
					damagedM.SetColor("_Emission",new Color(h,h,h,1));
					damagedM.color = new Color (h, h, h, 1);
					parts [i].GetComponent<Renderer> ().material = damagedM;
				}
				hitTimerInt = 0;
				GetComponent<AudioSource>().Play();
				GetComponent<AudioSource>().pitch = (hitTimer*0.5f)+2.5f;
			}else if(hitTimerInt >= 0.01/hitTimer){
				for (int i = 0; i < parts.Length; i++) {
					parts [i].GetComponent<Renderer> ().material = basicM;
					// The tint lerps with health: full health gives (1, 1, 0.6) and zero health
					// gives (0.5, 0.1, 0.1), a dark red.
					basicM.color = new Color(0.5f+(0.5f*(health/maxHealth)),0.1f+(0.9f*(health/maxHealth)),0.1f+(0.5f*(health/maxHealth)),1);
				}
			}	
			if (hitTimer <= 0) {
				for (int i = 0; i < parts.Length; i++) {
					parts [i].GetComponent<Renderer> ().material = basicM;
				}
				hitTimer = 0;
				hitTimerInt = 0f;
			}
		}

		if (health <= 0) {
			Death ();
		}

		if (shock) {
			shockTimer += Time.deltaTime;
			// Only a random fraction of each frame's time is added, so the spark flicker steps
			// happen at irregular moments.
			scokerInt += Random.value*Time.deltaTime;
			// The zap sound plays once per hit, and only if elec[0]'s audio source is enabled.
			if(!shockAudioPlayed && elec[0].GetComponent<AudioSource>().enabled){
				elec[0].GetComponent<AudioSource>().pitch = (Random.value/2)+0.3f;
				elec[0].GetComponent<AudioSource>().Play();
				shockAudioPlayed = true;
			}
			if(scokerInt >= 0.005){
				for(int i = 0; i < elec.Length; i++){
					float rand = Random.value;
					// Each piece has an even chance to be hidden with its x mirrored, or shown
					// with its z mirrored.
					if(rand >= 0.5){
						elec[i].GetComponent<Renderer>().enabled = false;
						elec[i].localScale = new Vector3(-elec[i].localScale.x,elec[i].localScale.y,elec[i].localScale.z);
					}else{
						elec[i].GetComponent<Renderer>().enabled = true;
						elec[i].localScale = new Vector3(elec[i].localScale.x,elec[i].localScale.y,-elec[i].localScale.z);
					}
				}
				scokerInt = 0;
			}
			// The shock lasts 0.5 s after the latest hit, because Hit resets shockTimer to zero.
			if(shockTimer >= 0.5){
				scokerInt = 0;
				shockTimer = 0;
				shock = false;
			}
		}else{
			// Outside a shock the elec renderers are forced hidden every frame.
			shockAudioPlayed = false;
			for(int i = 0; i < elec.Length; i++){
				elec[i].GetComponent<Renderer>().enabled = false;
			}
		}
	}
}
