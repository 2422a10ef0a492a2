/*
 * Runs a boss that moves between five stations: pos is the station it stands at and toPos the one
 * it heads for. Update calls the method for pos each frame. That method chooses toPos from its
 * timers, the player's bearing and distance, and the damage flags written by DragonHeart, then
 * plays the move clip and sets pos when the clip ends. Update zeroes both timers while pos and
 * toPos differ. Firing is either a six-shot volley at station 1 or a predict request that Update
 * turns into one lead-aimed shot. After four emptied bars the boss goes to station 3 and Death
 * runs.
 */
using UnityEngine;

public class DargonMove : MonoBehaviour {
	/// <summary>
	/// Found by name in Start and used as the target for aiming, bearing and distance.
	/// </summary>
	public Transform player;
	/// <summary>
	/// Station the boss is at: 0 UnderLava, 1 Middle, 2 wall, 3 Side1, 4 Side2. toPos is the
	/// station it is going to, and any mismatch zeroes both timers in Update.
	/// </summary>
	public int pos;
	public int toPos;
	/// <summary>
	/// lavaJump is true for the length of one lava-jump clip. lavaJumpInt counts the jumps done
	/// this visit and is compared with damagedInt.
	/// </summary>
	public bool lavaJump;
	public int lavaJumpInt;
	public bool fire;
	public bool fired;
	public float fireTimer;
	public float idleTimer;
	/// <summary>
	/// Shots already fired in the current FireLarge volley, from 0 to 6; reset whenever fire is
	/// false.
	/// </summary>
	public int largeFireInt;
	
	public Transform lavaJumpRotater;
	public float lavaJumpRotate;
	
	public Rigidbody fireBall;	
	public Transform firePos;
	public DragonfireballFall fireFall;
	
	public Transform aimer;
	/// <summary>
	/// predict asks Update for an aimed shot. predictInitial marks that the first player sample is
	/// taken, and predicted marks that 0.1 s has passed.
	/// </summary>
	public bool predict;
	public bool predicted;
	public bool predictInitial;
	public float predictTimer;
	
	/// <summary>
	/// Player positions at the start and end of the sample window and their difference, used to
	/// lead the shot.
	/// </summary>
	public Vector3 initial;
	public Vector3 final;
	public Vector3 dif;
	
	/// <summary>
	/// Seconds since the current sample window opened.
	/// </summary>
	public float timerLength;
	
	public Transform PlayerFollow;
	/// <summary>
	/// Signed yaw of PlayerFollow after its 90 degree turn, folded into -180..180 in Update.
	/// </summary>
	public float followRotation;
	/// <summary>
	/// Player distance on the XZ plane only, ignoring height.
	/// </summary>
	public float playerDis;
	
	public bool beingDamaged;
	public bool damaged;
	/// <summary>
	/// damagedInt counts the emptied health bars as written by DragonHeart. damagedIntset is the
	/// value last passed to SetSpeeds.
	/// </summary>
	public int damagedInt;	
	public int damagedIntset;
	/// <summary>
	/// Timer rate scale set by SetSpeeds. UnderLava divides by it, while every other station
	/// multiplies by it.
	/// </summary>
	public float damagedSpeed;
	/// <summary>
	/// growl requests a growl sound. growPlayed limits it to one play until growl drops back to
	/// false.
	/// </summary>
	public bool growl;
	public bool growPlayed;
	
	/// <summary>
	/// Sent Destroy in index order during Death.
	/// </summary>
	public Transform[] rocks;
	public float rocksDestroyTimer;
	public bool rocksDestroyed;
	public GameObject dragonEnd;
	
	public GameObject HeartExplode;
	bool heartExploded;
	public Transform heart;
	
	bool jumpGrowlPlayed;
	
	public Transform orb;
	public Transform orbPos;
	
	void Start () {
		player = GameObject.Find("ShipControl").transform;
	}

