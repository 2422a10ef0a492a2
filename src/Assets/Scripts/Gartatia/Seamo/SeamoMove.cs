/*
 * Drives the boss neck through a surface phase and a water phase and times its aimed shots. Update
 * plays the muzzle glow, switches the boss on once the battle cutscene state allows it, and then
 * calls WaterMove while inWater or NormalMove otherwise. Either move method can set predict, and
 * the second half of Update turns that into a shot: it samples the player, waits 0.1 s,
 * extrapolates the player's motion and calls Fire. Flags such as dive, underWater, aboveWater,
 * waterDive and emerge form the water-phase state machine. It reads health and beenHurt from
 * SeamoHealth, and SeamoHealth reads predict and clears activate.
 */
using UnityEngine;

public class SeamoMove : MonoBehaviour { //Throw this script on Seamo's Neck

	public Transform player;
	public Transform cam;
	public SeaMoCutscenes cutscenes;
	public bool activate;
	public int position; //Where it is
	public int toPos; //Where it's heading to
	public bool dive; // dive below water
	public bool inWater; //if underwater
	public bool underWater; //if below water level
	public bool aboveWater; //if above water level
	public bool waterDive; // dive back below water
	public bool emerge; // come back out of water
	public bool waterDiveInit;
	public float shootTimer;
	public Transform Aim; //Aim client. figures out where the player will be at a certain time
	public Transform eyeAim; //what the head is looking at
	public Rigidbody laser;
	public bool predict; //if Aim is working
	public bool predicted; //is predicting done
	public bool predictInitial; //initial value read once
	public float predictTimer; //predict countdown
	public Vector3 initial; //Players initial position
	public Vector3 final; //Players final position
	public Vector3 dif; //difference between the two above
	public Transform aimer;
	public float timerLength;
	public SeamoHealth health;
	public float positionTimer;
	public bool beenHurt;
	public float beenHurtTimer;
	public float aboveWaterFloat;
	public float waterDiveTimer;
	public float emergeTimer;
	bool emergeInit;
	
	public Transform shootGlow;
	public Renderer shootGlowCircle;
	public float glow;
	
	// Use this for initialization
	void Start () {
		player = GameObject.Find("ShipControl").transform;
		cam = Camera.main.transform;
	}
	
