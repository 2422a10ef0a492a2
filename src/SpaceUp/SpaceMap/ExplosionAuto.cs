/*
 * An expanding explosion that damages enemies and the player while its collider exists. Damage and
 * the light both fall off over timerEnd, after which the parent object is destroyed.
 */
using UnityEngine;

public class ExplosionAuto : MonoBehaviour {
	
	public float timer;
	
	public float timerEnd;
	
	public float pitchBase;
	
	// Use this for initialization
	void Start () {
		GetComponent<AudioSource>().pitch = Random.value/2+pitchBase;
		// Moves the explosion a tenth of the way toward the ShipControl object.
		transform.position = (GameObject.Find("ShipControl").transform.position-transform.position)/10 + transform.position;
		}
		
		void OnTriggerEnter (Collider en) {
			if(en.GetComponent<Collider>().tag == "Enemy") {
				// Enemy damage falls from 4 at spawn to 2 at timerEnd; halfway through it is 3.
				en.SendMessage("Hit",(2+2*(1-timer/timerEnd)),SendMessageOptions.DontRequireReceiver);
			}
			if(en.GetComponent<Collider>().tag == "Player") {
				// The BeenHit point lies 5% of the way from the player toward the explosion.
				Vector3 dir = (transform.position - en.transform.position)*0.05f + en.transform.position;
				en.SendMessage("BeenHit",dir,SendMessageOptions.DontRequireReceiver);			
				en.SendMessage("Hit",2*(1-timer/timerEnd),SendMessageOptions.DontRequireReceiver);
				print ((en.transform.name));
			}
		}
	
	// Update is called once per frame
	void Update () {
		timer += Time.deltaTime;
		if(timer >= timerEnd) {Destroy(transform.parent.gameObject);}
		
		// Intensity drops by 20/timerEnd per second, so it loses 20 units over the full lifetime.
		if(GetComponent<Light>().intensity > 0) {GetComponent<Light>().intensity -= 20/timerEnd * Time.deltaTime;}
		if(GetComponent<Light>().range > 0) {GetComponent<Light>().range += 15 * Time.deltaTime;}
		
		if(GetComponent<Collider>()){
			transform.parent.Translate(0,Time.deltaTime*5,0);
			transform.localScale += Vector3.one * Time.deltaTime;
			// Removing the sphere collider after one second ends both the damage window and the
			// rise and growth above, once no collider remains.
			if(timer > 1) {Destroy(gameObject.GetComponent<SphereCollider>());}
			}
		}
}
