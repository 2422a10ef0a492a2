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
	
	public bool hit = false;
	public float hitTimer;
	
	public bool thrown;
	
	public GameObject heal;
	
	// Use this for initialization
	void Start () {
		if(GameObject.Find("Planetoid")) {planet = GameObject.Find("Planetoid").transform;}
		
		cam = Camera.main.transform;
		}

	void OnTriggerEnter (Collider en) {
		
		if(en.GetComponent<Collider>().tag == "Bomb" && !hit) {
			GameObject b2 = Instantiate(bombEx,transform.position,Quaternion.identity) as GameObject;
			hit = true;
			en.SendMessage("BeenHit",transform.position,SendMessageOptions.DontRequireReceiver);
			}
		if(en.tag == "Water" && !hit) {
			GameObject wsp = Instantiate(WaterSplash,transform.position + new Vector3(0,2,0),Quaternion.identity) as GameObject;
			wsp.transform.Rotate(-90,0,0);
			hit = true;
			}
		if(en.tag == "Lava" && !hit) {
			GameObject b2 = Instantiate(bombEx,transform.position,Quaternion.identity) as GameObject;
			GameObject lsp = Instantiate(LavaSplash,transform.position,transform.rotation) as GameObject;
			lsp.transform.Rotate(-90,0,0);
			hit = true;
			}
		if(en.tag == "Terrain" && !hit) {
			GameObject b2 = Instantiate(bombEx,transform.position,Quaternion.identity) as GameObject;
			hit = true;
			}
		if(en.tag == "Enemy" && !hit && !thrown) {
			GameObject b2 = Instantiate(bombEx,transform.position,transform.rotation) as GameObject;
			hit = true;
			en.transform.SendMessage("Hit",damage,SendMessageOptions.DontRequireReceiver);
			}
		if(en.tag == "Player" && !hit && thrown) {
						Shield shieldScript = GameObject.Find("ShieldCircle").GetComponent<Shield>();
			if(shieldScript.active){
				GameObject hp = Instantiate(heal,transform.position,Quaternion.identity) as GameObject;
				if(shieldScript.health){en.transform.SendMessage("HealH",damage/10,SendMessageOptions.DontRequireReceiver);}
				if(shieldScript.fuel){en.transform.SendMessage("HealF",damage/10,SendMessageOptions.DontRequireReceiver);}
				Destroy(gameObject);
				}
			else{
			en.SendMessage("BeenHit",transform.position-transform.TransformDirection(Vector3.right));
			en.transform.SendMessage("Hit",damage,SendMessageOptions.DontRequireReceiver);
			GameObject b2 = Instantiate(bombEx,transform.position,transform.rotation) as GameObject;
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
				GameObject b2 = Instantiate(bombEx,transform.position,transform.rotation) as GameObject;
				hit = true;
				}
			Destroy(gameObject);
			}
		}
		
		
		void BeenHit(Vector3 pos) {
		GameObject b2 = Instantiate(bombEx,transform.position,transform.rotation) as GameObject;
		hitTimer = 1;
		hit = true;
		}
		
	// Update is called once per frame
	void Update () {
		timer += Time.deltaTime;
		if(timer >= 5) {
			Destroy(gameObject);
			}
		
		
		if(hit) {gameObject.GetComponent<Rigidbody>().Sleep();
			hitTimer += Time.deltaTime;
			if(hitTimer >= 1f) {Destroy(gameObject);}
			}
		
		if(planet && !laser) {
		transform.LookAt(planet);
		
		transform.position = Vector3.MoveTowards(transform.position,planet.position,Time.deltaTime*1 / Vector3.Distance(transform.position,planet.position) * 100);
		}
		else if(!laser){GetComponent<Rigidbody>().useGravity = true;
			GetComponent<ConstantForce>().force = Vector3.zero;
			}
		if(glow) {
			if(!hit) {
				glow.gameObject.SetActive(true);
			glow.LookAt(cam);
			}
			else {glow.gameObject.SetActive(false);}
			}
		}
}
