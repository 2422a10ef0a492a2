/*
 * An enemy shot aimed by the beamPoint message. On hitting the player it either heals through an
 * active shield or explodes and sends BeenHit and Hit. Terrain, other lasers, water or lava simply
 * make it explode, and it removes itself after 2 seconds regardless.
 */
using UnityEngine;

public class EnemyLaser : MonoBehaviour {
	
	public Shield shieldScript;
	
	public GameObject explode;
	
	public GameObject heal;
	
	public float autoDes;
	public float damage;
	
	// Use this for initialization
	void Start () {
		shieldScript = GameObject.Find("ShieldCircle").GetComponent<Shield>();
		}
	
	void beamPoint (Vector3 pt) {
		transform.LookAt(pt);
		}
	
	void OnCollisionEnter (Collision en) {
		if(en.transform.tag == "Player") {
			if(shieldScript.active){
				Instantiate(heal,en.contacts[0].point,Quaternion.identity);
				// A shielded hit turns the shot into healing of damage/10, applied to health
				// and/or fuel depending on the shield's flags.
				if(shieldScript.health){en.transform.SendMessage("HealH",damage/10);}
				if(shieldScript.fuel){en.transform.SendMessage("HealF",damage/10);}
				Destroy(gameObject);
				}
			else {
				// Effects are placed at the first contact point of the collision.
				Instantiate(explode,en.contacts[0].point,Quaternion.identity);
				Destroy(gameObject);
				en.transform.SendMessage("BeenHit",en.contacts[0].point,SendMessageOptions.DontRequireReceiver);
				en.transform.SendMessage("Hit",damage,SendMessageOptions.DontRequireReceiver);
				}
			}
		if(en.transform.tag == "Terrain" || en.transform.tag == "EnemyLaser" || en.transform.tag == "Water" || en.transform.tag == "Lava") {
			Instantiate(explode,en.contacts[0].point,Quaternion.identity);
			Destroy(gameObject);
			}
		}
	
	// Update is called once per frame
	void Update () {
		autoDes += Time.deltaTime;
		if(autoDes >= 2) {Destroy(gameObject);}
		}
}
