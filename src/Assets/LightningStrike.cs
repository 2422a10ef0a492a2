/*
 * Plays a lightning strike as a timed sequence and switches scene lighting between cave and
 * open-sky setups. While strike is set, a timer steps through five flashes that flip fog colour
 * and light intensity. It then fades fog and light back to their base values between timer 5 and
 * 30 and clears itself. Strikes start at random while the ship is active or a cutscene opening or
 * ending runs. The inCave flag, written by RainScript, is applied after the strike logic each
 * frame.
 */
using UnityEngine;

public class LightningStrike : MonoBehaviour
{
	public ShipControl ship;
	public Camera mainCam;
	public Color fogColor;
	public float lightInt;
	public float fogDist;
	public float fogDistStrike;
	public bool strike;
	public float striketimer;
	public int StrikeInt;
	public float randomStrike;
	public bool inCave;
	public Light caveLight;
	public AudioClip inside;
	public AudioClip outside;
	public ootCutscenes ootCutscene;
	public bool battle;

	// Use this for initialization
	void Start () 
	{
	
	}
	/// <summary>
	/// Only raises the flag; the whole sequence is played out by Update.
	/// </summary>
	void Strike ()
	{
		strike = true;
	}
	// Update is called once per frame
	void Update () 
	{
		if (strike == true)
		{
			// The timer advances 20 units a second scaled by the audio pitch, so a higher-pitched
			// thunder clip also makes the flash steps at each whole unit come sooner.
			striketimer += Time.deltaTime * 20 * GetComponent<AudioSource>().pitch;
			// StrikeInt counts the steps already fired, so each step runs once even though its
			// timer condition stays true on later frames.
			if (striketimer >= 1 && StrikeInt < 1)
			{
				// The new pitch, 1–1.8, also speeds the timer for the rest of this strike.
				GetComponent<AudioSource>().pitch = Random.value * 0.8f + 1;
				GetComponent<AudioSource>().Stop();
				if (inCave)
				{
					GetComponent<AudioSource>().clip = inside;
				}
				else
				{
					GetComponent<AudioSource>().clip = outside;
				}
				GetComponent<AudioSource>().Play();
				StrikeInt ++;
				RenderSettings.fogColor = Color.black;
				GetComponent<Light>().intensity = 0;
				RenderSettings.fogEndDistance = 20;
			}
			else if (striketimer >= 2 && StrikeInt < 2)
			{
				StrikeInt ++;
				GetComponent<Light>().intensity = 1;
				RenderSettings.fogColor = Color.white;
			}
			else if (striketimer >= 3 && StrikeInt < 3)
			{
				StrikeInt ++;
				GetComponent<Light>().intensity = 1;
				RenderSettings.fogColor = Color.black;
			}
			else if (striketimer >= 4 && StrikeInt < 4)
			{
				StrikeInt ++;
				GetComponent<Light>().intensity = 0;
				RenderSettings.fogColor = Color.white;
			}
			else if (striketimer >= 5 && StrikeInt < 5)
			{
				StrikeInt ++;
				RenderSettings.fogColor = Color.white;
				GetComponent<Light>().intensity = 1;
			}
			else if (striketimer >= 5 && StrikeInt >= 5)
			{
				// Linear fade: at timer 17.5 the factor (30 − t)/25 is 0.5, giving intensity 0.5 +
				// lightInt and a fog end halfway between fogDistStrike and fogDist.
				if (striketimer < 30)
				{
					GetComponent<Light>().intensity = (30 - striketimer) / 25 + lightInt;
					RenderSettings.fogColor = Color.white * (30 - striketimer)/25 + fogColor;
					RenderSettings.fogEndDistance = fogDistStrike * (30 - striketimer) / 25 + ((striketimer - 5) / 25 * fogDist);
				}
				else
				{
					RenderSettings.fogColor = fogColor;
					RenderSettings.fogEndDistance = fogDist;
					StrikeInt = 0;
					striketimer = 0;
					strike = false;
					GetComponent<Light>().intensity = lightInt;
				}
			}
			// The camera background follows the fog colour, so the sky flashes along with the fog.
			mainCam.backgroundColor = RenderSettings.fogColor;
		}
		else if (ship.activate || ootCutscene.opening || ootCutscene.ending)
		{
			// The increment is a ratio of random values times a third, which gives occasional
			// large jumps; a strike fires once the sum reaches 500.
			randomStrike += Random.value / Random.value * Random.value;
			if (randomStrike >= 500)
			{
				strike = true;
				randomStrike = 0;
			}
		}
		else
		{
			// Holding the counter at 500 makes a strike fire on the first frame the ship or a
			// cutscene becomes active.
			randomStrike = 500;
		}
		// Cave handling runs last so it overrides the strike. This light was left at 0.2 on the
		// previous frame, so the cave light only receives intensity that a strike set on this same
		// frame.
		if (inCave == true)
		{
			caveLight.intensity = GetComponent<Light>().intensity - 0.2f;
			caveLight.enabled = true;
			GetComponent<Light>().intensity = 0.2f;
			RenderSettings.fogColor = fogColor;
			RenderSettings.fogEndDistance = 80;
		}
		else
		{
			// An enabled cave light marks the first frame after leaving the cave, so base
			// intensity and fog distance are restored once.
			if (caveLight.enabled)
			{
				GetComponent<Light>().intensity = lightInt;
				RenderSettings.fogEndDistance = fogDist;
			}
			caveLight.intensity = 0;
			caveLight.enabled = false;
			GetComponent<Light>().enabled = true;
		}
	}
}
