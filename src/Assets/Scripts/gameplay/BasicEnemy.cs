/*
 * Drives one enemy creature each frame. A downward raycast classifies what lies beneath it as
 * terrain, water or lava, or finds nothing and marks it as falling, and that choice selects the
 * land, swim or wall-climb behaviour. Each behaviour plays animations and moves the body through
 * its ConstantForce. An attack is a chain of flags: shoot starts a strike animation, the
 * animation's progress sets predict, and Update then samples the player's position twice about 0.1
 * s apart to lead a projectile fired by ShootLaser. Beamer variants instead switch on a beam
 * script for up to beamLength seconds. Follow writes the speed and turn values that the movement
 * code reads.
 */
using UnityEngine;

public class BasicEnemy : MonoBehaviour {

	public Transform collisionCube;
	/// <summary>
	/// Local Y of collisionCube, applied at the end of Update. Each state lerps it toward its own
	/// target: 0.003 while swimming, 0.005 while folding and -0.005 on land.
	/// </summary>
	public float collisionHeight;

	public bool folded;
	/// <summary>
	/// Length of the ground ray. A hit within this distance means grounded or swimming; no hit
	/// means falling.
	/// </summary>
	public float groundRayDist;

	/// <summary>
	/// swim is set by the raycast when over water or lava. swimming is set only once the Fold
	/// animation has finished, and only then does Swimming run. splashed keeps the entry splash to
	/// one per stay on the surface.
	/// </summary>
	public bool swim;
	public bool swimming;
	public bool splashed;
	public GameObject splash;
	public GameObject lavaSplash;
	public ParticleSystem waves;
	public ParticleSystem lavawaves;
	public ParticleSystem bowWaves1;
	public ParticleSystem bowWaves2;
	public ParticleSystem tailWaves;
	public float swimSpeed;
	public float swimRotate;

	public bool inLava;

	/// <summary>
	/// Target tail aim in degrees wrapped to -180..180, with x as yaw and y as pitch.
	/// TailRotationLerp is the smoothed value written to tailRot.
	/// </summary>
	public Vector2 TailRotation;
	public Vector2 TailRotationLerp;
	public Transform tailRot;

	public bool onLand;
	/// <summary>
	/// Set once Unfold has finished. While it is false, OnLand is not called.
	/// </summary>
	public bool landUnfold;
	public bool falling;
	public bool fallLand;
	public float moveSpeed;
	public float moveRotate;

	public bool jump;
	public bool jumped;
	public Transform shootpos;
	public Rigidbody basicLaser;

	public bool shoot;
	public bool predict;
	public bool predicted;
	public bool predictInitial;
	public Transform aimer;
	public float predictTimer;
	public Vector3 initial;
	public Vector3 final;
	public Vector3 dif;
	/// <summary>
	/// Seconds since predict started. It is both the sampling window and the divisor that turns the
	/// player's displacement into a velocity.
	/// </summary>
	public float timerLength;

	public bool shot;
	public bool chargeShot;

	public bool climb;
	public bool climbing;
	public float climbSpeed;
	public float climbPoint;
	public bool climbDemol;
	public bool climbDemolBeam;
	public Transform climbTarget;

	public Transform playerFollow;
	public Transform player;
	public bool following;
	public float playerAlign;
	public float shootTimer;

	public bool death;
	public GameObject DeathFab;

	public Transform fireBurst;
	/// <summary>
	/// Muzzle flash opacity. It is set to 1.2 on firing and fades at 2 per second, so the flash
	/// lasts 0.6 s.
	/// </summary>
	public float fireBurstAlpha;

	/// <summary>
	/// Seconds with no ground below at any distance. Reaching 0.5 triggers Destruct.
	/// </summary>
	public float autoDesFall;

	public GameObject pickup;

	public bool beamer;
	public float beamLength;
	/// <summary>
	/// Seconds the beam has been active in the current attack. It is compared against beamLength
	/// and reset when the end animation finishes.
	/// </summary>
	public float beamTimer;
	public Transform laserBeam;
	public BasicLaserBeam laserScript;
	public Transform laserAim;

