/*
 * Enemy turret that tracks the ship found by the name "ShipControl", fires lasers at it at random
 * intervals and passes hits to its parent.
 */
using UnityEngine;

public class TankHead : MonoBehaviour {
	Transform player;
	public Vector3 aimer;
	public float aimSpeed;
	public Rigidbody laser;
	public Transform firePos;
	public float shootTimer;
	void Start () {
		player = GameObject.Find("ShipControl").transform;
	}
	void Hit(float ht){
		transform.parent.SendMessage("Hit",ht);
	}
	
	void Shoot(){
		firePos.LookAt(player.position);
		Rigidbody newLaser = Instantiate(laser, firePos.position, firePos.rotation) as Rigidbody;
		newLaser.velocity = firePos.TransformDirection(Vector3.forward*50);
	}
	
	void Update () {
		// The aim lags the player at a rate of aimSpeed, while each shot points straight at the
		// player's current position.
		aimer = Vector3.Lerp(aimer, player.position, Time.deltaTime*aimSpeed);
		transform.LookAt(aimer);
		// Random increments average 0.5 of deltaTime, so shots come roughly every 4 seconds.
		shootTimer += Time.deltaTime*Random.value;
		if(shootTimer >= 2){
			shootTimer = 0;
			Shoot();
			firePos.GetComponent<Light>().intensity = 8;
		}
		firePos.GetComponent<Light>().intensity = Mathf.Lerp(firePos.GetComponent<Light>().intensity,0,Time.deltaTime*4);
	}
}