	/// <summary>
	/// Plays the fire sound pitched 1.3 to 1.8 at station 1 and 1.0 to 1.5 elsewhere, then spawns a
	/// fireball at firePos aimed at aimer.
	/// </summary>
	void FireBallFire(){
		firePos.GetComponent<AudioSource>().Play();
		if (pos == 1){
			firePos.GetComponent<AudioSource>().pitch = Random.value * 0.5f + 1.3f;
		}
		else{
			firePos.GetComponent<AudioSource>().pitch = Random.value * 0.5f + 1.0f;
		}
		Rigidbody fireBallClone = Instantiate(fireBall,firePos.position, firePos.rotation) as Rigidbody;
		fireBallClone.transform.LookAt(aimer);
		// Forward times 100 in local space becomes a world velocity of length 100 along the ball's
		// facing. The same 100 appears in the lead formula in Update.
		fireBallClone.velocity = fireBallClone.transform.TransformDirection(Vector3.forward * 100);
		fireBallClone.name = "FireBall";
	}
	
	/// <summary>
	/// Called every frame while fire is set at station 1. It fires six shots once FireLarge passes
	/// 3.2, 3.6, 3.9, 4.3, 4.6 and 5.0 s, each with aimer 10 above firePos and z stepped from -5 to
	/// 3.7, so the shots sweep an arc. The else-if chain and largeFireInt allow one shot per frame:
	/// at time 3.7 with largeFireInt 1, the first branch fails its count test and the second fires
	/// shot two. Shots skipped by a long frame follow on later frames.
	/// </summary>
	void LargeFire(){
		
		float delay = 2.2f;
		if (GetComponent<Animation>()["FireLarge"].time >= delay + 1.0f && largeFireInt < 1){
			aimer.position = firePos.position + new Vector3(0,10,-5);
			FireBallFire();
			largeFireInt++;
		}
		else if (GetComponent<Animation>()["FireLarge"].time >= delay + 1.4 && largeFireInt < 2){
			aimer.position = firePos.position + new Vector3(0,10,-2);
			FireBallFire();
			largeFireInt++;
		}
		else if (GetComponent<Animation>()["FireLarge"].time >= delay + 1.7 && largeFireInt < 3){
			aimer.position = firePos.position + new Vector3(0,10,-1);
			FireBallFire();
			largeFireInt++;
		}
		else if (GetComponent<Animation>()["FireLarge"].time >= delay + 2.1 && largeFireInt < 4){
			aimer.position = firePos.position + new Vector3(0,10,0);
			FireBallFire();
			largeFireInt++;
		}
		else if (GetComponent<Animation>()["FireLarge"].time >= delay + 2.4 && largeFireInt < 5){
			aimer.position = firePos.position + new Vector3(0,10,2);
			FireBallFire();
			largeFireInt++;
		}
		else if (GetComponent<Animation>()["FireLarge"].time >= delay + 2.8 && largeFireInt < 6){
			aimer.position = firePos.position + new Vector3(0,10,3.7f);
			FireBallFire();
			largeFireInt++;
		}
	}
	
