/*
 * Makes thrown debris hit the player once, sending BeenHit with its position and 10 damage.
 * Touching terrain stops any later hit, and touching water destroys the debris.
 */
using UnityEngine;

public class debrisScript : MonoBehaviour
{
	// Use this for initialization
	void Start ()
	{	
	}
	
	void OnTriggerEnter(Collider en)
	{
		if(en.transform.tag == "Player" && enabled)
		{
			en.transform.SendMessage("BeenHit", transform.position, SendMessageOptions.DontRequireReceiver);
			en.transform.SendMessage("Hit", 10f, SendMessageOptions.DontRequireReceiver);
			enabled = false;
		}
		if(en.transform.tag == "Terrain")
		{
			enabled = false;	
		}
		if(en.transform.tag == "Water")
		{
			Destroy(gameObject);
		}
	}

	// Update is called once per frame
	void Update ()
	{	
		
	}
}
