using UnityEngine;

public class DragonPartattacher : MonoBehaviour {
	public Transform attach;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {


		transform.position = attach.position;
		// Negating z and w equals negating x and y, so this mirrors attach's rotation rather than
		// copying it.
		transform.rotation = new Quaternion(attach.rotation.x,attach.rotation.y,-attach.rotation.z,-attach.rotation.w);
	}
}
