/*
 * Tilts a claw with the boss's expansion. Once its three weak points are destroyed, it explodes
 * and swaps itself for its destroyed version.
 */
using UnityEngine;

public class ShockerClaw : MonoBehaviour {

		public FactoryBoss master ;

		public GameObject[] weakPoints ;

		public GameObject destroyed ;

	public GameObject explode ;

		void Start () {
	
	}

	void Update () {
	
		if (!weakPoints[0] && !weakPoints[1] && !weakPoints[2]){

				Instantiate(explode , transform.position + new Vector3(0,30,0) , Quaternion.identity);

				if (destroyed){

						destroyed.SetActive(true) ;

				}

				Destroy(gameObject) ;

		}

		// Expansion 0 tilts the claw 4 degrees, and expansion 1 tilts it 0.
		transform.localEulerAngles = new Vector3((1 - master.expansion) * 4 , 0 , 0) ;

	}
}
