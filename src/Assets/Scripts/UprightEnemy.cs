/*
 * Drives a walking enemy that turns toward the player, walks into range and fires laser shots
 * aimed ahead of the player. It also raises a shield when incoming is set, catches an object that
 * comes within 10 units and throws it back, and hurls assigned debris. Update picks one behaviour
 * per frame in priority order: debris, catch, shield, shoot, then move. Those behaviours set flags
 * such as shoot, shield and predict. The shared code after the choice turns the flags into shield
 * visuals, a predicted shot, movement force and death. Most transitions are timed on animation
 * clip positions.
 */
using UnityEngine;

public class UprightEnemy : MonoBehaviour
{
	public Vector2 moveSpeed;
	public float moveRotate;
	public float mover;
	public Transform torso, player;
	public float torsoRotation;
	public Transform playerFollow;
	public float playerAlign;
	public bool shoot;
	public bool fireRotation;
	public Transform firePosR;
	public Transform firePosL;
	public Rigidbody basicLaser;
	public bool predict, predicted, predictInitial;
	public Transform aimer;
	public float predictTimer;
	public Vector3 initial, final, dif;
	public float timerLength;
	public bool shotR;
	public bool shotL;
	public Transform shootpos;
	public Transform fireBurst;
	public float fireBurstAlpha;
	public bool incoming, shield, shielding, shieldAudioPlayed;
	public float shieldAlpha, shieldActivate;
	public Transform ShieldCircle, ShieldGlow;
	public Transform catchObj;
	public bool catching, catchtrown;
	public float catchingFloat;
	public float health;
	public bool death;
	public GameObject deathExplode;
	public Transform debrisLoc;
	public bool throwDebris, throwingDebris, debrisThrown;
	public Transform debris;
	public float throwLerp;
	public GameObject pickup;

	// Use this for initialization
	void Start ()
	{
		// Every later method reads player, so an object named ShipControl must exist at start.
		player = GameObject.Find("ShipControl").transform;
	}

	/// <summary>
	/// Health is not clamped and may go negative. Update treats any value at or below zero as
	/// death.
	/// </summary>
	void Hit(float dam)
	{
		health -= dam; 
	}
	
	/// <summary>
	/// Called each frame while shield is set, and shield clears when the clip ends. shielding is
	/// true only between 0.2 and 1.0 s into the clip. Update turns on the shield collider and
	/// visuals only in that window.
	/// </summary>
	void Shield()
	{
		GetComponent<Animation>().CrossFade("Shield");

		if(GetComponent<Animation>()["Shield"].time >= GetComponent<Animation>()["Shield"].length)
		{ shield = false; }

		if(GetComponent<Animation>()["Shield"].time <= 0.2f ||
			GetComponent<Animation>()["Shield"].time >= 1.0f)
		{ shielding = false; }
		else
		{ shielding = true; }

	}
	
	void Destruct()
	{ 
		Destroy(transform.parent.gameObject);
	}

	/// <summary>
	/// Alternates the right and left fire clips. Each clip requests one shot at 0.6 s by setting
	/// predict, and shotR or shotL stops repeats. Shooting stops if the player is more than 15
	/// degrees off or more than 50 units away.
	/// </summary>
	void Shooting()
	{
		moveSpeed = Vector2.zero;
		
		if(!fireRotation)
		{
			GetComponent<Animation>().CrossFade("FireRight");
			
			// 0.3 s before the clip ends, the other side is chosen and its shot flag is rearmed.
			if(GetComponent<Animation>()["FireRight"].time >= GetComponent<Animation>()["FireRight"].length - 0.3f) 
			{ fireRotation = true; shotL = false; }
			if(GetComponent<Animation>()["FireRight"].time >=  0.6f && shotR == false) 
			{ predict = true; predicted = false; shotR = true; }
			
			shootpos.position = firePosR.position;
		}
		else
		{
			GetComponent<Animation>().CrossFade("FireLeft");
			if(GetComponent<Animation>()["FireLeft"].time >= GetComponent<Animation>()["FireLeft"].length - 0.3f)
			{ fireRotation = false; shotR = false; }
			if(GetComponent<Animation>()["FireLeft"].time >=  0.6f && shotL == false) 
			{ predict = true; predicted = false; shotL = true; }

			shootpos.position = firePosL.position;
		}

		if(playerAlign <= -15.0f || playerAlign >= 15.0f) 
		{ shoot = false; }
		
		// Distance is measured on the x-z plane only, so height is ignored.
		var checkDist = Vector2.Distance(new Vector2(player.position.x, player.position.z), new Vector2(transform.position.x, transform.position.z));
		if(checkDist > 50.0f) { shoot = false; }
		
	}


