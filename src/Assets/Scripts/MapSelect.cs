/*
 * Runs a planet-selection map as a set of modes chosen each frame in Update: the new-game opening
 * flight, a launch flight between planets, a zoomed-in planet view, a fade-out to the sound-test
 * scene, or idle orbiting with mouse-drag camera control. Start reads PlayerPrefs (completed
 * level, new-game, builder-return, selected level and next flags) to choose the starting planet,
 * camera placement and music. Two planet indices drive the modes: levelSelect is the target and
 * levelSelected is where the ship is. When they differ and ignitionTimer has decayed to zero,
 * Update sets launch, and ShipMovement flies the orbit pivot until arrival copies the target into
 * levelSelected. The zoomed view ends in a scene load through LoadLevel or the builder.
 */
using UnityEngine;

public class MapSelect : MonoBehaviour {

	public int levelCompleted;
	public Camera cam;
	public Transform starBG;
	/// <summary>
	/// Index of the planet the ship is at; it is set only in Start and on arrival in ShipMovement.
	/// </summary>
	public int levelSelected;
	/// <summary>
	/// Index of the target planet; Right, Left and planet clicks in ShipIdle change it, and a
	/// mismatch with levelSelected starts a launch at the end of Update.
	/// </summary>
	public int levelSelect;
	public Transform[] planets;
	public GUIText title;
	public string[] planetNames;
	public Transform motherShipOrbit;
	public Transform motherShip;
	public Transform motherShipAim;
	public bool launch;
	public bool travel;
	public float travelDist;
	public float travelSpeed;
	public Transform camFollow;
	public AudioSource shipIgnition;
	bool ignAudPlayed;
	/// <summary>
	/// Runs from 0 to 1: it climbs before take-off in ShipMovement and decays in ShipIdle; input is
	/// accepted only at exactly 0, and it widens the ignition lights.
	/// </summary>
	public float ignitionTimer;
	public Light[] ignitionLights;
	public Transform[] flames;
	public Material flameM;
	/// <summary>
	/// Alpha of the flame material tint, moved between 0 and 1.
	/// </summary>
	public float flamesA;
	public float flamesRotation;
	public AudioSource thrustersAudio;
	bool arriveAudioPlayed;
	public AudioSource shipArrive;
	public AudioSource music;
	public AudioClip[] musics;

