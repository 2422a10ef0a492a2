/*
 * Plays the planet landing sequence, driven by the Land animation on shipMesh. Each physics step
 * reads its time to fade the entry flames, raise atmos, blend fog, light and ambient colour,
 * trigger sounds and dust, and pin the ship to the lift. A click mid-landing fades to black and
 * jumps near the end. When the animation time reaches its length, the component hands control to
 * shipScript, starts music and enemies, and disables itself.
 */
using UnityEngine;

public class levelS : MonoBehaviour {
	
	public	Transform		shipMesh;
	public	Transform		mainCam;
	public	Transform		camFollow;
	public	Transform		bg;
	
	public	GameObject		levelObject;
	
	public	bool			land;
	
	public	Renderer		flames;
	public	Light			flameLight;
	public	ParticleSystem	entryBits;
	
	public	float			fogDist;
	public	Color			fogColorInitial;
	public	Color			fogColor;
	
	public	Light			mainLight;
	public	float			mainLightIn;
	public	float			flamesAlpha;
	
	public	float			atmos;
	public	Renderer		planetglow;
	public	Transform		lift;
	public	ShipControl		shipScript;
	public	Transform		shipControl;
	
	public	Color	ambience;
	public	bool	Landed;
	public	bool	skip;
	
	public	GameObject	AtmosphereBits;
	
	public	AudioSource	engine;
	public	AudioClip	engineIdle;
	public	AudioSource	music;
	
	public	GameObject	startDust;
	public	float	flamesParticles;
	
	public	bool	doorsAudioPlayed;
	
	public	fadeToBlack black;
	
	public	GameObject enemiesGroup;

	public	AudioSource	msOpen;
	public	bool		msOpenPlayed;

	void Start () 
	{
		RenderSettings.fogColor = Color.black;
		RenderSettings.ambientLight = new Color(0.2f , 0.1f , 0.1f);
		mainCam.GetComponent<Camera>().farClipPlane = 200;
		flamesAlpha = 1;
		
		mainLight.intensity = 0;
		
		planetglow.material.SetColor("_TintColor" , fogColor);
		flameLight.GetComponent<AudioSource>().enabled = true;
		entryBits.GetComponent<AudioSource>().enabled = true;
		engine.enabled = true;
		
		// Land starts at half speed; after 1.8 s FixedUpdate eases it back to 1.
		shipMesh.GetComponent<Animation>()["Land"].speed =.5f;
		RenderSettings.fogColor = Color.black;
	}

	
	
	void Update () 
	{
		// A skip is accepted only between 0.2 s and 3 s before the end of Land, so clicks at the
		// very start or near the end are ignored.
		if(Input.GetMouseButtonDown(0) && shipMesh.GetComponent<Animation>()["Land"].time>0.2 && shipMesh.GetComponent<Animation>()["Land"].time<shipMesh.GetComponent<Animation>()["Land"].length-3){
			skip = true;
		}
	}
	