	/// <summary>
	/// Charge and WallQuickStrike are made additive so they layer over whatever base animation is
	/// playing. laserAim is unparented so it can be moved freely in world space, which is why both
	/// destroy paths remove it on their own.
	/// </summary>
	void Start () {
		player = GameObject.Find("ShipControl").transform;
		GetComponent<Animation>()["Charge"].blendMode = AnimationBlendMode.Additive;
		GetComponent<Animation>()["WallQuickStrike"].blendMode = AnimationBlendMode.Additive;

		laserAim.parent = null;
	}

	void Death () {
		death = true;
	}

	void Destruct () {
		Destroy (laserAim.gameObject);
		Destroy (transform.parent.gameObject);
	}

	/// <summary>
	/// Hit receives a damage value but does nothing with it.
	/// </summary>
	void Hit (float d) {

	}

	/// <summary>
	/// Three branches: a projectile strike, a beam strike, or plain swimming. Turning and tail yaw
	/// apply in every branch.
	/// </summary>
	void Swimming () {
		collisionHeight = Mathf.Lerp(collisionHeight, 0.003f, Time.deltaTime * 10f);
		// Thrust stops during the strike. When WaterStrike ends, the check below sets shot and
		// predict in that same frame, so WaterStrikeEnd plays from the next frame until it
		// completes and clears both flags.
		if (shoot && !beamer) {
			GetComponent<ConstantForce>().relativeForce = Vector3.zero;
			if (!shot) {
				GetComponent<Animation>().CrossFade("WaterStrike");
			} else {
				GetComponent<Animation>().CrossFade("WaterStrikeEnd");
				if (GetComponent<Animation>()["WaterStrikeEnd"].time >= GetComponent<Animation>()["WaterStrikeEnd"].length) {
					shot = false;
					shoot = false;
				}
			}
			if (GetComponent<Animation>()["WaterStrike"].time >= GetComponent<Animation>()["WaterStrike"].length && !shot) {
				predict = true;
				predicted = false;
				shot = true;
			}
		}
		else if (shoot && beamer) {
			if (!shot) {
				GetComponent<Animation>().CrossFade("WaterStrike");
				// The beam starts 0.1 s before WaterStrike ends. It stays on while beamTimer
				// accumulates and ends at beamLength or as soon as the beam script reports a
				// player hit.
				if (GetComponent<Animation>()["WaterStrike"].time >= GetComponent<Animation>()["WaterStrike"].length - 0.1f) {
					laserScript.active = true;
					GetComponent<Animation>().Blend("Charge");
					beamTimer += Time.deltaTime;
					if (beamTimer >= beamLength || laserScript.playerHit) {
						fireBurstAlpha = 0.12f * 10f;
						shot = true;
						laserScript.active = false;
					}
				}
			} else {
				GetComponent<Animation>().CrossFade("WaterStrikeEnd");
				if (GetComponent<Animation>()["WaterStrikeEnd"].time >= GetComponent<Animation>()["WaterStrikeEnd"].length) {
					shoot = false;
					shot = false;
					beamTimer = 0;
				}
			}
			// The aim point trails the player at a lerp rate of 5 per second, so a fast-moving
			// player can outrun the beam.
			laserAim.position = Vector3.Lerp(laserAim.position, player.position, Time.deltaTime * 5f);
			GetComponent<ConstantForce>().relativeForce = Vector3.zero;
			laserBeam.position = shootpos.position;
		} else {
			GetComponent<Animation>().CrossFade("Swim");
			// Example: swimSpeed 2 and swimRotate -10 give an animation speed of 2 + 0.5 + 0.2 =
			// 2.7 and a forward force of 40.
			GetComponent<Animation>()["Swim"].speed = swimSpeed + Mathf.Abs(swimRotate / 20f) + 0.2f;
			GetComponent<ConstantForce>().relativeForce = new Vector3(0f, 0f, swimSpeed) * 20f;
		}
		transform.Rotate(0, swimRotate * Time.deltaTime * 3f, 0);
		tailRot.localEulerAngles = new Vector3(0f, -swimRotate / 5f, 0f);
	}



