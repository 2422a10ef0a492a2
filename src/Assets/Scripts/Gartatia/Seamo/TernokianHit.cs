/*
 * Holds Ternokian health and shows damage by flashing the body and head between two material
 * copies. Hit subtracts damage and starts a one-second flash, and Destruct sets health to 0. When
 * health is 0 or below, Update sends Destruct, spawns an explosion and a size-1 pickup, and
 * destroys the grandparent object.
 */
using UnityEngine;

public class TernokianHit : MonoBehaviour { // Main logic for health and display

	//Health
	//Death
	//Explode
	public Material basicM;
	public Material hurtM;
	public Renderer mesh;
	public Renderer headMesh;
	public float health;
	public float maxHealth;
	public GameObject ex;
	public float hurtTimer;
	public float hurtFlash;
	bool alternate;
	public GameObject pickup;
	// Use this for initialization
	void Start () {
		health = maxHealth;
		basicM = Instantiate(mesh.material) as Material;
		mesh.material = basicM;
		hurtM = Instantiate(hurtM) as Material;
		hurtM.SetTexture("_MainTex", basicM.GetTexture("_MainTex"));
	}
	
	void Destruct()
	{
		health = 0;
	}
	
	void Hit(float dam)
	{
		health = health - dam;
		hurtTimer = 1;
	}
	// Update is called once per frame
	void Update () {
		if(health <= 0)
		{
			transform.SendMessage("Destruct");
			Instantiate(ex, transform.position, transform.rotation);
			GameObject newPickup = Instantiate(pickup, transform.position, Quaternion.identity) as GameObject;
			
			newPickup.GetComponent<PickupScript>().pickupSize = 1;
			Destroy(transform.parent.parent.gameObject);
		}
		
		//Flashing red when hit
		if(hurtTimer > 0)
		{
			hurtTimer -= Time.deltaTime;
			hurtFlash += Time.deltaTime;
			// The toggle interval grows as the timer falls, 0.01 s at hurtTimer 1 and 0.1 s at
			// 0.1, while the pitch falls from 0.5 toward 0.
			if(hurtFlash >= 0.01f/hurtTimer)
			{
				if(alternate)
				{
					mesh.material = basicM;
					alternate= false;
				}
				else
				{
					GetComponent<AudioSource>().Play();
					GetComponent<AudioSource>().pitch = hurtTimer*0.5f;
					mesh.material = hurtM;
					alternate = true;
				}
				hurtFlash = 0;
			}
			if(hurtTimer <= 0)
			{
				mesh.material = basicM;
				hurtTimer = 0;
				// After the flash, the tint keeps red at 1 and sets green and blue to the health
				// fraction, so the body reddens as it is damaged.
				basicM.color = new Color(1,health/maxHealth,health/maxHealth);
			}
			// The head always copies the body's current material.
			headMesh.material = mesh.material;
		}
	}
}