	/// <summary>
	/// Each transition branch moves exactly one step around the cycle 1→2→3→4→1, and position
	/// changes only when the clip has finished. A target behind the current position therefore goes
	/// the long way round, for example 3 to 2 passes through 4 and 1.
	/// </summary>
	void NormalMove() //Randomly switch between locations
	{
		if(position != toPos)
		{
			if((toPos >= 2 && position == 1))
			{
				GetComponent<Animation>().CrossFade("ToPos2");
				if(GetComponent<Animation>()["ToPos2"].time >= GetComponent<Animation>()["ToPos2"].length)
				{
					position = 2;
				}
			}
			else if((toPos >= 3 && position == 2) || (toPos == 1 && position == 2))
			{
				GetComponent<Animation>().CrossFade("ToPos3");
				if(GetComponent<Animation>()["ToPos3"].time >= GetComponent<Animation>()["ToPos3"].length)
				{
					position = 3;
				}
			}
			else if((toPos == 4 && position == 3) || (toPos <= 2 && position == 3))
			{
				GetComponent<Animation>().CrossFade("ToPos4");
				if(GetComponent<Animation>()["ToPos4"].time >= GetComponent<Animation>()["ToPos4"].length)
				{
					position = 4;
				}
			}
			else if(position == 4 && toPos != 4)
			{
				GetComponent<Animation>().CrossFade("ToPos1");
				if(GetComponent<Animation>()["ToPos1"].time >= GetComponent<Animation>()["ToPos1"].length)
				{
					position = 1;
				}
			}
			// The shot timer fills faster as health drops: the divisor is 1.2 at full health and
			// 0.2 at none, about six times faster. The ratio of two random values makes each step
			// vary widely.
			shootTimer += Time.deltaTime*(Random.value)/Random.value/(health.health/health.maxHealth+0.2f);
			if(shootTimer >= 2)
			{
				predict = true;
				shootTimer = 0;
				predicted = false;
			}
		}
		else if(dive)
		{
			if(position == 2)
			{
				GetComponent<Animation>().CrossFade("Pos2Dive");
				if(GetComponent<Animation>()["Pos2Dive"].time >= GetComponent<Animation>()["Pos2Dive"].length)
				{
					inWater = true;
					underWater = true;
				}
			}
			else if(position == 1)
			{
				GetComponent<Animation>().CrossFade("Pos1Dive");
				if(GetComponent<Animation>()["Pos1Dive"].time >= GetComponent<Animation>()["Pos1Dive"].length)
				{
					inWater = true;
					underWater = true;
				}
			}
			else if(position == 4)
			{
				GetComponent<Animation>().CrossFade("Pos4Dive");
				if(GetComponent<Animation>()["Pos4Dive"].time >= GetComponent<Animation>()["Pos4Dive"].length)
				{
					inWater = true;
					underWater = true;
				}
			}
			else if(position == 3)
			{
				// Position 3 has no dive clip, so the target becomes 4. That makes position differ
				// from toPos, so the neck moves to 4 first, and because dive stays set it then
				// plays Pos4Dive.
				toPos = 4;
			}
		}
		else
		{
			if(position == 1)
			{
				GetComponent<Animation>().CrossFade("Pos1Idle");
			} 
			else if(position == 2)
			{
				GetComponent<Animation>().CrossFade("Pos2Idle");
			}
			else if(position == 3)
			{
				GetComponent<Animation>().CrossFade("Pos3Idle");
			}
			else if(position == 4)
			{
				GetComponent<Animation>().CrossFade("Pos4Idle");
			}
			positionTimer+= Time.deltaTime*Random.value/Random.value;
			// Being hurt builds a random timer that triggers a dive at 2. beenHurt is cleared only
			// in WaterMove.
			if(health.beenHurt)
			{
				beenHurtTimer+=Time.deltaTime*Random.value;
				if(beenHurtTimer >= 2)
				{
					beenHurtTimer = 0;
					dive = true;
				}
			}
			// The target advances cyclically, 4 wrapping to 1, which starts the next transition in
			// the branch above.
			if(positionTimer >= 1)
			{
				toPos++;
				if(toPos > 4)
				{
					toPos = 1;
				}
				positionTimer = 0;
			}
			// While idle the threshold is 6, with a divisor of 0.5 at full health and 0.3 at none,
			// so idle shots are rarer than shots fired while moving.
			shootTimer += Time.deltaTime*Random.value/Random.value/(health.health/health.maxHealth*0.2f+0.3f);
			if(shootTimer >= 6)
			{
				predict = true;
				shootTimer = 0;
				predicted = false;
			}
		}
	}
	
	void Fire()
	{
		if(health.health >0)
		{
			Rigidbody clone;
			// The bolt leaves along eyeAim's forward axis at 60 units per second, and setting glow
			// to 0 restarts the muzzle flash in Update.
			clone = Instantiate(laser, eyeAim.position, eyeAim.rotation) as Rigidbody;
			clone.velocity = eyeAim.TransformDirection(Vector3.forward*60);
			clone.name = "EnemyLaser";
			glow = 0;
		}
	}
	
