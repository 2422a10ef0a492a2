/*
 * Breaks the ship apart once `destroy` is set. With fuel left, each child whose name contains
 * "Part" is moved into a physics debris clone and pushed outward, over as many frames as needed.
 * The first time, an explosion and six extra debris pieces are also spawned. With no fuel, only
 * the explosion appears and the ship mesh is hidden.
 */
using UnityEngine;

public class ShipDestruct : MonoBehaviour {

	public ShipControl control;
	public Transform partsGroup;

	public bool destroy;
	public bool destroyed;
	public GameObject explode;
	public bool exploded;
	public Rigidbody destroyFab;

	public bool bodyFlames;

	public bool hit;

	// Use this for initialization
	void Start () {
	
	}

	void OnTriggerEnter(Collider en){
		if(en.tag == "Water" && hit == false || en.tag == "Terrain" && hit == false
		){
			hit = true;
		}
	}

	// Update is called once per frame
	void Update () {

		if(destroy && !destroyed && control.fuelMeter > 0){
			partsGroup = control.ShipMesh.GetChild(0).GetChild(0);



			foreach(Transform child in partsGroup)
			{
				// Parts move into clones, so the child count drops. `destroyed` is set once one or
				// no children remain.
				if(partsGroup.childCount > 1){
					if(child.name.Contains("Part")){
						Rigidbody clone = Instantiate(destroyFab, child.position, child.rotation) as Rigidbody;
						clone.transform.localScale = child.lossyScale;
						child.parent = clone.transform;
						child.localScale = Vector3.one;
						// Force scales with distance from this object, so farther parts fly
						// faster; an offset of 2 units gives a force of 1000.
						clone.AddForce((child.transform.position - transform.position)  * 500 );
						clone.AddTorque (new Vector3(0, 0, 100));
					}

				GetComponent<ParticleSystem>().emissionRate = 50;
				}
				else{
					destroyed = true;
				}
			}
			
			if(!exploded)
			{
				Instantiate(explode, transform.position, Quaternion.identity);
				exploded = true;
				for(int i = 0; i < 6; i++){
					// Each piece spawns at a random offset within a unit cube and is pushed away
					// with 100 times that offset.
					Rigidbody clone = Instantiate(destroyFab, transform.position + new Vector3(Random.value, Random.value, Random.value), Quaternion.identity) as Rigidbody;
					clone.AddForce((clone.transform.position - transform.position) * 100 );
					clone.name = "Extraex";
				}
			}
			
		
		}
		else if(destroy && !destroyed && control.fuelMeter <= 0)
		{


			if(!exploded)
			{
				Instantiate(explode, transform.position, Quaternion.identity);
				exploded = true;
				control.ShipMesh.gameObject.SetActive (false);
			}

			destroyed = true;
		}
		// Particle emission stops while this object has no Rigidbody.
		if(transform.GetComponent<Rigidbody>() == false)
		{
			GetComponent<ParticleSystem>().emissionRate = 0;
		}
	}
}