	/// <summary>
	/// The projectile travels at 60 units per second along shootpos forward. The prediction in
	/// Update assumes this same speed.
	/// </summary>
	void ShootLaser () {
		Rigidbody instantiatedLaser = Instantiate(basicLaser, shootpos.position, shootpos.rotation) as Rigidbody;
		instantiatedLaser.velocity = shootpos.TransformDirection(Vector3.forward * 60f);
		instantiatedLaser.name = "EnemyLaser";
		fireBurst.position = shootpos.position;
		fireBurstAlpha = 0.12f * 10f;
	}

	/// <summary>
	/// Branch priority: jump, then airborne, then landing, then projectile strike, then beam
	/// strike, then walk, then idle.
	/// </summary>
	void OnLand () {
		collisionHeight = Mathf.Lerp(collisionHeight, -0.005f, Time.deltaTime * 10f);
		if (jump) {
			GetComponent<Animation>().CrossFade("Jump");
			// The impulse comes 0.3 s into the Jump animation. jumped blocks a second push until
			// the raycast sees terrain again.
			if (GetComponent<Animation>()["Jump"].time >= 0.3f && !jumped) {
				GetComponent<Rigidbody>().AddForce(new Vector3(0, 1500, 0));
				jump = false;
				jumped = true;
			}
		} else if (falling) {
			if (shoot && !beamer) {
				GetComponent<Animation>().CrossFade("JumpShoot");
				// While airborne, a projectile strike fires 0.3 s into JumpShoot and resets once
				// the clip ends.
				if (GetComponent<Animation>()["JumpShoot"].time >= 0.3 && !shot) {
					predict = true;
					predicted = false;
					shot = true;
				}
				if (GetComponent<Animation>()["JumpShoot"].time >= GetComponent<Animation>()["JumpShoot"].length) {
					shot = false;
					shoot = false;
				}
			}
			else {
				GetComponent<Animation>().CrossFade("Jumping");
				GetComponent<Animation>()["Jumping"].speed = 0.1f;
			}
		} else if (fallLand) {
			GetComponent<ConstantForce>().relativeForce = Vector3.zero;
			GetComponent<Animation>().CrossFade("Land", 0.1f);
			// Land plays at double speed. fallLand clears when it ends, which hands control back
			// to the lower branches.
			GetComponent<Animation>()["Land"].speed = 2f;
			if (GetComponent<Animation>()["Land"].time >= GetComponent<Animation>()["Land"].length) {
				fallLand = false;
			}
		} else if (shoot && !beamer) {
			if (!shot) {
				GetComponent<Animation>().CrossFade("Strike");
				if (GetComponent<Animation>()["Strike"].time >= GetComponent<Animation>()["Strike"].length - 0.1) {
					shot = true;
					predict = true;
					predicted = false;
				}
			} else {
				GetComponent<Animation>().CrossFade("StrikeEndFast");
				if (GetComponent<Animation>()["StrikeEndFast"].time >= GetComponent<Animation>()["StrikeEndFast"].length) {
					shoot = false;
					shot = false;
				}
			}
			GetComponent<ConstantForce>().relativeForce = Vector3.zero;
		}
		else if (shoot && beamer) {
				if (!shot) {
					GetComponent<Animation>().CrossFade("Strike");
					if (GetComponent<Animation>()["Strike"].time >= GetComponent<Animation>()["Strike"].length - 0.1f) {
						laserScript.active = true;
						GetComponent<Animation>().Blend("Charge");
						beamTimer += Time.deltaTime;
						if (beamTimer >= beamLength || laserScript.playerHit) {
							fireBurstAlpha = 0.12f * 10f;
							shot = true;
							laserScript.active = false;
						}
					}
				} else {
					GetComponent<Animation>().CrossFade("StrikeEnd");
					if (GetComponent<Animation>()["StrikeEnd"].time >= GetComponent<Animation>()["StrikeEnd"].length) {
						shoot = false;
						shot = false;
						beamTimer = 0;
					}
				}
				laserAim.position = Vector3.Lerp(laserAim.position, player.position, Time.deltaTime * 5f);
				GetComponent<ConstantForce>().relativeForce = Vector3.zero;
				laserBeam.position = shootpos.position;
		} else if (moveSpeed != 0f || moveRotate != 0f) {
			GetComponent<Animation>().CrossFade("Walk");
			// Example: moveSpeed 2 and moveRotate 10 give a walk speed of 2.4 + 1 = 3.4, a forward
			// force of 40 and a turn of 40 degrees per second.
			GetComponent<Animation>()["Walk"].speed = moveSpeed * 1.2f + moveRotate / 10f;
			GetComponent<ConstantForce>().relativeForce = new Vector3(0f, 0f, moveSpeed * 20f);
			transform.Rotate(0f, moveRotate * Time.deltaTime * 4f, 0f);
		} else {
			GetComponent<ConstantForce>().relativeForce = Vector3.zero;
			GetComponent<Animation>().CrossFade("Idle");
		}
	}

