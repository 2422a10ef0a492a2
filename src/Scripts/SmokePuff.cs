using UnityEngine;

public class SmokePuff : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
		// A looping system never stops playing on its own, so its object would stay alive.
		if (!GetComponent<ParticleSystem>().isPlaying) {
			Destroy (gameObject);	
		}
	}
}