	/// <summary>
	/// Keeps the boss under lava. After damage it makes one lava jump per emptied bar, each 2
	/// scaled seconds apart, then surfaces at 5; undamaged, it surfaces after 4. Surfacing sets
	/// toPos to 1, and the Emerge clip then moves pos to 1.
	/// </summary>
	void UnderLava() {
		// Dividing makes the waits longer as damage grows: at a scale of 1.5, the 2 s mark takes 3
		// s of real time.
		idleTimer+= Time.deltaTime/damagedSpeed;
		
		if (damaged && idleTimer > 2.0f){
			// Example: damagedInt 2 gives two jumps. Each finished jump raises lavaJumpInt and
			// zeroes idleTimer, so the third check fails and the 5 s branch takes over.
			if (toPos == 0 && !lavaJump && lavaJumpInt < damagedInt){
				lavaJump = true;
				// Random yaw, applied through lavaJumpRotater in Update while the boss stays at
				// station 0.
				lavaJumpRotate = Random.value*360;
			}
			else if (idleTimer >= 5.0f && toPos == 0 && lavaJumpInt >= damagedInt){
				toPos = 1;
			}
		}
		else if (!damaged && idleTimer > 4.0f && toPos == 0){
			toPos = 1;
		}
		
		if (lavaJump){
			GetComponent<Animation>().Play("LavaJump");
			GetComponent<Animation>()["LavaJump"].speed = 0.8f;
			// The growl starts once per jump and is re-armed when the jump ends.
			if (!jumpGrowlPlayed){
				jumpGrowlPlayed = true;
				PlayerFollow.GetComponent<AudioSource>().pitch = (Random.value * 0.2f) + 1.5f;
				PlayerFollow.GetComponent<AudioSource>().volume= 1.0f;
				PlayerFollow.GetComponent<AudioSource>().Play();
			}
			// A clip counts as finished once its time is within 0.1 s of its length; the same test
			// ends every move in this class.
			if (GetComponent<Animation>()["LavaJump"].time >= GetComponent<Animation>()["LavaJump"].length - 0.1f){
				jumpGrowlPlayed = false;
				lavaJump = false;
				// Rewound so the end test above does not trip at once on the next jump.
				GetComponent<Animation>()["LavaJump"].time = 0.0f;
				GetComponent<Animation>().Stop();
				lavaJumpInt++;
				idleTimer= 0.0f;
			}
		}
		else{
			if (toPos > 0){
				growl = true;
				GetComponent<Animation>().Play("Emerge");
				if (GetComponent<Animation>()["Emerge"].time >= GetComponent<Animation>()["Emerge"].length - 0.1f){
					pos = 1;
					growl = false;
					jumpGrowlPlayed = false;
					// Clears the jump count so the next visit under lava starts from zero.
					lavaJumpInt = 0;
				}
			}
		}
	}
	
	/// <summary>
	/// If damage arrives while the timer is between 2 and 3 scaled seconds, starts the six-shot
	/// volley. Undamaged, it leaves for the wall after 4 s, and the 5 s check forces the move even
	/// mid-volley.
	/// </summary>
	void Middle() {
		idleTimer+= Time.deltaTime*damagedSpeed;
		
		if (damaged && idleTimer >= 2.0f && idleTimer <= 3.0f && toPos == 1 && !fire){
			fire = true;
			// Clearing damaged here also lets DragonHeart take damage again, since it copies this
			// flag back each frame and Hit skips damage while the flag is set.
			damaged = false;
			growl = true;
		}
		else{
			growl = false;
		}
		
		// If the boss is already leaving, the damage is dropped without a volley.
		if (damaged && idleTimer >= 2.0f && idleTimer <= 3.0f && toPos != 1 && !fire){
			damaged = false;
		}
		
		if (!damaged && idleTimer >= 4.0f && toPos == 1 && !fire){
			toPos = 2;
		}
		
		if (fire){
			LargeFire();
			GetComponent<Animation>().CrossFade("FireLarge");
			if (GetComponent<Animation>()["FireLarge"].time >= GetComponent<Animation>()["FireLarge"].length - 0.1f){
				fire = false;
				// Once the volley clip ends, fireFall is sent a Fire message.
				fireFall.SendMessage("Fire");
			}
		}
		else{
			if (toPos != 1){
				growl = true;
				GetComponent<Animation>().CrossFade("MidJump");
				// MidJump runs first, then MidJumpLand, and only after that does pos become 2.
				if (GetComponent<Animation>()["MidJump"].time >= GetComponent<Animation>()["MidJump"].length - 0.1f){
					GetComponent<Animation>().CrossFade("MidJumpLand");
					if (GetComponent<Animation>()["MidJumpLand"].time >= GetComponent<Animation>()["MidJumpLand"].length - 0.1f){
						pos = 2;
					}
				}
			}
			else{
				GetComponent<Animation>().CrossFade("MidIdle");
			}
		}
		if (idleTimer >= 5.0f){
			toPos = 2;	
		}
	}
	
