/*
 * Fades this object's sound with the player's height above lava or water, and silences it when
 * neither lies within 30 units straight below.
 */
using UnityEngine;

public class LavaRmbler : MonoBehaviour
{
	public Transform player;
	public float maxVol;
	public bool overLava;
	// Use this for initialization
	void Start () 
	{
		
	}
	
	// Update is called once per frame
	void Update () 
	{
		RaycastHit hit;
		if (Physics.Raycast(player.position,-Vector3.up,out hit,30)&& hit.transform.tag == "Lava" || Physics.Raycast(player.position,-Vector3.up,out hit,30)&& hit.transform.tag == "Water")
		{
			// Falloff is linear, so a hit 6 units below gives (1 − 6/30) = 0.8 × maxVol.
			GetComponent<AudioSource>().volume = (1 - hit.distance / 30) * maxVol;
		}
		else
		{
			GetComponent<AudioSource>().volume = 0;
		}
	}
}
