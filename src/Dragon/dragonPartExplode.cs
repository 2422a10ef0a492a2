using UnityEngine;

public class dragonPartExplode : MonoBehaviour {
	public Transform baseExplode;
	// Use this for initialization
	void Start () {
		// The push is away from baseExplode and grows with distance; a part at the same position
		// gets no push.
		GetComponent<Rigidbody>().AddForce((transform.position - baseExplode.position)*1000);

	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
