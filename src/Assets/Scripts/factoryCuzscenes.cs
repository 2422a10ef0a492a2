/*
 * Directs the boss fight's opening and ending cutscenes by checking each animation's play time and
 * placing the camera and ship for each stretch. The opening starts when the ship comes within 100
 * units or Activate is called, and it hands control back with the battle music. When
 * FactoryHealth's second pool empties, the screen whites out. The ending then plays explosions,
 * records progress and loads MapStars. whiteAlpha is changed throughout and written to the white
 * overlay at the end of each frame.
 */
using UnityEngine;

public class factoryCuzscenes : MonoBehaviour {

	public BossHealthMeter meter ;

		public bool opening ; 
		public bool ending ;

		public ShipControl shipControl ;
		public Transform cam ;
		public Transform shipFollow ;
		public Transform[] camFollows ;

		public AudioSource music ;
		public AudioClip battleMusic ;

		public FactoryBoss factory ;

		public bool inBattle ;

		bool musicStart ;

	public MassiveAttack orb ;

	public Transform factoryBase ;
	public GameObject factoryExplode ;
	public bool factoryExploded ;

	public GameObject[] baseParts ;

	public FactoryHealth health ;

	public GUITexture white ;
	public float whiteAlpha ;

	public GameObject electrics ;
	public GameObject orbExplode ;
	public bool orbExploded ;

	public FactoryPhase2 phase2 ;

	public GameObject interiorEx ;

	public Transform explodeRing ;

	public float ringSize ;

	public GameObject exitFlames ;

	public fadeToBlack black ;

	public RetryScript retry ;

	public StarCollects stars ;

	public bool saved ;
	
	void Start () {
		
	}

	void Activate (){

				opening = true ;

		}

