using UnityEngine;

public class TernokaTentacle : MonoBehaviour {
	public GameObject explode;
	public TernokaTentacleMaster master;
	
	void Start () {
	
	}
	
	void Hit (float dam) {
		master.health -= dam;
		master.hitTimer = 1;
	}
	
	void Update () {
		if (master.health <= 0) {
			if (explode) {
				GameObject temp = Instantiate (explode, transform.position, transform.rotation) as GameObject;
			}
			Destroy (gameObject);
			master.tentacleDes = true;
		}
	}
}