	void WaterMove() //Move in water
	{
		// The water phase lasts at most 20 s, or ends at once on death; health.beenHurt is cleared
		// on every frame here so it cannot start a new dive after surfacing.
		emergeTimer+=Time.deltaTime;
		health.beenHurt = false;
		if(emergeTimer >= 20 || health.health <= 0)
			emerge = true;
		// The emerge branch runs only when submerged and not in a jump; at the clip's end it
		// clears all water flags and returns to surface position 4 with toPos also 4.
		if(emerge && !aboveWater && underWater && !waterDive)
		{
			if(!emergeInit)
			{
				transform.localPosition = Vector3.zero;
				emergeInit = true;
			}
			transform.localPosition = Vector3.zero;
			transform.localEulerAngles = Vector3.zero;
			GetComponent<Animation>().CrossFade("Emerge");
			if(GetComponent<Animation>()["Emerge"].time >= GetComponent<Animation>()["Emerge"].length)
			{
				positionTimer = 0;
				waterDiveTimer = 0;
				emergeTimer = 0;
				transform.localPosition = Vector3.zero;
				transform.localEulerAngles = Vector3.zero;
				dive = false;
				underWater = false;
				inWater = false;
				emerge = false;
				position = 4;
				toPos = 4;
			}
		}
		else if(aboveWater)
		{
			GetComponent<Animation>().CrossFade("WaterIdle");
			underWater = false;
			if(!waterDiveInit)
			{
				// Random.value can return 1, which gives 4; the final else takes that case
				// together with 3.
				float r = (int)(Random.value*4);
				if(r == 0)
				{
					transform.localPosition = new Vector3(45,-10,24);
					transform.localEulerAngles = new Vector3(0,160,0);
				}
				else if(r == 1)
				{
					transform.localPosition = new Vector3(-14,-10,40);
					transform.localEulerAngles = new Vector3(0,240,0);
				}
				else if(r == 2)
				{
					transform.localPosition = new Vector3(-42,-10,-8);
					transform.localEulerAngles = new Vector3(0,-20,0);
				}
				else
				{
					transform.localPosition = new Vector3(-14,-10,-46);
					transform.localEulerAngles = new Vector3(0,80,0);
				}
				waterDiveInit = true;
			}
			else
			{
				// After the first frame the neck rises 3 units per second from its start depth of
				// -10 for up to 3 s.
				transform.localPosition += new Vector3(0,Time.deltaTime*3,0);
			}
			waterDiveTimer += Time.deltaTime;
			if(waterDiveTimer >= 3)
			{
				aboveWater = false;
				waterDiveTimer = 0;
			}
			shootTimer += Time.deltaTime*(Random.value)/Random.value/(health.health/health.maxHealth+0.2f);
			if(shootTimer >= 2)
			{
				predict = true;
				shootTimer = 0;
				predicted = false;
			}
			// Near the 20 s limit (18 s) or when emerging, surfacing ends early so the state can
			// fall back to submerged and emerge.
			if(emerge || emergeTimer >= 18)
			{
				aboveWater = false;
			}
		}
		else if(!underWater && !aboveWater)
		{
			// This branch is reached when both water-level flags are clear, such as after a
			// surfacing ends; it plays the dive back down.
			GetComponent<Animation>().CrossFade("WaterDive");
			if(GetComponent<Animation>()["WaterDive"].time >= GetComponent<Animation>()["WaterDive"].length)
			{
				underWater = true;
			}
		}
		else if(underWater && !aboveWater && waterDive)
		{
			if(!waterDiveInit)
			{
				float r = (int)(Random.value*4);
				if(r == 0)
				{
					transform.localPosition = new Vector3(45,0,24);
					transform.localEulerAngles = new Vector3(0,160,0);
				}
				else if(r == 1)
				{
					transform.localPosition = new Vector3(-14,0,40);
					transform.localEulerAngles = new Vector3(0,240,0);
				}
				else if(r == 2)
				{
					transform.localPosition = new Vector3(-42,0,-8);
					transform.localEulerAngles = new Vector3(0,-20,0);
				}
				else
				{
					transform.localPosition = new Vector3(-14,0,-46);
					transform.localEulerAngles = new Vector3(0,80,0);
				}
				waterDiveInit = true;
			}
			// Shots are allowed only during the first second of the jump clip.
			if(GetComponent<Animation>()["WaterJump"].time <= 1)
			{
				shootTimer += Time.deltaTime*(Random.value)/Random.value/(health.health/health.maxHealth+0.2f);
				if(shootTimer >= 2)
				{
					predict = true;
					shootTimer = 0;
					predicted = false;
				}
			}
			GetComponent<Animation>().CrossFade("WaterJump");
			// At the end of the jump the clip is rewound and stopped and waterDiveInit cleared, so
			// the next jump picks a new spot.
			if(GetComponent<Animation>()["WaterJump"].time >= GetComponent<Animation>()["WaterJump"].length)
			{
				waterDive = false;
				GetComponent<Animation>()["WaterJump"].time = 0;
				GetComponent<Animation>().Stop();
				waterDiveInit = false;
				transform.localEulerAngles = Vector3.zero;
			}
		}
		else
		{
			// The submerged hold point is 10 units below the parent origin; a random timer picks
			// either a jump or a surfacing about half the time each.
			transform.localPosition = new Vector3(0,-10,0);
			waterDiveTimer += Time.deltaTime*Random.value;
			if(waterDiveTimer >= 1)
			{
				int ran = (int)(Random.value*2); //50% chance
				if(ran == 1)
				{
					waterDive = true;
					waterDiveTimer = 0;
				}
				else
				{
					aboveWater = true;
				}
				waterDiveTimer = 0;
			}
			waterDiveInit = false;
		}
	}
	
