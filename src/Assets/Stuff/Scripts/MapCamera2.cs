/*
 * Drives the map-scene camera rig: `master` is the outer pivot that yaws and follows the ship
 * group, `transform.parent` is the pitch pivot, and the camera looks at `camAim`. `FixedUpdate`
 * picks one mode each physics step, checked in this order: returning from the builder, level
 * completed, mothership flying, entering the builder, starting a level, or idle. `Update` handles
 * mouse orbiting only when no mode flag is set. `Update` also fades the planet-name label and its
 * four shadows. The two methods share `fov`, which `FixedUpdate` applies to the Camera. Entering
 * the builder or starting a level fades to black, saves `motherScript.selectedPlanet` to
 * `PlayerPrefs`, and loads another scene.
 */
using UnityEngine;

public class MapCamera2 : MonoBehaviour {

	public RecordDetails record;
	public bool backFromBuilder;
	public bool backLevelCompleted;
	public fadeToBlack black;
	public Transform stars;
	public GUIText planetName;
	public GUIText[] planetNameShadows;
	public float shadowOffset;
	public Transform[] levels;
	public string[] names;
	public GameObject leftArrow;
	public GameObject rightArrow;
	public Vector2 camMove;
	public Vector2 camMovement;
	public Transform master;
	public MapMotherShip motherScript;
	public Transform shipGroup;
	public Transform ship;
	public float camRot;
	bool initFly;
	public Transform camAim;
	public float fielOfView;
	public bool enterBuilder;
	public bool builderinit;
	public Vector3 builderRot;
	public float camFollowSpeed;
	public bool camPivLock;
	public float builderLineupRot;
	public bool startLevel;
	public float fov;
	public int levelSelected;
	public string[] levelNames;
	
	/// <summary>
	/// When returning from the builder, the camera and its aim start on the ship. Otherwise
	/// `master` starts at the origin unless a completed level is being shown.
	/// </summary>
	void Start () {
		if (backFromBuilder) {
			transform.position = ship.position;
			camAim.position = ship.position;
		} else if (!backLevelCompleted) {
			master.position = Vector3.zero;
		}
	}
	
	/// <summary>
	/// This sets the flag only while the mothership is not flying, so builder entry cannot
	/// interrupt a flight.
	/// </summary>
	void StartBuilder () {
		if (!motherScript.fly) {
			enterBuilder = true;
		}
	}
	
	/// <summary>
	/// Drag-to-orbit works on per-frame mouse deltas divided by 10 in degrees. For example,
	/// dragging 50 px right gives `camMovement.x` = -5, which yaws `master` by +5 degrees. Vertical
	/// drag pitches the parent pivot instead.
	/// </summary>
	void CamMove () {
		if (Input.GetMouseButtonDown(0)) {
			camMove = new Vector2(Input.mousePosition.x, Input.mousePosition.y);
		}
		
		if (Input.GetMouseButton(0)) {
			camMovement = camMove - new Vector2(Input.mousePosition.x, Input.mousePosition.y);
			camMovement = camMovement / 10;
			master.Rotate(0, -camMovement.x, 0);
			transform.parent.Rotate(camMovement.y, 0, 0);
			// The anchor is reset each frame so the next delta measures only the latest movement,
			// not the total drag.
			camMove = new Vector2(Input.mousePosition.x, Input.mousePosition.y);
		}
	}
	
	/// <summary>
	/// `camRot` is seeded once per flight from `master`'s current yaw. `FixedUpdate` clears
	/// `initFly` in every other mode.
	/// </summary>
	void MotherShipFly () {
		if (!initFly) {
			camRot = master.eulerAngles.y;
			initFly = true;
		}
		
		// A heading above 180 is shifted into the negative range before easing, so 270 becomes
		// -90.
		if (motherScript.flyAngle <= 180) {
			camRot = Mathf.Lerp(camRot, motherScript.flyAngle, Time.deltaTime);
		} else {
			camRot = Mathf.Lerp(camRot, motherScript.flyAngle - 360, Time.deltaTime);
		}
		
		master.eulerAngles = new Vector3(0, camRot, 0);
		
		// During launch, `master` moves at 20 units/s, the same rate `MapMotherShip` uses for the
		// ship, so the rig keeps pace. Before launch it eases toward the ship group instead.
		if (motherScript.launch) {
			master.position = Vector3.MoveTowards(master.position, motherScript.target, Time.deltaTime * 20);
			camAim.position = Vector3.Lerp(camAim.position, ship.position, Time.deltaTime * 2);
		} else {
			camAim.localPosition = Vector3.Lerp(camAim.localPosition, new Vector3(-1, 0, 4), Time.deltaTime * 2);
			master.position = Vector3.Lerp(master.position, shipGroup.position, Time.deltaTime * 2);
		}
		
		transform.localPosition = Vector3.Lerp(transform.localPosition, new Vector3(-1, 5, -8), Time.deltaTime * 2);
	}
	
