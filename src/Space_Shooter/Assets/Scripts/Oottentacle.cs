/*
 * Controls one boss tentacle. It yaws toward the player, and each frame its flags choose one
 * animation (hit, emerge, damage, hide, shoot) or a reset. OotholusMove sets emerge and
 * emergeTimer to bring it out and rest to make it hide, and reads emerge, emergeTimer and death to
 * decide its own state. At zero health it drops a pickup and retracts with full health restored;
 * once the master's health is also gone, it explodes and disables itself.
 */
using UnityEngine;

public class Oottentacle : MonoBehaviour {
	public Renderer[] parts;
	public Material BasicM;
	public Material hurtM;
	public float hurtTimer;
	public float flashTimer;
	public bool flash;
	public float emergeTimer;
	public OotholusMove master;
	public Transform player;
	public float health;
	public float maxHealth;
	public bool hit;
	public bool emerge;
	public bool emerged;
	public bool hide;
	public Transform tentacleRotate;
	public Vector3 playerFollowLerp;
	public Transform playerFollow;
	public float fireTimer;
	public bool fire;
	public GameObject laser;
	public Transform firePos;
	public Collider collide;
	public OotHealth masterHealth;
	public GameObject explode;
	public bool death;
	public GameObject pickup;
	public bool pickupCreated;
	// Use this for initialization
	void Start () {
		health = maxHealth;
		player = GameObject.Find ("ShipControl").transform;
		playerFollowLerp = transform.position;
		// Per-tentacle material copies keep the flash on this tentacle only; hurtM borrows the
		// base texture so the flash keeps the pattern.
		BasicM = Instantiate(parts[0].material) as Material;
		hurtM = Instantiate (hurtM) as Material;
		hurtM.SetTexture("_MainTex", BasicM.mainTexture);
		for (int i = 0; i<parts.Length; i++)
			{
			parts[i].material = BasicM;
			}
	}
	
	void Shoot(){
		GameObject beam = Instantiate (laser, firePos.position+firePos.TransformDirection (Vector3.up)*5, firePos.rotation) as GameObject;
		beam.GetComponent<Collider>().enabled = true;
		} 
	
	void Update () {
	if (master.rest && emerge) {hide = true; }
	playerFollow.LookAt (playerFollowLerp);
		playerFollowLerp = Vector3.MoveTowards (playerFollowLerp, player.position, Time.deltaTime*30);
		tentacleRotate.localEulerAngles = new Vector3 (0,playerFollow.localEulerAngles.y,0);
		tentacleRotate.Rotate (0,180,0);
		// emergeTimer counts down to 0, and emerging waits for that.
		emergeTimer = Mathf.MoveTowards(emergeTimer, 0, Time.deltaTime);
		if (health<=0)
				{
				// pickupCreated resets once health is restored, so each later death drops another
				// size-1 pickup.
				emerge = false;
				if (!pickupCreated)
						{ 
					GameObject picks = Instantiate(pickup, transform.position, Quaternion.identity) as GameObject;
						picks.GetComponent<PickupScript>().pickupSize = 1;
						pickupCreated = true; 
						}
				}
			else
				{ pickupCreated = false; }
		if (hit && health>0 && emerged) 
				{
						GetComponent<Animation>().CrossFade("Hit");
						if (GetComponent<Animation>()["Hit"].time>=GetComponent<Animation>()["Hit"].length){ hit = false; GetComponent<Animation>().Stop(); }
				}
		else if(emerge && !emerged &  emergeTimer==0)
				{
					GetComponent<Animation>().CrossFade("Emerge");
				GetComponent<Animation>()["Emerge"].speed = 1;
						// The collider turns on only when the Emerge clip completes.
						if (GetComponent<Animation>()["Emerge"].time>=GetComponent<Animation>()["Emerge"].length){ collide.enabled = true; emerged = true; GetComponent<Animation>().Stop();}
							}
				else if (emerged && !emerge)
						{
					GetComponent<Animation>().CrossFade("Damage");
						if (GetComponent<Animation>()["Damage"].time>=GetComponent<Animation>()["Damage"].length){ collide.enabled = false; emerged = false;  }
						}
					else if (hide )
						{
						GetComponent<Animation>().CrossFade("Emerge");
						// Emerge plays backwards, and hiding ends when its time reaches 0.
						GetComponent<Animation>()["Emerge"].speed = -1;
						collide.enabled = false;
					if (GetComponent<Animation>()["Emerge"].time<=0){ emerge = false; emerged = false; hide = false; GetComponent<Animation>().Stop();}
						}
					else if (emerge && emerged)
						{
					GetComponent<Animation>()["Emerge"].time =  GetComponent<Animation>()["Emerge"].length;
						if(Vector3.Distance(transform.position, player.position)<=50)
								{
						// Within 50 units the random fire clock runs twice as fast. At 20 it plays
						// Shoot, spawns one beam 0.35 s in (fire prevents a second), and resets
						// when the clip ends.
						fireTimer+= Time.deltaTime*Random.value/Random.value*2;

								}
						else
								{ fireTimer+= Time.deltaTime*Random.value/Random.value; }
						if(fireTimer>=20)
								{
						GetComponent<Animation>().CrossFade("Shoot");
							if (!fire && GetComponent<Animation>()["Shoot"].time>=0.35)
										{
										Shoot ();
										fire = true;
									}
						if (GetComponent<Animation>()["Shoot"].time>=GetComponent<Animation>()["Shoot"].length)
									{ fireTimer = 0; fire = false; GetComponent<Animation>().Stop();  }
								}
				collide.enabled = true;
					}
				else if (!emerge && !emerged){ hit = false; GetComponent<Animation>().Play("Emerge"); GetComponent<Animation>()["Emerge"].time = 0;health = maxHealth; collide.enabled = false;}
		if (hurtTimer>0)
			{
			hurtTimer-=Time.deltaTime;
			flashTimer+=Time.deltaTime;
			// The flash period .01/hurtTimer lengthens as hurt time runs out: 0.01 s with 1 s
			// left, 0.1 s with 0.1 s left.
			if (flashTimer>=.01/hurtTimer)
					{
					if (flash)
								{
							for (int i = 0; i<parts.Length; i++)
								{
								parts[i].material = hurtM;
								}
							flash = false;
						}
					else
								{
							for (int i = 0; i<parts.Length; i++)
								{
								parts[i].material = BasicM;
								}
							flash = true;
						GetComponent<AudioSource>().Play ();
						GetComponent<AudioSource>().pitch = hurtTimer*2+1;
							}
					flashTimer= 0;
					}
			if (hurtTimer<=0)
						{
					for (int i = 0; i<parts.Length; i++)
						{
						parts[i].material = BasicM;
						}
					flash = false;
						}
			}
		// Final death needs both the master's health and this tentacle's health at zero.
		if (masterHealth.health<=0 && health<=0)
				{
				Instantiate (explode, transform.position, Quaternion.identity);
				Destroy(parts[0].gameObject);
				death = true;
				enabled = false;
				GetComponent<Animation>().Stop();
				}
		// The tag is Enemy while out or emerging and Terrain while hidden.
		if (emerge || emerged){ transform.tag = "Enemy"; }else{ transform.tag = "Terrain"; }
		}
}