	/// <summary>
	/// The enemy is pinned to climbTarget at the end of this method. It moves by changing
	/// climbPoint, a vertical offset from the target's position, and it copies the target's
	/// rotation.
	/// </summary>
	void OnClimb () {
		if (jump) {
			GetComponent<ConstantForce>().force = new Vector3(0f, 0f, 0f);
			GetComponent<Animation>().CrossFade("WallJump");
			if (GetComponent<Animation>()["WallJump"].time >= GetComponent<Animation>()["WallJump"].length - 0.1f) {
				// The wall push is queued for the next physics step. Zeroing the velocity clears
				// the climbing motion without cancelling that push. landUnfold is set so the enemy
				// skips Unfold when it lands.
				GetComponent<Rigidbody>().AddForce(transform.TransformDirection(Vector3.back) * 2000f);
				GetComponent<Rigidbody>().AddForce(transform.TransformDirection(Vector3.up) * 200f);
				GetComponent<Rigidbody>().velocity = Vector3.zero;
				jump = false;
				jumped = true;
				climb = false;
				climbing = false;
				landUnfold = true;
			}
		} else if (shoot && !beamer) {
			// WallQuickStrike is additive (set in Start), so it overlays WallClimb. It fires 0.5 s
			// in and clears the flags 0.1 s before the clip ends.
			if (GetComponent<Animation>()["WallQuickStrike"].time >= 0.5 && !shot) {
				predict = true;
				predicted = false;
				shot = true;
			}
			GetComponent<Animation>().Blend("WallQuickStrike");
			if (GetComponent<Animation>()["WallQuickStrike"].time >= GetComponent<Animation>()["WallQuickStrike"].length - 0.1f) {
				shoot = false;
				shot = false;
			}
		}
		else if (shoot && beamer) {
				if (!shot) {
					GetComponent<Animation>().CrossFade("WallStrike");
					if (GetComponent<Animation>()["WallStrike"].time >= GetComponent<Animation>()["WallStrike"].length - 0.1f) {
						laserScript.active = true;
						GetComponent<Animation>().Blend("Charge");
						beamTimer += Time.deltaTime;
						if (beamTimer >= beamLength || laserScript.playerHit) {
							fireBurstAlpha = 0.12f * 10f;
							shot = true;
							laserScript.active = false;
						}
					}
				} else {
					GetComponent<Animation>().CrossFade("WallStrikeEnd");
					if (GetComponent<Animation>()["WallStrikeEnd"].time >= GetComponent<Animation>()["WallStrikeEnd"].length) {
						shoot = false;
						shot = false;
						beamTimer = 0;
					}
				}
				laserAim.position = Vector3.Lerp(laserAim.position, player.position, Time.deltaTime * 5f);
				GetComponent<ConstantForce>().relativeForce = Vector3.zero;
				laserBeam.position = shootpos.position;
		} else if (climbDemol) {
			GetComponent<Animation>().Blend("WallDemHit");
			// WallDemHit plays as an additive overlay and clears climbDemol 0.1 s before its end.
			GetComponent<Animation>()["WallDemHit"].blendMode = AnimationBlendMode.Additive;
			if (GetComponent<Animation>()["WallDemHit"].time >= GetComponent<Animation>()["WallDemHit"].length - 0.1f) {
				climbDemol = false;
			}
		} else {
			GetComponent<Animation>().CrossFade("WallClimb");
			GetComponent<Animation>()["WallClimb"].speed = climbSpeed;
			// climbPoint is held within half the target's Y scale; for example, a scale of 20
			// allows -10 to 10. At either end climbSpeed eases to zero instead of passing the
			// limit.
			if (climbPoint >= climbTarget.localScale.y/2f && climbSpeed > 0f) {
				climbPoint = climbTarget.localScale.y/2f;
				climbSpeed = Mathf.Lerp(climbSpeed, 0f, Time.deltaTime * 10f);
			} else if (climbPoint <= -climbTarget.localScale.y/2f && climbSpeed < 0f) {
				climbPoint = -climbTarget.localScale.y/2f;
				climbSpeed = Mathf.Lerp(climbSpeed, 0f, Time.deltaTime * 10f);
			} else {
				climbPoint += climbSpeed * Time.deltaTime * 11f;
			}
		}
		transform.position = climbTarget.position + new Vector3(0f, climbPoint - 5f, 0f);
		transform.rotation = climbTarget.rotation;
	}

