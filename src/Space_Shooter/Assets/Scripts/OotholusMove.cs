/*
 * Drives a boss through four stances and its attack cycle. While the player is within 100 units, a
 * timer steps the target stance around 0→1→2→3→0, and each transition clip must finish before
 * position changes. When all six tentacles are retracted, rest walks the boss back to 0, closes
 * the shell and charges lightning, then hands off to bigLaser; once that laser is done, the boss
 * emerges and sends the tentacles out again. When health is gone and every tentacle is dead,
 * phase2 explodes the shell, makes the head track the player faster and fires leading lasers. Much
 * of the state is public fields shared with Oottentacle, OotShellExplode, OotFire and OotHealth.
 */
using UnityEngine;

public class OotholusMove : MonoBehaviour {
	public Transform player;
	public bool moving;
	public int position;
	public int toPos;
	public bool rest;
	public bool resting;
	public Transform head;
	public Transform headFollow;
	public Vector3 heafFollowPos;
	public Oottentacle[] tentacles;
	public OotHealth health;
	public bool charging;
	public float chargeTimer;
	public int chargeInt;
	public GameObject lightningStrike;
	public OotFire bigLaser;
	public Light bigLight;
	public ParticleSystem chargeParts;
	public float charger;
	public Transform chargeGlow;
	public Material chargeglowM;
	public bool phase2;
	public bool shellExploded;
	public OotShellExplode shellEx;
	public float restTimer;
	public float smallFireTimer;
	public bool predict;
	public bool predicted;
	public bool predictInitial;
	public float predictTimer;
	public Vector3 initial;
	public Vector3 final;
	public Vector3 dif;
	public Transform aimer;
	public float timerLength;
	public Transform firePos;
	public Rigidbody laser;
	public Collider[] footCollides;
	public Material ootM;
	public Texture ootShellColor1;
	public Texture ootShellColor2;
	public Texture ootShellColor3;
	public Texture ootShellBump;
	// Use this for initialization
	void Start () {
		// These are the calm speeds; the !phase2 block in Update reapplies them every frame and
		// raises them while rest is set.
		GetComponent<Animation>()["Pos0Idle"].speed=.1f;
		GetComponent<Animation>()["Pos1Idle"].speed=.1f;
		GetComponent<Animation>()["Pos2Idle"].speed=.1f;
		GetComponent<Animation>()["Pos3Idle"].speed=.1f;

		GetComponent<Animation>()["ToPos0"].speed=.2f;
		GetComponent<Animation>()["ToPos1"].speed=.2f;
		GetComponent<Animation>()["ToPos2"].speed=.2f;
		GetComponent<Animation>()["ToPos3"].speed=.2f;

		GetComponent<Animation>()["Pos1ToPos0"].speed=.2f;

		GetComponent<Animation>()["Shell"].speed=.3f;
		GetComponent<Animation>()["Emerge"].speed=.6f;
		// A GameObject named ShipControl must exist in the scene, or .transform throws here.
		player = GameObject.Find("ShipControl").transform;
		heafFollowPos = transform.position;
		// Each boss gets its own copy of the glow material, so the tint changes below touch only
		// this copy.
		chargeglowM = Instantiate(chargeGlow.GetComponent<Renderer>().material) as Material;
		chargeGlow.GetComponent<Renderer>().material = chargeglowM;
		// footCollides needs at least six entries, and only the first six are toggled anywhere.
		for (int fc = 0; fc<6; fc++)
			footCollides[fc].enabled = true;
	}
	
