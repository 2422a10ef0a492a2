/*
 * Drives a welding effect from the looping "Build" animation. Each frame it wraps the clip time
 * back into range. While the time sits inside fixed windows (up to 2 s, 5.6–6 s, 6.8–7.2 s, and
 * 8.8 s to the end), the welder's light, particles and sound are on; outside those windows all
 * three are off.
 */
using UnityEngine;

public class CarrierBuild : MonoBehaviour {

	public ParticleSystem welder;
	// Use this for initialization
	void Start () 
	{
		// Each instance starts at a random point in the clip, so several copies do not weld in
		// unison.
		GetComponent<Animation>()["Build"].time = GetComponent<Animation>()["Build"].length * Random.value;
	}
	
	// Update is called once per frame
	void Update () 
	{
		// The wrap subtracts one clip length instead of resetting to zero, so overshoot carries
		// over: time 10.3 with a length of 10 becomes 0.3.
		if (GetComponent<Animation>()["Build"].time >= GetComponent<Animation>()["Build"].length)
		{
			GetComponent<Animation>()["Build"].time -= GetComponent<Animation>()["Build"].length;
		}
		if (GetComponent<Animation>()["Build"].time <= 2 || GetComponent<Animation>()["Build"].time >= 5.6 && GetComponent<Animation>()["Build"].time <=6 || 
			GetComponent<Animation>()["Build"].time >= 6.8 && GetComponent<Animation>()["Build"].time <=7.2 || GetComponent<Animation>()["Build"].time >= 8.8 && GetComponent<Animation>()["Build"].time <=GetComponent<Animation>()["Build"].length)
		{
			welder.GetComponent<Light>().enabled = true;
			// Flicker: intensity is a fresh random value in 2–5 every frame.
			welder.GetComponent<Light>().intensity = Random.value * 3 + 2;
			welder.emissionRate = 50;
			welder.GetComponent<AudioSource>().enabled = true;
			// Pitch eases toward a random target in 0.3–0.63, so the buzz wavers without jumping.
			welder.GetComponent<AudioSource>().pitch = Mathf.Lerp(welder.GetComponent<AudioSource>().pitch,Random.value / 3 + 0.3f,Time.deltaTime * 10);
		}
		else
		{
			welder.GetComponent<Light>().enabled = false;
			welder.emissionRate = 0;
			welder.GetComponent<AudioSource>().enabled = false;
		}
	}
}
