/*
 * Switches between rain and shelter by horizontal distance to a fixed point. Within 47 units of
 * rainStop (x, z), both particle systems stop, the outside clip plays and LightningStrike is told
 * it is in a cave. Elsewhere rain emits at full rate and the inside clip plays.
 */
using UnityEngine;

public class RainScript : MonoBehaviour 
{
	public Vector2 rainStop;
	public ParticleSystem rainParts;
	public AudioClip inside;
	public AudioClip outside;
	public bool switch1;
	public bool switch2;
	public LightningStrike lightning;
	// Use this for initialization
	void Start () 
	{
		rainStop = new Vector2(350.8f,550.81f);
	}
	
	// Update is called once per frame
	void Update () 
	{
		// Only x and z count, so height does not affect which zone the player is in.
		if (Vector2.Distance(new Vector2(transform.position.x,transform.position.z),rainStop) <= 47f)
		{
			GetComponent<ParticleSystem>().emissionRate = 0;
			rainParts.emissionRate = 0;
			// switch1 and switch2 make each clip change happen once per zone entry instead of
			// restarting the sound every frame; entering one zone clears the other zone's flag.
			if (switch1 == false)
			{
				GetComponent<AudioSource>().Stop();
				GetComponent<AudioSource>().clip = outside;
				GetComponent<AudioSource>().Play();
				switch1 = true;
			}
			switch2 = false;
			lightning.inCave = true;
		}
		else
		{
			GetComponent<AudioSource>().enabled = true;
			GetComponent<ParticleSystem>().emissionRate = 1000;
			rainParts.emissionRate = 500;
			switch1 = false;
			if (switch2 == false)
			{
				GetComponent<AudioSource>().Stop();
				GetComponent<AudioSource>().clip = inside;
				GetComponent<AudioSource>().Play();
				switch2 = true;
			}
			lightning.inCave = false;
		}
		// In both zones the volume drifts toward 0.2 at 0.5 per second.
		GetComponent<AudioSource>().volume = Mathf.MoveTowards(GetComponent<AudioSource>().volume,0.2f,Time.deltaTime / 2);
		// World rotation is forced to (90, 0, 0) every frame, whatever the parent does.
		transform.eulerAngles = new Vector3(90,0,0);
	}
}
