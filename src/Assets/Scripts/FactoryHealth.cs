/*
 * Tracks the factory boss's two health pools, feeds their combined fraction to the boss meter and
 * drives the hit feedback. Hit drains the first pool and pings the live shockers. Once the first
 * pool is empty, damage reaches the second pool only after FactoryPhase2 clears its initial flag.
 * Update clamps both pools, blinks the body material and hurt sound while hitTimr runs, and decays
 * hurtFloat, which FactoryPhase2 and OrbLightning read.
 */
using UnityEngine;

public class FactoryHealth : MonoBehaviour {

	public BossHealthMeter meter ;

	public FactoryBoss factory ;
	public FactoryPhase2 phase2 ;

	public Renderer body ;
	public float health ;
	public float maxHealth ;
	public float health2 ;
	public float maxHealth2 ;
	public float hitTimr ;
	public float blinkTimr ;

	public Material bodyM ;
	public Material hurtM ;

	public bool rev ;

	public FactoryBossWeakPoint[] shockers ;

	public float hurtFloat ;

	void Start (){

		health = maxHealth ;
		// The cloned materials keep swaps on this body only. hurtM takes the body's texture, so
		// only its other properties differ.
		bodyM = Instantiate (body.material) as Material ;
		hurtM = Instantiate (hurtM) as Material ;

		hurtM.mainTexture = bodyM.mainTexture ;

		body.material = bodyM ;

		health2 = maxHealth2 ;

	}

	void Hit (float dam){

		if (health > 0){

		health -= dam ;
		hitTimr = 1 ;

		for (int i= 0 ; i < 15 ; i++){

		if (shockers[i]){

				shockers[i].SendMessage("HitSecondary");

		}

		}

		}else{

		if (factory.secondPhase && !phase2.initial){

				health2 -= dam ;
				hurtFloat = 1 ;
				
		}

		}

	
	}

	void Update (){

		if (health < 0){

			health = 0 ;

				}

		if (health2 < 0){
			
			health2 = 0 ;

		}

		// Each pool fills half the bar: the first at 50 of 100 with the second full gives 0.25 +
		// 0.5 = 0.75.
		meter.health = (health / maxHealth) / 2 + (health2 / maxHealth2) / 2 ;


		if (hitTimr > 0){

						hitTimr -= Time.deltaTime ;
						blinkTimr += Time.deltaTime ;

						// The threshold is 0.001 / hitTimr: a hitTimr of 1 toggles after 0.001 s
						// and 0.1 after 0.01 s, so the blink slows as the timer runs down.
						if (blinkTimr >= .001f / hitTimr){

								if (rev){

										rev = false ;

								}else{

										transform.parent.GetComponent<AudioSource>().Play() ;

										transform.parent.GetComponent<AudioSource>().pitch = hitTimr * 2 + 1 ;

										rev = true ;

								}
						

								blinkTimr = 0 ;

						}

						if (rev){

			
								body.material = bodyM ;
								
						}else{

								body.material = hurtM ;

						}

		}else{

				body.material = bodyM ;

		}

		if (health <= 0){

			factory.expand = false ;
			factory.activate = false ;

			// Until the boss reaches its second phase, an empty first pool holds hitTimr at 0.6
			// and pings the shockers every frame.
			if (!factory.secondPhase){

				hitTimr = .6f ;

				for (int i= 0 ; i < 15 ; i++){
					
					if (shockers[i]){
						
					shockers[i].SendMessage("HitSecondary");
						
					}
					
					}

			}




		}


		if (health2 <= 0){


			 hurtFloat = 1 ;


				}else{

			hurtFloat = Mathf.MoveTowards(hurtFloat , 0,  Time.deltaTime ) ;

				}


	}



}
