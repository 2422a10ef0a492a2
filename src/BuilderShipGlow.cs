using UnityEngine;

public class BuilderShipGlow : MonoBehaviour {

	public Transform snapPos;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
		// Not parented, so it is moved to snapPos and turned to the camera every frame.
		transform.LookAt (Camera.main.transform);
		transform.position = snapPos.position;
	}
}
