/*
 * Runs the boss through its phases: shelled, shell break, the eye attacks and death. Once every
 * tentacle renderer is disabled, a timer triggers ShellExplode and then the ShellBreak clip, and
 * the end of that clip sets unshelled. After that, the body chases the player via bodyFollow, and
 * AttackCycle decides when the timed eye-fire sequence drives the EyeBeam. The blink flag and
 * blinkRot set the lid and eye poses every frame.
 */
using UnityEngine;

public class Ternoka : MonoBehaviour {
	public bool active;
	public Transform planetoid;
	public Transform COM;

	public Transform player;
	public EyeBeam beam;
	public Transform playerLocator;
	public float beamTimer,beamInt;
	public Transform bodyFollow;
	public Transform eye, eyeFollow, eyelidTop, eyelidBottom;
	public float blinkRot;
	public bool shellExplode;
	public Renderer[] tentacles;
	public ShellExplode shellEx;
	public float tentDes;
	public bool eyeFire;
	public Transform darkHalo;
	public ParticleSystem darkCharge,darkChargeLarge;
	public float eyeFireTmer;
	public bool unshelled;
	public bool eyeBeam,eyeBeamEnd,fireLoop;
	public bool blink;
	public bool death;
	public float deathTimer;
	public ShipControl shipcontrol;
	public GUITexture white;
	public TernokaCutscenes cutscene;
	private bool unshellInitial;
	public GameObject eyeBeamObj;
	public float extraRotate;
	private bool eyefireAudioPlayed;
	public float randAttack;
	private bool deathAudioPlayed;
	void Start () {
		GetComponent<Animation>().Play ("ShellIdle");
		GetComponent<Animation>()["ShellIdle"].speed = 1.2f;
		GetComponent<Animation>()["Idle"].speed = 0.5f;
		GetComponent<Animation>()["Fire"].speed = 0.1f;
		player = GameObject.Find ("ShipControl").transform;
	}
	
