/*
 * Spins the head faster while activate is set and slower otherwise, ties its audio to the spin
 * rate, and briefly lights the flare, turned toward the main camera.
 */
using UnityEngine;

public class GatlingGun : MonoBehaviour
{
	public Transform mainCam;
	public Transform head;

	public bool activate;
	public float rotation;

	public Renderer flare;
	public float flareTimer;

	void Start ()
	{
		mainCam = Camera.main.transform;
	}

	void Update ()
	{
		head.Rotate (0f, 0f, Time.deltaTime * rotation);

		if (activate) {
			if (rotation < 1000) {
				// Rising 3000 per second, the rate reaches the 1000 cap in about 0.33 seconds;
				// decaying at 700, it stops in about 1.4.
				rotation += Time.deltaTime * 3000f;
			} else {
				rotation = 1000;
			}
		} else {
			if (rotation > 0) {
				rotation -= Time.deltaTime * 700f;
			} else {
				rotation = 0;
			}
		}

		if (rotation > 0) {
			head.GetComponent<AudioSource> ().enabled = true;
			// At full rate 1000: pitch 1, volume 0.65.
			head.GetComponent<AudioSource> ().pitch = rotation / 1000;
			head.GetComponent<AudioSource> ().volume = (rotation / 4000) + 0.4f;
		} else {
			head.GetComponent<AudioSource> ().enabled = false;
		}

		if (flare.enabled == true) {
			flareTimer += Time.deltaTime;
			if (flareTimer >= 0.01) {
				flare.enabled = false;
				flareTimer = 0;
			}
			flare.GetComponent<Light> ().enabled = true;
		} else {
			flare.GetComponent<Light> ().enabled = false;
		}

		if (mainCam) {
			flare.transform.LookAt (mainCam);
		}
	}
}
