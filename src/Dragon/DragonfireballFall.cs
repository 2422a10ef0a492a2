/*
 * Once fall is set through Fire, runs a scripted five-round barrage. Each round moves a warning
 * spotlight over the player's current x and z, then about a second later drops a fireball from the
 * light's position. falltimer advances at 80 to 100 percent of real time, so the schedule
 * stretches randomly. Update resets the sequence whenever fall is false, and fades the light and
 * its sound in or out from lightOn.
 */
using UnityEngine;

public class DragonfireballFall : MonoBehaviour {
	public bool fall = false;
	public Transform player;
	public float falltimer;
	public Rigidbody fireball;
	public int fireballInt = 0;

	public Transform light;
	public bool lightOn;

	// Use this for initialization
	void Start () {
		player = GameObject.Find("ShipControl").transform;
		}

	void FireFall() {
		Rigidbody projectile = Instantiate(this.fireball, light.position, Quaternion.identity) as Rigidbody;
		// The spawned fireball moves straight down at 50 units per second, and its fireball
		// component is flagged to fall.
		projectile.velocity = Vector3.down * 50;
		projectile.gameObject.GetComponent<fireball>().fall = true;
	}

	void Fire(){
		fall = true;
	}


	void Falling() {
		
		falltimer += Time.deltaTime * (0.8f + Random.value * 0.2f);

		// fireballInt marks the next step, so each step fires once, and the else-if chain runs at
		// most one step per frame. After the tenth step, reaching 11 ends the sequence.
		if (falltimer >= 0 && fireballInt == 0) {
			lightOn = true;
			fireballInt++;
			light.position = new Vector3(player.position.x, light.position.y, player.position.z);
		}else if (falltimer >= 1 && fireballInt == 1) {
			FireFall ();
			lightOn = false;
			fireballInt++;
		}else if (falltimer >= 2.4 && fireballInt == 2) {
			lightOn = true;
			fireballInt++;
			light.position = new Vector3(player.position.x, light.position.y, player.position.z);
		}else if (falltimer >= 3.4 && fireballInt == 3) {
			FireFall ();
			lightOn = false;
			fireballInt++;
		}else if (falltimer >= 5 && fireballInt == 4) {
			lightOn = true;
			fireballInt++;
			light.position = new Vector3(player.position.x, light.position.y, player.position.z);
		}else if (falltimer >= 6 && fireballInt == 5) {
			FireFall ();
			lightOn = false;
			fireballInt++;
		}else if (falltimer >= 7.3 && fireballInt == 6) {
			lightOn = true;
			fireballInt++;
			light.position = new Vector3(player.position.x, light.position.y, player.position.z);
		}else if (falltimer >= 8.3 && fireballInt == 7) {
			FireFall ();
			lightOn = false;
			fireballInt++;
		}else if (falltimer >= 9 && fireballInt == 8) {
			lightOn = true;
			fireballInt++;
			light.position = new Vector3(player.position.x, light.position.y, player.position.z);
		}else if (falltimer >= 10 && fireballInt == 9) {
			FireFall ();
			lightOn = false;
			fireballInt++;
		}else if (falltimer >= 11) {
			fall = false;
		}
				
	
	}
	
	// Update is called once per frame
	void Update () {
		if (fall) {
			Falling();
		} else {
			falltimer = 0;
			fireballInt = 0;
		}

		if (lightOn) {
			// Spot angle eases toward 30 and intensity rises 8 per second up to 8, which gives a
			// maximum volume of 0.2.
			light.GetComponent<Light>().spotAngle = Mathf.Lerp(light.GetComponent<Light>().spotAngle, 30, Time.deltaTime);
			light.GetComponent<Light>().intensity = Mathf.MoveTowards(light.GetComponent<Light>().intensity, 8, Time.deltaTime * 8);
			light.GetComponent<AudioSource>().volume = light.GetComponent<Light>().intensity / 40;
			light.GetComponent<AudioSource>().enabled = true;
		} else {
			light.GetComponent<Light>().spotAngle = Mathf.Lerp(light.GetComponent<Light>().spotAngle, 0, Time.deltaTime);
			light.GetComponent<Light>().intensity = Mathf.MoveTowards(light.GetComponent<Light>().intensity, 0, Time.deltaTime * 8);
			light.GetComponent<AudioSource>().volume = 0;
			light.GetComponent<AudioSource>().enabled = false;
		}


	}
}
