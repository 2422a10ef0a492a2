/*
 * Homing missile. A short pre-fire phase unfolds the wings, then thrust ramps up and the missile
 * steers at its target, or spins if it has none. A collision, coming near an enemy target, or a 5
 * second timeout sets hit. It then spawns one explosion effect, hides its meshes, removes its
 * physics, and destroys itself and its unparented targetter box once the smoke particles are gone.
 */
using UnityEngine;

public class Missile : MonoBehaviour {
	public float preFire;
	public Transform missileMesh;
	public Transform wing1;
	public Transform wing2;
	public Transform wing3;
	public Transform wing4;
	
	public Transform target;
	public float rotation;
	public float missileoffset;
	public float missileSpeed;
	public ParticleSystem smoke;
	public ParticleSystem fire;
	private bool fired;
	
	public bool hit;
	public bool hitWater;
	public bool hitLava;
	public GameObject Explode;
	public GameObject ExplodeWater;
	public GameObject LavaSplash;
	
	private bool exploded;
	
	public GUITexture targetter;
	
	public bool thrown;
	
	public bool catching;
	
	public float timeout;
	
	public float targetBlink;
	
	void Start () {
		transform.Rotate(0,0,Random.value *360f);
		targetter.transform.parent = null;
	}
	
	void OnTriggerEnter(Collider en) {
		// Catching suppresses terrain, lava and enemy impacts; thrown missiles hit players and
		// shields but skip enemies, and bombs whose name contains Missile are ignored.
		if (en.GetComponent<Collider>().tag == "Terrain" && !catching && !hit) {
			hit = true;
		}
		
		if (en.GetComponent<Collider>().tag == "Bomb" && !hit && !en.name.Contains("Missile")) {
			hit = true;
		}
		
		if (en.GetComponent<Collider>().tag == "Lava" && !catching && !hit) {
			hit = true;
			hitLava = true;
		}
		
		// Direct enemy contact deals 15, less than the 25 of a proximity hit in FixedUpdate.
		if (en.GetComponent<Collider>().tag == "Enemy" && !catching && !thrown && !hit) {
			en.SendMessage("Hit",15f);
			hit = true;
		}
		
		// A player hit deals 10 and passes the missile's position as the push source.
		if (en.GetComponent<Collider>().tag == "Player" && thrown && !hit) {
			hit = true;
		
			en.transform.SendMessage("BeenHit", transform.position);
			en.transform.SendMessage("Hit",10f);
		}
		
		if (en.GetComponent<Collider>().tag == "Shield" && thrown && !hit) {
			hit = true;
		}
		
		if (en.GetComponent<Collider>().tag == "Water" && !hit) {
			hit = true;
			hitWater = true;
		}
	}
	
	void TargetBox() {
		// The box is drawn through pixelInset, so the transform is reset to the origin and the
		// inset is centred on the target's screen point; the sine of time times 50 makes green and
		// blue flicker.
		targetter.transform.position = Vector3.zero;
		Vector3 screenPos = Camera.main.WorldToScreenPoint(target.position);
		targetter.pixelInset = new Rect(screenPos.x - (targetter.pixelInset.width / 2), screenPos.y - (targetter.pixelInset.height / 2), targetter.pixelInset.width, targetter.pixelInset.height); 
	
		targetBlink = Mathf.Sin(Time.time * 50);
		targetter.color = new Color(1,targetBlink/2,targetBlink/2,0.75f);
	}
	