	/// <summary>
	/// Fires at most every 2 scaled seconds, and only when the player is within 75 degrees of the
	/// facing and at least 10 away. The else-if chain picks station 3 when the player is far to
	/// either side, close ahead, the heart is being hit, or after 10 s; it dives to 0 when damaged.
	/// None of these moves happen while fire is set.
	/// </summary>
	void wall() {
		fireTimer += Time.deltaTime * damagedSpeed;
		
		if (toPos == 2 && fireTimer >= 2.0f && pos == 2 && Mathf.Abs(followRotation) < 75.0f && playerDis >= 10.0f){
			fire = true;
			fireTimer = 0.0f;
			growl = true;
		}
		else{
			growl = false;
		}
		
		// && binds tighter than ||, so this holds two alternatives: a bearing of 60 or more, or
		// the heart being hit.
		if (idleTimer >= 2.0f && followRotation >= 60.0f && toPos == 2 && !fire || beingDamaged && idleTimer >= 2.0f && toPos == 2 && !fire){
			toPos = 3;
		}
		else if (idleTimer >= 2.0f && followRotation <= -75.0f && toPos == 2 && !fire){
			toPos = 3;
		}
		else if (idleTimer >= 2.0f && Mathf.Abs(followRotation) <= 45.0f && toPos == 2 && !fire && playerDis <= 30){
			toPos = 3;
		}
		else if (idleTimer >= 10.0f && toPos == 2 && !fire){
			toPos = 3;	
		}
		else if (damaged && toPos == 2 && !fire){
			toPos = 0;	
		}
		
		idleTimer += Time.deltaTime * damagedSpeed;
		
		if (fire){
			GetComponent<Animation>().CrossFade("WallFire");
			if (GetComponent<Animation>()["WallFire"].time >= GetComponent<Animation>()["WallFire"].length - 0.1f){
				fire = false;
			}
			// At clip time 0.2, predict starts the lead-aimed shot in Update; fired stops it
			// repeating until fire ends.
			if (GetComponent<Animation>()["WallFire"].time >= 0.2 && !fired){
				predict = true;
				fired = true;
			}
		}
		else {
			if (toPos == 0){
				GetComponent<Animation>().CrossFade("WallDive");
				if (GetComponent<Animation>()["WallDive"].time >= GetComponent<Animation>()["WallDive"].length - 0.1f){
					pos = 0;
				}
			}
			else {
				if (toPos != 2){
					GetComponent<Animation>().CrossFade("Wall-Side1Jump");
					if (GetComponent<Animation>()["Wall-Side1Jump"].time >= GetComponent<Animation>()["Wall-Side1Jump"].length - 0.1f){
						pos = 3;
					}
				}
				else{
					GetComponent<Animation>().CrossFade("WallIdle");
					GetComponent<Animation>()["WallIdle"].speed = 0.1f;
				}
			}
		}
	}
	