	/// <summary>
	/// `builderRot` captures the starting yaw once, and `builderLineupRot` then eases toward an
	/// extra 90 degrees on top of it.
	/// </summary>
	void EnterBuilder () {
		if (!builderinit) {
			builderRot = master.localEulerAngles;
			builderinit = true;
		}
		
		builderLineupRot = Mathf.Lerp(builderLineupRot, 90, Time.deltaTime * 5);
		master.localEulerAngles = builderRot + new Vector3(0, builderLineupRot, 0);
		
		// `camFollowSpeed` ramps from 0 by 20 per second, so the follow starts soft and switches
		// to a hard lock after about one second.
		if (camFollowSpeed < 20) {
			builderRot = Vector3.Lerp(builderRot, shipGroup.localEulerAngles, Time.deltaTime * camFollowSpeed);
			camAim.position = Vector3.Lerp(camAim.position, ship.position, Time.deltaTime * camFollowSpeed);
			camFollowSpeed += Time.deltaTime * 20;
		} else {
			builderRot = shipGroup.localEulerAngles;
			camAim.position = ship.position;
		}
		
		// Once the pitch is within 0.1 degree of zero, `camPivLock` latches and the pitch is
		// pinned at zero from then on.
		if (transform.parent.localEulerAngles.x <= .1 && transform.parent.localEulerAngles.x >= -.1) {
			camPivLock = true;
		}
		
		// Euler x is read in the 0 to 360 range. Values up to 180 ease to 0 and larger ones ease
		// to 360, so a tilt such as 350 returns the short way.
		if (transform.parent.localEulerAngles.x <= 180 && !camPivLock) {
			transform.parent.localEulerAngles = Vector3.Lerp(transform.parent.localEulerAngles, Vector3.zero, Time.deltaTime * 5);
		} else if (!camPivLock) {
			transform.parent.localEulerAngles = Vector3.Lerp(transform.parent.localEulerAngles, new Vector3(360, 0, 0), Time.deltaTime * 5);
		} else {
			transform.parent.localEulerAngles = Vector3.zero;
		}
		
		transform.localPosition = Vector3.Lerp(transform.localPosition, new Vector3(-.38f, .82f, -1.638f), Time.deltaTime * 2);
		
		// When the camera's x gets within 0.04 of its -0.38 goal, the fade starts. The scene
		// switches only once the fade is fully opaque, after the level index is saved and the
		// record object is destroyed.
		if (transform.localPosition.x <= -.34) {
			black.fade = true;
			if (black.alpha == 1) {
				PlayerPrefs.SetInt("CurrentLevel", motherScript.selectedPlanet);
				Destroy(record.gameObject);
				Application.LoadLevel("Builder");
			}
		}
	}
	
	void StartLevel () {
		if (!motherScript.fly) {
			startLevel = true;
		}
	}
	
	void Idle () {
		
	}
	
