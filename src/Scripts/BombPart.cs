/*
 * Drives a charging claw effect each frame. While activate is set and cooldown is full, the claws
 * open toward 0.5 and charge builds toward 50. From a charge of 20 up, a spinning, lit ball grows
 * with random jitter and plays its own sound. When activate clears, the claws close at double
 * speed, charge drains quickly, the sounds fade, and cooldown refills toward 1.
 */
using UnityEngine;

public class BombPart : MonoBehaviour {
	public bool activate;
	private bool checkedRev;
	public float clawExtend;
	public Transform claw1;
	public Transform claw2;
	public Transform bolt;
	public Transform ball;
	public float chargeSize;
	public float cooldown;
	private bool audioPlayed;
	private bool ballAudioPlayed;
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
		// Extension only rises while cooldown is full; with activate set but cooldown under 1, the
		// final else holds it at 0.
		if (activate && clawExtend < 0.5f && cooldown >= 1) {
			clawExtend += Time.deltaTime;
		} else if (activate && clawExtend >= 0.5f && cooldown >= 1) {
			clawExtend = 0.5f;
		} else if (!activate && clawExtend > 0) {
			clawExtend -=Time.deltaTime * 2;
		} else {
			clawExtend = 0;
		}
		
		// Cooldown only refills while not activated, and nothing in this script lowers it.
		if (!activate) {
			if (cooldown < 1) {
				cooldown+=Time.deltaTime;
			} else {
				cooldown = 1;
			}
		}
		
		// Charging starts once the claws are at least 0.1 open; at 20 per second, charge reaches
		// the ball threshold of 20 after one second and caps at 50 after 2.5 seconds.
		if (clawExtend >= 0.1f && activate) {

			if (!audioPlayed) {
				GetComponent<AudioSource>().Play();
				audioPlayed = true;
			}
			GetComponent<AudioSource>().pitch = 1.2f;
			
			if (chargeSize < 50) {
				chargeSize += Time.deltaTime* 20;
			} else {
				chargeSize = 50;
			}
		} else {
			// Clearing both flags lets each sound restart on the next activation.
			ballAudioPlayed = false;
			ball.GetComponent<AudioSource>().volume = Mathf.MoveTowards(ball.GetComponent<AudioSource>().volume, 0, Time.deltaTime * 2);
			ball.GetComponent<AudioSource>().pitch = ball.GetComponent<AudioSource>().volume * 2;
			
			if (ball.GetComponent<AudioSource>().volume == 0) {
				ball.GetComponent<AudioSource>().Stop();
			}
			
			GetComponent<AudioSource>().pitch = Mathf.MoveTowards(GetComponent<AudioSource>().pitch, 0, Time.deltaTime * 2);
			audioPlayed = false;
			
			if (chargeSize > 0) {
				// At 500 per second, a full charge of 50 empties in 0.1 seconds.
				chargeSize -= Time.deltaTime * 500;
			} else {
				chargeSize = 0;
			}
		}
		claw1.localPosition = new Vector3(0,0,clawExtend/100);
		claw2.localPosition = new Vector3(0,0,clawExtend/100);
		
		claw1.localEulerAngles = new Vector3(0,-clawExtend * 100,0);
		claw2.localEulerAngles = new Vector3(0,clawExtend * 100,0);
		
		float sizeJitter = (Random.value * 0.2f) + 0.8f;
		if (chargeSize < 20) {
			ball.localScale = Vector3.zero;
			ball.GetComponent<Light>().range = 0;
		} else {
			// At full charge the scale is 1 times a jitter between 0.8 and 1, and the light range
			// is half of that.
			ball.localScale = Vector3.one * chargeSize / 50 * sizeJitter;
			ball.GetComponent<Light>().range = chargeSize / 50 / 2 * sizeJitter;
			
			if (!ballAudioPlayed) {
				ballAudioPlayed = true;
				ball.GetComponent<AudioSource>().Play();
			}
			ball.GetComponent<AudioSource>().volume = Mathf.MoveTowards(ball.GetComponent<AudioSource>().volume, 0.5f, Time.deltaTime * 2);
			ball.GetComponent<AudioSource>().pitch = ball.GetComponent<AudioSource>().volume * 5;
		}
		ball.localPosition = new Vector3(0,0, 0.02f);
		ball.Rotate(500 * Time.deltaTime, -100 * Time.deltaTime, 0);
		float rand = Random.value;
		
		if (chargeSize > 0) {
			ball.GetComponent<Renderer>().enabled = true;
			ball.GetComponent<Light>().enabled = true;
			
			// About 30% of frames show the bolt on one side, 40% show it mirrored through a
			// negative x scale, and 30% hide it; at extension 0.5 its width is about 0.67.
			if (rand > 0.7f) {
				bolt.localScale = new Vector3(0.4f * (clawExtend / 0.3f), Random.value / 2,1);
				bolt.GetComponent<Renderer>().enabled = true;
			} else if (rand > 0.3f) {
				bolt.localScale = new Vector3(-0.4f * (clawExtend / 0.3f), Random.value / 2,1);
				bolt.GetComponent<Renderer>().enabled = true;
			} else {
				// Disable lightning
				bolt.GetComponent<Renderer>().enabled = false;
			}
		} else {
			bolt.GetComponent<Renderer>().enabled = false;
			ball.GetComponent<Renderer>().enabled = false;
			ball.GetComponent<Light>().enabled = false;
		}
	}
}
