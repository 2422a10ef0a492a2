/*
 * Charges and fires an orb beam. Holding fire raises charging toward 1 at 2 per second, which
 * scales the orb, speeds its texture scroll and raises the charge sound's pitch. When charging
 * reaches 1, the beam grows and fired is set; on release, charging falls at 1 per second and the
 * beam shrinks. vacAlpha is held at 1 while orbCol reports sucking and drives the vacuum material,
 * particles and sound.
 */
using UnityEngine;

public class UltOrb : MonoBehaviour {
	public bool fire;
	public bool fired;
	public Transform glow;
	public float charge;
	public Transform orb;
	public float offset;
	public float chargeSpeed;
	public Transform vacuum;
	public float vacuumSpeed;
	public float vacuumLength;
	public float vacuumWidth;
	public ParticleSystem vacuumParts;
	public float charging;
	public Material VacMat;
	public bool chargeStarted;
	private bool chargeAudioPlayed;
	public AudioSource beamAudio;
	public AudioSource beamFireAudio;
	private bool beamfireAudPlayed;
	public float vacAlpha;
	public Transform cam;

	public ultOrbCollider orbCol;
	
	public ParticleSystem sucking;
	public AudioSource suckingAudio;
	
	void Start () {
		glow.GetComponent<Renderer>().material.SetColor("_TintColor", new Color(1,0.1f,1,0.6f));
		// Cloning the material gives this orb its own copy, so the offset and tint set here leave
		// other renderers using the original unchanged.
		orb.GetComponent<Renderer>().material = (Material)Instantiate(orb.GetComponent<Renderer>().material);
		orb.GetComponent<Renderer>().material.SetColor("_TintColor", new Color(1,1,1,1));
		VacMat.SetColor("_TintColor", new Color(1,1,1,0));
		
		cam = Camera.main.transform;
	}
	
	void Update () {
		offset +=Time.deltaTime * chargeSpeed;
		orb.GetComponent<Renderer>().material.SetTextureOffset("_MainTex",new Vector2(0, offset));
		
		vacuum.Rotate(0,0,vacuumSpeed * Time.deltaTime);
		
		vacuum.localScale = new Vector3(vacuumWidth, vacuumWidth,vacuumLength * 500);
		chargeSpeed = charging * 2 + 1;
		orb.localScale = Vector3.one * 1.2f * (charging*2 + 1);
		glow.localScale = Vector3.Lerp(glow.localScale, Vector3.one * 0.05f * (charging + 1), Time.deltaTime * 5);
		
		glow.LookAt(cam);
		
		// chargeStarted latches on release while charging is above 0, so pressing fire again does
		// not recharge until charging has drained fully to 0.
		if (fire && !chargeStarted) {
			charging = Mathf.MoveTowards(charging, 1,Time.deltaTime * 2);
			
			if (!chargeAudioPlayed) {
				gameObject.GetComponent<AudioSource>().Play();
				chargeAudioPlayed = true;
			}
		} else {
			if (charging > 0) {
				chargeStarted = true;
			} else {
				chargeStarted = false;
			}
			
			charging = Mathf.MoveTowards(charging, 0, Time.deltaTime);
			chargeAudioPlayed = false;
		}
		
		gameObject.GetComponent<AudioSource>().pitch = charging * 3;
		
		
		// Vacuum particles emit only during build-up, not while draining.
		if (charging > 0 && !chargeStarted) {
			vacuumParts.emissionRate = 25;
		} else {
			vacuumParts.emissionRate = 0;
		}
		
		// The exact comparison works because MoveTowards lands on its target; the beam holds while
		// fire stays pressed.
		if (charging == 1) {
			beamAudio.enabled = true;
			beamAudio.pitch = Mathf.MoveTowards(beamAudio.pitch, 2, Time.deltaTime * 10);
			fired = true;
			
			if (!beamfireAudPlayed) {
				beamFireAudio.Play();
				beamfireAudPlayed = true;
				
				glow.localScale = Vector3.one * 0.5f;
			}
			
			// At full length 2, the vacuum's z scale is 1000.
			vacuumLength = Mathf.MoveTowards(vacuumLength, 2, Time.deltaTime * 10);
			vacuumWidth = Mathf.MoveTowards(vacuumWidth, 4, Time.deltaTime * 4);
			if (orbCol.sucking) {
				vacAlpha = 1;
				sucking.emissionRate = 50;
			} else {
				vacAlpha = Mathf.MoveTowards(vacAlpha, 0, Time.deltaTime * 2); 
			}
		} else {
			if (beamAudio.pitch > 0) {
				beamAudio.pitch = Mathf.MoveTowards(beamAudio.pitch, 0, Time.deltaTime * 2);
			} else {
				beamAudio.enabled = false;
				// Once faded out, the beam sound is disabled and its pitch is set to 10, so the
				// next shot sweeps down toward 2.
				beamAudio.pitch = 10;
			}
			fired = false;
			beamfireAudPlayed = false;
			vacuumLength = Mathf.MoveTowards(vacuumLength, 0, Time.deltaTime * 5);
			
			vacuumWidth = Mathf.MoveTowards(vacuumWidth, 0, Time.deltaTime * 20);
			
			// After the beam fully retracts, its width resets to 7, so the next beam starts wide
			// and narrows toward 4.
			if (vacuumLength == 0) {
				vacuumWidth = 7;
			}
			vacAlpha = Mathf.MoveTowards(vacAlpha, 0, Time.deltaTime * 2);
		}
		
		VacMat.SetColor("_TintColor", new Color(1,1,1, vacAlpha));
		
		sucking.startColor = Color.white * vacAlpha;
		// At vacAlpha 1, the suction sound plays at pitch 3 and full volume.
		if (vacAlpha == 0) {
			sucking.emissionRate = 0;
			suckingAudio.enabled = false;
		} else {
			suckingAudio.enabled = true;
			sucking.emissionRate = 50;
			suckingAudio.pitch = vacAlpha * 3;
			suckingAudio.volume = vacAlpha;
		}
	}
}