	/// <summary>
	/// Every step resets the stars to identity rotation, applies `fov`, and aims the camera before
	/// the mode chain runs.
	/// </summary>
	void FixedUpdate () {
		stars.rotation = Quaternion.identity;
		GetComponent<Camera>().fieldOfView = fov;
		transform.LookAt(camAim);
		
		// After returning from the builder, the camera stays pinned one unit above the ship until
		// the fade has dropped to 0.4 alpha or less. Clearing the flag then lets the normal modes
		// take over.
		if (backFromBuilder) {
			transform.position = ship.position + new Vector3(0, 1, 0);
			camAim.position = ship.position;
			if (black.alpha <= .4) {
				backFromBuilder = false;
			}
		} else if (backLevelCompleted) {
			initFly = false;
			camAim.localPosition = Vector3.Lerp(camAim.localPosition, Vector3.zero, Time.deltaTime * 2);
			transform.localPosition = Vector3.Lerp(transform.localPosition, new Vector3(0, 0, -4.7f), Time.deltaTime * 2);
			master.position = Vector3.Lerp(master.position, shipGroup.position, Time.deltaTime * 2);
			fov = Mathf.Lerp(fov, 50, Time.deltaTime * 2);
			master.Rotate(0, Time.deltaTime * -5, 0);
		} else if (motherScript.fly) {
			MotherShipFly();
			camFollowSpeed = 0;
			builderLineupRot = 0;
			builderinit = false;
			camPivLock = false;
		} else if (enterBuilder) {
			initFly = false;
			EnterBuilder();
		} else if (startLevel) {
			black.fade = true;
			transform.localPosition = Vector3.Lerp(transform.localPosition, new Vector3(0, 0, -2), Time.deltaTime);
			fov = Mathf.Lerp(fov, 20, Time.deltaTime);
			if (black.alpha == 1) {
				Destroy(record.gameObject);
				PlayerPrefs.SetInt("CurrentLevel", motherScript.selectedPlanet);
				Application.LoadLevel(levelNames[motherScript.selectedPlanet]);
			}
		} else {
			camFollowSpeed = 0;
			builderLineupRot = 0;
			builderinit = false;
			camPivLock = false;
		}
	}
	
	void Update () {
		// Orbit input and the idle framing (FOV eases toward 80) run only when no mode flag is
		// set. This mirrors the final else branch of `FixedUpdate`.
		if (!motherScript.fly && !enterBuilder && !startLevel && !backFromBuilder && !backLevelCompleted) {
			CamMove();
			initFly = false;
			camAim.localPosition = Vector3.Lerp(camAim.localPosition, Vector3.zero, Time.deltaTime * 2);
			transform.localPosition = Vector3.Lerp(transform.localPosition, new Vector3(0, 0, -4.7f), Time.deltaTime * 2);
			master.position = Vector3.Lerp(master.position, shipGroup.position, Time.deltaTime * 2);
			fov = Mathf.Lerp(fov, 80, Time.deltaTime * 2);
			planetName.text = names[motherScript.selectedPlanet];
			planetName.color = Color.Lerp(planetName.color, new Color(1, 1, 1, 1), Time.deltaTime * 5);
		} else if (backLevelCompleted) {
			planetName.text = names[motherScript.selectedPlanet];
			planetName.color = Color.Lerp(planetName.color, new Color(1, 1, 1, 1), Time.deltaTime * 5);
		} else {
			planetName.text = "";
			planetName.color = Color.Lerp(planetName.color, new Color(1, 1, 1, 0), Time.deltaTime * 5);
		}
		
		// The four shadows copy the label's text and alpha in black and sit diagonally around it.
		// For example, a `shadowOffset` of 2 places them at (-2,-2), (-2,2), (2,-2) and (2,2)
		// pixels.
		for (int i = 0; i < 4; i++) {
			planetNameShadows[i].text = planetName.text;
			planetNameShadows[i].color = new Color(0, 0, 0, planetName.color.a);
		}
		
		planetNameShadows[0].pixelOffset = planetName.pixelOffset + new Vector2(-shadowOffset, -shadowOffset);
		planetNameShadows[1].pixelOffset = planetName.pixelOffset + new Vector2(-shadowOffset, shadowOffset);
		planetNameShadows[2].pixelOffset = planetName.pixelOffset + new Vector2(shadowOffset, -shadowOffset);
		planetNameShadows[3].pixelOffset = planetName.pixelOffset + new Vector2(shadowOffset, shadowOffset);
		
		// `record` is copied from `motherScript` once the mothership has found it, because the
		// scene-switch code destroys `record.gameObject`.
		if (!record && motherScript.record) {
			record = motherScript.record;
		}
	}
}
