/*
 * Plays a sound with a random pitch within pitchVar of pitch, shifts 2 units forward, and destroys
 * itself after timerEnd seconds.
 */
using UnityEngine;

public class SplashEnd : MonoBehaviour {
	public float pitch;
	public float pitchVar;
	public float timer;
	public float timerEnd;
	void Start () {
		GetComponent<AudioSource>().pitch = pitch + (pitchVar * Random.value * 2 - pitchVar);
		transform.Translate (0, 0, 2);
	}
	
	// Update is called once per frame
	void Update () {
		timer += Time.deltaTime;
		if (timer >= timerEnd) {
			Destroy (gameObject);
		}
	}
}
