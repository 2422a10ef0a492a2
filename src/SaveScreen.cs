/*
 * An empty component with no startup or per-frame behaviour.
 */
using UnityEngine;

public class SaveScreen : MonoBehaviour {

	void Start () {
	
	}

	void Update () {
	
	}
}
