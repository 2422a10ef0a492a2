using UnityEngine;

public class SpeedBitties : MonoBehaviour {
	
	public Transform cam;
	
	// Use this for initialization
	void Start () {
		
	}

	// Update is called once per frame
	void Update () {
		// Follows the camera's position only, not its rotation.
		transform.position = cam.position;
	}

}