	void ShootLaser()
	{
		Rigidbody instantiatedProjectile = Instantiate(basicLaser, shootpos.position, shootpos.rotation) as Rigidbody;
		// The laser flies at 100 units per second along shootpos's forward axis. The prediction
		// step in Update relies on this speed.
		instantiatedProjectile.velocity = shootpos.TransformDirection( Vector3.forward * 100.0f );
		instantiatedProjectile.name = "Seeker";

		fireBurst.position = shootpos.position;
		// Alpha falls 2 per second, so this value stays above 1 for 0.1 s and the flash lasts 0.6
		// s in all.
		fireBurstAlpha = 1.2f;
	}

	void Move()
	{
		GetComponent<Animation>().CrossFade("Walk");
		// Walk speed combines forward drive and turn rate. For example, mover 2 and moveRotate 50
		// give 2 + 50/30 ≈ 3.67.
		GetComponent<Animation>()["Walk"].speed = moveSpeed.x + Mathf.Abs(moveSpeed.y / 30.0f);


		// Maps the yaw toward the player onto torso pitch, turning at 90 degrees per second. Yaw
		// 0–90 gives its negative, and yaw 270–360 gives 360 minus yaw (300 gives 60). When the
		// player is behind, the pitch holds at ±90.
		if(playerFollow.localEulerAngles.y <= 90.0f)
		{ torsoRotation = Mathf.MoveTowards(torsoRotation, -playerFollow.localEulerAngles.y, Time.deltaTime * 90.0f); }
		else if(playerFollow.localEulerAngles.y >= 270.0f)
		{ torsoRotation = Mathf.MoveTowards(torsoRotation, -playerFollow.localEulerAngles.y + 360.0f, Time.deltaTime * 90.0f); }
		else if(playerFollow.localEulerAngles.y >= 180.0f && playerFollow.localEulerAngles.y < 270.0f) 
		{ torsoRotation = Mathf.MoveTowards(torsoRotation, 90.0f, Time.deltaTime * 90.0f); }
		else if(playerFollow.localEulerAngles.y > 90.0f && playerFollow.localEulerAngles.y < 180.0f) 
		{ torsoRotation = Mathf.MoveTowards(torsoRotation, -90.0f, Time.deltaTime * 90.0f); }
		else
		{ torsoRotation = Mathf.MoveTowards(torsoRotation, 0.0f, Time.deltaTime * 90.0f); }





		// If the player is more than 5 degrees to either side, the turn rate eases toward ±50
		// degrees per second and shooting is cancelled. Otherwise the turn rate eases to zero.
		if(playerAlign <= -5.0f)
		{ moveRotate = Mathf.Lerp(moveRotate, -50.0f, Time.deltaTime * 10.0f); shoot = false; }
		else if(playerAlign >= 5.0f)
		{ moveRotate = Mathf.Lerp(moveRotate, 50.0f, Time.deltaTime * 10.0f); shoot = false; }
		else
		{ moveRotate = Mathf.Lerp(moveRotate, 0.0f, Time.deltaTime * 10.0f); }
		
		var checkDist = Vector2.Distance(new Vector2(player.position.x, player.position.z), new Vector2(transform.position.x, transform.position.z));
		// The enemy walks in only between 30 and 100 units. Closer or further, forward drive eases
		// to zero.
		if(checkDist >= 30.0f && checkDist <= 100.0f)
		{
			mover = Mathf.MoveTowards(mover, 2.0f, Time.deltaTime * 1.0f);
		}
		else if(checkDist <= 100.0f)
		{
			mover = Mathf.MoveTowards(mover, 0.0f, Time.deltaTime * 1.0f);
		}
		else
		{
			mover = Mathf.MoveTowards(mover, 0.0f, Time.deltaTime * 1.0f);
		}


		// This runs after the turn step, so it sets shoot again for offsets between 5 and 15
		// degrees that the turn step cleared.
		if(checkDist <= 50.0f && Mathf.Abs(playerAlign) <= 15.0f) { shoot = true; }

		if(incoming) { shield = true; }

		// x is the forward drive and y is the yaw rate in degrees per second; Update applies both.
		moveSpeed = new Vector2(mover, moveRotate);
	}

