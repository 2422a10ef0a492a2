/*
 * Drives a boss made of rotating claws, shocker groups and a central generator with an orb,
 * stepped in FixedUpdate. The claws ease open and spin for 25 seconds, then fold shut at the next
 * 60-degree step while the generator rises and the orb charges its attack; once the orb reports it
 * has attacked, the claws open again. Each step poses the transforms from the shared rotation and
 * expansion values, which the pillar and weak-point scripts also read. When activate is cleared, a
 * death sequence zeroes shocker health in order, explodes the core once, and hands over to the
 * second phase before disabling this component.
 */
using UnityEngine;

public class FactoryBoss : MonoBehaviour {

	public bool activate;
	public Transform baseRotate;
	public Transform claws;
	public Transform shockers1group;
	public Transform shockers2group;

	/// <summary>
	/// Spin speed in degrees per second, scaled by rotationLerp: 0 holds the claws still and 1 is
	/// full speed.
	/// </summary>
	public float rot;
	/// <summary>
	/// Claw angle in degrees; the base and first shocker group turn at twice this angle.
	/// </summary>
	public float rotation;
	public float rotationLerp;
	public bool expand;
	public bool expanded;
	public bool closed;
	/// <summary>
	/// Claw openness from 0 (closed and lowered 0.6 units) to 1 (fully open).
	/// </summary>
	public float expansion;
	/// <summary>
	/// Phase fed to the eased curve expansion = (1 - cos phase) / 2; it moves half a unit per
	/// second.
	/// </summary>
	public float expansionSin;
	public float expandTimer;

	public bool massiveAttack;
	/// <summary>
	/// Generator lift from 0 to 1; reaching 1 arms the orb's attack.
	/// </summary>
	public float attackPrep;
	public Transform GeneratorBase;
	public Transform Generatorhead;
	public MassiveAttack orb;
	public int orbAttacks;
	public float coreExplodeFloat;
	public GameObject coreExplode;
	bool coreExploded;
	public FactoryHealth health;
	/// <summary>
	/// Counts up 9 per second during death; each whole number passed kills one more shocker, and 21
	/// ends the sequence.
	/// </summary>
	public float factoryExplode;
	public GameObject[] clawsDestroyed;
	public GameObject floor;
	public bool secondPhase;
	public FactoryPhase2 phase2;
	public GameObject baseShocker;

	//Shield
	public GameObject shield;
	public GameObject[] clawsCheck;

	//Audio
	public AudioSource emergeAud;
	public bool emergeAudPlayed;

	// Use this for initialization
	void Start () {
		orb.gameObject.SetActive(true);
		activate = true;
	}
	
