/*
 * Runs the escape sequence from an eruption. Start moves and activates the ship, starts the music
 * clip and sets orange fog, ambience and ash. While active, Update shakes the camera, moves the
 * parent along a fixed path as rise grows, and fades a white overlay. Reaching rise 110 or x 315
 * alive and with fuel sets ending. Once the overlay is nearly opaque and the music is past 32 s or
 * stopped, the ship is stripped, kept across loads and the Ending scene loads. Ship death or empty
 * fuel deactivates the sequence.
 */
using UnityEngine;

public class TernokExplode : MonoBehaviour
{
	public bool active;
	public Light explodeLight;
	public Transform cam;
	public float rise;
	public float riseSpeed;
	public Vector3 flamesRotate;
	public ShipControl shipControl;
	public GUITexture white;
	public AudioSource music;
	public AudioClip clip;
	public ParticleSystem ash;
	public bool death;
	public bool ending;
	public Light secondLight;
	public GameObject shipGameobject;
	public GameObject camGameobject;
	public Throttle throttle;
	public RetryScript retry;
	// Use this for initialization
	void Start () 
	{
		shipControl.transform.position = new Vector3(90,-360,-14);
		shipControl.activate = true;
		music.volume = 1;
		music.Stop();
		music.clip = clip;
		music.Play();
		music.loop = false;
		music.pitch = 1;
		RenderSettings.fogColor = new Color(1,0.3f,0);
		RenderSettings.fogEndDistance = 100;
		RenderSettings.ambientLight = new Color(0.8f,0.5f,0.01f);
		ash.startColor = new Color(1,0.7f,0);
		// Detached so its placement in Update is not carried along by the parent's movement.
		white.transform.parent = null;
		secondLight.color = new Color(1,1,0);
		throttle.height = throttle.sliderMax.y;
		retry.escapeRetry = true;
	}
	void OnTriggerEnter(Collider en)
	{
		// Contact is ignored once ending is set, so the escape cannot be undone by a late hit.
		if (en.tag == "Player" && ending == false)
		{
			death = true;
			en.SendMessage("DeathHit");
			music.Stop();
		}
	}
	// Update is called once per frame
	void Update ()
	{
		if (active == true)
		{
			explodeLight.intensity = 0.4f + Random.value * 0.4f;
			cam.position += new Vector3(Random.value - 0.5f,Random.value - 0.5f,Random.value - 0.5f) * 0.2f;
			cam.localPosition = Vector3.Lerp(cam.localPosition,new Vector3(0,2.5f,-0.8f),Time.deltaTime * 5);
			// Random jitter is added, then pulled back toward (80, 0, 0), so the camera shakes
			// around a fixed angle.
			cam.localEulerAngles += new Vector3(Random.value - 0.5f,Random.value / 2,Random.value / 2);
			cam.localEulerAngles = Vector3.Lerp(cam.localEulerAngles,new Vector3(80,0,0),Time.deltaTime * 20);
			// rise acts as a percentage along the path: 0 puts the parent at (32, −350, −11), 100
			// at (287, −450, −50), and it keeps going past 100.
			transform.parent.position = new Vector3(32,-350,-11) + new Vector3(255,-100,-39) * rise / 100;
			rise += Time.deltaTime * riseSpeed;
			// Precedence makes this (rise ≥ 110 and alive and fuel left) or ending, so once ending
			// is set the overlay keeps fading in regardless of later checks.
			if (rise >= 110 && shipControl.death == false && shipControl.fuelMeter > 0 || ending == true)
			{
				shipControl.activate = false;
				white.color = Color.Lerp(white.color,new Color(1,1,1,1),Time.deltaTime);
				ending = true;
				GetComponent<AudioSource>().volume = Mathf.Lerp(GetComponent<AudioSource>().volume,0,Time.deltaTime);
			}
			else if (death == false)
			{
				white.color = Color.Lerp(white.color,new Color(1,1,1,0),Time.deltaTime);
			}
			else
			{
				white.color = new Color(1,1,1,1);
			}
			if (shipControl.transform.position.x >= 315 && shipControl.death == false && shipControl.fuelMeter > 0)
			{
				ending = true;
			}
			print(music.time);
			if (ending == true)
			{
				if (white.color.a >= 0.9)
				{
					// music.time reads 0 when the clip has been stopped or has finished, which
					// also allows the scene load.
					if (music.time >= 32 || music.time == 0)
					{
						shipControl.enabled = false;
						shipGameobject.transform.parent = null;
						Destroy(shipGameobject.GetComponent<Shooting>());
						Destroy(shipGameobject.GetComponent<PlanetRotatingTest>());
						Destroy(shipGameobject.GetComponent<AudioReverbZone>());
						Destroy(shipGameobject.GetComponent<ShipDestruct>());
						Destroy(shipGameobject.GetComponent<Health>());
						Destroy(shipGameobject.GetComponent<Collider>());
						Destroy(shipGameobject.GetComponent<ConstantForce>());
						// The ship is detached and persisted only after its control, damage,
						// collision and force components are removed above.
						DontDestroyOnLoad(shipGameobject);
						camGameobject.transform.parent = null;
						Application.LoadLevel("Ending");
					}
				}
			}
			transform.localEulerAngles = flamesRotate;
			if (death == true)
			{
				white.transform.position = new Vector3(0,0,18);
			}
			else
			{
				white.transform.position = new Vector3(0,0,50);
			}
			white.transform.rotation = Quaternion.identity;
			// Clearing active stops this whole block, freezing the shake, overlay and lights at
			// their last values.
			if (shipControl.death == true || shipControl.fuelMeter <= 0)
			{
				active = false;
			}
			secondLight.intensity = Mathf.Lerp(secondLight.intensity,(Random.value + 0.3f)/2,Time.deltaTime * 20);
			secondLight.transform.Rotate(90 * Time.deltaTime * Random.value,18 * Time.deltaTime * Random.value,0);
		}
	}
}
