/*
 * Plays the boss emergence cutscene by driving the "Emerge" animation and reading its clock to
 * choose camera angles, flicker the illumination texture, fire one-shot sounds and splashes, and
 * crossfade the music. It starts when the ship comes within 110 units of the first rock while ship
 * control is active, or when an Activate message arrives. While it runs, ship control is switched
 * off and the ship and camera are pinned every frame. Near the animation's end, or at once when
 * skip is set, control is restored, the dragon is enabled and this object destroys itself.
 */
using UnityEngine;

public class dragonemergeCutscene : MonoBehaviour {
	public GameObject carrier;
	public Collider gate;
	public bool skip;
	public float dist;
	bool animStart;
	public Transform[] rocks;
	public bool start;
	public Transform ship;
	public ShipControl shipControl;
	public Transform camera;
	public Transform[] camPositions;
	public Transform shipPos;
	public int cameraPos;
	bool activateRocks;
	bool rocksActivated;

	public GameObject dragon;

	public bool audioPlayed;
	public AudioClip conpiresM;
	public AudioClip emergeM;
	public AudioSource music;
	public AudioClip dragonBattleMusic;

	public bool musicSet;

	float initMusicTimer;
	bool initMusicplayed;
	public AreaSegments field;
	public float initMusicOffset;

	public bool illum;
	public Renderer mesh;
	public Texture illumOn;
	public Texture illumOff;
	int onSounds;

	public GameObject splash;
	public int splashes;
	public Transform splashPos;

	public AudioSource growl;
	bool growlPlayed;

	public ParticleSystem steam;

	public AudioSource laser;
	public bool laserAPlayed;

	public AudioSource laser2;
	public bool laserAPlayed2;

	public AudioSource growl2;
	public bool growl2Played;

	public Transform orb;
	public Transform orbPos;

	public RetryScript retry;

	// Use this for initialization
	void Start () {
		// Rocks stay hidden until the animation passes 22 seconds.
		for (int i = 0; i < rocks.Length; i++) {
			rocks[i].GetComponent<Renderer>().enabled = false;
		}

		GetComponent<Animation>().Play("Emerge");
		GetComponent<Animation>()["Emerge"].time = 4;
		GetComponent<Animation>()["Emerge"].speed = 0.8f;

		GetComponent<Animation>().Stop();

		// Cloning the material keeps the texture swaps below off the shared material.
		mesh.material = Instantiate(mesh.material) as Material;
		mesh.material.SetTexture("_MainTex", illumOff);

		laser.gameObject.SetActive(false);
		laser2.gameObject.SetActive(false);
	}

	void Activate () {
		start = true;
	}
	