	/// <summary>
	/// Before 0.8 s into the clip, the object is held kinematic with its collider off. It is pulled
	/// to the right fire point at a speed that grows 50 per second, and the clip runs at 0.7 speed.
	/// At 0.8 s it is released toward the player once, and its collider returns from 1.0 s.
	/// </summary>
	void Catch()
	{

		GetComponent<Animation>().CrossFade("Catch");

		if(GetComponent<Animation>()["Catch"].time >= 0.8f)
		{


			if(catchtrown == false)
			{
				catchObj.GetComponent<Rigidbody>().isKinematic = false;
				// Dividing the offset by the distance makes it a unit vector, so the push is 5000
				// at any range.
				catchObj.GetComponent<Rigidbody>().AddForce((player.position - transform.position) / Vector3.Distance(player.position, transform.position) * 5000.0f);
				catchtrown = true;
				GetComponent<Animation>()["Catch"].speed = 1.0f;

				if(catchObj.name.Contains("Bomb"))
				{
					catchObj.gameObject.GetComponent<BombScript>().thrown = true;
					catchObj.GetComponent<Collider>().enabled = true;
				}
				if(catchObj.name.Contains("Missile"))
				{
					catchObj.gameObject.GetComponent<Missile>().thrown = true;
					catchObj.gameObject.GetComponent<Missile>().catching = false;
					catchObj.LookAt(player);
				}
			}

			if(GetComponent<Animation>()["Catch"].time >= 1.0f)
			{ catchObj.GetComponent<Collider>().enabled = true; }

			catchingFloat = 0.0f;
		}
		else
		{
			catchObj.GetComponent<Collider>().enabled = false;
			catchObj.GetComponent<Rigidbody>().isKinematic = true;
			catchingFloat += Time.deltaTime * 50.0f;
			catchObj.position = Vector3.MoveTowards(catchObj.position, firePosR.position, Time.deltaTime * catchingFloat);
			GetComponent<Animation>()["Catch"].speed = 0.7f;
			if(catchObj.name.Contains("Missile"))
			{
				catchObj.gameObject.GetComponent<Missile>().catching = true;
			}
		}
	}

	/// <summary>
	/// First turns in place at 45 degrees per second until the debris is within 5 degrees ahead.
	/// The Walk clip runs backward when turning left. Then it plays Throw, pulling the debris to
	/// debrisLoc from 0.6 to 1.4 s with speed rising 1000 per second. At 1.4 s it launches the
	/// debris once and enables its debrisScript. At the clip's end every debris flag resets and the
	/// reference is dropped.
	/// </summary>
	void ThrowDebris()
	{
		playerFollow.LookAt(debris);

		if(playerFollow.localEulerAngles.y > 5.0f && playerFollow.localEulerAngles.y < 180.0f && throwingDebris == false)
		{ 
			transform.Rotate(0.0f, Time.deltaTime * 45.0f, 0.0f);
			GetComponent<Animation>().CrossFade("Walk");
			GetComponent<Animation>()["Walk"].speed = 1.0f;
			debris.GetComponent<Rigidbody>().velocity = Vector3.zero;
		} 
		else if(playerFollow.localEulerAngles.y < 355.0f && playerFollow.localEulerAngles.y >= 180.0f && throwingDebris == false)
		{ 
			transform.Rotate(0.0f, -Time.deltaTime * 45.0f, 0.0f);
			GetComponent<Animation>().CrossFade("Walk");
			debris.GetComponent<Rigidbody>().velocity = Vector3.zero;
			GetComponent<Animation>()["Walk"].speed = -1.0f;
		} 
		else
		{
			GetComponent<Animation>().CrossFade("Throw");
			print(GetComponent<Animation>()["Throw"].time);
			throwingDebris = true;
			if(GetComponent<Animation>()["Throw"].time >= 0.6f && GetComponent<Animation>()["Throw"].time < 1.4f)
			{ 
				debris.GetComponent<Collider>().enabled = false;
				throwLerp += Time.deltaTime * 1000.0f;
		    	debris.position = Vector3.MoveTowards(debris.position, debrisLoc.position, Time.deltaTime * throwLerp);
			}
			else if(GetComponent<Animation>()["Throw"].time >= 1.4f && debrisThrown == false)
			{ 
				debris.GetComponent<Collider>().enabled = true;
				// The 5-unit lift is added before dividing by the distance, so the push is tilted
				// upward and not exactly 5000.
				debris.GetComponent<Rigidbody>().AddForce((player.position - transform.position + new Vector3(0.0f, 5.0f, 0.0f)) / Vector3.Distance(player.position, transform.position) * 5000.0f);
				debrisThrown = true;
				debris.gameObject.GetComponent<debrisScript>().enabled = true;
			}
			else if(GetComponent<Animation>()["Throw"].time >= GetComponent<Animation>()["Throw"].length)
			{ debris = null; throwDebris = false; throwLerp = 0.0f; throwingDebris = false; debrisThrown = false; }
		}
	}

