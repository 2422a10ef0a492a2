/*
 * Holds the ship's health and drives its damage visuals. Heal, HealH, Hit and DeathHit arrive as
 * messages from projectiles and explosions. Each Update flags death at zero health, plays a timed
 * spark sequence when spark is set, and scales smoke and flames once health falls to half or
 * below. The unlimited mode refill runs last.
 */
using UnityEngine;

public class Health : MonoBehaviour {
	
	public float health;
	public float maxHealth;
	
	public ShipControl control;
	
	public ShipDestruct shipDestruct;

	public Shield shieldScript;
	
	public bool spark;
	public Transform spark1;
	public Transform spark2;
	public Transform spark3;
	public float sparkTimer;
	public int sparkInt;
	bool sparkAudioPlayed;

	public Transform mainCam;
	
	public float hurtTimer;
	public ParticleSystem hurtFlame;
	public ParticleSystem hurtFlame2;
	
	public Material smokeM;
	
	public float smokeAlpha;
	
	// Use this for initialization
	void Start () {
		// maxHealth comes from the ShipFunctions component on the ship mesh, so that component
		// must be present before Start.
		maxHealth = control.ShipMesh.gameObject.GetComponent<ShipFunctions>().health;
		health = maxHealth;
		}
	
	void Heal (float hl) {
		health += hl;
		if(health >= maxHealth ){health = maxHealth;}
		}
		
	void HealH (float hl) {
		health += hl;
		if(health >= maxHealth ){health = maxHealth;}
		}
		
	void Hit (float ht) {
		
		if(!shieldScript.active && control.activate){
		// Damage only lands when the shield is down and control is active, and it is scaled by a
		// tenth: bomb damage 20 costs 2 health.
		health -= ht/10;
		}
		}
		
	void DeathHit () {
		
		health = 0;
		}
		
