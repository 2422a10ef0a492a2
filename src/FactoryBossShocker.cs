/*
 * Animates one claw pillar of the boss and its lightning strike. Each frame the pillar tilts with
 * the master's expansion. While the master is fully open and spinning at full speed, the pillar
 * counts toward a random strike. A strike switches on lights, audio and a collider for two
 * seconds, then fades everything out over one second before another strike can start. When its
 * weak point is gone, the pillar spawns effects, shows its damaged version and destroys itself.
 */
using UnityEngine;

public class FactoryBossShocker : MonoBehaviour {

	//Pillars
	public bool shockable;
	public FactoryBoss master;
	public bool largePillar;
	
	//Shock
	public bool shocking;
	public Transform cam;
	public Transform lightningFab;
	public Transform lightning;
	public Renderer glow;
	public Transform glow2;
	public Transform light;
	public float lightningOffset;
	public float lightningSpeed;
	public Transform lightningAim;
	bool audioPlayed;
	public float fadeDown;
	public float randStrike;
	public float lightningTimer;

	public GameObject weakPoint;
	public GameObject explode;
	public GameObject debris;
	public GameObject damaged;

	// Use this for initialization
	void Start () {
		// A random start between 0 and 10 staggers the first strikes of different pillars.
		randStrike = Random.value * 10;
		cam = Camera.main.transform;
	}
	
