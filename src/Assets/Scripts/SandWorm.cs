/*
 * Runs the worm as a set of flags checked in a fixed order each frame. While underground it sits
 * 30 units ahead of the player, and after about 2 seconds over sand it either leaps out (jump) or,
 * after three leaps, surfaces to walk (emerge). Walking hands movement to wormChain, fires spikes
 * 0 to 3 on a timer, and ends in a dive that returns the worm underground. Other scripts read
 * underGround and lower health, and the spikes are driven through their fire, fireLaser and
 * chargePeriod fields, so spikes needs at least four entries.
 */
using UnityEngine;

public class SandWorm : MonoBehaviour {

	public Transform player;
	public Renderer mesh;
	public bool underGround;
	public bool emergable;
	public bool emergeInit;
	public Vector3 emergePos;
	public bool emerge;
	public bool initEm;
	public bool jump;
	public float jumpTimeout;
	private bool initialJump;
	public SandWormMovement wormChain;
	public bool walk;
	public bool dive;
	public bool fireLasers;
	public float lasersTimer;
	public int lasersInt;
	public SpikesFire[] spikes;
	public bool[] beams;
	public float underTimer;
	public float emergeTimer;
	public int emergeInt;
	public float beamsTimer;
	public int beamsInt;
	public float health;
	public Transform extraBase;
	void Start () {
	
	}
	void PlayerCal(){
		// The parent goes to height 0, 30 units along the player's forward direction from the
		// player's XZ position; underground, the worm sits at the parent's origin, so it tracks
		// that point.
		transform.parent.position = new Vector3(player.position.x, 0, player.position.z) + player.TransformDirection(Vector3.forward)*30;
	}
	
