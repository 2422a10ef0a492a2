/*
 * Spawns explosions at random points 59 units from this object, firing faster over time.
 */
using UnityEngine;

public class factoryInteriorExplosions : MonoBehaviour {

	public GameObject explosion ;

	public float extmer ;
	public float exInt ;

	void Start () {
	
		GetComponent<Renderer>().enabled = false ;


	}
	
	void Explode (){

GameObject instance = Instantiate(explosion , transform.position , Quaternion.identity) as GameObject ;

instance.transform.eulerAngles = new Vector3(Random.value * 360 , Random.value * 360 , Random.value * 360) ;
			// The random rotation picks a direction. Moving 59 units along it places the explosion
			// on a sphere of that radius, and the explosion is then parented here.
			instance.transform.position = transform.position + instance.transform.TransformDirection(Vector3.forward) * 59 ;

			instance.transform.parent = transform ;

	}

	void Update () {
	
// The interval shrinks by one per second toward 0.01. For example, from 0.5 it reaches its floor
// after 0.49 s.
exInt = Mathf.MoveTowards(exInt , .01f , Time.deltaTime) ;

		extmer += Time.deltaTime ;

		if (extmer >= exInt){

Explode() ;

				extmer = 0 ;

		}
	

	}
}