	// Update is called once per frame
	void Update () {
		// Destroy is deferred, so the rest of this Update still runs once more.
		if(weakPoint == null){
			Instantiate(explode, transform.position + transform.TransformDirection(Vector3.up) * 10, Quaternion.identity);
			Instantiate(debris, transform.position + transform.TransformDirection(Vector3.up) * 10, transform.rotation);
			damaged.transform.rotation = transform.rotation;
			damaged.SetActive(true);
			Destroy(this.gameObject);
		}

		//Pillar Sizing
		if(master.expanded && master.rotationLerp == 1 && master.expand){
			// Strikes are allowed only while the claws are fully open, still expanding and
			// spinning with rotationLerp at exactly 1.
			shockable = true;
		}else{
			shockable = false;
		}

		if(largePillar){
			// The tilt angle is 65 or 70 degrees when the claws are closed and falls to 0 when
			// they are fully open.
			float posY = (1 - master.expansion) * 65;
			this.transform.localEulerAngles = new Vector3(posY, 0, 0);
		}else{
			float posY = (1 - master.expansion) * 70;
			this.transform.localEulerAngles = new Vector3(posY, 0, 0);
		}

		//Shocker Pillars
		if(shocking){
			// audioPlayed marks the first frame of a strike, when every renderer, light, audio
			// source and the collider are switched on; the fade branch clears it for the next
			// strike.
			if(!audioPlayed){
				glow.GetComponent<Renderer>().enabled = true;
				lightning.GetComponent<Renderer>().enabled = true;
				light.GetComponent<Light>().enabled = true;
				glow.GetComponent<Light>().enabled = true;
				glow2.GetComponent<Renderer>().enabled = true;

				lightningFab.GetComponent<AudioSource>().enabled = true;
				lightning.GetComponent<Light>().enabled = true;
				glow.GetComponent<AudioSource>().enabled = true;
				
				glow.GetComponent<AudioSource>().Play();
				lightningFab.GetComponent<AudioSource>().Play();

				audioPlayed = true;
				light.GetComponent<Collider>().enabled = true;
			}

			lightningFab.localScale = Vector3.MoveTowards(lightningFab.localScale, Vector3.one, Time.deltaTime * 10);

			// Scrolling the texture offset animates the bolt. Tints and intensities get a fresh
			// random factor each frame (0.1 to 1, or 0.5 to 1) so they flicker.
			lightningOffset += lightningSpeed * Time.deltaTime;
			lightning.GetComponent<Renderer>().material.SetTextureOffset("_MainTex", new Vector2(0, lightningOffset));
			lightning.GetComponent<Renderer>().material.SetColor("_TintColor", Color.white * (Random.value * 0.9f + 0.1f));

			//Glow Flow
			glow.material.SetColor("_TintColor", new Color(1, 0.5f, 1, 0.8f) * (Random.value * 0.9f + 0.1f));
			glow.GetComponent<Light>().intensity = Random.value/2 + 0.5f;
			glow2.LookAt(cam);
			//Secondary Lightning Flow
			lightningAim.position = lightning.position;
			// A helper placed on the bolt looks at the camera, and only its pitch is copied to the
			// bolt, so the bolt turns toward the viewer about one axis.
			lightningAim.LookAt(cam);
			lightning.localEulerAngles = new Vector3(lightningAim.localEulerAngles.x, 0, 90);
			glow2.GetComponent<Renderer>().material.SetColor("_TintColor", new Color(1, 0.5f, 1, 0.8f) * (Random.value * 0.9f + 0.1f));

			light.GetComponent<Light>().intensity = (Random.value/2 + 0.5f) * 8;
			lightning.GetComponent<Light>().intensity = (Random.value/2 + 0.5f) * 2.7f;

			glow.GetComponent<AudioSource>().pitch = Mathf.Lerp(glow.GetComponent<AudioSource>().pitch, 0.4f, Time.deltaTime * 4);
			// Held at 1 during the strike so the fade always starts from full strength.
			fadeDown = 1;
			lightningTimer += Time.deltaTime;
			// A strike lasts two seconds.
			if(lightningTimer >= 2){
				lightningTimer = 0;
				shocking = false;
			}
		}else
		if(fadeDown > 0){
			// Over one second, every intensity, tint and the hum's pitch are scaled by fadeDown
			// while the bolt narrows to zero width on x. At zero, everything switched on at the
			// strike start is switched off again.
			fadeDown -= Time.deltaTime;

			glow2.LookAt(cam);
			lightningAim.position = lightning.position;
			lightningAim.LookAt(cam);
			lightning.localEulerAngles = new Vector3(lightningAim.localEulerAngles.x, 0, 90);
			glow.GetComponent<AudioSource>().pitch = fadeDown * 0.4f;

			lightningOffset += lightningSpeed * Time.deltaTime;
			lightning.GetComponent<Renderer>().material.SetTextureOffset("_MainTex", new Vector2(0, lightningOffset));
			glow.GetComponent<Light>().intensity = (Random.value/2 + 0.5f) * fadeDown;
			lightning.GetComponent<Renderer>().material.SetColor("_TintColor", Color.white * (Random.value * 0.9f + 0.1f) * fadeDown);

			//Glow Flow
			glow.material.SetColor("_TintColor", new Color(1, 0.5f, 1, 0.8f) * (Random.value * 0.9f + 0.1f) * fadeDown);
			//Secondary Lightning Flow
			light.GetComponent<Light>().intensity = (Random.value/2 + 0.5f) * 8 * fadeDown;
			lightning.GetComponent<Light>().intensity = (Random.value/2 + 0.5f) * 2.7f * fadeDown;
			glow2.GetComponent<Renderer>().material.SetColor("_TintColor", new Color(1, 0.5f, 1, 0.8f) * (Random.value * 0.9f + 0.1f) * fadeDown);

			lightningFab.localScale = Vector3.MoveTowards(lightningFab.localScale, new Vector3(0, 1, 1), Time.deltaTime * 10);

			audioPlayed = false;
			if(fadeDown <= 0){
				fadeDown = 0;

				glow.GetComponent<Renderer>().enabled = false;
				lightning.GetComponent<Renderer>().enabled = false;
				light.GetComponent<Light>().enabled = false;
				glow.GetComponent<Light>().enabled = false;
				glow2.GetComponent<Renderer>().enabled = false;

				glow.GetComponent<AudioSource>().enabled = false;
				lightningFab.GetComponent<AudioSource>().enabled = false;
				lightning.GetComponent<Light>().enabled = false;

				light.GetComponent<Collider>().enabled = false;
			}
		}else if(shockable){
			// The rate is a ratio of two random values, so the time to reach 10 varies widely.
			// Strikes start only from this branch, so a new strike cannot begin during a fade.
			randStrike += Time.deltaTime * Random.value / Random.value;
			if(randStrike >= 10){
				shocking = true;
				randStrike = 0;
			}
		}
	}
}
