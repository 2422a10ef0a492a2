/*
 * Aims at the ShipControl object and shoots lasers at it. Update eases playerFollow toward the
 * player, splits follower's aim into yaw on swivel and pitch on head, and charges fireLaser while
 * the player is in range. A normal turret then samples the player twice and fires one leading
 * shot, while a gatling turret cycles its muzzles at an aimer that is led every frame. Hit starts
 * the hurt flicker, and zero health spawns a pickup and an explosion.
 */
using UnityEngine;

	public class EnemyTurret : MonoBehaviour {

		public bool ternok;	
		public bool gatling;		
		public float health, maxhealth;
		
		public Transform player, playerFollow, cam;
		public Transform follower;
		public Transform swivel;
		public Transform head;
		public Transform firePos;
		
		public Rigidbody laser;
		
		
		public float fireLaser, fireLaserInt;	
		
		public bool fire;
	
		public bool predict;
		public bool predicted;
		public bool predictInitial;
		public float predictTimer;
		
		public Vector3 initial;
		public Vector3 final;
		public Vector3 dif;
		
		public Transform aimer;
		public float timerLength;
		
		
		public GameObject deathEx;
		
		public float fireBurstFloat;
		public Transform fireBurst;
		
		public bool hurt;
		public float hurtTimer, hurtTimerSwitch;
		
		public Material basicM, hurtM;
		
		public GameObject pickup;
		
		public int gatCycle;
		
		public Transform shootPos1, shootPos2,shootPos3;
		
		public Renderer head2, head3;
		
		public float gatTimeout;
		
		public bool predict2;
		
	// Use this for initialization
		void Start () {
		
			// Without head2 assigned, both extra renderers fall back to the head's own renderer.
			if(!head2)
			{
				head2 = head.GetComponent<Renderer>();
				head3 = head.GetComponent<Renderer>();
			}
		
			player = GameObject.Find ("ShipControl").transform;
		
		
		
			health = maxhealth;
		
			// Reading Renderer.material gives the head its own material instance; hurtM is cloned
			// before it takes the head's texture.
			basicM = head.GetComponent<Renderer>().material;
			hurtM = Instantiate(hurtM) as Material;
			hurtM.SetTexture("_MainTex", basicM.GetTexture("_MainTex"));
			hurtM.SetTexture("_MainTex", basicM.GetTexture("_MainTex"));
		
			head2.material = basicM;
			head3.material = basicM;
		
			cam = Camera.main.transform;
			
			if(GameObject.Find("Planetoid"))
			{
				ternok = true;
			}
	}
	
	void ShootLaser()
	{				
		
		
		
		// Laser speed is 100 units per second, and the lead math in Update divides by this same
		// 100.
		Rigidbody laserC = Instantiate(laser, firePos.position, firePos.rotation) as Rigidbody;		
		laserC.velocity = firePos.TransformDirection(Vector3.forward * 100);			
		
		laserC.name = "EnemyLaser";
		
		// Zeroing fireBurstFloat restarts the flash's grow-and-fade, which Update plays.
		fireBurst.LookAt (cam);		
		fireBurst.position = firePos.position + fireBurst.TransformDirection(Vector3.forward);		
		
		fireBurstFloat = 0;		
		
		
	}

	void Destruct ()
	{		
		
		Destroy(fireBurst.gameObject);	
		Destroy(transform.parent.gameObject);
	}

	void Hit (float dam)
	{			
		
		
		// Only records the damage and restarts the flicker; death is checked in Update.
		health -= dam;		
		hurt = true;		
		
		hurtTimer = 0;
		
	}
	
	void BeenHit (Vector3 pos)
	{	
		

	}

		void Update () {

		// follower turns before playerFollow moves, and the lerp closes about 3 × deltaTime of the
		// gap each frame, so the aim trails a fast player.
		follower.LookAt (playerFollow);		
		playerFollow.position = Vector3.Lerp (playerFollow.position, player.position, Time.deltaTime * 3);
		
		
		swivel.localEulerAngles = new Vector3(0, follower.localEulerAngles.y,0);
		
		head.localEulerAngles = new Vector3(follower.localEulerAngles.x,0,0);
		 
		// && binds before ||, so a normal turret charges within 76 units on the XZ plane and a
		// ternok one within 100 units in 3D.
		if(!ternok && Vector2.Distance (new Vector2(transform.position.x, transform.position.z), new Vector2(player.position.x, player.position.z)) <= 76
			|| ternok && Vector3.Distance(transform.position, player.position) <= 100)
		{	
			
			
			
			// A random ratio makes the intervals irregular; for example 0.6/0.3/2 charges at
			// real-time pace, while 0.3/0.6/2 charges at a quarter of it.
			fireLaser += Time.deltaTime * Random.value/Random.value/2;
		}
		
		
		
		if(fireLaser >= fireLaserInt && !gatling)
		{			
			predict = true;
			fireLaser = 0;
			predicted = false;
		}
		
		if(gatling)
		{
			
			// Fires while gatTimeout is under 5; gatTimeout wraps to 0 at 7, so firing pauses
			// between 5 and 7.
			if(Vector2.Distance (new Vector2(transform.position.x, transform.position.z), new Vector2(player.position.x, player.position.z)) <= 68)
			{				
				predict2 = true;
				gatTimeout += Time.deltaTime * Random.value / Random.value;
				
				fireLaser += Time.deltaTime;
				
				if(fireLaser >= fireLaserInt && gatTimeout < 5)
				{
					
					// gatCycle 0 to 3 maps to shootPos1, 2, 1 and 3, so the first muzzle fires
					// twice per round.
					if(gatCycle == 0)
					{
						firePos.position = shootPos1.position;
					}
					else if(gatCycle == 1)
					{
						firePos.position = shootPos2.position;
					}
					else if(gatCycle == 2)
					{
						firePos.position = shootPos1.position;
					}
					else
					{
						firePos.position = shootPos3.position;
					}
					gatCycle ++;
					
					if(gatCycle >= 4)
					{
						gatCycle = 0;
					}
					
					firePos.LookAt (aimer.position +new Vector3(Random.value,Random.value,Random.value));
					ShootLaser();
					fireLaser = 0;
				}
				if(gatTimeout >= 7)
				{
					gatTimeout = 0;
				}
			}
			else if(predict)
			{
				// dif is the player's movement since initial, and distToTrav/(100*timerLength)
				// scales it to the laser's flight time. For example, 50 units away with
				// timerLength 0.1 and dif (2,0,0) gives aimAdd (10,0,0).
				if(predicted)
				{	
					final = player.position;
					dif = final - initial;
					
					float distToTrav = Vector3.Distance(transform.position, final);
					
					Vector3 aimAdd = distToTrav / (100 * timerLength) * dif;
					
					aimer.position = final + aimAdd;
					
					firePos.LookAt (aimer.position +new Vector3(Random.value,Random.value,Random.value));
					ShootLaser();
					predict = false;
					predicted = false;
				}
				// initial is taken once per prediction; the idle branch clears predictInitial and
				// timerLength after predict goes false.
				if(!predictInitial)
				{
					initial = player.position;
					predictInitial = true;		
				}
				
				timerLength += Time.deltaTime;
				
				if(!gatling && timerLength >= .1f)
				{
					predicted = true;
				}
				else if (gatling && timerLength >= .02f)
				{
					predicted = true;
				}
				
			}
			else
			{
				timerLength = 0;
				predictInitial = false;
				gatTimeout = 0;
				predict2 = false;
			}
				
		}
		else if(predict)
		{
			if(predicted)
			{	
				final = player.position;
				dif = final - initial;
				
				float distToTrav = Vector3.Distance(transform.position, final);
				
				Vector3 aimAdd = distToTrav / (100 * timerLength) * dif;
				
				aimer.position = final + aimAdd;
				
				firePos.LookAt (aimer.position +new Vector3(Random.value,Random.value,Random.value));
				ShootLaser();
				predict = false;
				predicted = false;
			}
			
					if(!predictInitial)
			{
				initial = player.position;
				predictInitial = true;		
			}
				
				timerLength += Time.deltaTime;
		
			if(!gatling && timerLength >= .1f)
			{
				predicted = true;
			}
			else if (gatling && timerLength >= .02f)
			{
				predicted = true;
			}
		
		}
		else
		{
			timerLength = 0;
			predictInitial = false;
			gatTimeout = 0;
			predict2 = false;
		}
		
		// Destroy(this) takes effect at the end of the frame, so the lines after it and the flash
		// code below still run.
		if(health <= 0)
		{
			transform.SendMessage("Death");
			transform.tag = "Terrain";
			
			
			GameObject pickups = Instantiate(pickup, transform.position, Quaternion.identity) as GameObject;
			pickups.GetComponent<PickupScript>().pickupSize = 1;
			Destroy(head.gameObject);
			Destroy(this);
			transform.tag = "Terrain";
			Destroy(transform.gameObject.GetComponent<EnemyRadar>());
			Instantiate(deathEx, transform.position, Quaternion.identity);
			Destroy(fireBurst.gameObject);
		}
			
		
		// Over half a second the flash grows to 0.05 scale while its alpha fades from 1 to 0; at
		// fireBurstFloat 0.5 the scale is 0.025 and the alpha 0.5.
		if(fireBurstFloat < 1.0f)
		{
		
			fireBurst.GetComponent<Renderer>().enabled = true;
			float sizef;
			sizef = .05f * fireBurstFloat;
			fireBurst.localScale = new Vector3(sizef,sizef,sizef);
			
			fireBurst.GetComponent<Renderer>().material.SetColor ("_Color", new Color(1,.8f,1,1-fireBurstFloat));
			
			
			fireBurstFloat = Mathf.MoveTowards(fireBurstFloat, 1.0f,Time.deltaTime * 2);
			
			fireBurst.LookAt(cam);
			fireBurst.Rotate(180,0,0);
		}
		else
		{
			fireBurst.GetComponent<Renderer>().enabled = false;
		}
		
		// hurtTimer rises 2 per second, so the flicker lasts one second. Each swap waits for
		// hurtTimerSwitch to reach 0.1 × hurtTimer, so swaps slow over time, and the hurt sound's
		// pitch falls from 2 to 1.
		if(hurt)
		{
			if(hurtTimer == 0)
			{
				head.GetComponent<Renderer>().material = hurtM;
				swivel.GetComponent<Renderer>().material = hurtM;
				GetComponent<Renderer>().material = hurtM;
			}	
			
			hurtTimer += Time.deltaTime * 2;
			hurtTimerSwitch += Time.deltaTime * 2;
					
			if(hurtTimerSwitch >= .1 * hurtTimer)
			{
		
				if(head.GetComponent<Renderer>().material == basicM)
				{							
					GetComponent<AudioSource>().Play();
					GetComponent<AudioSource>().pitch = (3 - hurtTimer) * .5f + .5f;
					
					head.GetComponent<Renderer>().material = hurtM;
					swivel.GetComponent<Renderer>().material = hurtM;
					GetComponent<Renderer>().material = hurtM;
				}
				else 
				{
					head.GetComponent<Renderer>().material = basicM;
					swivel.GetComponent<Renderer>().material = basicM;
					GetComponent<Renderer>().material = basicM;
				}
			
				hurtTimerSwitch = 0;
					}
								
			if(hurtTimer >= 2)
			{
				hurt = false;
			}
			
			head2.material = head.GetComponent<Renderer>().material;
			head3.material = head.GetComponent<Renderer>().material;
		
		}
		else 
		{
			// Runs once after the flicker ends; zeroing hurtTimer stops it from repeating.
			if(hurtTimer >= 2)
			{
				head.GetComponent<Renderer>().material = basicM;
				swivel.GetComponent<Renderer>().material = basicM;
				GetComponent<Renderer>().material = basicM;
				hurtTimer = 0;
				
				head2.material = head.GetComponent<Renderer>().material;
				head3.material = head.GetComponent<Renderer>().material;
		
			}
			
			// Darkens the head by its health fraction; half health gives mid-grey.
			head.GetComponent<Renderer>().material.color = Color.white * (health/maxhealth);
			
		}
		
		// final still holds last frame's player position, so dif is one frame's movement, and
		// aimAdd scales it by the laser's flight time over deltaTime. final is then updated for
		// the next frame.
		if (predict2)
		{
					initial = player.position;
					timerLength = Time.deltaTime;
					dif = initial - final;
					
					float distToTrav = Vector3.Distance(transform.position, final);
					
					Vector3 aimAdd = distToTrav / (100 * timerLength) * dif;
					
					aimer.position = final + aimAdd;
				
					final = player.position;
		}
		
		
			}
		
	}
