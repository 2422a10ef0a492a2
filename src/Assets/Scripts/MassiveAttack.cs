/*
 * Runs the boss orb's charged lightning volley, and otherwise sets fog, ambient light and snow
 * from the camera's height. While preAttack holds, charge climbs from -22 to 1, the bolt aims once
 * at the player and the scene flickers. At 1 the attack phase grows the bolt over a second while
 * fog and light fade back in. Each strike either re-arms another charge or, after the last, sets
 * attacked. The height-based lighting chain runs only when no strike is active.
 */
using UnityEngine;

public class MassiveAttack : MonoBehaviour {

		public Transform master ;
		public FactoryBoss masterScript ;
	public levelS levelStart ;
	public Color fogCol ;
	public Color ambientCol ;

	public Transform cam ;

		public Transform glow ;

		public Transform orb ;

		public bool preAttack ;
		public bool attack ;
		public bool attacked ;

		public float charge ;

	public bool chargeAudioPlayed ;

	public Light mainLight ;

	public Color fog ;
	public Color ambience ;

	public Transform lightningStrike ;
	public Material lightningStrikeMat ;
	public Transform lightningStrikeGlow ;
	public Transform lightningStrikeGlow2 ;
	public Transform lightningStrikeGlow3 ;

	public float attackFade ;

	public Material snowM ;

	public Transform playerAim ;
	public Transform player ;

	/// <summary>
	/// Set once the bolt has aimed during this charge, so it keeps that heading while it grows.
	/// </summary>
	bool PlayerLock ;

	public int attacksInt ;

	public ParticleSystem snow ;
	public ParticleSystem snowBlow ;

	public Color fogColUnder ;
	public Color ambientColUnder ;

	public bool ending ;

	void Start () {
	
		cam = Camera.main.transform ;

		glow.GetComponent<Renderer>().material.SetColor("_TintColor" , new Color(1 , .5f , 1 , .6f)) ;

		fogCol = levelStart.fogColor ;
		ambientCol = levelStart.ambience ;

		fog = fogCol ;
		ambience = ambientCol ;

		player = GameObject.Find("ShipControl").transform ;

		// One cloned material is shared by all three glow renderers, so the tint and scale set
		// during attack apply to all of them.
		lightningStrikeMat = Instantiate(lightningStrikeGlow.GetComponent<Renderer>().material) as Material ; 

		lightningStrikeGlow.GetComponent<Renderer>().material = lightningStrikeMat ;

		lightningStrikeGlow2.GetComponent<Renderer>().material = lightningStrikeMat ;
		lightningStrikeGlow3.GetComponent<Renderer>().material = lightningStrikeMat ;

		snowM.SetColor("_TintColor" , new Color(1 , 1 , 1 , 1)) ;
	}
	
