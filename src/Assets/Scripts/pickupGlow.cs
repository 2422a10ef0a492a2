/*
 * An empty component with nothing in Start or Update.
 */
using UnityEngine;

public class pickupGlow : MonoBehaviour {

	void Start () {
	
	}

	void Update () {
	
	}
}