	public shipLoadsScreen shipLoad;
	public bool levelOpen;
	public bool levelStart;
	public bool builderOpen;
	public GUITexture white;
	public fadeToBlack black;
	public GameObject titles;
	public bool builderReturn;
	public float builderReturnStart;
	public GameObject arrows;
	public GameObject dialogue;
	public GUITexture right;
	public GUITexture left;
	public GUITexture rightArrow;
	public GUITexture leftArrow;
	public Texture[] portraits;
	public bool mapStart;
	/// <summary>
	/// Yaw (x) and pitch (y) in degrees applied to the parent pivot by CamMovement; the flight and
	/// zoom modes zero it so idle resumes unrotated.
	/// </summary>
	public Vector2 camRotate;
	public Vector2 initial;
	public Vector2 rotinit;
	public bool soundTest;
	public GameObject soundIcon;
	public MapStars mapStars;
	void Start () {
		// Highest unlocked planet index; it caps clicks, arrows and the starting planet.
		levelCompleted = PlayerPrefs.GetInt("CompleteLevel");
		// The flag is reset so the opening flight plays only once.
		if(PlayerPrefs.GetInt("NewGame") == 1){
			mapStart = true;
			PlayerPrefs.SetInt("NewGame",0);
		}
		// Coming back from the builder: the screen starts fully white and Update fades it out, and
		// the camera starts at the cockpit point LevelOpen used on the way in, so it appears to
		// climb out of the ship.
		if(PlayerPrefs.GetInt("BuilderReturn") == 1){
			levelSelect = PlayerPrefs.GetInt("BuilderPlanet");
			levelSelected = levelSelect;
			PlayerPrefs.SetInt("BuilderReturn",0);
			builderReturn = true;
			white.color = new Color(1,1,1,1);
			black.alpha = 0;
			motherShipOrbit.position = planets[levelSelected].position; //added to make sure it fades up nicely after loading
			camFollow.position = motherShip.position + new Vector3(0, 0.14f, 0) + motherShip.TransformDirection(Vector3.forward) * 0.1f; //goes up in ship as you get out
			transform.position = camFollow.position;
			mapStart = false;
		}else if(mapStart){
			levelSelect = 0;
			levelSelected = levelSelect;
			white.color = new Color(1,1,1,0);
		}else{
			// SelectedLevel is stored 1-based by LoadLevel, so a stored 3 becomes index 2.
			levelSelect = PlayerPrefs.GetInt("SelectedLevel")-1;
			levelSelected = levelSelect;
			white.color = new Color(1,1,1,0);
		}

		// Clamps to unlocked planets, e.g. completed 1 and selected 3 both become 1.
		if(levelCompleted < levelSelect){
			levelSelect = levelCompleted;
			levelSelected = levelCompleted;
		}

		// Next bumps only the target, so the first Update sees a mismatch and launches; music is
		// left for ShipMovement to start on arrival.
		int next = PlayerPrefs.GetInt("Next");
		if(next == 1){
			levelSelect++;
			PlayerPrefs.SetInt("Next",0);
		}else if(!mapStart){
			music.clip = musics[levelSelected];
			music.Play();
			music.volume = 1;
		}
		title.text = planetNames[levelSelected];
		transform.parent.position = planets[levelSelected].position;
		motherShipOrbit.position = planets[levelSelected].position;
		white.transform.parent = null;
		white.transform.position = new Vector3(0,0,20);
		// Opening flight: the pivot starts far from the planets, with the ship at its centre and
		// the camera 20 ahead and 10 to the right of the ship.
		if(mapStart){
			motherShipOrbit.position = new Vector3(400,30,-90);
			motherShipOrbit.localEulerAngles = new Vector3(0,-90,0);
			motherShip.localPosition = Vector3.zero;
			shipIgnition.pitch = 1.5f;
			transform.parent.position = motherShip.position;
			ignitionLights[0].gameObject.GetComponent<AudioSource>().Play();
			transform.position = motherShip.position + motherShip.TransformDirection(Vector3.forward)*20 + motherShip.TransformDirection(Vector3.right)*10;
			camFollow.position = motherShip.position;
		}
	}
	void DeleteAll(){
		PlayerPrefs.DeleteAll();
		Application.LoadLevel("StartScreen");
	}
	void Credits(){
		Application.LoadLevel("Ending");
	}
	void MapStars(){
		string allStars = "00000";
		PlayerPrefs.SetInt("SelectedLevel",1);
		PlayerPrefs.SetString("AStars","00000");
		PlayerPrefs.SetString("AStarsNEW","AAAAA");
		Application.LoadLevel("MapStars");
	}
	void Right(){
		// Only while idle with the arrows shown and the timer at 0; the index wraps 4 to 0, and
		// the launch check at the end of Update acts on the new target.
		if(!launch &&!levelOpen && ignitionTimer == 0 && arrows.activeSelf){
			if(levelSelect < 4){
				levelSelect++;
			}else{
				levelSelect = 0;
			}
			title.gameObject.SetActive(false);
			arrows.SetActive(false);
		}
	}
	void Left(){
		if(!launch&&!levelOpen && ignitionTimer == 0 && arrows.activeSelf){
			// Wraps 0 to 4, matching the left portrait in ShipIdle.
			if(levelSelect > 0){
				levelSelect--;
			}else{
				levelSelect = 4;
			}
			title.gameObject.SetActive(false);
			arrows.SetActive(false);
		}
	}
	/// <summary>
	/// Starts the levelStart branch of LevelOpen, which fades to black and then calls LoadLevel.
	/// </summary>
	void New(int num){
		print(num);
		levelStart = true;
		white.gameObject.GetComponent<AudioSource>().Play();
		PlayerPrefs.SetInt("SelectedModel",num);
	}
	/// <summary>
	/// LevelOpen's builder branch then moves into the cockpit and fades to white; Update stops
	/// fading the white overlay out while builderOpen is set.
	/// </summary>
	void ClosedShip(){
		white.gameObject.GetComponent<AudioSource>().Play();
		builderOpen = true;
	}
	/// <summary>
	/// Copies the orbit rotation onto the parent but restores the camera's world position and
	/// angles, so the view does not jump when leaving the zoom.
	/// </summary>
	void Close(){
		levelOpen = false;
		Vector3 tempPos = transform.position;
		Vector3 tempRot = transform.eulerAngles;
		transform.parent.rotation = motherShipOrbit.rotation;
		transform.position = tempPos;
		transform.eulerAngles = tempRot;
	}
	void LoadLevel(){
		// Maps the index to a scene and stores it 1-based for Start; index 5 stores 0.
		if(levelSelected == 0){
			PlayerPrefs.SetInt("SelectedLevel",1);
			Application.LoadLevel("Alenthia2");
		}else if(levelSelected == 1){
			PlayerPrefs.SetInt("SelectedLevel",2);
			Application.LoadLevel("Sek2");
		}else if(levelSelected == 2){
			PlayerPrefs.SetInt("SelectedLevel",3);
			Application.LoadLevel("Veloni");
		}else if(levelSelected == 3){
			PlayerPrefs.SetInt("SelectedLevel",4);
			Application.LoadLevel("Keplar2");
		}else if(levelSelected == 4){
			PlayerPrefs.SetInt("SelectedLevel",5);
			Application.LoadLevel("Ternok");
		}else if(levelSelected == 5){
			PlayerPrefs.SetInt("SelectedLevel",0);
			Application.LoadLevel("Builder");
		}
	}
	void ShipMovement(){
		// The music fades out over two seconds at full volume.
		music.volume = Mathf.MoveTowards(music.volume, 0, Time.deltaTime/2);
		if(!ignAudPlayed){
			shipIgnition.Play();
			ignAudPlayed = true;
		}
		shipIgnition.pitch = Mathf.MoveTowards(shipIgnition.pitch, 1.5f, Time.deltaTime*3);
		// Pre-launch (travel false) settles the ship and turns the aim toward the target; travel
		// then flies the pivot there.
		if(travel){
			if(Vector3.Distance(motherShipOrbit.position, planets[levelSelect].position) <= 30){
				// Speed climbs toward travelDist per second and reaches it in about one second;
				// within 30 units the target drops to half. For planets 300 apart that is 300
				// units/s, slowing to 150.
				travelSpeed = Mathf.MoveTowards(travelSpeed, travelDist/2, Time.deltaTime*travelDist);
				if(!arriveAudioPlayed){
					shipArrive.Play();
					arriveAudioPlayed = true;
				}
			}else{
				travelSpeed = Mathf.MoveTowards(travelSpeed, travelDist, Time.deltaTime*travelDist);
			}
			// MoveTowards never overshoots, so the arrival check below is always reached.
			motherShipOrbit.position = Vector3.MoveTowards(motherShipOrbit.position, planets[levelSelect].position, Time.deltaTime * travelSpeed);
			// Arrival at 20 units commits the target and switches to the new planet's track.
			if(Vector3.Distance(motherShipOrbit.position, planets[levelSelect].position) <= 20){
				levelSelected = levelSelect;
				travel = false;
				launch = false;
				music.Stop();
				music.clip = musics[levelSelected];
				music.Play();
				music.volume = 1;
			}
			transform.position = Vector3.Lerp(transform.position, motherShip.position + motherShip.TransformDirection(Vector3.back)*2+motherShip.TransformDirection(Vector3.right)/2 - new Vector3(0,.8f,0), Time.deltaTime*4);
			motherShip.localPosition = Vector3.Lerp(motherShip.localPosition, new Vector3(10.36f,3.03f,0.62f), Time.deltaTime * 10);
			cam.fieldOfView = Mathf.Lerp(cam.fieldOfView, 100, Time.deltaTime);
			motherShipAim.position = planets[levelSelect].position;
			flamesA = Mathf.MoveTowards(flamesA, 1, Time.deltaTime*5);
			thrustersAudio.pitch = Mathf.MoveTowards(thrustersAudio.pitch, 3, Time.deltaTime);
			thrustersAudio.volume = Mathf.MoveTowards(thrustersAudio.volume, 1, Time.deltaTime);
		}else{
			// The pivot hovers 6 units above the current planet while the timer climbs at 0.8 per
			// second, reaching 1 after 1.25 s.
			motherShipOrbit.position = Vector3.Lerp(motherShipOrbit.position, planets[levelSelected].position + new Vector3(0,6,0), Time.deltaTime);
			// Travel starts only once the aim point is within 2 units of the target and the timer
			// is full.
			if(Vector3.Distance(motherShipAim.position, planets[levelSelect].position) <= 2 && ignitionTimer >= 1){
				travel = true;
				ignitionLights[0].gameObject.GetComponent<AudioSource>().Play();
			}
			ignitionTimer = Mathf.MoveTowards(ignitionTimer, 1, Time.deltaTime*0.8f);
			travelSpeed = 0;
			transform.position = Vector3.Lerp(transform.position, motherShip.position + motherShip.TransformDirection(Vector3.back)*2 - new Vector3(0,.8f,0), Time.deltaTime*4);
			// Recomputed every pre-launch frame and used as the cruise speed above.
			travelDist = Vector3.Distance(planets[levelSelected].position, planets[levelSelect].position);
			motherShipAim.position = Vector3.MoveTowards(motherShipAim.position, planets[levelSelect].position, Time.deltaTime*100);
		}
		camFollow.position = Vector3.Lerp(camFollow.position, planets[levelSelect].position, Time.deltaTime*3);
		transform.parent.position = motherShipOrbit.position;
		camRotate = Vector2.zero;
	}
	void ShipIdle(){
		if(builderReturn){
			// builderReturnStart ramps from 0 to 1 over one second, easing in the camera pull-back
			// and orbit spin; the mode ends once the camera's local z reaches -10 on its way to
			// -15.
			builderReturnStart = Mathf.MoveTowards(builderReturnStart, 1, Time.deltaTime);
			camFollow.position = Vector3.Lerp(camFollow.position, planets[levelSelected].position, Time.deltaTime * builderReturnStart * 10);
			transform.localPosition = Vector3.Lerp(transform.localPosition, new Vector3(0,2,-15),Time.deltaTime/2 * builderReturnStart);
			if(transform.localPosition.z <= -10){
				builderReturn = false;
			}
			motherShipOrbit.Rotate(0, ((-Time.deltaTime*20)/planets[levelSelect].localScale.x) * 200 * builderReturnStart, 0);
		}else{
			// The spin is -4000/scale.x degrees per second: a scale of 200 turns 20°/s, and 400
			// turns 10°/s.
			motherShipOrbit.Rotate(0, ((-Time.deltaTime*20)/planets[levelSelect].localScale.x) * 200, 0);
			camFollow.position = Vector3.Lerp(camFollow.position, planets[levelSelected].position, Time.deltaTime * 5);
			transform.localPosition = Vector3.Lerp(transform.localPosition, new Vector3(0,0,-13.27f),Time.deltaTime);
		}
		// Offsets scale by scale.x/200, so the ship sits proportionally further out around larger
		// planets.
		motherShipAim.localPosition = Vector3.Lerp(motherShipAim.localPosition, new Vector3(10.36f,3.03f,6.62f)*planets[levelSelect].localScale.x/200, Time.deltaTime*3);
		motherShip.localPosition = Vector3.Lerp(motherShip.localPosition, new Vector3(10.36f,3.03f,0.62f)*planets[levelSelect].localScale.x/200, Time.deltaTime);
		motherShipOrbit.position = Vector3.Lerp(motherShipOrbit.position, planets[levelSelected].position, Time.deltaTime*10);
		cam.fieldOfView = Mathf.Lerp(cam.fieldOfView, 60, Time.deltaTime);
		ignAudPlayed = false;
		shipIgnition.pitch = 1;
		ignitionTimer = Mathf.MoveTowards(ignitionTimer, 0, Time.deltaTime);
		flamesA = Mathf.MoveTowards(flamesA, 0, Time.deltaTime);
		thrustersAudio.pitch = Mathf.MoveTowards(thrustersAudio.pitch, 0.2f, Time.deltaTime);
		thrustersAudio.volume = Mathf.MoveTowards(thrustersAudio.volume, 0.5f, Time.deltaTime);
		arriveAudioPlayed = false;
		transform.parent.position = Vector3.Lerp(transform.parent.position, motherShipOrbit.position, Time.deltaTime);
		// A click on the current planet opens the zoom; a click on another Terrain-tagged planet
		// up to levelCompleted makes it the target.
		if(Input.GetMouseButtonDown(0) && ignitionTimer == 0){
			Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
			RaycastHit hitInfo;
			if (Physics.Raycast (ray, out hitInfo)) {
		        if (hitInfo.transform.tag == "Terrain" && hitInfo.transform == planets[levelSelected]) {
					levelOpen = true; //zoom into planet
		        } else if(hitInfo.transform.tag == "Terrain") {
					for(int i = 0; i <= levelCompleted; i ++){
						if(hitInfo.transform == planets[i]){
							levelSelect = i;
						}
		            }
		        }
	        }
		}
		// Neighbour portraits wrap the same way as Right and Left.
		if(levelSelect<4){
			right.texture = portraits[levelSelect+1];
		}else{
			right.texture = portraits[0];
		}
		if(levelSelect>0){
			left.texture = portraits[levelSelect-1];
		}else{
			left.texture = portraits[4];
		}
		if(launch){
			right.gameObject.SetActive(false);
			rightArrow.gameObject.SetActive(false);
		}else{
			// The right side is shown when the next index is unlocked, or when levelCompleted is 4
			// so that all five are unlocked.
			if(levelCompleted>levelSelect ||levelCompleted == 4){//open any completed level or up to one you beat; last case opens the 5th level
				right.gameObject.SetActive(true);
				rightArrow.gameObject.SetActive(true);
			}else{
				right.gameObject.SetActive(false);
				rightArrow.gameObject.SetActive(false);
			}
		}
		if(launch){
			left.gameObject.SetActive(false);
			leftArrow.gameObject.SetActive(false);
		}else{
			// The left side is hidden at index 0 unless all five are unlocked, because wrapping
			// left from 0 reaches 4.
			if(levelSelect == 0 && levelCompleted!=4){
				left.gameObject.SetActive(false);
				leftArrow.gameObject.SetActive(false);
			}else{
				left.gameObject.SetActive(true);
				leftArrow.gameObject.SetActive(true);
			}
		}
		// Camera dragging runs only in idle mode.
		CamMovement();
	}
	void LevelOpen(){
		if(builderOpen){
			music.volume = Mathf.MoveTowards(music.volume, 0 , Time.deltaTime);
			// Moves the look target to the cockpit point; once the camera is within 0.2 of it, the
			// white fade runs, and at alpha 0.7 the planet is saved for Start's builder-return
			// path.
			camFollow.position = Vector3.Lerp(camFollow.position, motherShip.position + new Vector3(0, 0.14f, 0) + motherShip.TransformDirection(Vector3.forward) * 0.1f, Time.deltaTime*10);//break free of ship movement
			transform.position = Vector3.Lerp(transform.position, camFollow.position, Time.deltaTime* 1.4f);
			if(Vector3.Distance(transform.position,camFollow.position)<=0.2){
				white.transform.rotation = Quaternion.identity;
				white.color = Color.Lerp(white.color, new Color(1,1,1,1), Time.deltaTime*2);
				if(white.color.a >= 0.7f){
					PlayerPrefs.SetInt("BuilderPlanet", levelSelected);
					Application.LoadLevel("builder");
				}
			}
		}else if(levelStart){
			// Turns the aim toward the target planet; within 0.2 units the black fade starts, and
			// at 0.9 alpha the scene loads.
			shipLoad.enable = false;
			camFollow.position = Vector3.Lerp(camFollow.position, motherShip.position + motherShip.TransformDirection(Vector3.forward) * 2, Time.deltaTime);
			motherShipAim.position = Vector3.Lerp(motherShipAim.position, planets[levelSelect].position, Time.deltaTime*2);
			transform.position = Vector3.Lerp(transform.position, motherShip.position + motherShip.TransformDirection(Vector3.left) * 5, Time.deltaTime/2);
			if(Vector3.Distance(motherShipAim.position, planets[levelSelect].position)<=0.2){
				black.fade = true;
			}
			if(black.alpha >= 0.9){
				LoadLevel();
			}
			music.volume = Mathf.MoveTowards(music.volume,0,Time.deltaTime);
		}else{
			motherShipOrbit.Rotate(0, ((-Time.deltaTime*20)/planets[levelSelect].localScale.x) * 200, 0);
			shipLoad.enable = true;
			motherShipOrbit.position = Vector3.Lerp(motherShipOrbit.position, planets[levelSelected].position, Time.deltaTime * 10);
			camFollow.position = Vector3.Lerp(camFollow.position, motherShip.position + motherShip.TransformDirection(Vector3.forward)*0.45f + new Vector3(0, 0.1f, 0), Time.deltaTime*5);
			// The camera hovers beside the ship with a small random jitter of up to 0.2, 0.05 and
			// 0.1 units per axis.
			transform.position = Vector3.Lerp(transform.position, motherShip.position + motherShip.TransformDirection(Vector3.right) * 2 + motherShip.TransformDirection(Vector3.forward)*2 + motherShip.TransformDirection(Vector3.up)+new Vector3(Random.value*2,Random.value/2,Random.value)/10, Time.deltaTime*2);
		}
		thrustersAudio.pitch = Mathf.MoveTowards(thrustersAudio.pitch, 0.2f, Time.deltaTime);
		thrustersAudio.volume = Mathf.MoveTowards(thrustersAudio.volume, 0.5f, Time.deltaTime);
		camRotate = Vector2.zero;
	}
	void ShipMovementOpening(){
		// Within 20 units of the first planet the opening ends and that planet's music starts;
		// arriveAudioPlayed stops the arrival sound from repeating.
		if(Vector3.Distance(motherShipOrbit.position, planets[0].position) <=20){
			if(!arriveAudioPlayed){
					shipArrive.Play();
					arriveAudioPlayed = true;
				}
			mapStart = false;
			travel = false;
			launch = false;
			music.Stop();
			music.clip = musics[levelSelected];
			music.Play();
			music.volume = 1;
		}
		// Flies at a fixed 100 units/s toward the target, which Start set to 0 for a new game.
		motherShipOrbit.position = Vector3.MoveTowards(motherShipOrbit.position, planets[levelSelect].position, Time.deltaTime * 100);
		transform.parent.position = motherShip.position + motherShip.TransformDirection(Vector3.back)*5 - new Vector3(0,2,0);
		transform.localPosition = Vector3.Lerp(transform.localPosition, Vector3.zero, Time.deltaTime);
		motherShip.localPosition = Vector3.Lerp(motherShip.localPosition, new Vector3(10.36f,3.03f,0.62f), Time.deltaTime * 10);
		cam.fieldOfView = Mathf.Lerp(cam.fieldOfView, 100, Time.deltaTime);
		motherShipAim.position = planets[0].position;
		flamesA = Mathf.MoveTowards(flamesA, 1, Time.deltaTime*5);
		thrustersAudio.pitch = Mathf.MoveTowards(thrustersAudio.pitch, 1, Time.deltaTime);
		thrustersAudio.volume = Mathf.MoveTowards(thrustersAudio.volume, 1, Time.deltaTime);
		// The look target stays on the ship until it is within 100 units, then slides to the
		// planet at 10 units/s.
		if(Vector3.Distance(motherShipOrbit.position, planets[0].position)<=100){
			camFollow.position = Vector3.MoveTowards(camFollow.position, planets[0].position, Time.deltaTime * 10);	
		}else{
			camFollow.position = motherShip.position;
		}
	}
	void CamMovement(){
		// Applies the previous frame's angles before reading input.
		transform.parent.eulerAngles = new Vector3(camRotate.y,camRotate.x,0);
		if(Input.GetMouseButtonDown(0)){
			initial = camRotate;
			rotinit = new Vector2(Input.mousePosition.x,-Input.mousePosition.y);
		}
		if(Input.GetMouseButton(0)){
			// Rotation is the drag start plus mouse travel over 5, so 5 pixels make one degree; y
			// is negated so that dragging up tilts the other way.
			camRotate.x = initial.x + (Input.mousePosition.x - rotinit.x)/5;
			if(camRotate.y <= 60 || camRotate.y >= -60){
				camRotate.y = initial.y + (-Input.mousePosition.y - rotinit.y)/5;
			}

		}
		// Pitch past ±60 snaps back to ±59.
		if(camRotate.y>60){
			camRotate.y = 59;
		}
		if(camRotate.y<-60){
			camRotate.y = -59;
		}
		// Yaw is wrapped into [0, 360).
		if(camRotate.x>=360){
			camRotate.x -= 360;
		}
		if(camRotate.x<0){
			camRotate.x += 360;
		}
	}
	