	/// <summary>
	/// Distance is measured on the XZ plane only, so height differences never change the 60 and 120
	/// ranges.
	/// </summary>
	void Follow () {
		Vector2 playerPos = new Vector2(player.position.x, player.position.z);
		Vector2 position = new Vector2(transform.position.x, transform.position.z);
		float distance = Vector2.Distance(playerPos, position);

		if (distance <= 60f) {
			// The timer grows by a random ratio of two random values each frame, so the wait
			// before the 2.78 threshold varies.
			shootTimer += Time.deltaTime * Random.value/Random.value;
			if (!climbing) {
				// On the ground it fires only when the player is within 30 degrees of its facing.
				// On a wall its facing follows the target, so it fires when the player is at least
				// 120 degrees to either side.
				if (shootTimer >= 2.78 && playerAlign >= -30f && playerAlign <= 30f) {
					shoot = true;
					shootTimer = 0f;
				}
			} else {
				// When the player is more than 10 units above or below, the climb eases toward
				// full speed in that direction; otherwise it eases to a stop.
				if (player.position.y >= transform.position.y + 10f) {
					climbSpeed = Mathf.Lerp(climbSpeed, 1f, Time.deltaTime * 5f);
				} else if (player.position.y <= transform.position.y - 10f) {
					climbSpeed = Mathf.Lerp(climbSpeed, -1f, Time.deltaTime * 5f);
				} else {
					climbSpeed = Mathf.Lerp(climbSpeed, 0f, Time.deltaTime * 10f);
				}
				if (shootTimer >= 2.78 && playerAlign >= 120f || shootTimer >= 2.78 && playerAlign <= -120f) {
					shoot = true;
					shootTimer = 0f;
				}
			}
		}

		if (distance <= 120f) {
			moveSpeed = Mathf.Lerp(moveSpeed, 2f, Time.deltaTime * 3f);

			// Wraps the local yaw to -180..180; for example, 350 becomes -10. The shoot check
			// above reads the value stored on the previous call.
			if (playerFollow.localEulerAngles.y > 180f) {
				playerAlign = playerFollow.localEulerAngles.y - 360f;
			} else {
				playerAlign = playerFollow.localEulerAngles.y;
			}
			if (playerAlign <= -5f) {
				moveRotate = Mathf.Lerp(moveRotate, -10f, Time.deltaTime * 2f);
			} else if (playerAlign >= 5f) {
				moveRotate = Mathf.Lerp(moveRotate, 10f, Time.deltaTime * 2f);
			} else {
				moveRotate = Mathf.Lerp(moveRotate, 0f, Time.deltaTime * 2f);
			}
			moveSpeed = Mathf.Lerp(moveSpeed, 0f, Time.deltaTime * 3f);
			moveRotate = Mathf.Lerp(moveRotate, 0f, Time.deltaTime * 2f);

			if (playerFollow.localEulerAngles.y > 180f) {
				playerAlign = playerFollow.localEulerAngles.y - 360f;
			} else {
				playerAlign = playerFollow.localEulerAngles.y;
			}
			if (playerAlign <= -5f) {
				moveRotate = Mathf.Lerp(moveRotate, -10f, Time.deltaTime * 10f);
			} else if (playerAlign >= 5f) {
				moveRotate = Mathf.Lerp(moveRotate, 10f, Time.deltaTime * 10f);
			} else {
				moveRotate = Mathf.Lerp(moveRotate, 0f, Time.deltaTime * 10f);
			}
		} else {
			moveSpeed = Mathf.Lerp(moveSpeed, 0f, Time.deltaTime * 3f);
			moveRotate = Mathf.Lerp(moveRotate, 0f, Time.deltaTime * 2f);
		}
		// The swim values mirror the walk values, so the same steering applies on water.
		swimSpeed = moveSpeed;
		swimRotate = moveRotate;
	}

