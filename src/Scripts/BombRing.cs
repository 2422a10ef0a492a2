/*
 * Expanding shockwave ring that hurts enemies and players it touches. On start it drops onto
 * terrain or water found within 30 units below; otherwise it sits at a fixed local height. Each
 * frame it grows along a sine curve, fades after half a second and loses damage.
 */
using UnityEngine;

public class BombRing : MonoBehaviour {
	public float timr;
	public float scaler;
	public float alpha;
	public float damage;
	
	public ParticleSystem explodecenter;
	
	public bool water;
	public Texture waterTex;
	void Start () {
		
		alpha = 1;
		transform.GetComponent<Renderer>().material.SetColor("_TintColor", new Color(alpha,alpha,alpha,0.5f));

		
		RaycastHit hit;
		// Only hits tagged Terrain or Water place the ring; the surface normal tilts it, and the
		// extra 90 degrees on x lays it along the surface.
		if(Physics.Raycast(transform.position, transform.TransformDirection(Vector3.down), out hit, 30)){
			if ("Terrain" == hit.transform.tag || "Water" == hit.transform.tag) {
				transform.position  = hit.point + new Vector3(0,1,0);
				transform.rotation = Quaternion.FromToRotation(Vector3.up, hit.normal);
				transform.Rotate(90f,0,0);
			} else {
				if (!water) {
					transform.localPosition = new Vector3(0,10,0);
				} else {
					transform.localPosition = new Vector3(0,1,0);
				}
			}
		} else {
			if (!water) {
				transform.localPosition = new Vector3(0,10,0);
			} else {
				transform.localPosition = new Vector3(0,1,0);
			}
		}

		timr = 0.1f;
		
		if (water) {
			transform.eulerAngles = new Vector3(90,0,0);
			GetComponent<Renderer>().material.SetTexture("_MainTex", waterTex);
		}
	}
	
	void OnTriggerEnter(Collider en) {
		if (en.GetComponent<Collider>().tag == "Enemy") {
			// Enemies take five times the current damage; players take it once, plus a push point
			// 2% of the way from the player toward the ring.
			en.SendMessage("Hit",damage*5);
		}
		if (en.GetComponent<Collider>().tag == "Player") {
			Vector3 direction = ((transform.position - en.transform.position) * 0.02f) + en.transform.position;
			en.SendMessage("BeenHit", direction);
			en.SendMessage("Hit",damage);
		}
	}
	
	// Update is called once per frame
	void Update () {
		// Scale is applied before being recomputed, so each frame shows the previous value; the
		// sine peaks at 200 when timr reaches about 1.57, then the ring shrinks.
		transform.localScale = Vector3.one * scaler;
		timr += Time.deltaTime * 1;
		
		scaler = Mathf.Sin(timr) * 200;
		
		if (timr >= 0.5f) {
			alpha = Mathf.Lerp(alpha,0,Time.deltaTime * 5);
			transform.GetComponent<Renderer>().material.SetColor("_TintColor", new Color(alpha,alpha,alpha,0.5f));
		}
		
		// Damage falls by 3 per second, so a ring starting at 6 is harmless after 2 seconds.
		damage = Mathf.MoveTowards(damage, 0,Time.deltaTime * 3);
		
		GetComponent<Renderer>().enabled = true;
		
		explodecenter.startColor = Color.Lerp(explodecenter.startColor, Color.black, Time.deltaTime * 10);
	}
}