	// Update is called once per frame
	void Update ()
	{
		// Only one behaviour runs per frame. Branches other than shooting clear the shot flags,
		// which cancels any prediction still pending.
		if(throwDebris == true && debris)
		{
			ThrowDebris();
		} 
		else if(catching == true && catchObj)
		{
			Catch();
			shotL = false;
			shotR = false;
			predict = false;
			predicted = false;
		}
		else if(shield)
		{
			Shield();
			shotL = false;
			shotR = false;
			predict = false;
			predicted = false;
		}
		else if(shoot) 
		{
			Shooting();
		}
		else 
		{
			shotL = false;
			shotR = false;
			predict = false;
			predicted = false;
			Move();
		}




		// While incoming stays set, shield is re-raised every frame. Only the shield fade-out
		// below clears incoming.
		if(incoming)
		{ shield = true; }

		// While shielding, the scale factor rises to 1 at 4 per second. The first frame sets full
		// alpha and plays the sound once. Afterward the factor continues to 2 in 0.25 s while
		// alpha fades. At 2, everything hides and resets.
		if(shield && shielding)
		{
			shieldActivate = Mathf.MoveTowards(shieldActivate, 1.0f, Time.deltaTime * 4.0f);
			ShieldCircle.GetComponent<Renderer>().enabled = true;
			ShieldGlow.GetComponent<Renderer>().enabled = true;
				
			if(!shieldAudioPlayed)
			{
				shieldAlpha = 1.0f;
				ShieldCircle.GetComponent<Renderer>().material.SetColor("_TintColor", new Color(1.0f, 1.0f, 1.0f, 1.0f));
				ShieldGlow.GetComponent<Renderer>().material.SetColor("_TintColor", new Color(1.0f, 0.2f, 0.6f, 1.0f));
				ShieldCircle.GetComponent<AudioSource>().Play();
				shieldAudioPlayed = true;
			}

			ShieldCircle.GetComponent<Collider>().enabled = true;

	    }
	    else if (ShieldCircle.GetComponent<Renderer>().enabled == true)
	    {
			shieldActivate = Mathf.MoveTowards(shieldActivate, 2.0f, Time.deltaTime * 4.0f);
			if(shieldActivate >= 2.0f)
			{ ShieldCircle.GetComponent<Renderer>().enabled = false; ShieldGlow.GetComponent<Renderer>().enabled = false; shieldAudioPlayed = false; shieldActivate = 0.0f; incoming = false; }
			shieldAlpha = Mathf.MoveTowards(shieldAlpha, 0.0f, Time.deltaTime * 4.0f);
			ShieldCircle.GetComponent<Renderer>().material.SetColor("_TintColor", new Color(1.0f, 1.0f, 1.0f, shieldAlpha));
			ShieldGlow.GetComponent<Renderer>().material.SetColor("_TintColor", new Color(1.0f, 0.2f, 0.6f, shieldAlpha));
			ShieldCircle.GetComponent<Collider>().enabled = false;

		}
		
		ShieldCircle.Rotate(0.0f, Time.deltaTime * 500.0f, 0.0f);
		ShieldGlow.LookAt(Camera.main.transform);
		// The shield is 6 units across when fully raised and 12 at the end of its fade.
		ShieldCircle.localScale = Vector3.one * 6.0f * shieldActivate;
			

		
		torso.localEulerAngles = new Vector3(torsoRotation, 0.0f, 0.0f);
		// ThrowDebris aims playerFollow at the debris, so it aims at the player only when there is
		// no debris.
		if(!throwDebris && !debris)
		{ playerFollow.LookAt(player); }

		
		// Converts yaw from 0–360 to a signed offset: 350 becomes -10.
		if(playerFollow.localEulerAngles.y <= 180.0f)
		{ playerAlign = playerFollow.localEulerAngles.y; }
		else
		{ playerAlign = playerFollow.localEulerAngles.y - 360.0f; }

		
		// mover 2 gives a relative force of (0, 10, 60), pushing the enemy up and forward.
		GetComponent<ConstantForce>().relativeForce = new Vector3(0.0f, moveSpeed.x * 5.0f, moveSpeed.x * 30.0f);
		transform.Rotate(0.0f, moveSpeed.y * Time.deltaTime, 0.0f);



		// Proximity alone starts a catch. Leaving range clears catchtrown, so the next object can
		// be thrown too.
		if(catchObj && Vector3.Distance(catchObj.position, transform.position) <= 10.0f)
		{
			catching = true;
		}
		else
		{
			catching = false;
			catchtrown = false;
		}

		// Samples the player position when prediction starts and again once 0.1 s has passed. dif
		// divided by timerLength is the player's velocity, and playerDist/100 is the laser's
		// flight time. For example, a player 50 units away moving 20 units per second is led by 10
		// units. The shot fires on the frame after the timer passes 0.1.
		if(predict == true)
		{
			if(predicted == true)
			{
				final = player.position;

				dif = final - initial;

				float playerDist = Vector3.Distance(transform.position, final);

				Vector3 predictPlayerDist = (playerDist / 100.0f / timerLength) * dif;
				aimer.position = final + predictPlayerDist;

				shootpos.LookAt(aimer);
				ShootLaser();
				predict = false;
				predicted = false;
			}

			if(predictInitial == false)
			{
				initial = player.position;
				predictInitial = true;
			}

			timerLength += Time.deltaTime;

			if(timerLength >= 0.1f)
			{ predicted = true; }
		}
		else
		{
			timerLength = 0.0f;
			predictInitial = false;
		}

		// The muzzle flash grows as it fades: its scale factor is (1 − alpha) × 0.14, reaching
		// 0.14 at zero. The negative z flips it.
		fireBurstAlpha = Mathf.MoveTowards(fireBurstAlpha, 0.0f, Time.deltaTime * 2.0f);
		if(fireBurstAlpha > 0.0f)
		{
			fireBurst.LookAt(player);
			fireBurst.GetComponent<Renderer>().enabled = true;
			fireBurst.GetComponent<Renderer>().material.SetColor("_Color", new Color(1.0f, 1.0f, 1.0f, fireBurstAlpha));
			fireBurst.localScale = new Vector3(1.0f, 1.0f, -1.0f) * (1.0f - fireBurstAlpha) * 0.14f;
		}
		else
		{
			fireBurst.GetComponent<Renderer>().enabled = false;
		}

		if(health <= 0.0f)
		{ death = true; }

		// On death, sends Death, spawns a size-1 pickup and an explosion, then removes the parent
		// hierarchy.
		if(death)
		{
			transform.SendMessage("Death");
			GameObject StarPickup = Instantiate(pickup, transform.position, Quaternion.identity) as GameObject;
			StarPickup.GetComponent<PickupScript>().pickupSize = 1;
			Instantiate(deathExplode, transform.position, transform.rotation);
			Destroy(transform.parent.gameObject);
		}
	}
	
}
