/*
 * Tracks an enemy's health and sends Death on every frame that health is at or below zero. At half
 * health or less, a timer repeatedly starts a lightning sequence: three bolt renderers and a light
 * flash in timed steps with a randomly pitched sound, then everything is reset. Each Hit starts a
 * blinking switch between the normal material and a copied hurt material. When not blinking, the
 * body tint eases toward a colour blended by the remaining health.
 */
using UnityEngine;

public class BasicEnemyHealth : MonoBehaviour {
	
	public float health;
	public float maxHealth;
	
	public Transform lightning1;
	public Transform lightning2;
	public Transform lightning3;
	
	public Color bodyColor;
	public Color damagedColor;
	public Renderer body;
	
	public float shortTimer;
	
	public bool lightningStrike;
	public float lightningTimer;
	
	private bool lightAudioPlayed;
	public int lightningStriker;
	public bool lightningEnded;
	
	public bool hurt;
	public float hurtTimer;
	public float hurtTimerSwitch;
	
	public Material basicM;
	public Material hurtM;
	
	
	
	void Start () {
		// basicM keeps the body's own material. hurtM is replaced by a copy, so the texture set on
		// it next leaves the assigned asset untouched.
		basicM = body.material;
		hurtM = Instantiate(hurtM);
		hurtM.SetTexture ("_MainTex", basicM.GetTexture("_MainTex"));
		hurtM.SetTexture ("_MainTex", basicM.GetTexture("_MainTex"));
		
		health = maxHealth;
	}
	
	/// <summary>
	/// Setting hurtTimer to 0 makes Update put on the hurt material on the next frame. A hit during
	/// a blink restarts it.
	/// </summary>
	void Hit (float dam) {
		health -= dam;
		
		hurt = true;
		hurtTimer = 0;
	}
	