	void FixedUpdate () {
		//CLAW MECHANICS
		//Hack Expansion
		if(expand && !expanded){
			// Eased opening: at phase π/2 the curve gives 0.5, and it passes 0.99 near phase 2.94,
			// about 5.9 seconds in, where it is snapped to 1.
			if(expansion < 0.99f){
				expansionSin += Time.deltaTime/2;
				expansion = (Mathf.Sin(expansionSin-Mathf.PI / 2)+1)/2;
			}else{
				expansion = 1;
				expanded = true;
			}
			// Spin-up begins once the claws are 80% open and brings rotationLerp to 1 over one
			// second.
			if(expansion >= 0.8f){
				rotationLerp = Mathf.MoveTowards(rotationLerp, 1, Time.deltaTime);
			}

			// The flag limits the emerge sound to one play per opening; it is cleared only after
			// the claws are fully closed.
			if(!emergeAudPlayed){
				emergeAud.Play();
				emergeAudPlayed = true;
			}

		}else if(!expand && !expanded && expansionSin > 0){
			// Claws released by the fold-shut code below, or stopped before fully opening, ease
			// back down along the same curve.
			if(expansion > 0){
				expansionSin -= Time.deltaTime/2;
				expansion = (Mathf.Sin(expansionSin-Mathf.PI / 2)+1)/2;
			}else{ 
				expansion = 0; 
			}
		}else if(!expand && !expanded){
			// Clearing the phase here keeps the retract branch above from running again.
			expansion = 0;
			expansionSin = 0;

			emergeAudPlayed = false;
		}

		//Rotate
		if(expanded && expand){ // once claws are done expanding, continue to rotate
			rotationLerp = Mathf.MoveTowards(rotationLerp, 1, Time.deltaTime);
			// Wrapping keeps the angle inside the six 60-degree bands that the fold-shut code
			// below checks.
			if(rotation >=360){
				rotation -= 360;
			}
		} 

		if(expand){
			expandTimer += Time.deltaTime;
			// After 25 seconds of open spin, expansion stops and the generator attack begins; the
			// attack code sets expand again when it finishes.
			if(expandTimer >= 25){
				expand = false;
				expandTimer = 0;

				massiveAttack = true;
			}
		}

		//Shut When Expanded
		if(expanded && !expand){
			// Folds shut at the next multiple of 60 above the current angle. At 125 degrees, for
			// example, the target is 180: the claws move at full speed until 170, then
			// rotationLerp slows toward 0.1 and the claws start retracting. Within 0.1 degree of
			// the target the angle is snapped, expanded is cleared and the spin stops, and the
			// retract branch above finishes closing.
			if(rotation < 60){
				if(rotation < 50){
					rotationLerp = 1;
				}else{
					rotationLerp = Mathf.MoveTowards(rotationLerp, 0.1f, Time.deltaTime / 2);
					expansionSin -= Time.deltaTime/2;
					expansion = (Mathf.Sin(expansionSin-Mathf.PI / 2)+1)/2;
				}

				rotation = Mathf.MoveTowards(rotation, 60, rot * Time.deltaTime * rotationLerp);
				if(rotation >= 59.9f){ 
					rotation = 60;
					expanded = false;
					rotationLerp = 0;
				}
			}else
			if(rotation < 120){
				if(rotation < 110){
					rotationLerp = 1;
				}else{
					rotationLerp = Mathf.MoveTowards(rotationLerp, 0.1f, Time.deltaTime / 2);
					expansionSin -= Time.deltaTime/2;
					expansion = (Mathf.Sin(expansionSin-Mathf.PI / 2)+1)/2;
				}

				rotation = Mathf.MoveTowards(rotation, 120, rot * Time.deltaTime * rotationLerp);
				if(rotation >= 119.9f){ 
					rotation = 120;
					expanded = false;
					rotationLerp = 0;
				}
			}else
			if(rotation < 180){
				if(rotation < 170){
					rotationLerp = 1;
				}else{
					rotationLerp = Mathf.MoveTowards(rotationLerp, 0.1f, Time.deltaTime / 2);
					expansionSin -= Time.deltaTime/2;
					expansion = (Mathf.Sin(expansionSin-Mathf.PI / 2)+1)/2;
				}

				rotation = Mathf.MoveTowards(rotation, 180, rot * Time.deltaTime * rotationLerp);
				if(rotation >= 179.9f){ 
					rotation = 180;
					expanded = false;
					rotationLerp = 0;
				}
			}else
			if(rotation < 240){
				if(rotation < 230){
					rotationLerp = 1;
				}else{
					rotationLerp = Mathf.MoveTowards(rotationLerp, 0.1f, Time.deltaTime / 2);
					expansionSin -= Time.deltaTime/2;
					expansion = (Mathf.Sin(expansionSin-Mathf.PI / 2)+1)/2;
				}

				rotation = Mathf.MoveTowards(rotation, 240, rot * Time.deltaTime * rotationLerp);
				if(rotation >= 239.9f){ 
					rotation = 240;
					expanded = false;
					rotationLerp = 0;
				}
			}else
			if(rotation < 300){
				if(rotation < 290){
					rotationLerp = 1;
				}else{
					rotationLerp = Mathf.MoveTowards(rotationLerp, 0.1f, Time.deltaTime / 2);
					expansionSin -= Time.deltaTime/2;
					expansion = (Mathf.Sin(expansionSin-Mathf.PI / 2)+1)/2;
				}

				rotation = Mathf.MoveTowards(rotation, 300, rot * Time.deltaTime * rotationLerp);
				if(rotation >= 299.9f){ 
					rotation = 300;
					expanded = false;
					rotationLerp = 0;
				}
			}else{
				// The last band targets 360 rather than 0; the wrap to 0 happens during the next
				// opening.
				if(rotation < 350){
					rotationLerp = 1;
				}else{
					rotationLerp = Mathf.MoveTowards(rotationLerp, 0.1f, Time.deltaTime / 2);
					expansionSin -= Time.deltaTime/2;
					expansion = (Mathf.Sin(expansionSin-Mathf.PI / 2)+1)/2;
				}

				rotation = Mathf.MoveTowards(rotation, 360, rot * Time.deltaTime * rotationLerp);
				if(rotation >= 359.9f){ 
					rotation = 360;
					expanded = false;
					rotationLerp = 0;
				}
			}
		} else {
		  	rotation += rot * Time.deltaTime * rotationLerp;
		}

		if(expansion > 0){
			baseRotate.GetComponent<AudioSource>().enabled = true;
			// The motor hum follows the spin. Pitch glides toward 0.8 × rotationLerp at 0.2 per
			// second, and volume copies pitch so the two fade together.
			baseRotate.GetComponent<AudioSource>().pitch = Mathf.MoveTowards(baseRotate.GetComponent<AudioSource>().pitch, 0.8f * rotationLerp, Time.deltaTime / 5);
			baseRotate.GetComponent<AudioSource>().volume = baseRotate.GetComponent<AudioSource>().pitch;
		}else{
			baseRotate.GetComponent<AudioSource>().enabled = false;
		}
		//Rotation Values
		baseRotate.localEulerAngles = new Vector3(0, rotation * 2, 0);
		// The second shocker group follows the claws with a fixed 30-degree offset.
		claws.localEulerAngles = new Vector3(0, rotation, 0);
		shockers1group.localEulerAngles = new Vector3(0, rotation * 2, 0);
		shockers2group.localEulerAngles = new Vector3(0, rotation + 30, 0);

		claws.localPosition = new Vector3(0, -0.6f * (1-expansion), 0);

		//Massive Attack
		if(massiveAttack && !expand && activate){
			// The generator base rises from y -0.2 at attackPrep 0 to y 0.06 at attackPrep 1.
			GeneratorBase.localPosition = new Vector3(0, 0.06f - 0.26f * (1-attackPrep), 0);
			Generatorhead.localPosition = new Vector3(0, 0.3f, 0);

			// After the orb has fired, the generator lowers over two seconds; only when it is
			// fully down are the flags cleared and the claws sent open again.
			if(orb.attacked){
				attackPrep = Mathf.MoveTowards(attackPrep, 0, Time.deltaTime / 2);
				if(attackPrep == 0){ 
					orb.attacked = false;
					massiveAttack = false;

					expand = true;
				}
			}else{
				// The orb's pre-attack starts once, when the generator has fully risen (about
				// three seconds) and the orb is neither charging nor attacking.
				if(attackPrep == 1 && !orb.preAttack && !orb.attack){
					orb.preAttack = true;
					orb.chargeAudioPlayed = false;
				}
				attackPrep = Mathf.MoveTowards(attackPrep, 1, Time.deltaTime / 3); 
			}
		}
	
		//Core Explode on Death
		if(!activate){
			// Death forces the orb into its finished state every step, so the attack cycle above
			// cannot restart.
			orb.attack = false;
			orb.attacked = true;
			massiveAttack = false;

			// The death sequence waits until the claws are nearly closed, with the phase at or
			// below 0.2.
			if(expansionSin <= 0.2f){
				coreExplodeFloat = Mathf.MoveTowards(coreExplodeFloat, 3, Time.deltaTime);

				GeneratorBase.localPosition = Vector3.MoveTowards(GeneratorBase.localPosition, Vector3.zero, Time.deltaTime / 3);
				orb.transform.localPosition = Vector3.MoveTowards(orb.transform.localPosition, new Vector3(0, 1.5f, 0), Time.deltaTime / 5);

				// After one second factoryExplode is 9, so shockers 0 to 8 have been zeroed; it
				// reaches 21 after about 2.3 seconds.
				factoryExplode += Time.deltaTime * 9;

				if(factoryExplode >= 21){ secondPhase = true; rotation = 0; }

				// Handover needs the count at 21 and the orb settled at exactly y 1.5, which
				// MoveTowards lands on. Phase two is then enabled, the base shocker is recentred
				// and this component stops.
				if(factoryExplode >= 21){if(orb.transform.localPosition.y == 1.5f){ phase2.enabled = true; baseShocker.transform.localPosition = Vector3.zero; this.enabled = false;}}

				// Reads indices 0 to 20 of health.shockers and skips empty slots.
				for(int i=0; i<21; i++){
					if(health.shockers[i] && (int)factoryExplode > i){
						health.shockers[i].health = 0;
					}
				}
			}	

			// One-time core blast about two seconds in: hides the generator and disables its
			// colliders, reveals the base shocker, removes the three claw objects and hides the
			// floor.
			if(!coreExploded && coreExplodeFloat >= 2){
				Instantiate(coreExplode, Generatorhead.position, Quaternion.identity);
				Generatorhead.GetComponent<Renderer>().enabled = false;
				GeneratorBase.GetComponent<Renderer>().enabled = false;
				Generatorhead.GetComponent<Collider>().enabled = false;
				GeneratorBase.GetComponent<Collider>().enabled = false;
				baseShocker.SetActive(true);
				coreExploded = true;

				Destroy(clawsDestroyed[0]);
				Destroy(clawsDestroyed[1]);
				Destroy(clawsDestroyed[2]);
				floor.SetActive(false);
				
				baseShocker.transform.localPosition = Vector3.zero;
			}
		}

		//Shield Intro
		if(!expand || clawsCheck[0] == null && clawsCheck[1] == null && clawsCheck[2] == null){
			// Operator precedence makes this "!expand, or all three claws gone". In that case the
			// shield shrinks to scale 1 and is switched off there; otherwise it grows to scale 3
			// while the claws are open.
			shield.transform.localScale = Vector3.MoveTowards(shield.transform.localScale, Vector3.one, Time.deltaTime);
			if(shield.transform.localScale.x <= 1){ shield.SetActive(false); }
		}else{
			shield.transform.localScale = Vector3.MoveTowards(shield.transform.localScale, Vector3.one * 3, Time.deltaTime);
			shield.SetActive(true);
		}
		shield.transform.Rotate(0, Time.deltaTime * 200, 0);
	}
}