	/// <summary>
	/// Same pattern as wall, but fires only beyond 20 units. A bearing of 75 to 120, 120 or more
	/// either way, a hit heart, or 12 s sends it to 4. A bearing of -75 to -120, or a close player
	/// ahead, sends it to 1. Damage sends it to 0.
	/// </summary>
	void Side1() {
		fireTimer += Time.deltaTime * damagedSpeed;
		
		if (toPos == 3 && fireTimer >= 2.0f && pos == 3 && Mathf.Abs(followRotation) < 75.0f && playerDis > 20.0f){
			fire = true;
			fireTimer = 0.0f;
			growl = true;
		}
		else{
			growl = false;
		}
		
		if (idleTimer >= 2.0f && followRotation >= 75.0f && followRotation < 120.0f && toPos == 3 && !fire || beingDamaged && idleTimer >= 2.0f && toPos == 3 && !fire){
			toPos = 4;
		}
		else if (idleTimer >= 2.0f && followRotation <= -75.0f && followRotation > -120.0f && toPos == 3 && !fire){
			toPos = 1;
		}
		else if (idleTimer >= 2.0f && Mathf.Abs(followRotation) >= 120.0f && toPos == 3 && !fire){
			toPos = 4;
		}
		else if (idleTimer >= 2.0f && Mathf.Abs(followRotation) <= 75.0f && toPos == 3 && !fire && playerDis <= 30){
			toPos = 1;		
		}
		else if (idleTimer >= 12.0f && toPos == 3 && !fire){
			toPos = 4;	
		}
		else if (damaged && toPos == 3 && !fire){
			toPos = 0;	
		}
		
		idleTimer += Time.deltaTime * damagedSpeed;
		
		if (fire){
			GetComponent<Animation>().CrossFade("Side1Fire");
			if (GetComponent<Animation>()["Side1Fire"].time >= GetComponent<Animation>()["Side1Fire"].length - 0.1f){
				fire = false;
			}
			
			// Here the predicted shot starts at clip time 0.6.
			if (GetComponent<Animation>()["Side1Fire"].time >= 0.6 && !fired){
				predict = true;
				fired = true;
			}
		}
		else {
			if (toPos == 0){
				GetComponent<Animation>().CrossFade("Side1Dive");
				if (GetComponent<Animation>()["Side1Dive"].time >= GetComponent<Animation>()["Side1Dive"].length - 0.1f){
					pos = 0;
				}
			}
			else {
				if (toPos > 3){
					GetComponent<Animation>().CrossFade("Side1Run");
					GetComponent<Animation>()["Side1Run"].speed = 0.75f;
					if (GetComponent<Animation>()["Side1Run"].time >= GetComponent<Animation>()["Side1Run"].length - 0.1f){
						pos = 4;
					}
				}
				else{
					if (toPos == 2){
						GetComponent<Animation>().CrossFade("Side1-WallJump");
						if (GetComponent<Animation>()["Side1-WallJump"].time >= GetComponent<Animation>()["Side1-WallJump"].length - 0.1f){
							pos = 2;
						}
						
					}
					else if (toPos == 1){
						GetComponent<Animation>().CrossFade("Side1-MidJump");
						// Growls from 0.2 s into the jump until landing sets pos to 1.
						if (GetComponent<Animation>()["Side1-MidJump"].time >= 0.2){
							growl = true;
						}
						if (GetComponent<Animation>()["Side1-MidJump"].time >= GetComponent<Animation>()["Side1-MidJump"].length - 0.1f){
							pos = 1;
							growl = false;
						}
					}
					else{
						GetComponent<Animation>().CrossFade("Side1Idle");
					}
				}
			}
		}
	}
	
	/// <summary>
	/// Every exit leads to station 2 except damage, which dives to 0. The idle limit is 12.7 s, and
	/// it fires under the same angle and 10-unit rule as the wall.
	/// </summary>
	void Side2() {
		fireTimer += Time.deltaTime * damagedSpeed;
		
		if (toPos == 4 && fireTimer >= 2.0f && pos == 4 && Mathf.Abs(followRotation) < 75.0f && playerDis >= 10.0f){
			fire = true;
			fireTimer = 0.0f;
			growl = true;
		}
		else{
			growl = false;
		}
		
		if (idleTimer >= 2.0f && followRotation >= 75.0f && followRotation < 120.0f && toPos == 4 && !fire || beingDamaged && idleTimer >= 2.0f && toPos == 4 && !fire){
			toPos = 2;
		}
		else if (idleTimer >= 2.0f && followRotation <= -75.0f && followRotation > -120.0f && toPos == 4 && !fire){
			toPos = 2;
		}
		else if (idleTimer >= 2.0f && Mathf.Abs(followRotation) >= 120.0f && toPos == 4 && !fire){
			toPos = 2;
		}
		else if (idleTimer >= 2.0f && Mathf.Abs(followRotation) <= 75.0f && toPos == 4 && !fire && playerDis <= 30){
			toPos = 2;		
		}
		else if (idleTimer >= 12.7 && toPos == 4 && !fire){
			toPos = 2;	
		}
		else if (damaged && toPos == 4 && !fire){
			toPos = 0;	
		}
		
		idleTimer += Time.deltaTime * damagedSpeed;
		
		if (fire){
			GetComponent<Animation>().CrossFade("Side2Fire");
			if (GetComponent<Animation>()["Side2Fire"].time >= GetComponent<Animation>()["Side2Fire"].length - 0.1f){
				fire = false;
			}
			
			// Here the predicted shot starts at clip time 0.4.
			if (GetComponent<Animation>()["Side2Fire"].time >= 0.4 && !fired){
				predict = true;
				fired = true;
			}
		}
		else {
			if (toPos == 0){
				GetComponent<Animation>().CrossFade("Side2Dive");
				if (GetComponent<Animation>()["Side2Dive"].time >= GetComponent<Animation>()["Side2Dive"].length - 0.1f){
					pos = 0;
				}
			}
			else {
				if (toPos != 4){
					GetComponent<Animation>().CrossFade("Side2-WallJump");
					// Side2-WallJump chains into MidJumpLand before pos becomes 2.
					if (GetComponent<Animation>()["Side2-WallJump"].time >= GetComponent<Animation>()["Side2-WallJump"].length - 0.1f){
						GetComponent<Animation>().CrossFade("MidJumpLand");
						if (GetComponent<Animation>()["MidJumpLand"].time >= GetComponent<Animation>()["MidJumpLand"].length - 0.1f){
							pos = 2;
						}
					}
				}
				else{
					
					GetComponent<Animation>().CrossFade("Side2Idle");
				}
			}
		}
	}
	
