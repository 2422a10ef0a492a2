/*
 * A projectile that reacts to the first tagged collider it touches by spawning an explosion or
 * splash, sending Hit or BeenHit messages, and setting hit. While in flight, and not flagged as a
 * laser, it faces the Planetoid and is pulled toward it; with no Planetoid it falls under normal
 * gravity instead. Once hit, the rigidbody is put to sleep and the bomb is destroyed after
 * hitTimer reaches one second. A separate five-second lifetime removes it in any case.
 */
using UnityEngine;

public class BombScript : MonoBehaviour {
	
	public bool laser;
	
	public Transform planet;
	
	public Transform glow;
	public Transform cam;
	
	public float damage;
	
	public float timer;
	
	public GameObject bombEx;
	
	public GameObject WaterSplash;public GameObject LavaSplash;
	
	/// <summary>
	/// Every contact branch checks hit, so only the first qualifying contact takes effect.
	/// </summary>
	public bool hit = false;
	public float hitTimer;
	
	/// <summary>
	/// Decides which side the bomb hurts: unthrown bombs react to Enemy and Shield tags, thrown
	/// ones react to Player.
	/// </summary>
	public bool thrown;
	
	public GameObject heal;
	
	// Use this for initialization
	void Start () {
		if(GameObject.Find("Planetoid")) {planet = GameObject.Find("Planetoid").transform;}
		
		cam = Camera.main.transform;
		}

	void OnTriggerEnter (Collider en) {
		
		if(en.GetComponent<Collider>().tag == "Bomb" && !hit) {
			Instantiate(bombEx,transform.position,Quaternion.identity);
			hit = true;
			en.SendMessage("BeenHit",transform.position,SendMessageOptions.DontRequireReceiver);
			}
		if(en.tag == "Water" && !hit) {
			GameObject waterSplash = Instantiate(WaterSplash,transform.position + new Vector3(0,2,0),Quaternion.identity) as GameObject;
			waterSplash.transform.Rotate(-90,0,0);
			hit = true;
			}
		if(en.tag == "Lava" && !hit) {
			Instantiate(bombEx,transform.position,Quaternion.identity);
			GameObject lavaSplash = Instantiate(LavaSplash,transform.position,transform.rotation) as GameObject;
			lavaSplash.transform.Rotate(-90,0,0);
			hit = true;
			}
		if(en.tag == "Terrain" && !hit) {
			Instantiate(bombEx,transform.position,Quaternion.identity);
			hit = true;
			}
		if(en.tag == "Enemy" && !hit && !thrown) {
			Instantiate(bombEx,transform.position,transform.rotation);
			hit = true;
			en.transform.SendMessage("Hit",damage,SendMessageOptions.DontRequireReceiver);
			}
		if(en.tag == "Player" && !hit && thrown) {
						// With the shield active the bomb heals by damage/10 (health and/or fuel,
						// per the shield's flags) and is removed at once without setting hit.
						// Otherwise BeenHit gets a point one unit along the bomb's negative local
						// x.
						Shield shieldScript = GameObject.Find("ShieldCircle").GetComponent<Shield>();
			if(shieldScript.active){
				Instantiate(heal,transform.position,Quaternion.identity);
				if(shieldScript.health){en.transform.SendMessage("HealH",damage/10,SendMessageOptions.DontRequireReceiver);}
				if(shieldScript.fuel){en.transform.SendMessage("HealF",damage/10,SendMessageOptions.DontRequireReceiver);}
				Destroy(gameObject);
				}
			else{
			en.SendMessage("BeenHit",transform.position-transform.TransformDirection(Vector3.right));
			en.transform.SendMessage("Hit",damage,SendMessageOptions.DontRequireReceiver);
			Instantiate(bombEx,transform.position,transform.rotation);
			hit = true;
			Destroy(gameObject);
			}
			
			}
		if(en.tag == "Shield" && !hit && !thrown) {
			Shield shieldScript = GameObject.Find("ShieldCircle").GetComponent<Shield>();
			if(shieldScript.active){
				en.transform.SendMessage("Heal",damage/10);
				}
			else {
				en.SendMessage("BeenHit",transform.position);
				en.transform.SendMessage("Hit",damage,SendMessageOptions.DontRequireReceiver);
				Instantiate(bombEx,transform.position,transform.rotation);
				hit = true;
				}
			Destroy(gameObject);
			}
		}
		
		
		void BeenHit(Vector3 pos) {
		Instantiate(bombEx,transform.position,transform.rotation);
		// Starting hitTimer at 1 makes the next Update destroy the bomb at once. Contacts handled
		// in OnTriggerEnter leave it at 0, which gives a full second.
		hitTimer = 1;
		hit = true;
		}
		
	// Update is called once per frame
	void Update () {
		timer += Time.deltaTime;
		// Lifetime cap that applies whether or not anything was hit.
		if(timer >= 5) {
			Destroy(gameObject);
			}
		
		
		if(hit) {gameObject.GetComponent<Rigidbody>().Sleep();
			hitTimer += Time.deltaTime;
			if(hitTimer >= 1f) {Destroy(gameObject);}
			}
		
		if(planet && !laser) {
		transform.LookAt(planet);
		
		// Step size is deltaTime / distance * 100. At distance 50 and a 0.02 s frame that is 0.04
		// units, so the bomb speeds up as it closes in. MoveTowards never passes the centre.
		transform.position = Vector3.MoveTowards(transform.position,planet.position,Time.deltaTime*1 / Vector3.Distance(transform.position,planet.position) * 100);
		}
		else if(!laser){GetComponent<Rigidbody>().useGravity = true;
			GetComponent<ConstantForce>().force = Vector3.zero;
			}
		// The glow billboards toward the camera while flying and is hidden once hit.
		if(glow) {
			if(!hit) {
				glow.gameObject.SetActive(true);
			glow.LookAt(cam);
			}
			else {glow.gameObject.SetActive(false);}
			}
		}
}
