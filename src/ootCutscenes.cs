/*
 * Runs a boss fight's opening and ending cutscenes through two clips on this object's Animation,
 * switching cameras, lights, music and scene objects at set clip times. The opening starts from
 * Activate, or when the ship comes within 100 units of eye before the battle. Each frame it pins
 * the ship to shipFollow and places cam at a cams marker; when the clip ends, it returns control
 * and starts the boss movement and tentacles. While ending is true, it fires one-time explosions
 * and a star save, then fades to black and loads the MapStars scene.
 */
using UnityEngine;

public class ootCutscenes : MonoBehaviour {

public Material ootShellM;
public Texture ootShellColor;
public Texture ootShellBump;
public Material OotM;
public Texture on;
public Texture off;

public bool skip;

public bool opening;
public bool ending;
public Transform[] cams;
public Transform shipFollow;
public Transform ship;
public ShipControl shipControl;
public Transform cam;
public AudioSource music;
public AudioClip evil;
public AudioClip battle;
public bool musicPlayed;

public GameObject seamo;
public GameObject seamoMesh;

public GameObject head;

public GameObject mothership;
public fadeToBlack black;

public OotholusMove movementScript;
public Light spotLight;
public GameObject bossHealth;

public GameObject eye;
private bool eyeExploded;
public OotHealth health;
public GameObject deathExplode;
public GameObject deathFlames;

public bool bodyExplode;
public GameObject bodyExplosion;
public Rigidbody fireball;
public Transform rootPosition;

public GameObject extraClouds;

public Transform[] arms;
private bool endStart;
public float armsRotate;

public Collider boundary;

public bool inBattle;
public RetryScript retry;

public StarCollects stars;
public bool saved;

	// Use this for initialization
	void Start () {
		// Both clips start at 0.75 speed, and the opening drops to 0.6 once it passes 6 s.
		GetComponent<Animation>()["Opening"].speed = 0.75f;
		GetComponent<Animation>()["Ending"].speed = 0.75f;

		// Restores the shell and body materials to their lit textures, since the ending swaps OotM
		// to the off texture.
		ootShellM.mainTexture = ootShellColor;
		ootShellM.SetTexture("_BumpMap", ootShellBump);
		ootShellM.color = Color.white;

		OotM.mainTexture = on;
	}

	void Activate () {
		opening = true;
	}