	void Lightning(){
		// The strike spawns 100 units above the head and is then shifted by up to ±20 on x and z.
		GameObject lightning = Instantiate(lightningStrike, head.position+new Vector3(0,100,0), Quaternion.identity) as GameObject;
				
		lightning.transform.position=lightning.transform.position+new Vector3(Random.value*40-20,0,Random.value*40-20);
		lightning.transform.Rotate (90,0,0);
		// Pitch rises with each strike: chargeInt 1 gives 0.51 and 9 gives 0.59.
		lightning.GetComponent<AudioSource>().pitch = chargeInt*.01f+.5f;
		}
	void ShootLaser(){
		Rigidbody newLaser = Instantiate (laser, firePos.position, firePos.rotation) as Rigidbody;
		// Speed 100 along firePos forward; the lead calculation in Update divides by this same
		// 100.
		newLaser.velocity = firePos.TransformDirection (Vector3.forward*100);
		newLaser.name = "EnemyLaser";
		}
	void Update () {
	// Stopped at the target stance, or at stance 0 while rest is set, since the shell opens and
	// closes only there.
	if (position==toPos || (rest && position==0))
			{
			moving=false;
			if (rest || resting)
						{
						// Closing: feet colliders go off and Shell plays. One second before it
						// ends, charging starts and the head collider is turned on. At the end,
						// the tracking point is seeded 5 units ahead of headFollow and resting is
						// set.
						if (rest && !resting)
								{
								for (int fc = 0; fc<6; fc++)
									footCollides[fc].enabled = false;
							
								GetComponent<Animation>().CrossFade("Shell",2);
								if (GetComponent<Animation>()["Shell"].time>=GetComponent<Animation>()["Shell"].length-1){ charging=true; head.GetComponent<Collider>().enabled = true; }
								if (GetComponent<Animation>()["Shell"].time>=GetComponent<Animation>()["Shell"].length)
											{
									headFollow.localEulerAngles = head.localEulerAngles;
										headFollow.Rotate (0,-90,0);
										heafFollowPos = headFollow.position+headFollow.TransformDirection (Vector3.forward)*5;
									resting = true;
									}
								}
						else if (resting && !rest)
								{
							// Reopening after rest clears: the tracking point returns to straight
							// ahead at 30 units/s while Emerge plays. At the end, the boss is at
							// stance 0 and each tentacle emerges after a random 0–3 s delay.
							heafFollowPos = Vector3.MoveTowards (heafFollowPos, headFollow.position+headFollow.TransformDirection (Vector3.forward)*5,Time.deltaTime*30);
							headFollow.LookAt (heafFollowPos);
										head.localEulerAngles = headFollow.localEulerAngles;
										head.Rotate (0,90,0);
								GetComponent<Animation>().CrossFade("Emerge",2);
									if(GetComponent<Animation>()["Emerge"].time>=GetComponent<Animation>()["Emerge"].length)
												{
										resting = false;
										position = 0;
													head.localEulerAngles = new Vector3 (0,0,0);
										headFollow.localEulerAngles = head.localEulerAngles;
										headFollow.Rotate (0,-90,0);
										for (int t=0; t<tentacles.Length; t++){ tentacles[t].emerge = true; tentacles[t].emergeTimer = Random.value*3; }
										for (int fc = 0; fc<6; fc++)
											footCollides[fc].enabled = true;
										}
								}
						}
				else
						{
						if (position==0){GetComponent<Animation>().CrossFade("Pos0Idle", 2);}
				else if (position==1){GetComponent<Animation>().CrossFade("Pos1Idle", 2);}
				else if (position==2){GetComponent<Animation>().CrossFade("Pos2Idle", 2);}
				else if (position==3){GetComponent<Animation>().CrossFade("Pos3Idle", 2);}
				}

		// Runs only while standing still: 5 per second outside phase2 gives a step every 0.4 s,
		// and 1 per second in phase2 gives one every 2 s.
		if (!rest && !resting && Vector3.Distance (head.position,player.position)<=100)
					{
					if (phase2){restTimer+=Time.deltaTime;}else{	restTimer+=Time.deltaTime*5;}
					if(restTimer>=2)
								{
									toPos++;
							if (toPos>=4){toPos = 0;}
							restTimer = 0;
								}
						}
			}
		else
				{
			moving = true;
						// These are separate ifs, so a stance reached in one block is checked by
						// the next block in the same frame; the route is 0→1→2→3→0, and 1→0 is
						// used only when toPos is 0.
						if (position==0)
								{
									if (toPos>0)
								{
									GetComponent<Animation>().CrossFade("ToPos1",2);
						if (GetComponent<Animation>()["ToPos1"].time>=GetComponent<Animation>()["ToPos1"].length){ position = 1; }
							}
								}

						if(position==1)
								{
									if (toPos>=2)
								{
									GetComponent<Animation>().CrossFade("ToPos2",2);
						if (GetComponent<Animation>()["ToPos2"].time>=GetComponent<Animation>()["ToPos2"].length){ position = 2; }
								}
							// At stance 1, toPos becomes 0 only because rest forced it at the end
							// of Update, so the boss turns back rather than going around.
							if (toPos==0)
								{
									GetComponent<Animation>().CrossFade("Pos1ToPos0",2);
									if (GetComponent<Animation>()["Pos1ToPos0"].time>=GetComponent<Animation>()["Pos1ToPos0"].length){ position = 0; }
									}
								}

						if (position==2)
								{
									if (toPos!=2)
								{
									GetComponent<Animation>().CrossFade("ToPos3",2);
						if (GetComponent<Animation>()["ToPos3"].time>=GetComponent<Animation>()["ToPos3"].length){ position = 3; }
								}
								}

				if (position==3)
						{
							if (toPos!=3)
						{
							GetComponent<Animation>().CrossFade("ToPos0",2);
							if (GetComponent<Animation>()["ToPos0"].time>=GetComponent<Animation>()["ToPos0"].length){ position = 0; }
						}
						}
				}
		// While shelled, the tracking point moves toward the player at 10 units/s; the +90 yaw
		// undoes the -90 applied to headFollow.
		if (rest && resting)
				{
					heafFollowPos = Vector3.MoveTowards (heafFollowPos, player.position,Time.deltaTime*10);
					headFollow.LookAt (heafFollowPos);
					head.localEulerAngles = headFollow.localEulerAngles;
					head.Rotate (0,90,0);
			}
		else if (!phase2)
					{
					// This runs every frame outside the shelled state and phase2, so the collider
					// set at Shell's end stays on only once resting is reached in that same frame.
					head.GetComponent<Collider>().enabled = false;
			if (!rest && !resting && !moving && health.health>0)
					{
					// e drops for each tentacle that is neither out nor waiting to emerge; rest
					// starts only when six of them are fully in.
					int e = 6;
					for (int t=0; t<tentacles.Length; t++)
							{
								if (!tentacles[t].emerge && tentacles[t].emergeTimer==0)
									e--;

						}
					if (e==0){rest = true;}
					}
				else if (health.health<=0)
						{
						ootM.color = Color.Lerp (ootM.color,Color.white, Time.deltaTime*10);
						// e counts live tentacles. Two dead (e<=4) switches to texture 1, four
						// dead switches to texture 2, and six dead starts phase2 with texture 3.
						// Each switch sets the tint to red, and the Lerp above then fades it back
						// toward white.
						int e = 6;
						for (int t=0; t<tentacles.Length; t++)
								{
								if(tentacles[t].death)
									{
									e--;
									}
							}
						if (e==0)
								{
								phase2=true; 
								ootM.mainTexture = ootShellColor3; 
								ootM.SetTexture ("_BumpMap", ootShellBump);
								ootM.color = new Color(3,0,0);
							}
						else if (e<=2)
								{
									// The texture check keeps the red flash from being reapplied
									// every frame.
									if (ootM.mainTexture != ootShellColor2)
									{
								ootM.mainTexture = ootShellColor2; 
								ootM.SetTexture ("_BumpMap", ootShellBump);
								ootM.color = new Color(3,0,0);
								}
							}
						else if (e<=4)
								{
									if (ootM.mainTexture != ootShellColor1)
									{
								ootM.mainTexture = ootShellColor1;
								ootM.SetTexture ("_BumpMap", ootShellBump);
								ootM.color = new Color(3,0,0);
								}
							}
						}
				// Faster clips while heading home to rest, calm speeds otherwise.
				if (rest)
						{
					GetComponent<Animation>()["Pos0Idle"].speed=.5f;
					GetComponent<Animation>()["Pos1Idle"].speed=.5f;
					GetComponent<Animation>()["Pos2Idle"].speed=.5f;
					GetComponent<Animation>()["Pos3Idle"].speed=.5f;
					
					GetComponent<Animation>()["ToPos0"].speed=.6f;
					GetComponent<Animation>()["ToPos1"].speed=.6f;
					GetComponent<Animation>()["ToPos2"].speed=.6f;
					GetComponent<Animation>()["ToPos3"].speed=.6f;
					
					GetComponent<Animation>()["Pos1ToPos0"].speed=.6f;
					
					GetComponent<Animation>()["Shell"].speed=.5f;
					GetComponent<Animation>()["Emerge"].speed=.6f;
					}
				else
						{
					GetComponent<Animation>()["Pos0Idle"].speed=.1f;
					GetComponent<Animation>()["Pos1Idle"].speed=.1f;
					GetComponent<Animation>()["Pos2Idle"].speed=.1f;
					GetComponent<Animation>()["Pos3Idle"].speed=.1f;
					
					GetComponent<Animation>()["ToPos0"].speed=.2f;
					GetComponent<Animation>()["ToPos1"].speed=.2f;
					GetComponent<Animation>()["ToPos2"].speed=.2f;
					GetComponent<Animation>()["ToPos3"].speed=.2f;
					
					GetComponent<Animation>()["Pos1ToPos0"].speed=.2f;
					
					GetComponent<Animation>()["Shell"].speed=.3f;
					GetComponent<Animation>()["Emerge"].speed=.6f;
					}
				}
		else if (phase2)
				{
			// shellExploded makes the shell explosion start only once.
			if(!shellExploded){ shellEx.explode = true; shellExploded = true; }

					GetComponent<Animation>()["Pos0Idle"].speed=.5f;
					GetComponent<Animation>()["Pos1Idle"].speed=.5f;
					GetComponent<Animation>()["Pos2Idle"].speed=.5f;
					GetComponent<Animation>()["Pos3Idle"].speed=.5f;
					
					GetComponent<Animation>()["ToPos0"].speed=.6f;
					GetComponent<Animation>()["ToPos1"].speed=.6f;
					GetComponent<Animation>()["ToPos2"].speed=.6f;
					GetComponent<Animation>()["ToPos3"].speed=.6f;
					
					GetComponent<Animation>()["Pos1ToPos0"].speed=.6f;
					
					GetComponent<Animation>()["Shell"].speed=1f;
					GetComponent<Animation>()["Emerge"].speed=1f;
				head.GetComponent<Collider>().enabled = true;
			// The head tracks the player five times faster than when shelled.
			heafFollowPos = Vector3.MoveTowards (heafFollowPos, player.position,Time.deltaTime*50);
			headFollow.LookAt (heafFollowPos);
				head.localEulerAngles = headFollow.localEulerAngles;
				head.Rotate (0,90,0);
			// Small lasers start only after tentacles[0] is destroyed; the random ratio makes the
			// gaps between shots vary widely.
			if (!tentacles[0]){
			smallFireTimer += Time.deltaTime*Random.value/Random.value;
			}
			if (smallFireTimer>=2)
						{
								predict = true;
								smallFireTimer = 0;
						}
				}
		if (charging)
				{
				// A strike comes when the timer reaches 1/chargeInt while it grows chargeInt/5 per
				// second, so strike n waits 5/n² s (5 s, then 1.25 s, and so on). chargeInt must
				// be at least 1, or no strike ever comes.
				chargeTimer+=Time.deltaTime/5*chargeInt;
				if (chargeInt>1)
					{
					chargeParts.emissionRate = Mathf.MoveTowards (chargeParts.emissionRate, 50, Time.deltaTime*10);
					bigLight.intensity = Mathf.MoveTowards(bigLight.intensity, 8, Time.deltaTime);
					bigLight.range = bigLight.intensity*10;
					}
				if (chargeTimer>=1f/chargeInt)
							{
					Lightning ();
					chargeInt++;
					chargeTimer = 0;
					charger = 1;					}
			// With chargeInt starting at 1, nine strikes bring it to 10; control then passes to
			// bigLaser and chargeInt resets to 1 for the next rest.
			if (chargeInt>=10)
					{
					bigLaser.preFire = true;
					charging = false;
					chargeInt = 1;
					chargeTimer = 0;
					
					}
				chargeGlow.GetComponent<AudioSource>().enabled = true;
			// The target pitch runs from 0 at chargeInt 1 to 1.8 at 10.
			chargeGlow.GetComponent<AudioSource>().pitch = Mathf.MoveTowards(chargeGlow.GetComponent<AudioSource>().pitch, (chargeInt-1f)/5f,Time.deltaTime*2);
				chargeGlow.GetComponent<AudioSource>().volume = Mathf.MoveTowards(chargeGlow.GetComponent<AudioSource>().volume, 1, Time.deltaTime*5);
				}
		else
				{
				chargeParts.emissionRate = Mathf.MoveTowards (chargeParts.emissionRate, 0, Time.deltaTime*50);
				if(chargeGlow.GetComponent<AudioSource>().enabled)
						{
							chargeGlow.GetComponent<AudioSource>().pitch = Mathf.MoveTowards(chargeGlow.GetComponent<AudioSource>().pitch, 0, Time.deltaTime*10);
						chargeGlow.GetComponent<AudioSource>().volume = Mathf.MoveTowards(chargeGlow.GetComponent<AudioSource>().volume, 0, Time.deltaTime*5);
						// Exact equality works because MoveTowards lands on its target.
						if (chargeGlow.GetComponent<AudioSource>().pitch == 0){chargeGlow.GetComponent<AudioSource>().enabled = false;}
						}
	
			// Clearing rest here, once bigLaser has neither pending nor active fire, starts the
			// Emerge branch above.
			if (bigLaser.fire == false && bigLaser.preFire == false)
					{
				bigLight.intensity = Mathf.MoveTowards(bigLight.intensity, 0, Time.deltaTime);
				bigLight.range = bigLight.intensity*10;
				if(resting){rest = false;}
						}

				}
		if(charger>0)
				{ charger = Mathf.MoveTowards(charger, 0, Time.deltaTime/2); }
		// Each strike sets charger to 1, which makes the glow zero-sized and opaque; as charger
		// decays at 0.5 per second, the glow grows to 250 and fades out.
		chargeGlow.localScale = Vector3.one*250*(1-charger);
		chargeglowM.SetColor ("_TintColor", new Color(2,1,2,charger));
		// Forces the target to 0 so the boss walks home to stance 0, where the shell can close.
		if (rest && !moving)
				{ toPos = 0; }
		// The player is sampled twice about 0.2 s apart. The displacement between samples is
		// scaled by distance/(100*timerLength); for example, at 100 units and 0.2 s the factor is
		// 5, so a 2-unit move gives a 10-unit lead. A jitter of up to 1 unit is added to the aim.
		if (predict)
				{
				if (predicted)
						{
						final = player.position;
						dif = final-initial;
						float distance = Vector3.Distance (firePos.position,final)/(100*timerLength);
						Vector3 lead = distance*dif;
						aimer.position = final+lead;
						firePos.LookAt(aimer.position+new Vector3(Random.value,Random.value,Random.value));
						ShootLaser ();
						predict = false;
						predicted = false;
						}
				if (!predictInitial)
						{
						initial = player.position;
						predictInitial=true;
						}
				timerLength+=Time.deltaTime;
						if (timerLength>=.2){predicted = true;}
				}
		else
				{ timerLength = 0; predictInitial = false; }
		}
}