	void SoundTest(){
		soundTest = true;
	}
	
	void Update () {
		// The white overlay fades out at twice frame time unless the builder transition is fading
		// it in.
		if(white.color.a>0 && !builderOpen){
			white.color = Color.Lerp(white.color, new Color(1,1,1,0), Time.deltaTime*2);
		}
		// The star background is held at world identity rotation while its parents rotate.
		starBG.rotation = Quaternion.identity;
		// Modes are checked in priority order: opening, launch, zoom, sound test, then idle.
		if(mapStart){
			music.volume = 0;
			travel = true;
			titles.SetActive(false);
			title.text = "";
			ShipMovementOpening();
			soundIcon.SetActive(false);
			arrows.SetActive(false);
		}else if(launch){
			ShipMovement();
			titles.SetActive(false);
			title.text = "";
			soundIcon.SetActive(false);
			arrows.SetActive(false);
		}else if(levelOpen){
			this.LevelOpen();
			titles.SetActive(false);
			title.text = "";
			soundIcon.SetActive(false);
			arrows.SetActive(false);
		}else if(soundTest){
			music.volume = Mathf.MoveTowards(music.volume,0,Time.deltaTime*2);
			black.fade = true;
			black.fadeSpeed = 1;
			if(black.alpha>=0.9){
				Application.LoadLevel("SoundTest");
			}
			arrows.SetActive(false);
		}else{
			ShipIdle();
			titles.SetActive(true);
			title.text = planetNames[levelSelect];
			// The sound-test icon appears only when the map stars string equals this fixed value
			// and the SoundTest pref is 1.
			if(mapStars.allStars == "AAAAAAAAAAAAAAAAAAAA" && PlayerPrefs.GetInt("SoundTest") == 1 ){
				soundIcon.SetActive(true);
			}else{
				soundIcon.SetActive(false);
			}
			arrows.SetActive(true);
		}
		dialogue.SetActive(arrows.activeSelf);
		// Flames spin at 500°/s, and the second one 1.3 times faster.
		flamesRotation += Time.deltaTime*500;
		flames[0].localEulerAngles = new Vector3(flamesRotation,90,90);
		flames[1].localEulerAngles = new Vector3(flamesRotation*1.3f,90,90);
		transform.LookAt(camFollow);
		motherShip.LookAt(motherShipAim);
		flameM.SetColor("_TintColor",new Color(1,1,1,flamesA));
		for(int i = 0; i < 5 ; i++){
			// Light range goes from 0.17 at timer 0 to 0.67 at timer 1; the loop expects at least
			// five lights.
			ignitionLights[i].range = 0.17f + (ignitionTimer*0.5f) - 0;
		}
		// A launch starts only after the timer is back to 0, so the ship cannot relaunch
		// mid-ignition.
		if(levelSelect != levelSelected && ignitionTimer == 0){
			launch = true;
		}
	}
}