	// Update is called once per frame
	void Update () {

		// Once the opening sets inBattle, this proximity trigger cannot fire again.
		if (!inBattle && Vector3.Distance(eye.transform.position, ship.position) <= 100) {
			opening = true;
		}

		if (opening) {

			retry.bossRetry = true;

			shipControl.maxElevation = 80;

			inBattle = true;

			boundary.enabled = true;

			extraClouds.SetActive(true);

			// Skipping jumps the clip to 9 s only while it is still in its first second.
			if (GetComponent<Animation>()["Opening"].time < 1 && skip) {
				GetComponent<Animation>()["Opening"].time = 9;
			}

			spotLight.range = 70;

			// Any clip other than evil fades out at one volume unit per second and is stopped at
			// zero.
			if (music.clip != evil) {

				music.volume = Mathf.MoveTowards (music.volume, 0, Time.deltaTime);

				if (music.volume == 0) {
					music.Stop();
				}
			}

			// Control stays off and the ship is re-pinned every frame, so the animated shipFollow
			// carries it.
			shipControl.activate = false;
			ship.position = shipFollow.position;
			ship.rotation = shipFollow.rotation;

			GetComponent<Animation>().Play("Opening");

			// This object's sound starts once, 4.8 s of clip time before the opening ends.
			if (!musicPlayed && GetComponent<Animation>()["Opening"].time >= GetComponent<Animation>()["Opening"].length - 4.8) {
				GetComponent<AudioSource>().Play();
				musicPlayed = true;
			}

			if (GetComponent<Animation>()["Opening"].time >= 9.3) {
				head.SetActive(true);
				seamo.SetActive(false);
				seamoMesh.SetActive(false);
			}

			if (GetComponent<Animation>()["Opening"].time >= 6) {
				spotLight.enabled = true;
				GetComponent<Animation>()["Opening"].speed = 0.6f;
				cam.position = cams[1].position;
				cam.rotation = cams[1].rotation;
			} else{
				cam.position = cams[0].position;
				cam.rotation = cams[0].rotation;
			}

			// Each frame, cam is turned 180 degrees about its Y axis from the marker's rotation.
			cam.Rotate(0,180,0);

			// At clip end, opening is cleared so this hand-over runs once. The battle music starts
			// at full volume, and each tentacle gets a random emerge delay of 0–3 s.
			if (GetComponent<Animation>()["Opening"].time >= GetComponent<Animation>()["Opening"].length) {

				extraClouds.SetActive(false);

				music.Stop();
				music.volume = 1;
				music.clip = battle;
				music.Play();

				bossHealth.SetActive(true);

				spotLight.range = 40;
				opening = false;

				shipControl.activate = true;
				movementScript.enabled = true;

				for(int i = 0; i < movementScript.tentacles.Length; i++){
					movementScript.tentacles[i].emerge = true;
					movementScript.tentacles[i].emergeTimer = Random.value * 3;
				}
			}
		}

		if (ending) {

			// saved makes the star save request happen only once.
			if (!saved) {
				stars.save = true;
				saved = true;
			}

			extraClouds.SetActive(true);

			spotLight.range = 70;

			music.volume = Mathf.MoveTowards (music.volume, 0, Time.deltaTime);

			bossHealth.SetActive(false);

			spotLight.enabled = true;
			// Flickering light: the green channel is 0–0.3 and the intensity is 5–7 each frame.
			spotLight.color = new Color(1,Random.value*0.3f,0);
			spotLight.intensity = Random.value*2 + 5;

			GetComponent<Animation>().Play("Ending");

			shipControl.activate = false;
			ship.position = shipFollow.position;
			ship.rotation = shipFollow.rotation;

			head.transform.parent.localEulerAngles = Vector3.zero;

			if (GetComponent<Animation>()["Ending"].time >= 1) {
				cam.position = cams[1].position;
				cam.rotation = cams[1].rotation;

				mothership.SetActive(true);
			} else {
				cam.position = cams[2].position;
				cam.rotation = cams[2].rotation;
			}

			// At 0.72 s, the eye is hidden and replaced with explosion and flames once, and
			// OotHealth is disabled.
			if (!eyeExploded && GetComponent<Animation>()["Ending"].time >= 0.72) {
				eye.SetActive(false);
				deathFlames.SetActive(true);
				Instantiate(deathExplode, eye.transform.position, Quaternion.identity);
				eyeExploded = true;
				health.enabled = false;
				health.OotM.SetTexture("_Illum", health.blackTex);
			}

			// At 1.3 s, the body explodes once. The fireball and six clones start at rootPosition
			// with a random tilt of up to 40 degrees and any heading, move 10 units out, and
			// launch at up to 40 units per second along their local up.
			if (!bodyExplode && GetComponent<Animation>()["Ending"].time >= 1.3) {
				OotM.mainTexture = off;
				Instantiate(bodyExplosion, rootPosition.position, Quaternion.identity);
				bodyExplode = true;
				fireball.gameObject.SetActive(true);
				fireball.transform.position = rootPosition.position;
				fireball.transform.eulerAngles = new Vector3(Random.value*40, Random.value*360, 0);
				fireball.transform.Translate(fireball.transform.TransformDirection(Vector3.up)*10);
				fireball.velocity = fireball.transform.TransformDirection(Vector3.up)*40*Random.value;
				for (int i = 0; i < 6; i++) {
					Rigidbody clone;
					clone = Instantiate(fireball);
					clone.transform.position = rootPosition.position;
					clone.transform.eulerAngles = new Vector3(Random.value*40, Random.value*360, 0);
					clone.transform.Translate(clone.transform.TransformDirection(Vector3.up)*10);
					clone.velocity = clone.transform.TransformDirection(Vector3.up)*40*Random.value;
				}
				GameObject.Find("MainLight").SendMessage("Strike");
			}

			if (GetComponent<Animation>()["Ending"].time >= 10) {
				black.fade = true;
				black.fadeSpeed = 0.5f;
				// CompleteLevel is raised only from 1 to 2, so a higher stored value is kept.
				if (black.alpha >= 1) {
					if (PlayerPrefs.GetInt("CompleteLevel") == 1) {
						PlayerPrefs.SetInt("CompleteLevel", 2);
					}
					PlayerPrefs.SetInt("SelectedLevel", 2);
					PlayerPrefs.SetInt("Next", 1);
					Application.LoadLevel("MapStars");
				}
			}

			// Rotates the first six arms once by -20 degrees on Z, so arms needs at least six
			// entries.
			if (!endStart) {
				for (int i = 0; i < 6; i++) {
					arms[i].Rotate(0,0,-20);
				}
				endStart = true;
			}

			cam.Rotate(0,180,0);
		} else {
			// Outside the ending, the spot light goes off once the movement script reports phase2.
			if (movementScript.phase2) {
				spotLight.enabled = false;
			}
		}
	}
}
