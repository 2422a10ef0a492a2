/*
 * Homing projectile that turns toward the player each frame until it comes within 10 units, then
 * flies straight at a fixed 65 units per second. On touching the player it explodes and sends
 * BeenHit with its position and Hit with its damage to the collider. Terrain, enemy lasers, an
 * incoming BeenHit message or five seconds of flight also destroy it.
 */
using UnityEngine;

public class SeekerL : MonoBehaviour { // Seeker Laser Script
	
	//Projectile
	public GameObject explode;
	public float damage;
	public Transform player;
	public Vector3 aimAt;
	public bool close;
	public Transform glow;
	public float timeout;
	
	// Use this for initialization
	void Start () {
		player = GameObject.Find("ShipControl").transform;
		aimAt = player.position;
		transform.LookAt(aimAt);
		glow.GetComponent<Renderer>().material.color = new Color(0.8f,0.9f,1,0.5f);
	}
	void OnTriggerEnter(Collider en)
	{
		// Unity defers Destroy to the end of the frame, so the two messages below are still sent.
		if(en.GetComponent<Collider>().tag == "Player")
		{
			Instantiate(explode,transform.position,Quaternion.identity);
			Destroy(gameObject);
			en.SendMessage("BeenHit",transform.position,SendMessageOptions.DontRequireReceiver);
			en.SendMessage("Hit",damage,SendMessageOptions.DontRequireReceiver);
		}
		if(en.GetComponent<Collider>().tag == "Terrain" || en.GetComponent<Collider>().tag == "EnemyLaser")
		{
			Instantiate(explode,transform.position,Quaternion.identity);
			Destroy(gameObject);
		}
	}
	void BeenHit()
	{
		Instantiate(explode,transform.position,Quaternion.identity);
		Destroy(gameObject);
	}
	
	// Update is called once per frame
	void Update () {
		// Once close is latched, steering stops, letting a player within 10 units dodge.
		if(!close)
		{
			aimAt = player.position;
			transform.LookAt(aimAt);
		}
		if(Vector3.Distance(transform.position,player.position) <= 10)
		{
			close = true;
		}
		
		glow.LookAt(player);
		glow.Rotate(0,180,0);
		
		// Velocity is overwritten each frame, so physics forces do not change the speed or path.
		GetComponent<Rigidbody>().velocity = (transform.TransformDirection(Vector3.forward)*65);
		timeout+=Time.deltaTime;
		if(timeout >= 5)
		{
			Destroy(gameObject);
		}
	}
}
