using UnityEngine;

public class SnowRandom : MonoBehaviour 
{

	// Use this for initialization
	void Start () 
	{
		GetComponent<ParticleSystem>().startColor = new Color(1,1,1,1);
	}
	
	// Update is called once per frame
	void Update () 
	{
		// Values are re-rolled every frame, so particles get speeds from 12 to 17 and sizes from
		// 0.1 to 0.2.
		GetComponent<ParticleSystem>().startSpeed = 12 + Random.value * 5;
		GetComponent<ParticleSystem>().startSize = Random.value * 0.1f + 0.1f;
	}
}