	void Update () {


		// inBattle keeps the proximity trigger from restarting the opening.
		if (!inBattle && Vector3.Distance(shipControl.transform.position , transform.position) <= 100){

				opening = true ;
				inBattle = true ;

		}

		if (opening){

retry.bossRetry = true ;

		factory.enabled = true ;

						shipControl.activate = false ;

		// The ship is pinned to shipFollow on every frame of a cutscene.
		shipControl.transform.position = shipFollow.position ;
		shipControl.transform.rotation = shipFollow.rotation ;

				music.volume = Mathf.MoveTowards(music.volume , 0 , Time.deltaTime * 1) ;

		GetComponent<Animation>().Play("Opening") ;

				if (GetComponent<Animation>()["Opening"].time < 4.5f){

			cam.position = camFollows[0].position ;
			cam.rotation = camFollows[0].rotation ;

				}else{

			cam.position = camFollows[1].position ;
				cam.rotation = camFollows[1].rotation ;

				}

				// The camera faces opposite its follow point's forward.
				cam.Rotate(0 , 180 , 0) ;

				// At 3.2 seconds into the opening the boss starts expanding.
				if (GetComponent<Animation>()["Opening"].time >= 3.2f){

					factory.expand = true ;

				}

				if (GetComponent<Animation>()["Opening"].time >= GetComponent<Animation>()["Opening"].length){

						meter.gameObject.SetActive(true) ;

						shipControl.activate =true ;

						opening = false ;

						music.Stop() ;

						music.volume = 1 ;

						music.clip = battleMusic ;

						music.Play() ;

				}



				}

		if (ending){

			// saved limits the star save request to once.
			if (!saved){

			stars.save = true ;
				saved = true ;
			}

			meter.gameObject.SetActive(false) ;

			music.volume = Mathf.MoveTowards(music.volume , 0 , Time.deltaTime * 1) ;

orb.ending = true ;

		// Until 8.2 s this is the interior shot, and from 6.5 s a white flash builds toward 0.8
		// while the ring grows 10 units per second. Until 11.5 s it is the exit shot, then a view
		// 15 units below camFollows[4].
		if (GetComponent<Animation>()["Ending"].time < 8.2f){
			
			cam.position = camFollows[2].position ;
			cam.rotation = camFollows[2].rotation ;

			interiorEx.SetActive(true) ;

			if (GetComponent<Animation>()["Ending"].time > 6.5f){

whiteAlpha= Mathf.MoveTowards(whiteAlpha, .8f, Time.deltaTime / 2.0f) ;

				ringSize += Time.deltaTime * 10 ;


				explodeRing.localScale = Vector3.one * ringSize ;
	
			}else{

whiteAlpha=Mathf.MoveTowards(whiteAlpha, 0, Time.deltaTime) ;
				}
			

		}else if (GetComponent<Animation>()["Ending"].time < 11.5f){

			exitFlames.SetActive(true) ;

			cam.position = camFollows[3].position ;
			cam.rotation = camFollows[3].rotation ;

			interiorEx.SetActive(false) ;

				explodeRing.gameObject.SetActive(false) ;
				phase2.phaseLight.gameObject.SetActive(false) ;

				whiteAlpha = 0 ;

			}else{

			cam.position = camFollows[4].position - new Vector3(0 , 15 , 0) ;
			cam.rotation = camFollows[4].rotation ;
				whiteAlpha=Mathf.MoveTowards(whiteAlpha, 0, Time.deltaTime) ;
			}


				// At 6.5 s, once, the orb explodes, and the phase light is detached, silenced and
				// turned orange to light the blast.
				if (!orbExploded && GetComponent<Animation>()["Ending"].time > 6.5f){

						Instantiate(orbExplode , orb.transform.position , Quaternion.identity);

						orbExploded = true ;

						explodeRing.gameObject.SetActive(true) ;

						phase2.phaseLight.GetComponent<AudioSource>().enabled = false ;

						phase2.phaseLight.transform.parent = null ;

						phase2.phaseLight.intensity = 8 ;
						phase2.phaseLight.color  = new Color(1 , .5f , 0) ;

				electrics.SetActive(false) ;

				}

				// From 2.5 s overloadF climbs to 2 over two seconds, raising the pitch of
				// FactoryPhase2's flashing sound.
				if (GetComponent<Animation>()["Ending"].time >= 2.5f){

						phase2.overloadF = Mathf.MoveTowards(phase2.overloadF , 2 , Time.deltaTime) ;

				}

			if (GetComponent<Animation>()["Ending"].time >= 19f){

					black.fade = true ;

							if (black.alpha >= 1){

							// Completion moves only from 3 to 4, so a replay does not lower a
							// higher value.
							if (PlayerPrefs.GetInt("CompleteLevel") == 3){

									PlayerPrefs.SetInt("CompleteLevel" , 4) ;

							}
							PlayerPrefs.SetInt("Next" , 1) ;


					PlayerPrefs.SetInt ("SelectedLevel", 4);

					Application.LoadLevel ("MapStars") ;


			}

			}

				// At 12.5 s the factory explodes once and its parts are hidden. The screen flashes
				// fully white, then fades at one per second in the late branch.
				if (GetComponent<Animation>()["Ending"].time >= 12.5f && !factoryExploded){

						Instantiate(factoryExplode , factoryBase.position , factoryBase.rotation);

					exitFlames.SetActive(false) ;

						for (int i = 0 ; i < baseParts.Length; i++){

						baseParts[i].SetActive(false) ;

						}

						factoryBase.gameObject.SetActive(false) ;

						factoryExploded = true ;

						RenderSettings.fogColor = new Color(.5f , .1f , 0) ;
			
whiteAlpha= 1 ;

				}

		cam.Rotate(0 , 180 , 0) ;

						shipControl.activate = false ;
						
						shipControl.transform.position = shipFollow.position ;
						shipControl.transform.rotation = shipFollow.rotation ;
						
						GetComponent<Animation>().Play("Ending") ;

						print (GetComponent<Animation>()["Ending"].time) ;

						white.transform.position = Vector3.zero ;
				}else{


			if (health.health2 <= 0){

						shipControl.activate = false ;

// With both pools empty the player loses control and the screen whites out over one second.
// Reaching 1 starts the ending.
whiteAlpha= Mathf.MoveTowards(whiteAlpha, 1, Time.deltaTime) ;

				if (whiteAlpha == 1){

									ending = true ;

								}

				white.transform.position = Vector3.zero ;


					}

				}

white.color = new Color(1 , 1 , 1 , whiteAlpha) ;

			}

			
}