	// Update is called once per frame
	void Update () {
		
		// glow rises from 0 to 1 in 0.5 s, scaling the circle from 0 to 20 while its alpha fades
		// from 0.8 to 0; the sound starts only on the frame glow is exactly 0.
		if(glow < 1)
		{
			if(glow == 0)
			{
				shootGlow.GetComponent<AudioSource>().pitch = Random.value * 0.4f + 0.5f;
				shootGlow.GetComponent<AudioSource>().Play();
			}
			shootGlow.LookAt(cam);
			shootGlow.Rotate(90,0,0);
			shootGlowCircle.enabled = true;
			shootGlowCircle.transform.localScale = Vector3.one*glow*20;
			shootGlowCircle.material.SetColor("_TintColor",new Color(1,0.2f,1,(1-glow)*0.8f));
			glow += Time.deltaTime*2;
		}
		else
		{
			shootGlowCircle.enabled = false;
			glow = 1;
		}
		
		if(cutscenes.inBattle && !cutscenes.opening && !cutscenes.ending)
		{
			activate = true;
		}
		// activate is set but never cleared here, and SeamoHealth clears it on death; while it is
		// off the neck is held at position 1.
		if(activate)
		{
			if(inWater)
			{
				WaterMove();
			}
			else
			{
				NormalMove();
			}
		}
		else
		{
			position = 1;
		}
		// predicted is checked before the timer advances, so the shot is fired on the frame after
		// the 0.1 s delay is reached.
		if(predict)
		{
			if(predicted)
			{
				final = player.position;
				dif = final - initial;
				float dist = Vector3.Distance(transform.position,final);
				// The lead scales the player's observed displacement by distance over time; for
				// example, at distance 160 and timerLength 0.1 the factor is 160 / 8 = 20, so the
				// aim lands 20 displacements ahead.
				Vector3 increase = (dist/(80*timerLength))*dif;
				aimer.position = final+increase;
				// Adding up to one unit of random offset per axis spreads the shots slightly.
				eyeAim.LookAt(aimer.position + new Vector3(Random.value,Random.value,Random.value));
				Fire();
				predict = false;
				predicted = false;
			}
			if(!predictInitial) //Get players position at the time of aiming
			{
				initial = player.position;
				predictInitial = true;
			}
			timerLength+=Time.deltaTime;
			if(timerLength >= 0.1) //Do delayed response to allow the player some time
			{
				predicted = true;
			}
		}
		else //Reset Values
		{
			// Once predict is off, the sampling resets so the next shot takes a fresh starting
			// position.
			timerLength = 0;
			predictInitial = false;
		}
	}
}
