/*
 * Runs the level-end takeoff sequence once a collider tagged "Player" enters this trigger, which
 * sets land and disables the trigger. Before that, FixedUpdate only keeps this object's yaw
 * aligned with the ship. On the first landing frame it shows the animation object, shuts off the
 * ship's physics, collider and ShipControl, and plays "Fly". Every later frame it pulls the ship
 * to shipAimer, the camera to cameraAimer and the look target to cameraAimGoal. At 20 seconds of
 * the clip, or when skip is set, it fades to black; at full alpha it fills RecordDetails and loads
 * "MapSystem".
 */
using UnityEngine;

public class TakeOff : MonoBehaviour
{
	public int level;

	public bool land;

	public GameObject anim;

	public ShipControl master;

	public Shooting shootScript;

	public Transform cameraAimer;

	public Transform cameraAim;

	public Transform cameraAimGoal;

	public Transform shipAimer;

	public Transform cam;

	private bool initLand;

	private float camFollowIncrease = 10f;

	public float targetRotation;

	public bool camLock;

	public bool shipLock;

	public GameObject cloudPlanes;

	public GameObject peopleGroup;

	public fadeToBlack black;

	public RecordDetails record;

	public bool skip;

	private void Start()
	{
		level = PlayerPrefs.GetInt("CurrentLevel");
	}

	private void OnTriggerEnter(Collider en)
	{
		if (en.tag == "Player")
		{
			land = true;
			GetComponent<Collider>().enabled = false;
		}
	}

	private void FixedUpdate()
	{
		if (land)
		{
			if (!initLand)
			{
				anim.SetActive(true);
				master.GetComponent<ConstantForce>().enabled = false;
				master.GetComponent<Collider>().enabled = false;
				master.enabled = false;
				master.GetComponent<Rigidbody>().isKinematic = true;
				// Folds a yaw of 180 or more back by half a turn, e.g. 270 becomes 90, before the
				// per-frame MoveTowards toward targetRotation.
				if (transform.localEulerAngles.y >= 180f)
				{
					transform.localEulerAngles -= new Vector3(0f, 180f, 0f);
				}
				initLand = true;
				// Puts the look target on the camera's current forward line, so the first LookAt
				// keeps the existing view direction.
				cameraAim.position = cam.position + cam.TransformDirection(Vector3.forward) * 3f;
				anim.GetComponent<Animation>().Play("Fly");
				cloudPlanes.SetActive(false);
			}
			master.ShipMesh.localEulerAngles = Vector3.Lerp(master.ShipMesh.localEulerAngles, new Vector3(0f, 0f, 180f), Time.deltaTime * 2f);
			if (anim.GetComponent<Animation>()["Fly"].time >= 7f)
			{
				peopleGroup.SetActive(false);
			}
			if (anim.GetComponent<Animation>()["Fly"].time >= 17.5)
			{
				peopleGroup.SetActive(false);
			}
			if (anim.GetComponent<Animation>()["Fly"].time >= 20f || skip)
			{
				black.fade = true;
				black.fadeSpeed = 0.5f;
				if (black.alpha >= 1f)
				{
					record.checkRating = true;
					record.levelComplete = true;
					record.level = level;
					record.inLevel = false;
					// Keeps the record object alive through the scene load that follows, carrying
					// the completion data into the map scene.
					DontDestroyOnLoad(record.gameObject);
					PlayerPrefs.SetInt("CurrentLevel", record.level);
					Application.LoadLevel("MapSystem");
				}
			}
			// The camera's follow speed grows by 20 per second, e.g. 10 at the start and 50 after
			// two seconds.
			camFollowIncrease += Time.deltaTime * 20f;
			if (!shipLock)
			{
				master.transform.position = Vector3.MoveTowards(master.transform.position, shipAimer.position, Time.deltaTime * 10f);
				if (Vector3.Distance(master.transform.position, shipAimer.position) <= 0.2f)
				{
					shipLock = true;
				}
			}
			else
			{
				master.transform.position = shipAimer.position;
			}
			master.transform.rotation = shipAimer.rotation;
			master.transform.Rotate(0f, 90f, 0f);
			transform.localEulerAngles = Vector3.MoveTowards(transform.localEulerAngles, new Vector3(0f, targetRotation, 0f), Time.deltaTime * 100f);
			// The camera chases cameraAimer until it comes within 0.1, then camLock pins it there
			// on every later frame.
			if (!camLock && Vector3.Distance(cam.position, cameraAimer.position) <= 0.1)
			{
				camLock = true;
			}
			else
			{
				cam.position = Vector3.MoveTowards(cam.position, cameraAimer.position, Time.deltaTime * camFollowIncrease);
			}
			if (camLock)
			{
				cam.position = cameraAimer.position;
			}
			cameraAim.position = Vector3.MoveTowards(cameraAim.position, cameraAimGoal.position, Time.deltaTime * 100f);
			cam.LookAt(cameraAim);
			RenderSettings.fogEndDistance = Mathf.Lerp(RenderSettings.fogEndDistance, 150f, Time.deltaTime / 2f);
		}
		else
		{
			// The yaw is held 90 degrees behind the ship, matching the 90-degree Rotate applied to
			// the ship once landing starts.
			transform.localEulerAngles = new Vector3(0f, master.transform.localEulerAngles.y - 90f, 0f);
			anim.SetActive(false);
		}
	}
}
