/*
 * Drives a laser beam that grows while active is set and shrinks after it clears. Update ramps the
 * beam's length, width and glow, enabling renderers and audio once at start and disabling them
 * once length reaches zero. While activated, Active scrolls the shared beam texture, aims at aim
 * and raycasts. It then sizes the beam to the hit, moves the end glow there, and sends Hit, HealH,
 * HealF or BeenHit depending on the hit's tag. The player's outcome depends on the Shield on
 * ShieldCircle, and redBeam picks the colour and stronger amounts.
 */
using UnityEngine;

public class BasicLaserBeam : MonoBehaviour {
	
	public bool redBeam;
	
	public Transform aim; // places pointer x meters away

	public float beamMaxDist;
	
	public bool active =false;
	public bool activated=false;
	
	public Renderer[] beams;
	public Material beamM;
	
	public float length;
	public float width;
	
	public float speed;
	public Vector2 textOffset;
	
	public Transform beamGlow;
	
	public Transform beamGlow2;
	
	
	public Transform cam;
	
	public Material glowM;
	public Renderer glow;
	public Renderer glow2;
	
	public float glowAlpha;
	
	public bool playerHit;
	
	public GameObject laserHit;
	
	public float hitExplodeTimeout;
	
	public Shield shieldScript;
	
	void Start () {
		// Both beam renderers share one copied material, so the texture offset and scale set in
		// Active change both.
		beamM = Instantiate(beams[0].material);
		beams[0].material = beamM;
		beams[1].material = beamM;

		cam = Camera.main.transform;
		
		// glow and glow2 are given one copied material.
		glowM = Instantiate(glow.material) as Material;
		glow.material = glowM;
		glow2.material = glowM;
		
		if (redBeam) {
			glow2.material.SetColor ("_TintColor", new Color (1, 0.5f, 0.5f, 1));
		}
		else {
		glow2.material.SetColor ("_TintColor", new Color (1, 0.5f, 0.8f, 1));
		}
		
		// The Shield is found by object name once. Active reads its active, health and fuel flags.
		shieldScript = GameObject.Find ("ShieldCircle").GetComponent<Shield>();
	}
	
	void Active () {
		// The offset moves by -speed per second, scrolling the texture along the beam.
		textOffset = textOffset + new Vector2 (0,-speed * Time.deltaTime);
		beamM.mainTextureOffset = textOffset;
		
		transform.LookAt (aim);
		RaycastHit hit;
   		// The ray reaches only the current length, so during ramp-up it hits only what the beam
   		// has grown to.
   		if (Physics.Raycast (transform.position, transform.TransformDirection (Vector3.forward), out hit, length))
		{
			// Bombs get BeenHit with the hit point. The beam's scale isn't set in this case, so it
			// keeps last frame's length.
			if (hit.transform.tag == "Bomb") {
				hit.transform.SendMessage ("BeenHit", hit.point, SendMessageOptions.DontRequireReceiver);
			}				
			else if (hit.transform.tag == "Terrain" || hit.transform.tag == "Water") {
				// The Z scale stretches the beam to the hit distance. The texture repeats once per
				// 5 units, so 20 units gives 4 repeats.
				transform.localScale = new Vector3(width,width,hit.distance);
				beamM.mainTextureScale = new Vector2 (1,hit.distance / 5);
				beamGlow2.position = hit.point;
			}
			else if (hit.transform.tag =="Player") {
				
				// Amounts are per second, scaled by deltaTime. The normal beam heals 2 or deals 20
				// damage; the red beam heals 5 or deals 50. An active shield flagged health heals
				// health, one flagged fuel heals fuel, and otherwise the player takes damage.
				if (!redBeam) {
					if (shieldScript.active && shieldScript.health) {
						hit.transform.SendMessage ("HealH", 2 * Time.deltaTime);
					}
					else if (shieldScript.active && shieldScript.fuel) {
						hit.transform.SendMessage ("HealF", 2 * Time.deltaTime);
					}
					else {
						hit.transform.SendMessage ("Hit", 20 * Time.deltaTime);
					}
				}
				else {
					if (shieldScript.active && shieldScript.health) {
						hit.transform.SendMessage ("HealH", 5 * Time.deltaTime);
					}
					else if (shieldScript.active && shieldScript.fuel) {
						hit.transform.SendMessage ("HealF", 5 * Time.deltaTime);
					}
					else {
						hit.transform.SendMessage ("Hit", 50 * Time.deltaTime);
					}
					
					hit.transform.SendMessage ("BeenHit", hit.point);
					playerHit = true;
				}
				transform.localScale = new Vector3(width,width,hit.distance);
				beamM.mainTextureScale = new Vector2 (1,hit.distance / 5);
				beamGlow2.position = hit.point;
				
				// This limits laserHit to one per 0.05 seconds. Update counts the timeout down
				// with MoveTowards, which lands exactly on 0, so this test can pass again.
				if (hitExplodeTimeout == 0) {
					Instantiate (laserHit, hit.point, Quaternion.identity);
					playerHit = true;
					hitExplodeTimeout = 0.05f;
				}
				
			}
			else if (hit.transform.tag == "Enemy") {
				// Enemies take 10 damage per second.
				hit.transform.SendMessage ("Hit", 10 * Time.deltaTime);
				transform.localScale = new Vector3(width,width,hit.distance);
				beamM.mainTextureScale = new Vector2 (1,hit.distance / 5);
				beamGlow2.position = hit.point;
			}
			else if (hit.transform.tag == "Laser"){
				Destroy (hit.transform.gameObject);
			}
			else {
				// Other tags don't stop the beam, so it is drawn at its full current length.
				transform.localScale = new Vector3(width,width,length);
				beamM.mainTextureScale = new Vector2 (1,length / 5);
				beamGlow2.position = transform.position + transform.TransformDirection (Vector3.forward) * length;
			}
   		}
		else {
			transform.localScale = new Vector3(width,width,length);
			beamM.mainTextureScale = new Vector2 (1,length / 5);
			beamGlow2.position = transform.position + transform.TransformDirection (Vector3.forward) * length;
		}
		
		beamGlow.LookAt (cam);
		beamGlow2.LookAt (cam);
		
		// The near glow eases toward unit scale with a random ±0.1 jitter. The end glow is half
		// size with 0.9 to 1.1 flicker.
		beamGlow.localScale = Vector3.MoveTowards (beamGlow.localScale, Vector3.one, Time.deltaTime * 5) + Vector3.one * ((Random.value * 0.2f)-0.1f);
		beamGlow2.localScale = Vector3.one / 2 * (0.9f + (Random.value * 0.2f));
		
		glow.material.SetColor ("_TintColor", new Color (1, 0.5f, redBeam ? 0.5f : 0.8f, glowAlpha));
		
		// Pitch drifts toward a random target between 2.2 and 3.2 at 2 per second.
		GetComponent<AudioSource>().pitch = Mathf.MoveTowards (GetComponent<AudioSource>().pitch, 2.2f + Random.value, Time.deltaTime * 2);
	}
	
