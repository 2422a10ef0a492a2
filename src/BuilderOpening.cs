/*
 * Runs the builder scene's opening camera move, its body-selection phase and its exit fade,
 * picking one phase per physics step in FixedUpdate. While opening is set, Open fades the white
 * overlay out, brings in the music and swings the camera to the build zoom. It hands off once the
 * camera pitch eases past -7.2. The bodySelect phase keeps the editing tools off until the body
 * selector reports a choice. After the menu's exit flag is seen, Close fades to white and loads
 * the map scene.
 */
using UnityEngine;

public class BuilderOpening : MonoBehaviour {

	public bool 		opening;
	public bool 		exit;
	public GUITexture	white;
	public Transform 	cam;
	public BuilderCam	buildCam;
	public takePicture	picTake;
	public float		camX;
	public PartCreator	parts;
	public PartSaverScript saver;
	public GameObject 	header;
	public AudioSource	music;
	public Menu			menu;
	public GameObject	screenOpen;
	public Transform	robot;
	public Transform	robotFollow;
	public BodySelector bodySelector;
	public bool			bodySelect;
	public bool			bodySelected;
	public Transform	bounds;
	public GameObject	stats;

	void Start () {
		opening = true;
	}

	void Open () {
		// Each step covers a fraction Time.deltaTime*2 of the remaining gap, so alpha only
		// approaches zero; the music switches on as soon as alpha drops below 1.
		white.color = Color.Lerp (white.color, new Color (1, 1, 1, 0), Time.deltaTime * 2);

		if (white.color.a < 1)
			music.enabled = true;

		// Past z = -6.5 the selector is shown, and bodySelect is set only while nothing is chosen,
		// which routes FixedUpdate into selection after opening ends.
		if (cam.localPosition.z > -6.5) {
			bodySelector.gameObject.SetActive(true);
			if(bodySelector.selected == false)
			{
				bodySelect = true;
				bodySelector.selecting = true;
			}
			else{
				bodySelector.selecting = false;
			}
		}

		// Far out, the robot's yaw turns to face the camera and the pitch is captured in camX.
		// Closer in, the rig eases to the build camera's rotation while camX eases towards -8.
		if (cam.localPosition.z < -3.5) {
			robotFollow.position = robot.position;
			robotFollow.LookAt (cam);
			robot.eulerAngles = 
				new Vector3 (0, robotFollow.eulerAngles.y, 0);
			camX = cam.localEulerAngles.x;
			cam.localEulerAngles = 
				new Vector3(cam.localEulerAngles.x, 0, 0);
		}
		else{
			this.transform.localEulerAngles = 
				Vector3.Lerp(this.transform.localEulerAngles,
				             new Vector3(buildCam.rotation.y, buildCam.rotation.x,
				                         0), Time.deltaTime * 2);

			cam.localEulerAngles =
				new Vector3(camX, 0, 0);

			camX = Mathf.Lerp(camX, -8, Time.deltaTime * 2);
		}

		if(cam.localPosition.z < -3.5)
			cam.localPosition = Vector3.MoveTowards(cam.localPosition,
			                                        new Vector3(0, .6f,
			                                                    -buildCam.
			                                                    zoom),
			                                        Time.deltaTime * 2);
		else
			cam.localPosition = Vector3.Lerp(cam.localPosition,
			                                        new Vector3(0, 0,
			                                                    -buildCam.
			                                                    zoom),
			                                        Time.deltaTime * 2);
		
		// camX never quite reaches -8, so this threshold is what ends the opening.
		if (camX <= -7.2)
			opening = false;

		music.volume = Mathf.MoveTowards (music.volume, .5f, Time.deltaTime);
	}

	void Close () {


		
		// The rig backs away while the overlay fades in; the level loads once alpha reaches 0.9,
		// with BuilderReturn set to 1 first.
		transform.position += transform.TransformDirection (Vector3.back) * Time.deltaTime;

		if (white.color.a >= .9) {
			PlayerPrefs.SetInt("BuilderReturn", 1);
			Application.LoadLevel("MapSystem2");
		}

		white.color = Color.Lerp (white.color, new Color (1, 1, 1, 1), Time.deltaTime);

		music.volume = Mathf.MoveTowards (music.volume, 0, Time.deltaTime);

		header.SetActive (false);
		parts.enabled = false;
		saver.enabled = false;
		buildCam.enabled = false;
		picTake.enabled = false;
		menu.gameObject.SetActive (false);
		screenOpen.SetActive (false);
	}

	void SelectBody () {
		header.SetActive (false);
		parts.enabled = false;
		saver.enabled = false;
		buildCam.enabled = false;
		picTake.enabled = false;
		screenOpen.SetActive (false);

		if (buildCam.root)
			Destroy (buildCam.root.gameObject);

		if(!bodySelector.loadShip)
			menu.gameObject.SetActive(false);
	}

	void FixedUpdate () {
		if (opening) {
			Open ();

			transform.position = Vector3.MoveTowards(transform.position, bounds.position,
			                                         Time.deltaTime);

			cam.LookAt (bounds.position);
		} else if (bodySelect) {
			stats.SetActive(false);
			bodySelector.gameObject.SetActive(true);
			if(bodySelector.selected == false)
			{
				bodySelect = true;
			}
			else{
				bodySelected = true;
			}
			// A choice re-enables what SelectBody disabled and clears both flags, so this block
			// runs once per selection.
			if(bodySelected == true) {
				music.volume = .5f;
				header.SetActive (true);
				parts.enabled = true;
				saver.enabled = true;
				buildCam.enabled = true;
				picTake.enabled = true;
				opening = false;
				menu.gameObject.SetActive (true);
				screenOpen.SetActive (true);
				robot.position = new Vector3(0f,.575f,4.225f);
				robot.eulerAngles = new Vector3(0, 180f, 0f);
				robot.localScale = Vector3.one * 20f;
				bodySelect = false;
				bodySelected = false;
				bodySelector.gameObject.SetActive(false);
				stats.SetActive(true);
			}
			else{
				SelectBody();
			}
		}
		else if (exit) {
			stats.SetActive(false);
			Close ();
		}

		// Through the else-if chain, exit acts only after opening and body selection have both
		// finished.
		if (menu.exit)
			exit = true;
	}
}