	void FixedUpdate () 
	{
		// land is forced true at the end of every step, so only the first step takes the else
		// branch with fog end 500.
		if(land){
			shipMesh.GetComponent<Animation>().CrossFade("Land", 0.1f);
			
			if(shipMesh.GetComponent<Animation>()["Land"].time>=13.8 && !doorsAudioPlayed){
				lift.GetComponent<AudioSource>().Play();
				doorsAudioPlayed=true;
			}
			
			if(shipMesh.GetComponent<Animation>()["Land"].time>=10.5){
				startDust.SetActive(true);
			}
			
			if(shipMesh.GetComponent<Animation>()["Land"].time>=5 && !msOpenPlayed ){
				msOpen.Play();
				msOpenPlayed = true;
			}
			
			if(skip)
			{
				black.fade = true;
				
				// The jump happens only once the fade is fully black (alpha exactly 1): the
				// animation moves to 2 s before its end, atmos is set to 1, and the final fog and
				// audio are applied early.
				if(black.alpha == 1){
					flamesParticles = 0;
					RenderSettings.fogEndDistance = fogDist;
					RenderSettings.fogColor = fogColor;
					flameLight.GetComponent<AudioSource>().enabled = false;
					entryBits.GetComponent<AudioSource>().enabled = false;
					engine.pitch = .2f;
					shipMesh.GetComponent<Animation>()["Land"].time = shipMesh.GetComponent<Animation>()["Land"].length - 2;
					atmos = 1;
					skip = false;
					lift.GetComponent<AudioSource>().time = 0.8f;
				}
			}else{
				black.fade = false;
			}
			
			// Fog end distance: during landing it goes from 500 at atmos 0 down to 100 at atmos 1,
			// e.g. atmos 0.5 gives 300; in the last 2 s it eases toward fogDist.
			if(shipMesh.GetComponent<Animation>()["Land"].time >= shipMesh.GetComponent<Animation>()["Land"].length - 2)
				RenderSettings.fogEndDistance = Mathf.Lerp(RenderSettings.fogEndDistance , fogDist , Time.deltaTime * 2);
			else
				RenderSettings.fogEndDistance = 500 * (1-atmos) + 100 * atmos;
				
			if(shipMesh.GetComponent<Animation>()["Land"].time >= 8)
				bg.gameObject.SetActive(false);
			
			levelObject.SetActive(true);
		
		}else
			RenderSettings.fogEndDistance = 500;
		
		planetglow.enabled = true;
		lift.GetComponent<Renderer>().enabled = true;
		
		land = true;
		// Entry debris pitch eases toward 2.2 times the flame sound pitch, with a random factor
		// from 0.75 to 1; e.g. flame pitch 2.2 gives a target between about 3.6 and 4.8.
		entryBits.GetComponent<AudioSource>().pitch = Mathf.Lerp(entryBits.GetComponent<AudioSource>().pitch ,  flameLight.GetComponent<AudioSource>().pitch * 2.2f * (0.75f + Random.value / 4) , Time.deltaTime * 2);
		
		if(atmos >= 1){
			
			// Once the atmosphere is reached, the engine clip winds down to pitch 0 at 0.2 per
			// second, then switches to engineIdle at pitch 0.2 and fades in to volume 0.3.
			if(engine.clip != engineIdle){
				engine.pitch = Mathf.MoveTowards(engine.pitch , 0 , Time.deltaTime / 5);
				if(engine.pitch == 0){
					engine.Stop();
					engine.clip = engineIdle;
					engine.pitch = .2f;
					engine.Play();
					engine.volume = 0;
				}
			}
			
			engine.volume = Mathf.MoveTowards(engine.volume , .3f , Time.deltaTime);
			flameLight.GetComponent<AudioSource>().pitch = Mathf.Lerp(flameLight.GetComponent<AudioSource>().pitch , 0 , Time.deltaTime);
			RenderSettings.fogColor = Color.Lerp(RenderSettings.fogColor , fogColor , Time.deltaTime / 2);
		}else{
			flameLight.GetComponent<AudioSource>().pitch = 2.2f;
		}
		
		// Between atmos 0.2 and 1 the fog heads for fogColorInitial; at atmos 1 it heads for
		// fogColor instead.
		if(atmos >=.2 && atmos < 1){
			RenderSettings.fogColor = Color.Lerp(RenderSettings.fogColor , fogColorInitial , Time.deltaTime);
		}
		
		flames.material.SetColor("_TintColor" , new Color(.5f , .5f , .5f , flamesAlpha * .1f));
		flameLight.intensity = flamesAlpha*1.5f;
		entryBits.emissionRate = flamesAlpha * 20;
		
		// Main light and planet glow cross-fade with atmos: at atmos 0.25 the light is a quarter
		// of mainLightIn and the glow alpha is 0.75.
		mainLight.intensity = mainLightIn*atmos;
		
		planetglow.material.SetColor("_TintColor" , new Color(fogColor.r , fogColor.g, fogColor.b , 1-atmos));
		
		// Until landed, the camera and background follow camFollow, with the camera turned 180
		// degrees about y.
		if(!Landed){
			bg.position = camFollow.position;
			bg.rotation = Quaternion.identity;
			mainCam.position = camFollow.position;
			mainCam.rotation = camFollow.rotation;
			mainCam.Rotate(0,180,0);
		}
		
		if(shipMesh.GetComponent<Animation>()["Land"].time <= 2){
			// Planet glow grows from scale 35 at time 0 to 45 at 2 s.
			planetglow.transform.localScale = Vector3.one * (shipMesh.GetComponent<Animation>()["Land"].time / 2 * 10 + 35);
		}else
		if(shipMesh.GetComponent<Animation>()["Land"].time > 4 && shipMesh.GetComponent<Animation>()["Land"].time <= 6){
		}
		
		// After 3 s the flames fade at 2 per second, so they are gone half a second later.
		if(shipMesh.GetComponent<Animation>()["Land"].time > 3){
			flamesAlpha = Mathf.MoveTowards(flamesAlpha , 0 , Time.deltaTime*2);
		}
		
		// From 1.8 s, atmos rises at 0.5 per second, taking 2 s to reach 1, and is clamped there.
		if(shipMesh.GetComponent<Animation>()["Land"].time > 1.8){
			if(atmos< 1){
				atmos += Time.deltaTime / 2;
			}else{
				atmos = 1;
			}
			
			RenderSettings.ambientLight = Color.Lerp(RenderSettings.ambientLight , ambience , Time.deltaTime);
			shipMesh.GetComponent<Animation>()["Land"].speed = Mathf.MoveTowards(shipMesh.GetComponent<Animation>()["Land"].speed , 1 , Time.deltaTime);
			
		}
		
		
		flameLight.GetComponent<ParticleSystem>().emissionRate = flamesParticles;

		if(shipMesh.GetComponent<Animation>()["Land"].time < shipMesh.GetComponent<Animation>()["Land"].length){
			// While Land plays, the ship sits on the lift, raised by half the ship mesh's height,
			// and takes this object's local rotation.
			shipControl.position = lift.position + new Vector3(0 , shipScript.ShipMesh.localScale.y/2 , 0);
			shipControl.localEulerAngles = transform.localEulerAngles;

			if(flamesAlpha == 0){
				flamesParticles = Mathf.MoveTowards(flamesParticles , 0 , Time.deltaTime * 300);
			}
		}else{
			// End of Land: the final fog and audio are fixed, control passes to the ship script
			// and music, and enabled = false stops further updates of this component.
			flamesParticles = 0;
			RenderSettings.fogEndDistance = fogDist;
			RenderSettings.fogColor = fogColor;
			flameLight.GetComponent<AudioSource>().enabled = false;
			entryBits.GetComponent<AudioSource>().enabled = false;
			engine.pitch = .2f;
			
			Landed = true;
			shipScript.activate = true;
			music.enabled = true;
			
			enabled = false;
			
			startDust.SetActive(false);
			flameLight.gameObject.SetActive(false);
			
			if(shipScript.planetRotator)
				shipScript.planetRotator.enabled = true;
				
			if(enemiesGroup)
				enemiesGroup.SetActive(true);
		}
		
		// Atmosphere particles switch on from atmos 0.8.
		if(atmos >= .8f && AtmosphereBits)
			AtmosphereBits.SetActive(true);
		
	}
}