	// Update is called once per frame
	void Update () {

		// The distance is only refreshed in the else branch. So the check uses last frame's value,
		// and dist freezes once start is set.
		if (dist <= 110 && !start && shipControl.activate) {
			start = true;
		} else {
			dist = Vector3.Distance(ship.position, rocks[0].position);
		}

		if (start) {
			orb.position = orbPos.position;
			carrier.SetActive(true);
			// On the first running frame the clip is rewound to 1 second, and the boss-retry flag
			// is raised.
			if (!animStart) {
				GetComponent<Animation>()["Emerge"].time = 1;
				animStart = true;
				retry.bossRetry = true;
			}


			gate.gameObject.SetActive(true);
			field.maxDist = 200f;


			initMusicOffset += Time.deltaTime;

			// The first music cue starts at pitch 0.8. It waits 3 seconds of initMusicOffset and
			// then 1 more second of initMusicTimer, so it plays about 4 seconds after start.
			if (!initMusicplayed && initMusicOffset >= 3) {
				initMusicTimer += Time.deltaTime;
				if (initMusicTimer >= 1) {
					GetComponent<AudioSource>().pitch = 0.8f;
					GetComponent<AudioSource>().Play();
					initMusicplayed = true;
				}
			}

			shipControl.activate = false;
			ship.position = shipPos.position;
			ship.rotation = shipPos.rotation;

			camera.position = camPositions[cameraPos].position;
			camera.rotation = camPositions[cameraPos].rotation;
			// The camera copies the chosen marker and then turns 180 degrees about Y.
			camera.Rotate(0, 180, 0);

			GetComponent<Animation>().Play("Emerge");

			// The animation clock picks the camera marker: 0 up to 5.7 seconds, 1 up to 13, 0 up
			// to 22, and 1 up to 30.5 while the rocks are revealed. After that it is 0, with the
			// field of view easing to 82.5 at 12 degrees per second.
			if (GetComponent<Animation>()["Emerge"].time <= 5.7) {
				cameraPos = 0;
				camera.GetComponent<Camera>().fieldOfView = 50;
			} else if (GetComponent<Animation>()["Emerge"].time <= 13.0) {
				cameraPos = 1;
			} else if (GetComponent<Animation>()["Emerge"].time <= 22.0) {
				cameraPos = 0;
			} else if (GetComponent<Animation>()["Emerge"].time <= 30.5) {
				cameraPos = 1;
				activateRocks = true;
			} else {
				cameraPos = 0;
				camera.GetComponent<Camera>().fieldOfView = Mathf.MoveTowards(camera.GetComponent<Camera>().fieldOfView, 82.5f, Time.deltaTime * 12);
			}

			// Destroy takes effect after this frame, so the lines after it and the rest of this
			// Update still run.
			if (GetComponent<Animation>()["Emerge"].time >= GetComponent<Animation>()["Emerge"].length  - 1) {

				shipControl.maxElevation = 60;
				shipControl.elevationDistance = 20;
				shipControl.activate = true;
				dragon.SetActive(true);
				Destroy(gameObject);
				field.enabled = false;
			}

			// Between 12.5 and 15 seconds the texture flickers on, off, on, off, on. onSounds lets
			// each of the three "on" windows play the mesh's sound only once, at pitches 0.9, 1.0
			// and 1.1.
			if (GetComponent<Animation>()["Emerge"].time >= 12.5 && GetComponent<Animation>()["Emerge"].time <= 12.9) {
				if (onSounds == 0) {
					mesh.GetComponent<AudioSource>().Play();
					mesh.GetComponent<AudioSource>().pitch = 0.9f;
					onSounds++;
				}
				mesh.material.SetTexture("_MainTex", illumOn);
			} else if (GetComponent<Animation>()["Emerge"].time >= 13.0 && GetComponent<Animation>()["Emerge"].time < 13.2) {
				mesh.material.SetTexture("_MainTex", illumOff);
			} else if (GetComponent<Animation>()["Emerge"].time >= 13.5 && GetComponent<Animation>()["Emerge"].time < 13.6) {
				if (onSounds == 1) {
					mesh.GetComponent<AudioSource>().Play();
					mesh.GetComponent<AudioSource>().pitch = 1.0f;
					onSounds++;
				}
				mesh.material.SetTexture("_MainTex", illumOn);
			} else if (GetComponent<Animation>()["Emerge"].time >= 13.6 && GetComponent<Animation>()["Emerge"].time < 13.8) {
				mesh.material.SetTexture("_MainTex", illumOff);
			} else if (GetComponent<Animation>()["Emerge"].time >= 13.8 && GetComponent<Animation>()["Emerge"].time < 15) {
				if (onSounds == 2) {
					mesh.GetComponent<AudioSource>().Play();
					mesh.GetComponent<AudioSource>().pitch = 1.1f;
					onSounds++;
				}
				mesh.material.SetTexture("_MainTex", illumOn);
			}

			if (activateRocks && !rocksActivated) {
				for (int i = 0; i < rocks.Length; i++) {
					rocks[i].GetComponent<Renderer>().enabled = true;
				}
				rocksActivated = true;
			}

			// In this else-if chain, from 25 seconds the replay-once branch runs first. Before 21
			// seconds the first cue fades up. From 22 seconds, while the first clip is still
			// loaded, it fades out and is then swapped for the emergence clip.
			if (GetComponent<Animation>()["Emerge"].time >= 25 && !audioPlayed) {
				GetComponent<AudioSource>().pitch = 1;
				GetComponent<AudioSource>().Play();

				audioPlayed = true;
				
			} else if (GetComponent<Animation>()["Emerge"].time < 21 && initMusicplayed) {
				GetComponent<AudioSource>().volume = Mathf.MoveTowards(GetComponent<AudioSource>().volume, 1, Time.deltaTime);
			} else if (GetComponent<Animation>()["Emerge"].time >= 22 && GetComponent<AudioSource>().clip == conpiresM) {
				GetComponent<AudioSource>().volume = Mathf.MoveTowards(GetComponent<AudioSource>().volume, 0.0f, Time.deltaTime);

				if (GetComponent<AudioSource>().volume == 0) {
					GetComponent<AudioSource>().Stop();
					GetComponent<AudioSource>().clip = emergeM;
					GetComponent<AudioSource>().loop = false;
				}
			}

			if (GetComponent<Animation>()["Emerge"].time >= 5) {
				laser.gameObject.SetActive(true);
				laser2.gameObject.SetActive(true);
			}

			// Emission falls 10 per second. So the steam sound only plays on a frame when the rate
			// is exactly 100, which is before the first decrease.
			if (GetComponent<Animation>()["Emerge"].time >= 24) {
				steam.enableEmission = true;

				if (steam.emissionRate == 100) {
					steam.GetComponent<AudioSource>().Play();
				}
				steam.emissionRate = Mathf.MoveTowards(steam.emissionRate, 0, Time.deltaTime * 10);
			}

			if (audioPlayed) {
				GetComponent<AudioSource>().volume = Mathf.MoveTowards(GetComponent<AudioSource>().volume, 0.5f, Time.deltaTime);
			}

			// The battle music starts once the emergence clip passes 8.3 seconds. Before that,
			// while the first clip is loaded, the separate music source is faded out.
			if (GetComponent<AudioSource>().time >= 8.3 && !musicSet && GetComponent<AudioSource>().clip == emergeM) {
				music.clip = dragonBattleMusic;
				music.Play();
				music.volume = 0.5f;
				musicSet = true;
			} else if (GetComponent<AudioSource>().time < 8.3 && GetComponent<AudioSource>().clip == conpiresM) {
				music.volume = Mathf.MoveTowards(music.volume, 0, Time.deltaTime);
			} 

			// The else-if chain spawns at most one splash per frame. The counter keeps the order
			// at 20.7, 23.2 and 25 seconds, each firing once.
			if (GetComponent<Animation>()["Emerge"].time >= 20.7f && splashes == 0) {
				Instantiate(splash, splashPos.position, Quaternion.identity);
				splashes++;
			} else if (GetComponent<Animation>()["Emerge"].time >= 23.2f && splashes == 1) {
				Instantiate(splash, splashPos.position, Quaternion.identity);
				splashes++;
			} else if (GetComponent<Animation>()["Emerge"].time >= 25 && splashes == 2) {
				Instantiate(splash, splashPos.position, Quaternion.identity);
				splashes++;
			}

			if (GetComponent<Animation>()["Emerge"].time >= 28 && !growlPlayed) {
				growl.Play();
				growlPlayed = true;
			}

			// The laser objects are enabled from 5 seconds, so their sounds at 7.3 and 7.6 seconds
			// play on active objects.
			if (GetComponent<Animation>()["Emerge"].time >= 7.3 && !laserAPlayed) {
				laser.GetComponent<AudioSource>().Play();
				laserAPlayed = true;
			}



			if (GetComponent<Animation>()["Emerge"].time >= 7.6 && !laserAPlayed2) {
				laser2.GetComponent<AudioSource>().Play();
				laserAPlayed2 = true;
			}

			if (GetComponent<Animation>()["Emerge"].time >= 17 && !growl2Played) {
				growl2.Play();
				growl2Played = true;
			}
		}




		// Skipping jumps straight to the end state. It starts the battle music directly, sets a
		// fixed camera pose and does the same control handoff as the normal ending.
		if (skip && start) {

			GetComponent<Animation>().Play("Emerge");
			GetComponent<Animation>()["Emerge"].time = GetComponent<Animation>()["Emerge"].length;

			ship.position = shipPos.position;
			ship.rotation = shipPos.rotation;

			camera.localPosition = new Vector3(0, 2.5f, -0.8f);
			camera.localEulerAngles = new Vector3(60, 0, 0);


			music.Stop();
			music.clip = dragonBattleMusic;
			music.Play();
			music.volume = 0.5f;
			
			Destroy(gameObject);
			field.enabled = false;
			shipControl.activate = true;
			dragon.SetActive(true);
			camera.GetComponent<Camera>().fieldOfView = 82.5f;
			ship.rotation = Quaternion.identity;
			shipControl.maxElevation = 60;
			shipControl.elevationDistance = 20;

		}
	}
}