	void Update () {
		// activated is set only further down, so Active first runs on the frame after active turns
		// on.
		if (activated) {
			Active();
		}
		if (active) {
			
			// Length grows at 200 per second, so a beamMaxDist of 100 takes half a second. Width
			// narrows toward 1 from the 5 left by shutdown.
			length = Mathf.MoveTowards (length, beamMaxDist,Time.deltaTime * 200);
	
			width = Mathf.MoveTowards (width, 1, Time.deltaTime * 10);
			glowAlpha = Mathf.MoveTowards (glowAlpha, 1,Time.deltaTime * 10);
			
			if (!activated) {
				GetComponent<AudioSource>().enabled = true;
				beamGlow.GetComponent<AudioSource>().Play ();
				beams[0].enabled = true;
				beams[1].enabled = true;
				glow.enabled = true;
				glow2.enabled = true;
				
				activated = true;
			}
		}
		else if (activated) {
			
			// Length falls at 200 per second. Over the last 5 units the glow alpha follows
			// length/5, and over the last 30 units pitch is length/15, so 15 gives pitch 1.
			length = Mathf.MoveTowards (length, 0,Time.deltaTime * 200);
	
			width = Mathf.MoveTowards (width, 1, Time.deltaTime * 2);
			
			if (length <= 5) {
				glowAlpha = length / 5;
			}
			if (length <= 30) {
				GetComponent<AudioSource>().pitch = length / 15;
			}
			
			// MoveTowards lands exactly on 0, so this runs once. It resets aim to 100 units ahead,
			// width to 5, the glow scale to 3, and playerHit.
			if (length == 0) {
				aim.position = transform.position + transform.TransformDirection (Vector3.forward) * 100;
				GetComponent<AudioSource>().enabled = false;
				GetComponent<AudioSource>().pitch = 3;
				beams[0].enabled = false;
				beams[1].enabled = false;
				glow.enabled = false;
				glow2.enabled = false;
				width = 5;
				
				activated = false;
				
				beamGlow.localScale = Vector3.one * 3;
				playerHit = false;
			}
		}
		
		
		
		if (hitExplodeTimeout > 0) {
			hitExplodeTimeout = Mathf.MoveTowards (hitExplodeTimeout, 0, Time.deltaTime);
		}
		
		// Volume follows pitch/10, so pitch 3 gives 0.3.
		GetComponent<AudioSource>().volume = GetComponent<AudioSource>().pitch / 10;
	}
}
