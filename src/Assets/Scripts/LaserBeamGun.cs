/*
 * Runs a beam weapon head that extends, spins up and then fires the LaserBeam it spawns in Start,
 * draining ShipControl.fuelMeter while the beam is on. Update reads actvate, keeps a one-second
 * cooldown between presses, and drives a charge value that sets the muzzle particles and light. On
 * release it waits for the beam's beamLerp to reach zero before MoveBack retracts and parks the
 * head.
 */
using UnityEngine;

public class LaserBeamGun : MonoBehaviour
{
	public ShipControl energy;
	public float energyCost;
	public Transform root;
	public GameObject laserBeamFab;
	public GameObject laserBeam;
	public LaserBeam beamScript;
	public Transform laserPos;
	public bool actvate;
	public Transform extender;
	public Transform head;
	public float acSpeed;
	public float headRotation;
	public float rotSpeed;
	public bool rest;
	bool audioPlayed;
	public bool laserEnded;
	public float charge;
	public float cooldown;

	// Use this for initialization
	void Start ()
	{
		GameObject temp = Instantiate (laserBeamFab, laserPos.position, laserPos.rotation) as GameObject;
		temp.transform.parent = root;
		laserBeam = temp;
		beamScript = laserBeam.gameObject.GetComponent <LaserBeam> ();
		energy = GameObject.Find ("ShipControl").GetComponent<ShipControl> ();
		// This assignment overrides any value set in the inspector.
		energyCost = 10;
	}

	void MoveBack ()
	{
		if (extender.localPosition.z > 0) {
			extender.localPosition -= new Vector3 (0, 0, 0.01f * acSpeed) * Time.deltaTime;
		} else {
			extender.localPosition = Vector3.zero;
		}
		if (head.localPosition.z > 0) {
			head.localPosition -= new Vector3 (0, 0, 0.01f * acSpeed) * Time.deltaTime;
		} else {
			head.localPosition = Vector3.zero;
		}
		// Above 100 the spin decays. Below it, the head turns at 100 degrees per second until it
		// reaches 355; rest then holds it at 0 until the next firing clears rest.
		if (rotSpeed > 100) {
			rotSpeed = Mathf.Lerp (rotSpeed, 0, Time.deltaTime * 5);
			headRotation += Time.deltaTime * rotSpeed;
		} else {
			if (!rest) {
				if (headRotation < 360) {
					headRotation += Time.deltaTime * 100;
				}
			} else {
				headRotation = 0;
			}
			if (headRotation >= 355) {
				rest = true;
				rotSpeed = 0;
			}
		}
	}

	// Update is called once per frame
	void Update ()
	{
		laserBeam.transform.position = laserPos.position;
		head.localEulerAngles = new Vector3 (0, 0, headRotation);

		if (headRotation >= 360) {
			headRotation -= 360;
		}
		// The first frame after release resets cooldown, and the else branch counts it back up at
		// one per second, so firing cannot resume until a second after release.
		if (!actvate && !laserEnded) {
			cooldown = 0;
			laserEnded = true;
		}
		if (actvate && cooldown >= 1) {
			laserEnded = false;
			if (extender.localPosition.z < 0.005) {
				extender.localPosition += new Vector3 (0, 0, 0.01f * acSpeed) * Time.deltaTime * 5;
			} else {
				extender.localPosition = new Vector3 (0, 0, 0.0051f);
			}
			if (head.localPosition.z < 0.01) {
				head.localPosition += new Vector3 (0, 0, 0.01f * acSpeed) * Time.deltaTime;
			} else {
				head.localPosition = new Vector3 (0, 0, 0.011f);
			}
			// rotSpeed climbs at 4000 per second toward 2000, so it passes 1000 and turns the beam
			// on a quarter second in. From then on fuel drains at energyCost per second, 10 as set
			// in Start.
			rotSpeed = Mathf.MoveTowards (rotSpeed, 2000, Time.deltaTime * 4000);
			headRotation += Time.deltaTime * rotSpeed;
			rest = false;

			if (rotSpeed >= 1000) {
				energy.fuelMeter -= energyCost * Time.deltaTime;

				beamScript.activate = true;

				// charge rises at 3 per second while the head spins up and drains at 1 per second
				// once the beam fires, so the muzzle lights before the shot.
				if (charge > 0) {
					charge -= Time.deltaTime;
				} else {
					charge = 0;
				}
			} else {
				if (charge < 1) {
					charge += Time.deltaTime * 3;
				} else {
					charge = 1;
				}
			}
			if (!audioPlayed) {
				head.GetComponent<AudioSource> ().enabled = true;
				head.GetComponent<AudioSource> ().Play ();
				// The sound plays once per press, starting 0.4 seconds in, with a pitch between 1
				// and 1.2.
				head.GetComponent<AudioSource> ().time = 0.4f;
				head.GetComponent<AudioSource> ().pitch = Random.value / 5 + 1;
				audioPlayed = true;
			}
		} else {
			audioPlayed = false;
			if (charge > 0) {
				charge -= Time.deltaTime * 3;
			} else {
				charge = 0;
			}
			if (cooldown < 1) {
				cooldown += Time.deltaTime;
			} else {
				cooldown = 1;
			}
			if (head.GetComponent<AudioSource> ().isPlaying) {
				head.GetComponent<AudioSource> ().pitch = Mathf.Lerp (head.GetComponent<AudioSource> ().pitch, 0, Time.deltaTime * 5);
				if (head.GetComponent<AudioSource> ().pitch <= 0.1) {
					head.GetComponent<AudioSource> ().enabled = false;
				}
			} else {
				head.GetComponent<AudioSource> ().enabled = false;
			}
			beamScript.activate = false;
			// LaserBeam clamps beamLerp to exactly 0, so retraction starts only once the beam is
			// fully gone; until then the head keeps spinning at its current speed.
			if (beamScript.beamLerp == 0) {
				MoveBack ();
			} else {
				headRotation += Time.deltaTime * rotSpeed;
			}
		}
		// A charge of 1 gives particle size 0.02, light range 1 and intensity 3; a charge of 0
		// gives size 0.3 and turns emission off.
		laserPos.GetComponent<ParticleSystem> ().startSize = 0.3f - 0.28f * charge;
		laserPos.GetComponent<ParticleSystem> ().startColor = new Color (1, 0.5f, 0.5f, 1) * charge;
		laserPos.GetComponent<Light> ().range = 0.3f + 0.7f * charge;
		laserPos.GetComponent<Light> ().intensity = charge * 3;
		if (charge == 0) {
			laserPos.GetComponent<ParticleSystem> ().emissionRate = 0;
		} else {
			laserPos.GetComponent<ParticleSystem> ().emissionRate = 100;
		}
	}
}
