using UnityEngine;

public class SeaMoCutscenes : MonoBehaviour {

	public RetryScript retry;
	public bool inBattle;
	public bool opening;
	public Transform player;
	public ShipControl shipControl;
	public Transform shipFollow;
	public Transform cam;
	public Transform[] camFollows;
	public AudioSource music;
	public AudioClip bossMusic;
	public AudioClip evil;
	public bool ending;
	public Transform eye;
	public GameObject explode;
	public bool exploded;
	bool risePlayed;
	public GameObject extShip;
	public GameObject dropShip;
	public fadeToBlack black;
	public RocketLaunch rocket;
	public GameObject boundary;
	public GameObject enemies;
	public GameObject enemyHealth;
	public StarCollects stars;
	public bool saved;
	void Start () {
		// Death thresholds below are in clip time. At 0.6 speed, 6.5 corresponds to about 10.8
		// real seconds.
		GetComponent<Animation>()["Death"].speed = 0.6f;
	}
	
	void Activate () {
		opening = true;
	}
	
	// Update is called once per frame
	void Update () {
		if(!inBattle){
			// Coming within 80 horizontal units starts the opening. inBattle stops it from
			// retriggering.
			if(Vector2.Distance(new Vector2(player.position.x, player.position.z), new Vector2(transform.position.x, transform.position.z)) <= 80){
				opening = true;
			}
		}
		if(opening){
			boundary.SetActive(true);
			enemies.SetActive(false);
			inBattle = true;
			retry.bossRetry = true;
			if(music.clip != evil){
				// Fades the current track out at 0.5 per second, then plays evil once without
				// looping.
				music.volume = Mathf.MoveTowards(music.volume, 0,Time.deltaTime/2);
				if(music.volume == 0){
					music.Stop();
					music.loop = false;
					music.clip = evil;
					music.volume = 1;
					music.Play();
				}
			}
			GetComponent<Animation>().Play("Opening");
			if(shipControl){
				shipControl.activate = false;
			}
			// The player is pinned to shipFollow on every cutscene frame.
			player.position = shipFollow.position;
			player.rotation = shipFollow.rotation;
			// The camera switches to the second follow point at 13.2 seconds of Opening.
			if(GetComponent<Animation>()["Opening"].time >= 13.2f){
				cam.position = camFollows[1].position;
				cam.rotation = camFollows[1].rotation;
			}else{
				cam.position = camFollows[0].position;
				cam.rotation = camFollows[0].rotation;
			}
			// The camera looks opposite to the follow point's forward direction.
			cam.Rotate(0,180,0);
			// At the end of Opening, boss music loops, control returns and the health bar shows.
			// Clearing opening stops this block.
			if(GetComponent<Animation>()["Opening"].time >= GetComponent<Animation>()["Opening"].length){
				music.Stop();
				music.loop = true;
				music.clip = bossMusic;
				music.volume = 1;
				music.Play();
				if(shipControl){
					shipControl.activate = true;
				}
				enemyHealth.SetActive(true);
				opening = false;
			}
			dropShip.SetActive(true);
		}else{
			dropShip.SetActive(false);
		}
		
		if(ending && !shipControl.death){
			enemyHealth.SetActive(false);
			transform.localPosition = Vector3.zero;
			transform.localEulerAngles = Vector3.zero;
			RenderSettings.fogEndDistance = 200;
			GetComponent<Animation>().Play("Death");
			if(shipControl){
				shipControl.activate = false;
			}
			player.position = shipFollow.position;
			player.rotation = shipFollow.rotation;
			cam.position = camFollows[0].position;
			cam.rotation = camFollows[0].rotation;
			cam.Rotate(0,180,0);
			// exploded limits the eye explosion to one time.
			if(GetComponent<Animation>()["Death"].time >=1 && !exploded){
				Instantiate(explode, eye.position, Quaternion.identity);
				eye.SendMessage("SetBasic");
				eye.gameObject.SetActive(false);
				exploded = true;
			}
			if(GetComponent<Animation>()["Death"].time >=4){
				rocket.launch = true;
			}
			// From 6.5 the screen fades at 0.5 and music volume falls as alpha rises. Only once
			// the screen is fully black is progress written and the map loaded.
			if(GetComponent<Animation>()["Death"].time >= 6.5f){
				black.fade = true;
				black.fadeSpeed = 0.5f;
				music.volume = 1-black.alpha;
				if(black.alpha >= 1){
					// CompleteLevel is only raised from 0 to 1, never lowered.
					if(PlayerPrefs.GetInt("CompleteLevel") == 0){
						PlayerPrefs.SetInt("CompleteLevel", 1);
					}
					PlayerPrefs.SetInt("SelectedLevel", 1);    
					PlayerPrefs.SetInt("Next", 1);     
					Application.LoadLevel("MapStars"); 
				}
			}
			extShip.SetActive(true);
			// saved makes stars.save get set once per ending.
			if(!saved){
				stars.save = true;
				saved = true;
			}
		}else{
			extShip.SetActive(false);
		}
	}
}
