/*
 * Follows the player's position and rotation and sets off ground explosions at a rising rate. The
 * interval exInt shrinks by one per second toward 0.05. Each time extmer reaches it, Explode casts
 * a ray along a randomly turned down axis and spawns the explosion prefab where the ray hits
 * Terrain within 100 units.
 */
using UnityEngine;

public class TernokExplosion : MonoBehaviour
{
	public Transform player;
	public GameObject explosion;
	public float extmer;
	public float exInt;
	// Use this for initialization
	void Start () 
	{
		player = GameObject.Find ("ShipControl").transform;
	}
	void Explode()
	{
		// The random turn is applied on top of the player's rotation copied in Update, so each ray
		// leaves in a new direction relative to the player.
		transform.Rotate(0,Random.value * 360,Random.value * 90);
		RaycastHit hit;
		if (Physics.Raycast(transform.position,transform.TransformDirection(-Vector3.up),out hit,100))
		{
			if (hit.transform.tag == "Terrain")
			{
				GameObject instance = Instantiate(explosion,hit.point,Quaternion.identity) as GameObject;
				// Expects the prefab's first child to carry an AudioSource; its volume is cut for
				// these rapid repeats.
				instance.transform.GetChild(0).GetComponent<AudioSource>().volume = 0.1f;
			}
		}
	}
	// Update is called once per frame
	void Update () 
	{
		transform.position = player.position;
		transform.rotation = player.rotation;
		exInt = Mathf.MoveTowards(exInt,0.05f,Time.deltaTime);
		extmer += Time.deltaTime;
		if (extmer >= exInt)
		{
			Explode();
			extmer = 0;
		}
	}
}