	/// <summary>
	/// beamTimer grows by frame time scaled by the ratio of two random values, and it resets
	/// whenever playerLocator's local x exceeds 1. From 10 to 20 the eye stays open. Fire starts if
	/// the count of earlier 20-second cycles, beamInt, is at least 2 or if the last roll was at
	/// least 0.5.
	/// </summary>
	void AttackCycle () {
		playerLocator.position = player.position;
		if (playerLocator.localPosition.x <= 1 ) {
			beamTimer += Time.deltaTime * Random.value / Random.value;
		} else {
			beamTimer = 0;
			blink = true;
		}
		if (beamTimer >= 10) {
			blink = false;
			if (beamInt >= 2 || randAttack >= 0.5) {
				eyeFire = true;
			}
				if (beamTimer >= 20) {
					beamInt++;
					beamTimer = 0;
					randAttack = Random.value;
				}
			} else {
				blink = true;
			}
	}
	// Update is called once per frame
	void Update () {
		if (active) {
			planetoid.position = COM.position;
		}
		// The lids turn in opposite directions, so one value opens or closes both.
		eyelidTop.localEulerAngles = new Vector3 (0, 180, -blinkRot);
		eyelidBottom.localEulerAngles = new Vector3 (0, 180, blinkRot);
		bool tentCheck = false;
		for (int i = 0; i < tentacles.Length; i++) {
			if (tentacles[i].enabled) {
				tentCheck = true;
			}
		}
		if (!death && unshelled) {
			AttackCycle ();
		}
		// With no tentacle left, the shell explosion activates after 2 seconds and ShellBreak
		// starts from 5.
		if (!tentCheck && !unshelled && !death) {
			tentDes += Time.deltaTime;
			if (tentDes >= 2 && shellEx && !shellEx.gameObject.activeSelf) {
				shellEx.gameObject.SetActive(true);
			}
			if (tentDes >= 5) {
				GetComponent<Animation>().CrossFade ("ShellBreak");
				if (GetComponent<Animation>()["ShellBreak"].time >= GetComponent<Animation>()["ShellBreak"].length) {
					unshelled = true;
				}
			} 
		} 

		if (eyeFire && !death) {
			blink = false;
			eyeFireTmer += Time.deltaTime;
			if (!eyefireAudioPlayed) {
				eyeBeamObj.GetComponent<AudioSource>().Play();
				eyefireAudioPlayed = true;
			}
			// By eyeFireTmer: from 2 the charge and halo grow and the beaming pose starts, from 5
			// to 9 the beam fires, from 9 the effects fade, and at 12 all attack state resets.
			if (eyeFireTmer >= 2 && eyeFireTmer < 9) {
				darkCharge.emissionRate = Mathf.MoveTowards (darkCharge.emissionRate, 100, Time.deltaTime * 50);
				darkHalo.localScale = Vector3.MoveTowards (darkHalo.localScale, Vector3.one * 0.13f, Time.deltaTime * 0.13f/2);
				eyeBeam = true;
			}
			if (eyeFireTmer >= 5 && eyeFireTmer < 9) {
				beam.fire = true;
			}
			if (eyeFireTmer >= 9) {
				beam.fire = false;
				darkCharge.emissionRate = Mathf.MoveTowards (darkCharge.emissionRate, 0, Time.deltaTime * 50);
				darkHalo.localScale = Vector3.MoveTowards (darkHalo.localScale, Vector3.zero, Time.deltaTime * 0.13f/2);
				darkChargeLarge.startColor = Color.Lerp (darkChargeLarge.startColor, new Color (0, 0, 0, 0), Time.deltaTime);
			} else {
				darkChargeLarge.startColor = Color.Lerp (darkChargeLarge.startColor, new Color (0, 0, 0, 0.5f), Time.deltaTime);
				darkChargeLarge.emissionRate = 50;
			}
			
			if (eyeFireTmer >= 12) {
				beamInt = 0;
				beamTimer = 0;
				darkHalo.localScale = Vector3.zero;
				eyeBeam = false;
				eyeFireTmer = 0;
				eyeFire = false;
				darkChargeLarge.emissionRate = 0;
				fireLoop = false;
				blink = true;
			}
		} else {
			eyefireAudioPlayed = false;
		}
		if (unshelled) {
			if (!unshellInitial) {
				eyeBeamObj.SetActive (true);
				bodyFollow.position = transform.position + transform.TransformDirection(Vector3.left) * 5;
				unshellInitial = true;
			}
			// This spin runs at 20 degrees per second, plus 10 more while beaming, and is wrapped
			// back below 360.
			extraRotate += Time.deltaTime * 20;
			if (extraRotate >= 360) {
				extraRotate -= 360;
			}
			transform.LookAt (bodyFollow);
			transform.Rotate (extraRotate, 90, 0);
			// bodyFollow chases the player at 8 units per second while beaming and at 6 otherwise.
			if (eyeBeam) {
				bodyFollow.position = Vector3.MoveTowards (bodyFollow.position, player.position, Time.deltaTime * 8);
				extraRotate += Time.deltaTime * 10;
			} else {
				bodyFollow.position = Vector3.MoveTowards (bodyFollow.position, player.position, Time.deltaTime * 6);
				transform.Translate(-Time.deltaTime * 3,0,0);
			}
			if (GetComponent<AudioSource>().enabled) {
				GetComponent<AudioSource>().pitch = Mathf.MoveTowards(GetComponent<AudioSource>().pitch,0, Time.deltaTime);
				if (GetComponent<AudioSource>().pitch == 0) {
					GetComponent<AudioSource>().enabled = false;
				}
			}
		} else {
			GetComponent<AudioSource>().volume = Mathf.MoveTowards (GetComponent<AudioSource>().volume, 0.4f, Time.deltaTime);
		}
		// While it is not blinking, the eye tracks eyeFollow, which chases the player at 20 units
		// per second with up to 0.15 units of jitter per axis, except once an attack is starting.
		if (unshelled && !eyeBeam && !death) {
			GetComponent<Animation>().CrossFade ("Idle", 2);
			if (!blink) {
				eye.LookAt (eyeFollow);
				eye.Rotate (0, 90, 0);

				if (eyeFire) {
					eyeFollow.position = Vector3.MoveTowards (eyeFollow.position, player.position, Time.deltaTime * 20);
				} else {
					eyeFollow.position = Vector3.MoveTowards (eyeFollow.position, player.position + new Vector3 ((Random.value-0.5f)*0.3f, (Random.value-0.5f)*0.3f, (Random.value-0.5f)*0.3f), Time.deltaTime * 20);
				}
			} else {
				eyeFollow.position = eye.position + eye.TransformDirection(Vector3.left) * 5;
			}
		} else if (eyeBeam) {
			eye.LookAt (eyeFollow);
			eye.Rotate (0, 90, 0);
			eyeFollow.position = Vector3.MoveTowards (eyeFollow.position, player.position, Time.deltaTime * 10);

			if (eyeBeamEnd) {
				GetComponent<Animation>().CrossFade ("FireEnd", 2);
				if (GetComponent<Animation>()["FireEnd"].time >= GetComponent<Animation>()["FireEnd"].length) {
					eyeBeam = false;
				}
			} else {
				if (!fireLoop) {
					GetComponent<Animation>().CrossFade ("Fire", 2);
				} else {
					GetComponent<Animation>().CrossFade ("fireLoop", 2);
				}
				if (GetComponent<Animation>() ["Fire"].time >= GetComponent<Animation>() ["Fire"].length) {
					fireLoop = true;
				}
			}
		} else {
			fireLoop = false;
		}
		// The white overlay's alpha equals deathTimer minus 1 between 1 and 2 seconds, so it is
		// 0.5 at 1.5 seconds, and it fades back out by 3 seconds.
		if (death) {
			beam.fire = false;
			GetComponent<Animation>().CrossFade ("Dead", 2);
			blink = false;
			shipcontrol.activate = false;
			deathTimer += Time.deltaTime;
			if (deathTimer >= 1 && deathTimer < 2) {
				white.color = new Color (1,1,1,deathTimer - 1);
				planetoid.parent = null;
			} else if (deathTimer >= 2 && deathTimer < 3) {
				white.color = new Color (1,1,1,3 - deathTimer);
				cutscene.endingScene = true;
			}
			if (!deathAudioPlayed) {
				transform.SendMessage ("Destruct");
				transform.parent.GetComponent<AudioSource>().Play();
				deathAudioPlayed = true;
			}
		}
		// Easing by deltaTime times 5 takes blinkRot from -30 past 54.9 in roughly 1.35 seconds at
		// a steady frame rate, and the eye rotation resets at that point.
		if (blinkRot >= 54.9f) {
			eye.localEulerAngles = Vector3.zero;
		}
		if (blink) {
			blinkRot = Mathf.Lerp (blinkRot, 55, Time.deltaTime * 5);
		} else {
			blinkRot = Mathf.Lerp (blinkRot, -30, Time.deltaTime * 5);
		}
	}
}