	/// <summary>
	/// Maps damagedInt 1, 2 and 3 to 1.1, 1.25 and 1.5, and any other value, including 0 and 4 or
	/// more, to 1.0. It then scales the move and fire clips by that value. Update calls it only
	/// when damagedInt changes.
	/// </summary>
	void SetSpeeds(){
		if (damagedInt == 1){
			damagedSpeed = 1.1f;
		}
		else if (damagedInt == 2){
			damagedSpeed = 1.25f;
		}
		else if (damagedInt == 3){
			damagedSpeed = 1.5f;
		}
		else{
			damagedSpeed = 1.0f;
		}
		GetComponent<Animation>()["MidJump"].speed = damagedSpeed;
		GetComponent<Animation>()["MidJumpLand"].speed = damagedSpeed;
		GetComponent<Animation>()["WallFire"].speed = damagedSpeed;
		GetComponent<Animation>()["Wall-Side1Jump"].speed = damagedSpeed;
		GetComponent<Animation>()["Side1Fire"].speed = damagedSpeed;
		GetComponent<Animation>()["Side1-WallJump"].speed = damagedSpeed;
		GetComponent<Animation>()["Side1Run"].speed = damagedSpeed;
		GetComponent<Animation>()["Side2Fire"].speed = damagedSpeed;
		GetComponent<Animation>()["Side2-WallJump"].speed = damagedSpeed;
		GetComponent<Animation>()["Emerge"].speed = damagedSpeed;
		GetComponent<Animation>()["Side1-MidJump"].speed = damagedSpeed;
		GetComponent<Animation>()["Death"].speed = 0.8f;
	}
	
	/// <summary>
	/// Runs every frame once damagedInt is 4 or more and the boss is at station 3.
	/// </summary>
	void Death(){
		GetComponent<Animation>().CrossFade("Death");
		if (!rocksDestroyed && GetComponent<Animation>()["Death"].time >= 3.0f){
			// Grows by about 10 per second on average, since the sum of two random values averages
			// 1.
			rocksDestroyTimer+= Time.deltaTime * (Random.value + Random.value) * 10;
			for(int i = 0; i < rocks.Length; i++){
				// Every rock whose index is at most the whole part of the timer is sent Destroy,
				// so rocks go in order and keep receiving it each frame. The timer stops just past
				// 23, which reaches index 23.
				if ((int)rocksDestroyTimer >= i){
					rocks[i].SendMessage("Destroy");
				}
			}
			if (rocksDestroyTimer > 23.0f){
				rocksDestroyed = true;
				growl = true;
			}	
		}
		
		// Turns on the end sequence from 1 s into the Death clip.
		if (!rocksDestroyed && GetComponent<Animation>()["Death"].time >= 1.0f){
			dragonEnd.SetActive(true);
		}
		
		// At 5 s the heart is swapped for the explosion once and the orb is destroyed, which makes
		// the orb test in Update fail from then on.
		if (GetComponent<Animation>()["Death"].time >= 5.0f && !heartExploded){
			Instantiate(HeartExplode,heart.position,Quaternion.identity);
			heartExploded = true;
			heart.gameObject.SetActive(false);
			
			Destroy(orb.gameObject);
		}
	}
	