	void Update () {
		
				glow.LookAt(cam.position) ;

				if (preAttack){

			if (!chargeAudioPlayed){
			

					GetComponent<AudioSource>().Play() ;
				
					chargeAudioPlayed = true ;
					}

								charge = Mathf.MoveTowards(charge , 1 , Time.deltaTime* 5) ;

									GetComponent<Light>().intensity = Mathf.Lerp(GetComponent<Light>().intensity , 4 , Time.deltaTime) ;



						// Charge rises at 5 per second, so from -22 the aim happens after about 4
						// seconds, some 0.6 seconds before the strike.
						if (charge > -2 && !PlayerLock){

							// When the player is below the orb, the target is raised to the orb's
							// height, so the bolt never tilts downward.
							if (player.position.y >= transform.position.y){

							lightningStrike.LookAt(player) ;

								}else{

			lightningStrike.LookAt(new Vector3(player.position.x ,transform.position.y , player.position.z)) ;

						}

						// LookAt points local Z at the target. The 90 degree turn about X puts
						// local Y, the axis stretched during attack, there instead.
						lightningStrike.Rotate(90 , 0 , 0) ;

			PlayerLock = true ;

						}

				// Between charge 0.5 and 1 the scene goes black, then white with the main light at
				// 8, then black with the orb's own light at 8.
				if (charge >= .5f && charge < .8f){

					snowM.SetColor("_TintColor" , Color.black) ;

						if (mainLight.intensity != 0){
									
							lightningStrikeGlow.GetComponent<AudioSource>().Play() ;
							lightningStrike.GetComponent<AudioSource>().Play() ;

						}

						fog = Color.black ;
						ambience = Color.black ;
				
						mainLight.intensity = 0 ;
				
						GetComponent<Light>().intensity = 0 ;

						}else if (charge >= .8f && charge < .9f){

						fog = Color.white ;
						ambience = Color.white ;
						
						mainLight.intensity = 8 ;
						
						GetComponent<Light>().intensity = 0 ;

				}else if (charge >= .9f && charge < 1){

						fog = Color.black ;
						ambience = Color.black ;
						
						mainLight.intensity = 0 ;	
						
						GetComponent<Light>().intensity = 8 ;

						}

				orb.localScale = Vector3.MoveTowards(orb.localScale , Vector3.one * 2 , Time.deltaTime / 3) ;

				// The offset is ((charge + 22) / 5) squared, so it runs from 0 at -22 to 21.16 at
				// 1, speeding up as the charge nears.
				float orbTex = (charge + 22) / 5 * ((charge + 22) / 5) ;

				orb.GetComponent<Renderer>().material.SetTextureOffset("_MainTex" , new Vector2(0 , orbTex)) ;

						if (charge >= 1){

								attack = true ;

								attackFade = 0 ;

				fog = Color.white ;
						ambience = Color.white ;
						
						mainLight.intensity = 8 ;

								preAttack = false ;




						}

				RenderSettings.fogColor = fog ;

				RenderSettings.ambientLight = ambience ;

			}else{



	// Held at -22 while idle, so the next charge starts from the bottom.
	charge = -22 ;

				float orbTex = orb.GetComponent<Renderer>().material.GetTextureOffset("_MainTex").y + Time.deltaTime ;

				orb.GetComponent<Renderer>().material.SetTextureOffset("_MainTex" ,  new Vector2(0 , orbTex)) ;



	}

		glow.localScale = orb.localScale / 20 ;

		if (attack){

				attackFade = Mathf.MoveTowards(attackFade , 1 , Time.deltaTime) ;

					// Fog and ambience start black at attackFade 0 and reach the level colours
					// after one second.
					fog = fogCol * attackFade ;
					ambience = ambientCol * attackFade ;

					mainLight.intensity = .2f * attackFade ;

					GetComponent<Light>().intensity = 2  * (1 - attackFade) ;

					lightningStrike.GetComponent<Collider>().enabled = true ;
					lightningStrikeGlow.GetComponent<Renderer>().enabled = true ;
					lightningStrikeGlow.GetComponent<Light>().enabled = true ;

		// Over that second the bolt lengthens from 0 to 40 and thins from 0.5 to 0.4.
		lightningStrike.localScale = new Vector3(.5f - .1f * attackFade , 40 * attackFade , .5f - .1f * attackFade) ;

				lightningStrikeMat.SetTextureScale("_MainTex" , new Vector2(1 , 10 * attackFade)) ;

				lightningStrikeMat.SetColor("_TintColor" ,  Color.white * (1-attackFade)) ;

				snowM.SetColor("_TintColor", new Color(1 , .5f + .5f*attackFade , 1 , 1)) ;

				orb.localScale = Vector3.MoveTowards(orb.localScale , Vector3.one * 1.1f , Time.deltaTime * 4) ;

				RenderSettings.fogColor = fog ;

				RenderSettings.ambientLight = ambience ;

			if (attackFade == 1){

				// Starting from attacksInt 0, a volley has four strikes. The count is 0, 1 and 2
				// on the first three re-arms and 3 after the fourth, which ends the volley.
				if (attacksInt >= 3){

				attack = false ;
				preAttack = false ;

				attacked = true ;


				}else{
				
				attacksInt ++ ;
				attack = false ;
				preAttack = true ;


							charge = -22 ;
							chargeAudioPlayed = false ;

							PlayerLock = false ;

						}

			// The bolt is hidden and flattened between strikes, and the next attack frame turns it
			// back on.
			lightningStrike.GetComponent<Collider>().enabled = false ;
				lightningStrikeGlow.GetComponent<Light>().enabled = false ;
				lightningStrike.localScale = new Vector3(.5f , 0 , .5f) ;

				lightningStrikeGlow.GetComponent<Renderer>().enabled = false ;

				}

			// playerAim points toward the camera, so the glow can be turned about Y to face it.
			playerAim.position = lightningStrikeGlow.position ;
			playerAim.LookAt(cam , Vector3.down) ;

			playerAim.Rotate(90 , 0 , 0) ;

			lightningStrikeGlow.localEulerAngles = new Vector3(0 , playerAim.localEulerAngles.y - 90 , 0) ;

		}else if (attacked && !masterScript.secondPhase){

// Once the volley is done and the boss is still in its first phase, the count and lighting reset
// so a later volley starts fresh.
attacksInt = 0 ;

						RenderSettings.fogColor = fogCol ;

						RenderSettings.ambientLight = ambientCol ;

			lightningStrike.GetComponent<Collider>().enabled = false ;
				lightningStrikeGlow.GetComponent<Light>().enabled = false ;
				lightningStrike.localScale = new Vector3(.5f , 0 , .5f) ;

				lightningStrikeGlow.GetComponent<Renderer>().enabled = false ;

chargeAudioPlayed = false ;

PlayerLock = false ;

		}else if ( cam.position.y >= 20){

			// At a camera height of 20 or more: level fog and ambience, fog end at 80, snow on.
			RenderSettings.fogColor = fogCol ;

			RenderSettings.ambientLight = ambientCol ;

			RenderSettings.fogEndDistance = 80 ;

			snow.enableEmission = true ;
			snowBlow.enableEmission = true ;

		}else if (cam.position.y <= 10){

			// Below height 10 the under colours apply, with longer fog during the ending.
			if (ending){

			RenderSettings.fogEndDistance = 300 ;
			RenderSettings.fogColor = new Color(0.1f , 0.01f , 0) ;
			RenderSettings.ambientLight = ambientColUnder ;

			}else{

				RenderSettings.fogEndDistance = 150  ;

				RenderSettings.fogColor = fogColUnder ;

				RenderSettings.ambientLight = ambientColUnder ;

			}

		}else{

		// Between 10 and 20, colours and fog end blend linearly. At height 15 each is half and
		// half, giving a fog end of 80·0.5 + 150·0.5 = 115.
		RenderSettings.fogColor = fogCol * (cam.position.y - 10) / 10 + fogColUnder * (1 - ((cam.position.y - 10) / 10)) ;
		
		RenderSettings.ambientLight = ambientCol * (cam.position.y - 10) / 10 + ambientColUnder * (1 - ((cam.position.y - 10) / 10)) ;
		
		RenderSettings.fogEndDistance = 80 * (cam.position.y - 10) / 10  + 150 * (1 - ((cam.position.y - 10) / 10)) ;

		snow.enableEmission = false ;
		snowBlow.enableEmission = false ;

		}

		// The ending holds fog end at 300 whichever branch ran, and returns the snow tint to
		// white.
		if (ending){

	RenderSettings.fogEndDistance = 300 ;

			snowM.SetColor("_TintColor" , new Color(1 , 1 , 1 , 1)) ;

		}
	}
}
