/*
 * Keeps this object exactly dist from follower along the line between them, facing it with a 90
 * degree yaw offset.
 */
using UnityEngine;

public class SegmentsFollow : MonoBehaviour {

	public Transform follower;
	public float dist;
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
		transform.LookAt(follower);
		transform.Rotate(0,-90,0);
		transform.position = follower.position + dist/Vector3.Distance(transform.position, follower.position)*(transform.position - follower.position);
	}
}
