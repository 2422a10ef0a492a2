using System;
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
		this.level = PlayerPrefs.GetInt("CurrentLevel");
	}

	private void OnTriggerEnter(Collider en)
	{
		if (en.tag == "Player")
		{
			this.land = true;
			base.GetComponent<Collider>().enabled = false;
		}
	}

	private void FixedUpdate()
	{
		if (this.land)
		{
			if (!this.initLand)
			{
				this.anim.SetActive(true);
				this.master.GetComponent<ConstantForce>().enabled = false;
				this.master.GetComponent<Collider>().enabled = false;
				this.master.enabled = false;
				this.master.GetComponent<Rigidbody>().isKinematic = true;
				if (base.transform.localEulerAngles.y >= 180f)
				{
					base.transform.localEulerAngles -= new Vector3(0f, 180f, 0f);
				}
				this.initLand = true;
				this.cameraAim.position = this.cam.position + this.cam.TransformDirection(Vector3.forward) * 3f;
				this.anim.GetComponent<Animation>().Play("Fly");
				this.cloudPlanes.SetActive(false);
			}
			this.master.ShipMesh.localEulerAngles = Vector3.Lerp(this.master.ShipMesh.localEulerAngles, new Vector3(0f, 0f, 180f), Time.deltaTime * 2f);
			if (this.anim.GetComponent<Animation>()["Fly"].time >= 7f)
			{
				this.peopleGroup.SetActive(false);
			}
			if ((double)this.anim.GetComponent<Animation>()["Fly"].time >= 17.5)
			{
				this.peopleGroup.SetActive(false);
			}
			if (this.anim.GetComponent<Animation>()["Fly"].time >= 20f || this.skip)
			{
				this.black.fade = true;
				this.black.fadeSpeed = 0.5f;
				if (this.black.alpha >= 1f)
				{
					this.record.checkRating = true;
					this.record.levelComplete = true;
					this.record.level = this.level;
					this.record.inLevel = false;
					UnityEngine.Object.DontDestroyOnLoad(this.record.gameObject);
					PlayerPrefs.SetInt("CurrentLevel", this.record.level);
					Application.LoadLevel("MapSystem");
				}
			}
			this.camFollowIncrease += Time.deltaTime * 20f;
			if (!this.shipLock)
			{
				this.master.transform.position = Vector3.MoveTowards(this.master.transform.position, this.shipAimer.position, Time.deltaTime * 10f);
				if (Vector3.Distance(this.master.transform.position, this.shipAimer.position) <= 0.2f)
				{
					this.shipLock = true;
				}
			}
			else
			{
				this.master.transform.position = this.shipAimer.position;
			}
			this.master.transform.rotation = this.shipAimer.rotation;
			this.master.transform.Rotate(0f, 90f, 0f);
			base.transform.localEulerAngles = Vector3.MoveTowards(base.transform.localEulerAngles, new Vector3(0f, this.targetRotation, 0f), Time.deltaTime * 100f);
			if (!this.camLock && (double)Vector3.Distance(this.cam.position, this.cameraAimer.position) <= 0.1)
			{
				this.camLock = true;
			}
			else
			{
				this.cam.position = Vector3.MoveTowards(this.cam.position, this.cameraAimer.position, Time.deltaTime * this.camFollowIncrease);
			}
			if (this.camLock)
			{
				this.cam.position = this.cameraAimer.position;
			}
			this.cameraAim.position = Vector3.MoveTowards(this.cameraAim.position, this.cameraAimGoal.position, Time.deltaTime * 100f);
			this.cam.LookAt(this.cameraAim);
			RenderSettings.fogEndDistance = Mathf.Lerp(RenderSettings.fogEndDistance, 150f, Time.deltaTime / 2f);
		}
		else
		{
			base.transform.localEulerAngles = new Vector3(0f, this.master.transform.localEulerAngles.y - 90f, 0f);
			this.anim.SetActive(false);
		}
	}
}
