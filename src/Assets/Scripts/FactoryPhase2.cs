/*
 * Runs the boss's second-phase presentation: it lowers the orb, crossfades to the phase-two music,
 * spins the interior and animates the phase light from FactoryHealth.hurtFloat. Clearing initial
 * when the orb arrives is what lets FactoryHealth damage the second pool.
 */
using UnityEngine;

public class FactoryPhase2 : MonoBehaviour {

		public AudioSource music ;
		public AudioClip phase2 ;

		public GameObject floatParts ;

		public bool initial ;

		public Transform orb ;
		public Transform interiorMech ;

		public Light phaseLight ;

		public GameObject electric ;
	
		public float phaseLerp ;

		public FactoryHealth health ;

		public float hurtFlash ;

		public float overloadF ;

		public GameObject strike ;



	// Use this for initialization
	void Start () {
	
		interiorMech.GetComponent<AudioSource>().enabled = true ;

		floatParts.SetActive(true) ;

	}
	
	// Update is called once per frame
	void Update () {
	
if (initial){


			orb.localPosition = Vector3.MoveTowards(orb.localPosition , new Vector3(0 , -2.2f , 0) , Time.deltaTime/2) ;


			// The orb drops at half a unit per second. MoveTowards lands exactly on its target, so
			// this equality is reached.
			if (orb.localPosition.y == -2.2f){

				electric.SetActive(true) ;

			initial = false ;

			}

			strike.SetActive(false) ;

}

		// The current clip fades at a quarter per second, then phase2 starts at full volume. After
		// the swap this test stays false.
		if (music.clip != phase2){

				music.volume = Mathf.MoveTowards(music.volume , 0 , Time.deltaTime/4) ;

				if (music.volume == 0){

					music.Stop() ;

						music.volume = 1 ;

						music.clip = phase2 ;

						music.Play() ;

				}

		}

				interiorMech.Rotate(0 , Time.deltaTime*10 , 0) ;

if (health.hurtFloat >= .5){

			phaseLight.color = Color.magenta ;

				hurtFlash += Time.deltaTime / 2 ;

				// This compares 0.02 / hurtFloat against a clock running at half speed. A
				// hurtFloat of 1 toggles every 0.04 s and 0.5 every 0.08 s. The pink tint lasts
				// only until magenta is set again next frame.
				if (hurtFlash >= 0.02f / health.hurtFloat){

				if (phaseLight.intensity > 5){
						
							phaseLight.intensity = 0  ;
						if (phaseLight.GetComponent<AudioSource>().enabled){

						phaseLight.GetComponent<AudioSource>().Play() ;

						}

				phaseLight.GetComponent<AudioSource>().pitch = health.hurtFloat * 2 + overloadF ;
								
				}else{

								phaseLight.intensity = 6 ;
								phaseLight.color = new Color(1 , .5f , 1 , 1) ;

				}

				hurtFlash = 0 ;

				}

}else if (health.hurtFloat >= .4){

				phaseLight.intensity = 8  ;

				phaseLerp = 1 ;

}else{

				phaseLight.color = Color.magenta ;

			


				// After a strong hit, phaseLerp restarts at 1 and reaches 100 within a second, so
				// the light eases back into its pulse.
				phaseLerp = Mathf.MoveTowards (phaseLerp , 100 , Time.deltaTime * 100 );

				

	phaseLight.intensity =  Mathf.Lerp( phaseLight.intensity , (Mathf.Sin(Time.time *5) + .5f) * 2 , Time.deltaTime * phaseLerp );

			}

			// For example, intensity 6 gives range 360.
			phaseLight.range = phaseLight.intensity * phaseLight.intensity * 10 ;
	
	}

}
