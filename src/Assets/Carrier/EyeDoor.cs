/*
 * Animates an eye turret through idle, hit and death states and fires lasers that lead the player.
 * The hit and death flags are set from outside. While the player is within 100 units and the eye
 * is neither hit nor dead, a randomly sped-up timer reaching 10 sets predict. Update then records
 * the player's position, waits 0.1 s, reads it again and aims ahead along that motion before
 * calling Shoot.
 */
using UnityEngine;

public class EyeDoor : MonoBehaviour {
	public Transform player;
	public bool hit;
	public bool death;
	public GameObject head;

	public bool shoot;
	public Rigidbody laser;

	public bool predict;
	public bool predicted;
	public bool predictInitial;
	public Transform aimer;
	public float predictTimer;

	public Vector3 initial;
	public Vector3 final;
	public Vector3 dif;
	public float timerLength;

	public Transform shootpos;
	private bool hitAudioPlayed;

	public float shootTimer;

	// Use this for initialization
	void Start () {
		GetComponent<Animation> ().Play ("Idle");
		GetComponent<Animation> () ["Idle"].speed = 0.2f;
		player = GameObject.Find ("ShipControl").transform;
	}

	void Shoot(){
		Rigidbody bullet = Instantiate (laser, shootpos.position, shootpos.rotation) as Rigidbody;
		bullet.velocity = shootpos.TransformDirection (Vector3.forward * 100);
		bullet.name = "EnemyLaser";
	}

	// Update is called once per frame
	void Update () {

		if (death) {
			// On the first death frame the first child is destroyed.
			if(GetComponent<Animation> () ["Death"].time == 0 && transform.childCount > 0){
				Destroy(transform.GetChild(0).gameObject);
			}
			GetComponent<Animation> ().CrossFade ("Death");
			GetComponent<Animation> () ["Death"].speed = 0.5f;
			if (head) {
				Destroy(head);
			}
			// Once the death clip ends, the animation and this script are removed, leaving the
			// final pose.
			if(GetComponent<Animation> () ["Death"].time >= GetComponent<Animation> () ["Death"].length){
				Destroy(GetComponent<Animation> ());
				Destroy(this);
			}
		}else if (hit) {
			if(!hitAudioPlayed){
				GetComponent<AudioSource>().Play();
				hitAudioPlayed = true;
			}
			GetComponent<Animation> ().CrossFade ("Hit");
			if (GetComponent<Animation> () ["Hit"].time >= GetComponent<Animation> () ["Hit"].length) {
				hit = false;
				hitAudioPlayed = false;
			}
		} else {
			GetComponent<Animation> ().CrossFade ("Idle");
		}
		if (predict && !death) {
			// predicted is checked before the timer advances, so the shot comes on the frame after
			// the 0.1 s threshold.
			if(predicted){
				final = player.position;
				dif = final - initial;
				float len = Vector3.Distance(transform.position, final);
				if(len != 0){
					// The lead is the player's motion during the sample, scaled by distance/100
					// over the sample time; 100 is also the laser speed in Shoot. Example: at
					// distance 50, after 2 units of motion in 0.1 s, the aim lands (0.5 / 0.1) × 2
					// = 10 units ahead.
					Vector3 add = (len/100)/timerLength*dif;
					aimer.position = final + add; 
				}else{
					aimer.position = final;
				}
				shootpos.LookAt(aimer);
				Shoot();
				predict = false;
				predicted = false;
			}
			if(!predictInitial){
				initial = player.position;
				predictInitial = true;
			}
			timerLength += Time.deltaTime;
			if(timerLength >= 0.1){
				predicted = true;
			}
		} else {
			timerLength = 0;
			predictInitial = false;
		}


		if (!death && !hit && Vector3.Distance(transform.position,player.position) <= 100) {
			// Dividing by two random values in [0, 1] makes the timer grow at least as fast as
			// real time, and usually much faster.
			shootTimer += Time.deltaTime/Random.value/Random.value;
			if(shootTimer >= 10 && !predict){
				predict = true;
				shootTimer = 0;
			}
		}else{
			shootTimer = 0;
		}
	}
}
