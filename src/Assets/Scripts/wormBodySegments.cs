/*
 * Passes Hit damage to the master worm's health and tags the segment Enemy only while the worm is
 * above ground.
 */
using UnityEngine;

public class wormBodySegments : MonoBehaviour {

	public SandWorm master;
	void Start () {
	
	}
	
	void Hit (float dam) {
		master.health-=dam;
	}
	// Update is called once per frame
	void Update () {
		if(master.underGround){
			transform.tag = "Untagged";
			transform.localEulerAngles = Vector3.zero;
		}else{
			transform.tag = "Enemy";
		}
	}
}
