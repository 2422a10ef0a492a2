/*
 * Gives the object's sound a random pitch from 1.9 to 2.7, then destroys the object once timerEnd
 * seconds have passed.
 */
using UnityEngine;

public class PartVanish : MonoBehaviour {
	
	public float timer;
	public float timerEnd;
	
	void Start () {
		GetComponent<AudioSource>().pitch = Random.value*.8f + 1.9f;
	}
	
	void Update () {
		timer += Time.deltaTime;
		if (timer >= timerEnd){
			Destroy(gameObject);
		}
	}
}
