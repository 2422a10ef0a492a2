/*
 * Tracks the boss body's health, shows damage by flashing between two material copies with a
 * rising-pitch sound, spawns a splash each time the body crosses the water surface, and runs the
 * death fade. Hit lowers health and starts a one-second flash that Update plays out. SeamoMove
 * reads health, maxHealth and beenHurt from here, while this script reads seamo.predict to tint
 * the body during aiming and clears seamo.activate on death. Start must build basicM and hurtM
 * before Update swaps or recolors them.
 */
using UnityEngine;

public class SeamoHealth : MonoBehaviour { // Throw this script on Seamo's Body

	public SeaMoCutscenes cutscenes;
	public SeamoMove seamo;
	public float health;
	public float maxHealth;
	public GameObject splash;
	public Transform water;
	public bool splashedU;
	public bool splashedB;
	public ParticleSystem drip;
	public bool beenHurt;
	public ShipControl playerControl;
	public GUITexture white;
	public float whiteAlpha;
	public float hurtTimer;
	public float hurtFlash;
	public Renderer[] mesh;
	public Material basicM;
	public Material hurtM;
	public bool alternate;
	public bool charge;
	public BossHealthMeter healthMeter;
	// Use this for initialization
	void Start () {
		// The copy gives every renderer one shared instance, so later tint changes on basicM
		// affect only this boss and not the material asset.
		basicM = Instantiate(mesh[0].material) as Material;
		for(int x = 0; x < mesh.Length; x++)
		{
			mesh[x].material = basicM;
		}
		// hurtM is copied as well and given the body's texture, so the flash keeps the body's
		// pattern.
		hurtM = Instantiate(hurtM) as Material;
		hurtM.SetTexture("_MainTex",basicM.GetTexture("_MainTex"));
	}
	
	void Hit(float dam)
	{
		health = health-dam;
		beenHurt = true;
		hurtTimer = 1;
	}
	
	void SetBasic()
	{
		for(int x = 0; x < mesh.Length; x++)
		{
			mesh[x].material = basicM;
		}
	}
	
	// Update is called once per frame
	void Update () {
		// splashedB and splashedU latch each crossing so that one splash spawns per crossing; each
		// side's branch clears the other's flag.
		if(this.transform.position.y <= water.position.y && !splashedB)
		{
			GameObject newSplash = Instantiate(splash,new Vector3(this.transform.position.x,water.position.y,this.transform.position.z),Quaternion.identity) as GameObject;
			newSplash.transform.eulerAngles = new Vector3(-90,0,0);
			splashedB = true;
			splashedU = false;
			drip.emissionRate = 0;
		}
		
		if(this.transform.position.y >= water.position.y && !splashedU)
		{
			GameObject newSplash = Instantiate(splash,new Vector3(this.transform.position.x,water.position.y,this.transform.position.z),Quaternion.identity) as GameObject;
			newSplash.transform.eulerAngles = new Vector3(-90,0,0);
			splashedB = false;
			splashedU = true;
			drip.emissionRate = 100;
		}
		
		if(drip.emissionRate > 0)
		{
			drip.emissionRate = Mathf.MoveTowards(drip.emissionRate,0,Time.deltaTime*10);
		}
		
		
		
		// On death the player is locked and the white overlay fades in; once it is fully opaque
		// the ending cutscene takes over and the overlay fades back out.
		if(health<=0)
		{
			playerControl.activate = false;
			white.transform.position = Vector3.zero;
			white.transform.rotation = Quaternion.identity;
			if(cutscenes.ending)
			{
				whiteAlpha = Mathf.MoveTowards(whiteAlpha,0,Time.deltaTime);
			}
			else
			{
				whiteAlpha = Mathf.MoveTowards(whiteAlpha,1,Time.deltaTime);
				// MoveTowards lands exactly on its target, so this equality is reached after about
				// one second.
				if(whiteAlpha == 1)
				{
					seamo.activate = false;
					cutscenes.ending = true;
				}
			}
			white.color = new Color(1,1,1,whiteAlpha);
		}
		
		// Holding hurtTimer at 1 while dead keeps the flash and sound repeating.
		if(health <= 0)
			hurtTimer = 1;
		
		if(hurtTimer > 0)
		{
			hurtTimer -= Time.deltaTime;
			hurtFlash += Time.deltaTime;
			// The toggle interval grows as the timer runs down: at hurtTimer 1 it is 0.002 s, and
			// at 0.1 it is 0.02 s, so the flashing slows toward the end.
			if(hurtFlash >= 0.002f/hurtTimer)
			{
				if(alternate)
				{
					for(int x = 0; x < mesh.Length; x++)
					{
						mesh[x].material = basicM;
					}
					alternate= false;
				}
				else
				{
					GetComponent<AudioSource>().Play();
					GetComponent<AudioSource>().volume = 1;
					// The pitch falls from 3 at the start of the flash toward 1.
					GetComponent<AudioSource>().pitch = hurtTimer*2+1;
					for(int x = 0; x < mesh.Length; x++)
					{
						mesh[x].material = hurtM;
					}
					alternate = true;
				}
				hurtFlash = 0;
			}
			if(hurtTimer <= 0)
			{
				for(int x = 0; x < mesh.Length; x++)
				{
					mesh[x].material = basicM;
				}
				hurtTimer = 0;
			}
		}
		
		if(seamo.predict)
		{
			if(!charge)
			{
				// While SeamoMove aims, the tint is set once to an over-bright purple, and charge
				// stops it being reset on every frame.
				basicM.color = new Color(3,1,3);
				charge = true;
			}
		}
		else
		{
			charge = false;
			// Outside aiming, the tint eases toward a health color: t 1 gives white, t 0.5 gives
			// (0.75, 0.5, 0.5) and t 0 gives (0.5, 0, 0).
			float t = health/maxHealth;
			
			Color c = new Color(t/2+0.5f,t,t);
			basicM.color = Color.Lerp(basicM.color,c,Time.deltaTime*5);
		}
		// The meter gets the health fraction, with values below zero shown as 0.
		if(health/maxHealth > 0)
			healthMeter.health = health/maxHealth;
		else
			healthMeter.health = 0;
	}
}