	void FixedUpdate () {
		
		// Against an enemy target, coming within 5 units counts as a hit before any collider
		// contact.
		if (target && !hit && target.tag == "Enemy") {
			TargetBox();
			if (Vector3.Distance(transform.position,target.position) <= 5) {
				hit = true;
				
				target.SendMessage("BeenHit", transform.position, SendMessageOptions.DontRequireReceiver);
				
				target.SendMessage("Hit", 25f);
				
			}
		} else {
			targetter.enabled = false;
		}
		
		// Dropping the target stops homing and hides the targetter on the next step.
		if (catching || thrown) {
			target = null;
		}
		
		// preFire rises at 4 per second, so the wings fold in from 65 degrees over 0.25 seconds.
		if (preFire < 1) {
			preFire += Time.deltaTime * 4;
			
			wing1.localEulerAngles = new Vector3((1-preFire) * 65,0,0);
			wing1.localPosition = new Vector3(0,(2 - preFire) * 0.001f,-0.0065f);
		} else if (!hit) {
			if (!fired) {
				smoke.Play();
				fire.Play();
				fired = true;
			}
			
			wing1.localEulerAngles = new Vector3(0,0,0);
			wing1.localPosition = new Vector3(0,0.001f,-0.0065f);
			
			// Without a target, the body spins about its z axis at up to 500 degrees per second,
			// while the mesh counter-spins at twice that rate.
			if (!target) {
				transform.Rotate(0,0,rotation * Time.deltaTime);
			}
			
			missileMesh.Rotate(0,0,-rotation * 2 * Time.deltaTime);
			if (rotation < 500) {
				rotation += Time.deltaTime * 500;
			}
			else {
				rotation = 500;
			}
			if (missileoffset < 3) {
				missileoffset += Time.deltaTime * 3;
			} else {
				missileoffset = 3;
			}
			
			missileMesh.localPosition = new Vector3(0,-missileoffset,0);
			
			
			// Lerping toward 200 brings thrust close to top speed within a fraction of a second
			// rather than setting it at once.
			missileSpeed = Mathf.Lerp(missileSpeed, 200, Time.deltaTime * 20);
			
			GetComponent<ConstantForce>().relativeForce = new Vector3(0,0,missileSpeed);
			
			if (target) {
				transform.LookAt(target);
			}
		} else if (hit) {
			GetComponent<AudioSource>().Stop();
			if (!exploded) {
				if (hitWater) {
					GameObject clone = Instantiate(ExplodeWater, missileMesh.position, Quaternion.identity) as GameObject;
					// The splash is moved 2 units toward ShipControl; dividing the offset by the
					// distance normalises the direction.
					clone.transform.position += (GameObject.Find("ShipControl").transform.position - clone.transform.position) / (Vector3.Distance(clone.transform.position, GameObject.Find("ShipControl").transform.position)) * 2;
					clone.transform.Rotate(-90,0,0);
					exploded = true;
				} else {
					Instantiate(Explode,missileMesh.position, Quaternion.identity);
			
					if (hitLava) {
						GameObject lavaClone = Instantiate(LavaSplash,missileMesh.position, Quaternion.identity) as GameObject;
						
						lavaClone.transform.Rotate(-90,0,0);
					}
					exploded = true;
				}
			}
			
			missileMesh.GetComponent<Renderer>().enabled = false;
			wing1.GetComponent<Renderer>().enabled = false;
			wing2.GetComponent<Renderer>().enabled = false;
			wing3.GetComponent<Renderer>().enabled = false;
			wing4.GetComponent<Renderer>().enabled = false;
			
			fire.emissionRate = 0;
			smoke.emissionRate = 0;
			
			Destroy(gameObject.GetComponent<ConstantForce>());
			Destroy(gameObject.GetComponent<Rigidbody>());
			
			// The missile lingers, hidden, until every smoke particle has died out.
			if (smoke.particleCount == 0) {
				Destroy(targetter.gameObject);
				Destroy(gameObject);
			}
		}
		
		// The timer runs in every phase, so any missile is forced to hit after 5 seconds.
		timeout+=Time.deltaTime;
		if (timeout >= 5) {
			hit = true;
		}
		
		// Only wing1 is animated directly; the other three copy its local angles and position
		// every step.
		wing2.localEulerAngles = wing1.localEulerAngles;
		wing3.localEulerAngles = wing1.localEulerAngles;
		wing4.localEulerAngles = wing1.localEulerAngles;
		
		wing2.localPosition = wing1.localPosition;
		wing3.localPosition = wing1.localPosition;
		wing4.localPosition = wing1.localPosition;
	}
}