	// Update is called once per frame
	void Update () {
		if(emerge){
			// Snaps to sand once per emergence, 3.75 above the hit, and initEm is cleared whenever
			// emerge is false so the next emergence snaps again. A ray that misses sand leaves the
			// position as it was.
			if(!initEm){
				initEm = true;
				RaycastHit hit;
				if (Physics.Raycast(transform.position + new Vector3(0,100,0), -Vector3.up, out hit)) {
					if(hit.transform.tag == "Terrain" && hit.transform.name.Contains("Sand")){
						emergePos = hit.point + new Vector3(0, 3.75f, 0);
						transform.position = emergePos;
					}
				}
			}
			underGround = false;
			GetComponent<Animation>().CrossFade("Emerge");
			// Walking starts only once the Emerge clip has played to its full length.
			if(GetComponent<Animation>()["Emerge"].time >= GetComponent<Animation>()["Emerge"].length){
				emerge = false;
				walk = true;
			}
		}else{
			initEm = false;
		}
		if(jump){
			GetComponent<Animation>().Play("Jump");
			underGround = false;
			// Lasers are requested during the first half second of the leap, and setting the flag
			// again only keeps the current volley running.
			if(GetComponent<Animation>()["Jump"].time < 0.5f){
				fireLasers = true;
			}
			if(GetComponent<Animation>()["Jump"].time >= GetComponent<Animation>()["Jump"].length){
				underGround = true;
				jump = false;
				GetComponent<Animation>().Stop();
				GetComponent<Animation>()["Jump"].time = 0;
			}
			// On the first frame of each leap this turns the worm 90 degrees from the player's
			// heading, counts the leap toward the three that come before an emergence, and drops
			// the worm onto the sand point.
			if(!initialJump){
				initialJump = true;
				transform.localEulerAngles = player.eulerAngles - new Vector3(0, 90, 0);
				emergeInt++;
				RaycastHit hit;
				if (Physics.Raycast(transform.position + new Vector3(0,100,0), -Vector3.up, out hit)) {
					if(hit.transform.tag == "Terrain" && hit.transform.name.Contains("Sand")){
						emergePos = hit.point;
						transform.position = emergePos;
					}
				}
			}
			// The leap also ends after 2 seconds, even if the clip has not finished.
			jumpTimeout+=Time.deltaTime;
			if(jumpTimeout >= 2){
				underGround = true;
				jump = false;
				GetComponent<Animation>().Stop();
				GetComponent<Animation>()["Jump"].time = 0;
				jumpTimeout = 0;
			}
		}else{
			initialJump = false;
			jumpTimeout = 0;
		}
		if(dive){
			walk = false;
			GetComponent<Animation>().Play("Dive");
			if(GetComponent<Animation>()["Dive"].time >= GetComponent<Animation>()["Dive"].length){
				underGround = true;
				dive =false;
				// The negative start means the next surfacing waits about 4 seconds of time over
				// sand instead of 2.
				underTimer = -2;
			}
			// Diving cancels any beam in progress on all four spikes.
			for(int i = 0; i < 4; i++){
				spikes[i].fire = false;
				spikes[i].chargePeriod = 0;
			}
		}
		if(walk){
			wormChain.start = true;
			emergeTimer+=Time.deltaTime;
			// Walking ends in a dive after 25 seconds, when health is gone, or when the player is
			// 200 or more units away on the XZ plane.
			if(emergeTimer >=25){
				dive = true;
			}
			if(health <=0){
				dive = true;
			}
			// Within 50 units the beam timer gains an extra 1 per second, for 1.7 in total instead
			// of 0.7, so the first spike fires after about 1.2 seconds instead of 2.9.
			if(Vector2.Distance(new Vector2(transform.position.x, transform.position.z), new Vector2(player.position.x, player.position.z)) <= 50){
				beamsTimer += Time.deltaTime;
			}else if(Vector2.Distance(new Vector2(transform.position.x, transform.position.z), new Vector2(player.position.x, player.position.z)) >= 200){
				dive= true;
			}
			beamsTimer += Time.deltaTime*0.7f;
			// Only one step can pass per frame. Thresholds 2, 5, 8 and 11 fire spikes 0 to 3 in
			// turn, 17 starts the laser volley and 22 restarts the cycle.
			if(beamsInt == 0 && beamsTimer >= 2){
				spikes[0].fire = true;
				beamsInt ++;
			}else if(beamsInt == 1 && beamsTimer >=5){
				spikes[1].fire = true;
				beamsInt ++;
			}else if(beamsInt == 2 && beamsTimer >=8){
				spikes[2].fire = true;
				beamsInt ++;
			}else if(beamsInt == 3 && beamsTimer >=11){
				spikes[3].fire = true;
				beamsInt ++;
			}else if(beamsInt == 4 && beamsTimer >=17){
				fireLasers = true;
				beamsInt ++;
			}else if(beamsInt == 5 && beamsTimer >=22){
				beamsInt = 0;
				beamsTimer = 0;
			}
		}else{
			// Resetting here makes every walk begin the schedule and the 25 second limit from
			// zero.
			wormChain.start = false;
			beamsTimer = 0;
			emergeTimer = 0;
			beamsInt = 0;
		}
		if(underGround){
			// Underground, the worm returns to the parent's origin and casts down from 1000 above;
			// only a sand hit adds to underTimer, so surfacing waits until the spot is over sand.
			transform.localPosition = Vector3.zero;
			RaycastHit hit;
			if (Physics.Raycast(transform.position + new Vector3(0,1000,0), -Vector3.up, out hit)) {
				if(hit.transform.tag == "Terrain" && hit.transform.name.Contains("Sand")){
					Debug.DrawLine(transform.position + new Vector3(0,1000,0), hit.point, Color.green);
					emergable = true;
					emergePos = hit.point;
					underTimer+= Time.deltaTime;
				}else{
					Debug.DrawLine(transform.position + new Vector3(0,1000,0), transform.position, Color.red);
					emergable = false;
				}
			}else{
				emergable = false;
			}
			emergeInit = false;
			PlayerCal();
			if(underTimer >= 2 && emergable){
				// After three leaps emergeInt reaches 3, so the worm surfaces and the count
				// restarts; otherwise it leaps again.
				if(emergeInt >= 3){
					emerge = true;
					emergeInt = 0;
				}else{
					jump = true;
				}
				underTimer = 0;
			}
			mesh.enabled = false;
			// Health is restored to 20 on every underground frame.
			health = 20;
			extraBase.localPosition = Vector3.zero;
		}else{
			// On the first frame above ground the worm moves to emergePos, the last sand point
			// found.
			if(!emergeInit){
				mesh.enabled = true;
				emergable = false;
				transform.position = emergePos;
				emergeInit = true;
			}else{
				mesh.enabled = true;
			}
		}
		if(fireLasers){
			// lasersTimer advances at 0.8 per second, so spikes 1 to 3 fire at about 0.31, 0.63
			// and 0.94 seconds and the volley ends after 2.5 seconds.
			lasersTimer+= Time.deltaTime*0.8f;
			if(lasersInt == 0){
				spikes[0].fireLaser = true;
				lasersInt ++;
			}else if(lasersInt == 1 && lasersTimer >= 0.25f){
				spikes[1].fireLaser = true;
				lasersInt ++;
			}else if(lasersInt == 2 && lasersTimer >= 0.5f){
				spikes[2].fireLaser = true;
				lasersInt ++;
			}else if(lasersInt == 3 && lasersTimer >= 0.75f){
				spikes[3].fireLaser = true;
				lasersInt ++;
			}else if(lasersInt == 4 && lasersTimer >= 2){
				fireLasers = false;
				lasersInt = 0;
				lasersTimer = 0;
			}
		}else{
			// Outside a volley, every spike's fireLaser request is withdrawn each frame.
			lasersInt = 0;
			lasersTimer = 0;
			spikes[0].fireLaser = false;
			spikes[1].fireLaser = false;
			spikes[2].fireLaser = false;
			spikes[3].fireLaser = false;
		}
	}
}
