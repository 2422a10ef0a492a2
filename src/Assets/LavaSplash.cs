/*
 * Plays at a random pitch and destroys its object after two seconds.
 */
using UnityEngine;

public class LavaSplash : MonoBehaviour
{
	public float lavaEndTimer;

	private void Start()
	{
		// Random.value spans 0 to 1, so pitch spans 0.8 to 1.2.
		GetComponent<AudioSource>().pitch = Random.value * 0.4f + 0.8f;
	}

	private void Update()
	{
		lavaEndTimer += Time.deltaTime;
		if (lavaEndTimer >= 2f)
		{
			Destroy(gameObject);
		}
	}
}
