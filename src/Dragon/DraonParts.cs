/*
 * Tracks health for one dragon part, and Hit deals damage only while the material master is not
 * cooling. At zero health the part hides, spawns an explosion once, shrinks by scaleFactor and
 * becomes Terrain. It leaves a pickup unless Destroy caused the death. While alive it is tagged
 * Enemy and scaled up once. Being under lava restores full health.
 */
using UnityEngine;

public class DraonParts : MonoBehaviour {
	public GameObject pickup;
	public float scaleFactor;
	public Renderer part;
	public DragonMaterial materialMaster;
	
	public float MaxHealth;
	public float health;
	bool exploded = false;
	
	public GameObject partExplode;
	
	public Material dragonM;

	public bool expanded = false;
	public bool dragonDeath;
	// Use this for initialization
	void Start () {
		health = MaxHealth;
		GetComponent<Renderer>().enabled = false;
	}

	void Hit(float dam){
		if (!materialMaster.LavaHarden) {
			health -= dam;
		}
	}

	void Destroy(){
		health = 0;
		dragonDeath = true;
	}
	
	// Update is called once per frame
	void Update () {
		
		if (health <= 0) {
			part.enabled = false;

			if(!exploded){
				Instantiate(partExplode, transform.position, Quaternion.identity);
				exploded = true;
				// expanded is cleared on death so that revival multiplies the scale back.
				transform.localScale = transform.localScale / scaleFactor;
				if(!dragonDeath){
					GameObject pickupGet = Instantiate(pickup, transform.position, Quaternion.identity) as GameObject;
					pickupGet.GetComponent<PickupScript>().pickupSize = 1;
				}
			}
			transform.tag = "Terrain";
			if(transform.name.Contains("Chest")){
				GetComponent<Collider>().enabled = false;
			}
			expanded = false;
		}else{
			part.enabled = true;
			transform.tag = "Enemy";
			if(transform.name.Contains("Chest")){
				GetComponent<Collider>().enabled = true;
			}
			if(!expanded){
				transform.localScale = transform.localScale * scaleFactor;
				expanded = true;
			}
		}
		
		if (materialMaster.underLava) {
			health = MaxHealth;
			exploded = false;
		}
		if (!materialMaster.LavaHarden && health < MaxHealth) {
			// Damage darkens the part, so 25 of 100 health gives 0.25 white. While cooling or at
			// full health, the shared dragonM is put back.
			float healthRatio = health / MaxHealth;

			part.material.SetColor("_Color", Color.white * healthRatio);

		} else {
			part.material = dragonM;
		}
	}
} 