	void Update () {
		// A destroyed Unity object tests false, so this stops once Death removes the orb.
		if (orb){
			orb.position = orbPos.position;
		}
		PlayerFollow.LookAt(player);
		// PlayerFollow faces the player and then turns 90 degrees, so followRotation measures the
		// bearing in that turned frame.
		PlayerFollow.Rotate(0,90,0);
		followRotation = PlayerFollow.localEulerAngles.y;
		// Folds 0..360 into -180..180: for example, 300 becomes -60.
		if (followRotation > 180){
			followRotation -= 360;
		}
		
		playerDis = Vector2.Distance(new Vector2(PlayerFollow.position.x, PlayerFollow.position.z), new Vector2(player.position.x, player.position.z));
		
		// Death replaces the normal stations once four bars are emptied and the boss stands at
		// station 3.
		if (pos == 3 && damagedInt >= 4){
			Death ();
		}
		else {
			if (pos == 0){
				UnderLava();
			}
			else if (pos == 1){
				Middle();
			}
			else if (pos == 2){
				wall();
			}
			else if (pos == 3){
				Side1();
			}
			else if (pos == 4){
				Side2();
			}
		}
		
		// Keeps steering the boss to station 3 so that it reaches the Death branch.
		if (damagedInt >= 4){
			toPos = 3;
		}
		
		if (pos == 0 && toPos == 0){
			lavaJumpRotater.localEulerAngles = new Vector3(0,lavaJumpRotate,0);
		}
		else{
			lavaJumpRotater.localEulerAngles = Vector3.zero;	
		}
		
		// Re-arms the single predicted shot and the volley count for the next fire.
		if (!fire){
			fired = false;
			largeFireInt = 0;
		}
		
		// The first frame stores the player position, predicted is set after 0.1 s, and the
		// following frame fires and clears predict.
		if (predict){
			if (predicted){
				final = player.position;
				dif = final - initial;
				float d = Vector3.Distance(transform.position, final);
				// dif over timerLength estimates the player's velocity, and d/100 the flight time
				// at speed 100, giving d/(timerLength*100)*dif. With d 50 and timerLength 0.1, the
				// aim point lands 5 times the sampled movement ahead.
				Vector3 add = (d/(timerLength*100)) * dif;
				aimer.position = final + add;
				FireBallFire();
				predict = false;
				predicted = false;
			}
			if (!predictInitial){
				
				initial = player.position;
				predictInitial = true;
			}
			timerLength += Time.deltaTime;
			
			if (timerLength >= 0.1){
				predicted = true;
			}
		}
		else{
			timerLength = 0.0f;
			predictInitial = false;
			predicted = false;	
		}

		// The timers run only while the boss is settled at its target station.
		if (pos != toPos){
			idleTimer = 0.0f;
			fireTimer = 0.0f;
		}
		
		if (damagedIntset != damagedInt){
			SetSpeeds();
			damagedIntset = damagedInt;
		}
		
		// Firing growls are pitched 1.5 to 1.7 at half volume; the others are pitched 0.7 to 1.0
		// at full volume.
		if (growl && !growPlayed){
			if (fire == true){
				PlayerFollow.GetComponent<AudioSource>().pitch = (Random.value * 0.2f) + 1.5f;
				PlayerFollow.GetComponent<AudioSource>().volume= 0.5f;
			}
			else{
				PlayerFollow.GetComponent<AudioSource>().pitch = (Random.value * 0.3f) + 0.7f;
				PlayerFollow.GetComponent<AudioSource>().volume= 1.0f;
			}
			PlayerFollow.GetComponent<AudioSource>().Play();
			growPlayed = true;
		}
		else if (!growl){
			growPlayed = false;	
		}
	}
}
