/*
 * Each frame, turns a scale arrow toward the object named Cam, using the arrow's name to pick
 * which parent-local direction serves as its up vector.
 */
using UnityEngine;

public class ScaleArrowsRotate : MonoBehaviour {
	public PartScript master;
	public Transform cam;
	
	void Start () {
		cam = GameObject.Find("Cam").transform;
	}
	
	void Update () {
		// Names are checked in order Right, Left, Up, Down, Front; an arrow whose name contains
		// none of these is never turned.
		if (transform.name.Contains("Right")){transform.LookAt(cam, transform.parent.TransformDirection(Vector3.left));}
		else if (transform.name.Contains("Left")){transform.LookAt(cam, transform.parent.TransformDirection(Vector3.right));}
		else if (transform.name.Contains("Up")){transform.LookAt(cam, transform.parent.TransformDirection(Vector3.up));}
		else if (transform.name.Contains("Down")){transform.LookAt(cam, transform.parent.TransformDirection(Vector3.down));}
		else if (transform.name.Contains("Front")){transform.LookAt(cam, transform.parent.TransformDirection(Vector3.forward));}
	}
}
