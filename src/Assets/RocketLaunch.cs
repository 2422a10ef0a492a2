/*
 * Launches a rocket when launch is set, or automatically once the ShipControl object comes within
 * 80 units if autoLaunch is on. On the first launch frame it starts the sound and exhaust
 * particles. After that it climbs and spins at speed, which ramps toward 200 at 5 per second, and
 * the rocket is destroyed above height 200.
 */
using UnityEngine;

public class RocketLaunch : MonoBehaviour
{
	
	public Transform player;
	public bool autoLaunch;
	public bool launch;
	public float speed;
	public ParticleSystem[] paticles;
	public Light launchLight;
	bool audioPlayed;
	// Use this for initialization
	void  Start () 
	{
		// Requires an object named ShipControl in the scene; player is overwritten with it even if
		// assigned.
		player = GameObject.Find("ShipControl").transform;
	}
	
	// Update is called once per frame
	void Update () 
	{
		if (autoLaunch == true && Vector3.Distance(player.position,transform.position) <= 80)
		{
			launch = true;
			// Clearing autoLaunch makes the distance trigger fire only once.
			autoLaunch = false;
		}
		if (launch == true)
		{
			if (audioPlayed == false)
			{
				GetComponent<AudioSource>().Play();
				audioPlayed = true;
				launchLight.GetComponent<AudioSource>().enabled = true;
				paticles[0].emissionRate = 50;
				paticles[1].emissionRate = 50;
			}
			transform.Translate(0,speed * Time.deltaTime,0);
			transform.Rotate(0,speed * Time.deltaTime,0);
			speed = Mathf.MoveTowards(speed,200,Time.deltaTime * 5);
			// Below speed 7, light and engine pitch scale with speed (speed 2 gives pitch 0.5);
			// from 7 upward they hold fixed.
			if (speed < 7)
			{
				launchLight.intensity = Random.value + speed / 2;
				launchLight.GetComponent<AudioSource>().pitch = speed / 4;
			}
			else
			{
				launchLight.intensity = Random.value + 3;
				launchLight.GetComponent<AudioSource>().pitch = 1;
			}
			if (transform.position.y >= 200)
			{
				Destroy(gameObject);
			}
		}
	}
}
