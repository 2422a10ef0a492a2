/*
 * Spawns a splash, rotated -90 on X, each time the locator crosses the LavaDepth height in either
 * direction. splashed records which side the locator was last on.
 */
using UnityEngine;

public class DragonSplash : MonoBehaviour {
	public GameObject splash;
	public Transform locator;
	public Transform LavaDepth;
	public bool splashed;
	// Use this for initialization
	void Start () {
	
	}

	void Splash(){
		GameObject splashIns = Instantiate (splash, locator.position, Quaternion.identity) as GameObject;

		splashIns.transform.Rotate (-90, 0, 0);
	}
	
	// Update is called once per frame
	void Update () {
		if(locator.position.y > LavaDepth.position.y && !splashed){
			Splash();
			splashed = true;
		}else if (locator.position.y <= LavaDepth.position.y && splashed){
			Splash();
			splashed = false;
		}
	}
}
