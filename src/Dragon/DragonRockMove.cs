/*
 * Maps how far the object moved since the last frame to its AudioSource pitch, eased at 5 per
 * second and capped at 1.
 */
using UnityEngine;

public class DragonRockMove : MonoBehaviour {
	public Vector3 movement;
	public float move;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {

		move = Vector3.Distance (transform.position,movement);

		GetComponent<AudioSource>().pitch = Mathf.MoveTowards(GetComponent<AudioSource>().pitch,move,Time.deltaTime * 5);

		if(GetComponent<AudioSource>().pitch > 1){
			GetComponent<AudioSource>().pitch = 1;
		}

		// Volume follows pitch from 0.5 up to 1. The source is disabled once pitch is 0.1 or
		// below.
		GetComponent<AudioSource>().volume = GetComponent<AudioSource>().pitch / 2 + 0.5f;

		if(GetComponent<AudioSource>().pitch <= 0.1){
			GetComponent<AudioSource>().enabled = false;
		}else{
			GetComponent<AudioSource>().enabled = true;
		}

		movement = transform.position;
	}
}
