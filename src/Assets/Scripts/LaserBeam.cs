/*
 * Draws and runs a continuous laser beam. While activate is set, Update grows beamLerp, the beam's
 * reach, toward beamMax; while beamLerp is above zero, Active casts a ray that limits the visible
 * length and damages what it hits. Clearing activate shrinks the reach again, and then the audio,
 * renderers and light fade out.
 */
using UnityEngine;

public class LaserBeam : MonoBehaviour
{
	public bool activate;
	public bool activated;
	public float activateSpeed;
	public float beamLength;
	public float beamWidth;
	private float beamOffset;
	public float beamLerp;
	public float beamMax;
	public float beamSpeed;
	public Material laserM;
	public Transform plane1;
	public Transform plane2;
	public Transform laserhit;
	public Vector3 hitPoint;
	public bool laserContact;
	public Light innerLight;

	public Vector3 aimpoint;

	// Use this for initialization
	void Start ()
	{
		
	}

	void Active ()
	{
		GetComponent<AudioSource> ().enabled = true;
		GetComponent<AudioSource> ().pitch = Mathf.Lerp (GetComponent<AudioSource> ().pitch, 1, Time.deltaTime * 10);
		GetComponent<Light> ().enabled = true;
		plane1.GetComponent<Renderer> ().enabled = true;
		RaycastHit hit;
		// The ray reaches only as far as beamLerp. Untagged hits are treated as a miss, so the
		// beam is drawn at full reach over them.
		if (Physics.Raycast (transform.position, transform.TransformDirection (Vector3.forward), out hit, beamLerp) && hit.transform.tag != "Untagged") {
			beamLength = hit.distance;
			laserContact = true;
			hitPoint = hit.point;
			if (hit.collider.tag == "Laser") {
				
			} else if (hit.collider.tag == "Enemy") {
				// Time.deltaTime * 50 per frame adds up to 50 damage per second at any frame rate;
				// Laser-tagged colliders stop the beam without taking damage.
				hit.transform.SendMessage ("Hit", Time.deltaTime * 50);
			} else if (hit.transform.tag == "Enemy") {
				hit.transform.SendMessage ("Hit", Time.deltaTime * 50);
			}
		} else {
			beamLength = beamLerp;
			laserContact = false;
		}

		if (!activated && activate) {
			GetComponent<AudioSource> ().pitch = 3;
		}
		// activated marks the first active frame, which starts the inner light's sound once; later
		// frames fade that sound toward silence. Update clears the flag whenever activate is off.
		if (!activated) {
			if (innerLight.GetComponent<AudioSource> ().enabled) {
				innerLight.GetComponent<AudioSource> ().Play ();
			}
			activated = true;
		} else {
			innerLight.GetComponent<AudioSource> ().volume = Mathf.Lerp (innerLight.GetComponent<AudioSource> ().volume, 0, Time.deltaTime);
		}
	}

	// Update is called once per frame
	void Update ()
	{
		// The scale uses beamLength from the previous frame, because Active runs further down.
		transform.localScale = new Vector3 (beamWidth, beamWidth, beamLength);

		laserM.SetTextureOffset ("_MainTex", new Vector2 (0, beamOffset));
		laserM.SetTextureScale ("_MainTex", new Vector2 (1, beamLength));

		beamOffset += beamSpeed * Time.deltaTime;

		laserhit.position = hitPoint;

		if (laserContact) {
			laserhit.GetComponent<ParticleSystem> ().enableEmission = true;
			laserhit.GetComponent<AudioSource> ().volume = 1;
			laserhit.GetComponent<AudioSource> ().enabled = true;
		} else {
			laserhit.GetComponent<ParticleSystem> ().enableEmission = false;
			if (laserhit.GetComponent<AudioSource> ().volume > 0) {
				laserhit.GetComponent<AudioSource> ().volume -= Time.deltaTime * 5;
			} else {
				laserhit.GetComponent<AudioSource> ().enabled = false;
			}
		}

		if (activate) {
			if (beamLerp < beamMax) {
				beamLerp += Time.deltaTime * activateSpeed;
			} else {
				beamLerp = beamMax;
			}

			if (beamWidth < 0.05) {
				beamWidth += Time.deltaTime;
			} else {
				// Once width reaches 0.05 it is replaced by a random value below 1/30, so it keeps
				// regrowing and jittering, which makes the beam flicker.
				beamWidth = Random.value / 30;
			}
		} else {
			laserContact = false;
			if (beamLerp > 0) {
				beamLerp -= Time.deltaTime * activateSpeed;
			} else {
				beamLerp = 0;
			}

			if (beamWidth > 0) {
				beamWidth -= Time.deltaTime / 25;
			} else {
				beamWidth = 0;
			}
			activated = false;
		}
		if (beamLerp > 0) {
			Active ();
		} else {
			innerLight.GetComponent<AudioSource> ().volume = 1;
			innerLight.GetComponent<AudioSource> ().Stop ();
			// Because 0.1 is above 0.05, the next activation goes straight to the random width
			// jitter.
			beamWidth = 0.1f;
			GetComponent<AudioSource> ().pitch = Mathf.Lerp (GetComponent<AudioSource> ().pitch, 0, Time.deltaTime * 2);
			if (GetComponent<AudioSource> ().pitch <= 0.1) {
				GetComponent<AudioSource> ().enabled = false;
			}
			plane1.GetComponent<Renderer> ().enabled = false;
			if (GetComponent<Light> ().range > 0) {
				GetComponent<Light> ().range -= Time.deltaTime * 8;
			} else {
				GetComponent<Light> ().range = 0;
				GetComponent<Light> ().enabled = false;
			}
		}

		// Below a reach of 2 the light range is half the reach, e.g. reach 1 gives 0.5. Beyond
		// that it climbs to 0.6 and then flickers between 0.6 and 0.8.
		if (beamLerp > 0 && beamLerp <= 2 && activate) {
			GetComponent<Light> ().range = beamLerp / 2;
		} else if (beamLerp > 2) {
			if (GetComponent<Light> ().range < 0.6) {
				GetComponent<Light> ().range += Time.deltaTime * 10;
			} else {
				GetComponent<Light> ().range = 0.6f + Random.value * 0.2f;
			}
		}

		innerLight.enabled = GetComponent<Light> ().enabled;
		innerLight.range = GetComponent<Light> ().range / 1.5f;
		// A range of 0.6 gives intensity 2 on the main light and 8 on the inner light, whose range
		// is two thirds of the main one.
		GetComponent<Light> ().intensity = GetComponent<Light> ().range / 0.3f;
		innerLight.intensity = GetComponent<Light> ().intensity * 4;

		GetComponent<AudioSource> ().volume = GetComponent<AudioSource> ().pitch;
		plane2.GetComponent<Renderer> ().enabled = plane1.GetComponent<Renderer> ().enabled;
	}
}