	void Update () {
		// Death is sent on every frame while this holds, not just once.
		if (health <= 0) {
			transform.SendMessage ("Death");
		}
		
		if (lightningStrike) {
			lightning1.GetComponent<Renderer>().enabled = true;
			lightning2.GetComponent<Renderer>().enabled = true;
			lightning3.GetComponent<Renderer>().enabled = true;
			lightning1.GetComponent<Light>().enabled = true;
			
			if (!lightAudioPlayed) {	
				lightning1.GetComponent<AudioSource>().Play ();
				// The pitch is random, between 0.6 and 0.9.
				lightning1.GetComponent<AudioSource>().pitch = Random.value * 0.3f + 0.6f;
				lightAudioPlayed = true;
			}
			
			// lightningStriker counts the strikes made, and only one branch runs per frame.
			// Strikes one and two land on the first two frames. Later strikes wait for
			// lightningTimer to reach 0.1, 0.4, 0.6 and 0.8; since the timer grows at twice real
			// time, that is 0.05 to 0.4 seconds in.
			if (lightningStriker < 1) {
				lightning1.GetComponent<Renderer>().material.SetColor ("_TintColor", new Color (1,1,1,1));
				lightningStriker += 1;
				lightning1.GetComponent<Light>().intensity = 8;
				body.material.color = new Color (1, 0.8f, 1);
			}
			else if (lightningStriker < 2) {
				lightning2.GetComponent<Renderer>().material.SetColor ("_TintColor", new Color (1,1,1,1));
				lightningStriker += 1;
				lightning1.GetComponent<Light>().intensity = 8;
				body.material.color = new Color (1, 0.8f, 1);
			}
			else if (lightningStriker < 3 && lightningTimer >= 0.1) {
				lightning3.GetComponent<Renderer>().material.SetColor ("_TintColor", new Color (1,1,1,1));
				lightningStriker += 1;
				lightning1.GetComponent<Light>().intensity = 8;
				body.material.color = new Color (1, 0.8f, 1);
			}
			else if (lightningStriker < 4 && lightningTimer >= 0.4) {
				lightning1.GetComponent<Renderer>().material.SetColor ("_TintColor", new Color (1,1,1,1));
				lightningStriker += 1;
				lightning1.GetComponent<Light>().intensity = 8;
				body.material.color = new Color (1, 0.8f, 1);
			}
			else if (lightningStriker < 5 && lightningTimer >= 0.6) {
				lightning3.GetComponent<Renderer>().material.SetColor ("_TintColor", new Color (1,1,1,1));
				lightningStriker += 1;
				lightning1.GetComponent<Light>().intensity = 8;
				body.material.color = new Color (1, 0.8f, 1);
			}
			else if (lightningStriker < 6 && lightningTimer >= 0.8) {
				lightning2.GetComponent<Renderer>().material.SetColor ("_TintColor", new Color (1,1,1,1));
				lightningStriker += 1;
				lightning1.GetComponent<Light>().intensity = 8;
				body.material.color = new Color (1, 0.8f, 1);
			}
			
			else if (lightningTimer >= 1.5) {
				lightningStrike = false;
			}
			
			
			// Each frame every bolt's tint eases toward transparent and the light toward zero at
			// rate 20, so each strike flashes and then fades.
			lightning1.GetComponent<Renderer>().material.SetColor ("_TintColor", Color.Lerp(lightning1.GetComponent<Renderer>().material.GetColor ("_TintColor"), new Color(1,1,1,0), Time.deltaTime * 20));
			lightning2.GetComponent<Renderer>().material.SetColor ("_TintColor", Color.Lerp(lightning2.GetComponent<Renderer>().material.GetColor ("_TintColor"), new Color(1,1,1,0), Time.deltaTime * 20));
			lightning3.GetComponent<Renderer>().material.SetColor ("_TintColor", Color.Lerp(lightning3.GetComponent<Renderer>().material.GetColor ("_TintColor"), new Color(1,1,1,0), Time.deltaTime * 20));
			
			lightning1.GetComponent<Light>().intensity = Mathf.Lerp (lightning1.GetComponent<Light>().intensity, 0, Time.deltaTime * 20);
			
			lightningTimer += Time.deltaTime * 2;
			lightningEnded = false;
		}
		else if (!lightningEnded){
			
			// lightningEnded makes this cleanup run once after each sequence, resetting the sound
			// flag, the timer, the strike count, the bolts and the light.
			lightAudioPlayed = false;
			lightningTimer = 0;
			
			lightning1.GetComponent<Renderer>().material.SetColor ("_TintColor", new Color(1,1,1,0));
			lightning2.GetComponent<Renderer>().material.SetColor ("_TintColor", new Color(1,1,1,0));
			lightning3.GetComponent<Renderer>().material.SetColor ("_TintColor", new Color(1,1,1,0));
			lightning1.GetComponent<Renderer>().enabled = false;
			lightning2.GetComponent<Renderer>().enabled = false;
			lightning3.GetComponent<Renderer>().enabled = false;
			lightningStriker = 0;
			
			lightning1.GetComponent<Light>().enabled = false;
			lightning1.GetComponent<Light>().intensity =  0;
			
			lightningEnded = true;
		}
		
		
		// Below half health the gap between sequences is (health/maxHealth)*10 seconds. For
		// example, 30 of 100 gives 3 seconds.
		if (health <= (maxHealth * 0.5f)) {
			shortTimer += Time.deltaTime;
			if (shortTimer >= ((health/maxHealth) * 10)) {
				lightningStrike = true;
				shortTimer = 0;
			}
		}

		// The tint is a linear blend. At 25% health it is 0.25 white plus 0.75 damagedColor; full
		// health gives white.
		bodyColor = Color.white * (health/maxHealth) + damagedColor * (1-(health/maxHealth));
		
		
		if (hurt) {
			// hurtTimer is 0 only on the first frame after a hit.
			if (hurtTimer == 0) {
				body.material = hurtM;
			}
			hurtTimer += Time.deltaTime * 2;
			hurtTimerSwitch += Time.deltaTime * 2;
			// The switch interval is 0.1*hurtTimer, so blinking slows as hurtTimer climbs to 2,
			// which is one real second. The sound plays only when switching to the hurt material,
			// with pitch falling from 2 toward 1.
			if (hurtTimerSwitch >= (0.1 * hurtTimer)) {

				if (body.material == basicM) {
					GetComponent<AudioSource>().Play ();
					GetComponent<AudioSource>().pitch = (3-hurtTimer) * 0.5f + 0.5f;
					body.material = hurtM;
				}
				else {
					body.material = basicM;
				}
				hurtTimerSwitch = 0;
			}
			// hurtTimer stays at 2 or more after hurt ends, so the else branch restores basicM and
			// clears the timer exactly once.
			if (hurtTimer >= 2) {
				hurt = false;
			}
		}
		else {
			if (hurtTimer >= 2) {
				body.material = basicM;
				hurtTimer = 0;
			}
			// This also pulls back the colour that lightning strikes set on the body.
			body.material.color = Color.Lerp (body.material.color, bodyColor, Time.deltaTime * 5);
		}
	}
}
