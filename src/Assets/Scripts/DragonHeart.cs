/*
 * Tracks boss health as four bars. Hit lowers health unless a bar has just emptied; emptying one
 * raises healthInt and sets damaged on DargonMove, which blocks damage until DargonMove clears it.
 * Update pushes the total to the meter, copies the flags into DargonMove, and exposes the heart
 * only while the chest plate is hidden. While the heart is hit, it flashes a hurt material and
 * plays a sound.
 */
using UnityEngine;

public class DragonHeart : MonoBehaviour {
	public float totalHealth;
	public bool beingDamaged;
	public float beingDamTimer;
	public float health;
	public float maxHealth;
	public int healthInt;
	public Renderer chestPlate;
	public DargonMove dargon;
	public bool damaged;
	public float damagingTimer;
	public Renderer skeleton;
	public Material skeletonM;
	public Material hurtM;
	public Color materialColor;
	public bool damagedPlayed;
	public float damageFader;
	public bool constant;
	public BossHealthMeter healthMeter;
	
	void Start () {
		health = maxHealth;
		healthMeter.gameObject.SetActive(true);
		// Copies of both materials keep colour changes on this heart only.
		skeletonM = Instantiate(skeletonM) as Material;
		hurtM = Instantiate(hurtM) as Material;
		hurtM.mainTexture = skeletonM.mainTexture;
		skeleton.material = skeletonM;
	}
	
	void Hit(float dam){
		beingDamaged=  true;
		beingDamTimer = 0.0f;
		materialColor = Color.white;
		
		damageFader = 2.0f;
		
		if (!damaged){
			health-=dam;
		}
		if (health <= 0){
			healthInt++;
			print (healthInt);
			
			dargon.damaged = true;
			
			damaged = true;
			health = maxHealth;
		}
	}
	
	void Update () {
		// With healthInt 1 and half health: (3 - 1 + 0.5) / 4 = 0.625.
		totalHealth = (3 - healthInt + (health/maxHealth))/4;
		healthMeter.health = totalHealth;
		
		if (chestPlate.enabled){
			transform.tag = "Untagged";
			GetComponent<Collider>().enabled = false;
		}
		else{
			transform.tag = "Enemy";
			GetComponent<Collider>().enabled = true;
		}
			
		damaged = dargon.damaged;
		
		dargon.beingDamaged = beingDamaged;
		dargon.damagedInt = healthInt;
		
		if (beingDamaged || constant){
			beingDamTimer += Time.deltaTime;
			if (beingDamTimer >= 2.0f){
				beingDamTimer = 0.0f;
				beingDamaged = false;
			}
			
			// The flash interval is 0.05 s at damageFader 2, lengthens as the fader decays, and
			// stops at 0.
			damagingTimer += Time.deltaTime * damageFader/2;
			
			if (damagingTimer >= 0.05){
				skeleton.material = hurtM;
				damagingTimer = 0.0f;
				GetComponent<AudioSource>().Play();
				GetComponent<AudioSource>().pitch = Random.value*0.8f + 1.2f * damageFader;
				GetComponent<AudioSource>().volume = GetComponent<AudioSource>().pitch * 0.4f;
			}
			else{
				skeleton.material = skeletonM;
			}
			
			if (!damagedPlayed){
				GetComponent<AudioSource>().Play();
				GetComponent<AudioSource>().pitch = Random.value*0.8f + 1.2f;
				damagedPlayed = true;
				GetComponent<AudioSource>().volume = GetComponent<AudioSource>().pitch * 0.4f;
				
			}
			
			if (damageFader > 0.0f){
				damageFader-= Time.deltaTime;
			}
			else{
				damageFader = 0.0f;	
			}
			
		}
		else{
			skeleton.material = skeletonM;
			damagedPlayed = false;
			damageFader = 2.0f;
		}
		
		// After the fourth bar, the flashing runs constantly.
		if (dargon.damagedInt >= 4){
			constant = true;
			damageFader = 2.0f;
		}
		
		// The tint goes from white toward dark red as totalHealth falls.
		skeleton.material.color = new Color(totalHealth*0.5f + 0.5f,totalHealth,totalHealth);
	}
}