	void Update () {
		if(health <= 0) {
			control.death = true;
			shipDestruct.destroy = true;
			}
	
		
		//spark
		if(spark) {
		spark1.GetComponent<Light>().enabled = true;
		
		// The timer advances at a random rate of up to four times real time, so each spark burst
		// plays at a different speed.
		sparkTimer += Time.deltaTime*Random.value*4;
		
		if(!sparkAudioPlayed) { //play audio
			spark1.GetComponent<AudioSource>().Play();
			spark1.GetComponent<AudioSource>().pitch = (Random.value+2)/3;
			sparkAudioPlayed = true;
			}
		
		// sparkInt steps through the stages once each at timer marks 0.1, 0.45, 0.6, 0.7 and 1. At
		// 2 everything is switched off and spark clears.
		if(sparkInt == 0) { //spark1 on
			spark1.GetComponent<Light>().intensity = 2.5f;
			spark1.GetComponent<Renderer>().enabled = true;
			sparkInt += 1;
			}
			else if(sparkInt == 1 && sparkTimer>= .1f) { //spark1 off, spark2 on
			spark1.GetComponent<Renderer>().enabled = false;
			spark2.GetComponent<Renderer>().enabled = true;
			spark1.GetComponent<Light>().intensity = 2;
			sparkInt += 1;
			}
			else if(sparkInt == 2 && sparkTimer >= .45f) { //spark2 off
			spark2.GetComponent<Renderer>().enabled = false;
			spark1.GetComponent<Light>().intensity = 0;
			sparkInt += 1;
			}
			else if(sparkInt == 3 && sparkTimer >= .6f) { //spark3 on
			spark3.GetComponent<Renderer>().enabled = true;
			spark1.GetComponent<Light>().intensity = 3;
			sparkInt += 1;
			}
			else if(sparkInt == 4 && sparkTimer >= .7f) { //spark3 off, spark2 on
			spark3.GetComponent<Renderer>().enabled = false;
			spark2.GetComponent<Renderer>().enabled = true;
			sparkInt += 1;
			}
			else if(sparkInt == 5 && sparkTimer >= 1f) { //spark2 off
			spark2.GetComponent<Renderer>().enabled = false;
			sparkInt += 1;
			}
			else if(sparkTimer >= 2f) { //all off
			spark1.GetComponent<Renderer>().enabled = false;
			spark2.GetComponent<Renderer>().enabled = false;
			spark3.GetComponent<Renderer>().enabled = false;
			spark = false;
			}
			
			spark1.localScale = new Vector3(Random.value+1,Random.value+1,Random.value+1) * .24f;
			spark1.LookAt(mainCam);
			spark1.localEulerAngles = Vector3.Lerp(spark1.localEulerAngles,new Vector3(spark1.localEulerAngles.x,spark1.localEulerAngles.y,Random.value*360),Time.deltaTime*20);
			spark2.localScale = new Vector3(Random.value+1,Random.value+1,Random.value+1) * .56f;
			spark2.LookAt(mainCam);
			spark2.localEulerAngles = Vector3.Lerp(spark2.localEulerAngles,new Vector3(spark2.localEulerAngles.x,spark2.localEulerAngles.y,Random.value*360),Time.deltaTime*30);
			spark3.localScale = new Vector3(Random.value+1,Random.value+1,Random.value+1) * .77f;
			spark3.LookAt(mainCam);
			spark3.localEulerAngles = Vector3.Lerp(spark3.localEulerAngles,new Vector3(spark3.localEulerAngles.x,spark3.localEulerAngles.y,Random.value*360),Time.deltaTime*10);
			
			// After each stage sets an intensity, the light fades toward zero at 10 per second.
			spark1.GetComponent<Light>().intensity = Mathf.MoveTowards(spark1.GetComponent<Light>().intensity,0,Time.deltaTime*10);
			}
			else {
			// Resets the sequence so the next spark starts again from stage 0 with fresh audio.
			sparkInt = 0;
			sparkAudioPlayed = false;
			sparkTimer = 0;
			spark1.GetComponent<Renderer>().enabled = false;
			spark1.GetComponent<Renderer>().enabled = false;
			spark2.GetComponent<Renderer>().enabled = false;
			spark1.GetComponent<Light>().enabled = false;
			spark1.GetComponent<Light>().intensity = 0;
			}
		
		
		
		
		
		//"hurt" effects
		if(health <= maxHealth/2 && health > 0 && control.activate){
			hurtTimer += Time.deltaTime;
			
			// The gap between bursts is the health ratio times 2 seconds: at 40% health a new
			// burst starts every 0.8 s, but only after the previous one has finished.
			if(hurtTimer >= health/maxHealth*2 && !spark) {
				spark = true;
				hurtTimer = 0;
				}
			
			// The smoke target alpha is (0.3 - ratio/2)/4: 0.0125 at half health and 0.0625 at
			// 10%, approached at 1 per second.
			smokeAlpha = Mathf.MoveTowards(smokeAlpha,(0.3f - (health/maxHealth)/2)/4,Time.deltaTime);
			hurtFlame.emissionRate = 50;
			smokeM.SetColor("_TintColor",new Color(1,1,1,smokeAlpha));
			
			if(health <= maxHealth*0.1f) {
				hurtFlame2.emissionRate = 50;
				// At 10% health the size is 0.25, at 5% it is 0.75, and it nears 1.25 as health
				// approaches zero.
				hurtFlame2.startSize = 1.25f - health / maxHealth * 10;
				}
			else {hurtFlame2.emissionRate = 0;}
			}
		else {
			hurtFlame.emissionRate = 0;
			hurtFlame2.emissionRate = 0;
			smokeAlpha = 0;
			}
		
		hurtFlame.startRotation = Random.value*360;
		hurtFlame2.startRotation = Random.value*360;
		
		// Refills after the effects run, so unlimited mode keeps health at maximum every frame.
		if(control.unlimited) {health = maxHealth;}
		}
}