	/// <summary>
	/// Vertical axis ±1 maps to speed ±2 and Horizontal maps to turn ±10. Jump is accepted only on
	/// land and when not falling.
	/// </summary>
	void Controls () {
		swimSpeed = Input.GetAxis("Vertical") * 2f;
		moveSpeed = Input.GetAxis("Vertical") * 2f;
		moveRotate = Input.GetAxis("Horizontal") * 10f;
		swimRotate = Input.GetAxis("Horizontal") * 10f;
		if (Input.GetButtonDown("Fire3")) {
			shoot = true;
		}
		if (onLand) {
			if (Input.GetButtonDown("Fire1")) {
				if (!falling) {
					jump = true;
				}
			}
		}
	}

	void Update () {
		if (swim && swimming) {
			Swimming();
		} else if (swim && !swimming) {
			GetComponent<Animation>().CrossFade("Fold");
			collisionHeight = Mathf.Lerp(collisionHeight, 0.005f, Time.deltaTime * 10f);
			if (GetComponent<Animation>()["Fold"].time >= GetComponent<Animation>()["Fold"].length) {
				swimming = true;
			}
		}
		// After landing, Unfold must finish with thrust at zero before OnLand takes over.
		if (onLand && !landUnfold) {
			GetComponent<Animation>().CrossFade("Unfold");
			GetComponent<ConstantForce>().relativeForce = Vector3.zero;
			collisionHeight = Mathf.Lerp(collisionHeight, -0.005f, Time.deltaTime * 10f);
			if (GetComponent<Animation>()["Unfold"].time >= GetComponent<Animation>()["Unfold"].length) {
				landUnfold = true;
			}
		} else if (onLand && landUnfold) {
			OnLand();
			// Footstep audio plays while forward force exceeds 2, with pitch tracking a third of
			// the walk speed. Otherwise pitch falls at 2 per second and the source is disabled
			// once it reaches 0.
			if (GetComponent<ConstantForce>().relativeForce.z > 2f) {
				tailRot.GetComponent<AudioSource>().pitch = Mathf.MoveTowards(tailRot.GetComponent<AudioSource>().pitch, GetComponent<Animation>()["Walk"].speed/3f, Time.deltaTime * 10f);
				tailRot.GetComponent<AudioSource>().enabled = true;
			} else if (tailRot.GetComponent<AudioSource>().enabled == true) {
				tailRot.GetComponent<AudioSource>().pitch = Mathf.MoveTowards(tailRot.GetComponent<AudioSource>().pitch, 0f, Time.deltaTime * 2f);
				if (tailRot.GetComponent<AudioSource>().pitch == 0f) {
						tailRot.GetComponent<AudioSource>().enabled = false;
				}
			}
		} else {
			tailRot.GetComponent<AudioSource>().enabled = false;
		}
		// Climbing overrides every other movement state while climb, climbing and a target are all
		// present. Without all three, both climb flags are cleared.
		if (climb && climbing && climbTarget) {
			OnClimb();
			swim = false;
			swimming = false;
			onLand = false;
			falling = false;
			fallLand = false;
		} else {
			climb = false;
			climbing = false;
		}

		RaycastHit hit;
		// While climbing, any hit is ignored, so the else branch runs and sets falling; the climb
		// branch above clears it again on the next frame.
		if (Physics.Raycast (transform.position, transform.TransformDirection (Vector3.down), out hit, groundRayDist) && !climbing) {
			if (hit.transform.tag == "Terrain") {
				onLand = true;
				swim = false;
				swimming = false;
				inLava = false;
				// Reaching terrain after a fall starts the Land branch in OnLand.
				if (falling) {
					fallLand = true;
					falling = false;
				}
				if (jumped) {
					jump = false;
					jumped = false;
				}
			} else if (hit.transform.tag == "Water") {
				onLand = false;
				swim = true;
				// Clearing landUnfold makes Unfold replay the next time the enemy reaches terrain.
				landUnfold = false;
				falling = false;
				inLava = false;
			} else if (hit.transform.tag == "Lava") {
				onLand = false;
				swim = true;
				landUnfold = false;
				falling = false;
				inLava = true;
			}
			Debug.DrawLine (transform.position, hit.point, Color.green);
		} else {
			Debug.DrawLine (transform.position, transform.position - new Vector3(0f, groundRayDist, 0f), Color.red);
			falling = true;
			RaycastHit checkToEndFall;
			  // A second, unbounded ray separates a short drop from nothing below at all. Only the
			  // latter counts toward self-destruction, and any hit resets the count.
			  if (!Physics.Raycast (transform.position, transform.TransformDirection (Vector3.down), out checkToEndFall, Mathf.Infinity)) {
				 autoDesFall += Time.deltaTime;
				 if (autoDesFall >= 0.5) {
					 SendMessage("Destruct");
				 }		 	
			 } else {
				 autoDesFall = 0f;
			 }
		}
		// force and relativeForce are separate fields. While falling, the local force pushes 20
		// down and 50 forward.
		if (!falling) {
			GetComponent<ConstantForce>().force = Vector3.zero;
		} else {
			GetComponent<ConstantForce>().relativeForce = new Vector3(0, -20, 50);
		}

		if (shoot) {
			// playerFollow looks at the player later in this method, so these angles come from the
			// previous frame. Yaw goes into x, pitch into y, and each is wrapped to -180..180.
			TailRotation = new Vector2(playerFollow.localEulerAngles.y, playerFollow.localEulerAngles.x);
			if (TailRotation.x > 180f) {
				TailRotation = new Vector2(TailRotation.x - 360f, TailRotation.y);
			}
			if (TailRotation.y > 180f) {
				TailRotation = new Vector2(TailRotation.x, TailRotation.y - 360f);
			}
			if (climbing) {
				if (TailRotation.x > 0f) {
					// On a wall the enemy faces into it, so the aim is flipped by 180 degrees,
					// negated and given a 45 degree pitch offset. For example, yaw 30 and pitch 10
					// become 150 and -55.
					TailRotationLerp = Vector2.Lerp(TailRotationLerp, -new Vector2(TailRotation.x - 180f, TailRotation.y + 45f), Time.deltaTime * 10f);
				} else {
					TailRotationLerp = Vector2.Lerp(TailRotationLerp, -new Vector2(TailRotation.x + 180f, TailRotation.y + 45f), Time.deltaTime * 10f);
				}
			} else {
				TailRotationLerp = Vector2.Lerp(TailRotationLerp, TailRotation, Time.deltaTime * 10f);
			}
		} else {
			TailRotationLerp = Vector2.Lerp(TailRotationLerp, Vector2.zero, Time.deltaTime * 2f);
		}
		// This write replaces the tail yaw set by Swimming earlier in the frame.
		tailRot.localEulerAngles = new Vector3(TailRotationLerp.y, TailRotationLerp.x, 0f);
		
		// The first frame records the player's position. Once 0.1 s has passed, predicted is set,
		// and the shot fires on the following frame, after which the else branch resets the
		// window.
		if (predict) {
			if (predicted) {
				final = player.position;
				dif = final - initial;
				float distance = Vector3.Distance(transform.position, final);
				// dif / timerLength is the player's velocity and distance / 60 is the projectile's
				// flight time; their product is the lead. Example: 2 units moved in 0.1 s at
				// distance 30 gives 20 × 0.5 = 10 units.
				Vector3 prediction = (distance / (60f * timerLength)) * dif;
				// Adds up to ±0.5 of jitter to the aim point, plus a further 0 to 1 offset on the
				// look target.
				aimer.position = final + prediction + new Vector3(Random.value - 0.5f, Random.value - 0.5f, Random.value - 0.5f);
				shootpos.LookAt(aimer.position + new Vector3(Random.value, Random.value, Random.value));
				ShootLaser();
				predict = false;
				predicted = false;
			}
			if (!predictInitial) {
				initial = player.position;
				predictInitial = true;
			}
			timerLength += Time.deltaTime;
			if (timerLength >= 0.1f) {
				predicted = true;
			}
		} else {
			timerLength = 0f;
			predictInitial = false;
		}

		collisionCube.localPosition = new Vector3(0f, collisionHeight, -0.0082f);

		playerFollow.LookAt(player);

		if (following) {
			Follow ();
		}

		// Death spawns effects, a pickup and destroys the enemy in the same frame it is flagged.
		if (death) {
			GameObject deathPart = Instantiate(DeathFab, transform.position, transform.rotation) as GameObject;
			if (climbing) {
				// On a wall, the death effect is turned to face out from the wall and raised 5
				// units.
				deathPart.transform.Rotate(-90f, 0f, 0f);
				deathPart.transform.position += new Vector3(0f, 5f, 0f);
			}
			if (swim) {
				// The wave emitters are detached and stopped so their particles can outlive the
				// destroyed object.
				waves.transform.parent = null;
				lavawaves.transform.parent = null;
				waves.emissionRate = 0f;
				lavawaves.emissionRate = 0f;
				GameObject splashPart;
				if (!inLava) {
					splashPart = Instantiate(splash, transform.position, Quaternion.identity) as GameObject;
				} else {
					splashPart = Instantiate(lavaSplash, transform.position, Quaternion.identity) as GameObject;
				}
				splashPart.transform.Rotate(-90f, 0f, 0f);
			}

			GameObject p = Instantiate(pickup, transform.position, Quaternion.identity) as GameObject;
			p.GetComponent<PickupScript>().pickupSize = 1;
			Destroy (transform.parent.gameObject);
			Destroy (laserAim.gameObject);
		}
		// Spawns a single water or lava splash on entering the surface; it is re-armed once swim
		// clears.
		if (swim && !splashed) {
			GameObject splashPart;
			if (!inLava) {
				splashPart = Instantiate(splash, transform.position, Quaternion.identity) as GameObject;
			} else {
				splashPart = Instantiate(lavaSplash, transform.position, Quaternion.identity) as GameObject;
			}
			splashPart.transform.Rotate(-90f, 0f, 0f);
			splashed = true;
		} else if (!swim) {
			splashed = false;
		}
		if (swim) {
			if (inLava) {
				lavawaves.enableEmission = true;
			} else {
				waves.enableEmission = true;
				tailWaves.enableEmission = true;
			}
		} else {
			waves.enableEmission = false;
			lavawaves.enableEmission = false;
			tailWaves.enableEmission = false;
		}
		// Bow waves appear only when moving at speed 1 or more on water, not on lava.
		if (swim && moveSpeed >= 1f && !inLava) {
			bowWaves1.enableEmission = true;
			bowWaves2.enableEmission = true;
		} else {
			bowWaves1.enableEmission = false;
			bowWaves2.enableEmission = false;
		}

		fireBurstAlpha = Mathf.MoveTowards(fireBurstAlpha, 0, Time.deltaTime * 2f);
		if (fireBurstAlpha > 0) {
			fireBurst.LookAt(player);
			fireBurst.GetComponent<Renderer>().enabled = true;
			fireBurst.GetComponent<Renderer>().material.SetColor("_Color", new Color(1f, 0.8f, 1f, fireBurstAlpha));
			// The scale factor is (1 - alpha) × 0.14. It starts at -0.028 at alpha 1.2 and reaches
			// 0.14 as the flash fades out.
			fireBurst.localScale = new Vector3(1f, 1f, -1f) * (1f - fireBurstAlpha) * 0.14f;
		} else {
			fireBurst.GetComponent<Renderer>().enabled = false;
		}
	}

}
