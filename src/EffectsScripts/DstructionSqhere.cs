/*
 * On its first trigger contact with Water or Terrain, spawns a splash or an explosion once. The
 * next Update disables its first child and stops its particle emission. `hit` keeps any later
 * contact from spawning more effects.
 */
using UnityEngine;

public class DstructionSqhere : MonoBehaviour {
	
	public GameObject explode;
	public GameObject splash;
	public bool hit;
	public bool didHit;
	// Use this for initialization
	void Start () {
	
	}

	void OnTriggerEnter(Collider en){
		if(en.tag == "Water" && hit == false){
			Instantiate(splash, transform.position, Quaternion.identity);
			hit = true;
		}
		if(en.tag == "Terrain" && hit == false){
			Instantiate(explode, transform.position, Quaternion.identity);
			hit = true;
		}
	}
	
	// Update is called once per frame
	void Update () {
		if(hit && !didHit){
			if(transform.childCount > 0){
				if(transform.GetChild(0)){
					transform.GetChild(0).gameObject.SetActive (false);
					GetComponent<ParticleSystem>().emissionRate = 0;
					didHit = true;
				}
			}
		}
	}
}
