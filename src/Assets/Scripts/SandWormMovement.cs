/*
 * Moves the worm's body while start is set. Chain drags sections 1 to 8 along behind the head at
 * their starting spacing, and Follower steers the head, sections[0], toward the player and keeps
 * it on the terrain. Chain runs before Follower, so the body trails the head's position from the
 * previous frame. Clearing start mutes the body audio and clears initial, so the spacing is
 * measured again next time; sections, positions and dists need at least 10, 10 and 9 entries.
 */
using UnityEngine;

public class SandWormMovement : MonoBehaviour {

	public Transform player;
	public Transform[] sections;
	public Vector3[] positions;
	public float[] dists;
	public bool start;
	public bool initial;
	public Vector2 move;
	public Vector2 moveLerp;
	public float dist;
	public float playerAngle;

	void Start () {
	}
	
	void Chain () {
		// On the first run the head is pushed 10 units ahead of section 1 and each neighbour gap
		// is recorded; this method records section 9 but does not move it.
		if(!initial){
			sections[0].position = sections[1].position + sections[1].TransformDirection(Vector3.forward)*10;
			for(int i = 0; i <= 8; i++){
				dists[i] = Vector3.Distance(sections[i+1].position, sections[i].position);
				positions[i] = sections[i].position;
			}
			positions[9] = sections[9].position;
			initial = true;
		}
		for(int i = 3; i <= 8; i++){
			sections[i].LookAt(sections[i-1]);
			sections[i].Rotate(0,-90,0);
			// Pulls the stored position along the line to its predecessor until it is exactly the
			// recorded gap away: a predecessor at the origin, a stored point at (0,0,-12) and a
			// gap of 10 give (0,0,-10).
			positions[i] = sections[i-1].position + dists[i-1]/Vector3.Distance(positions[i],  sections[i-1].position)*(positions[i] - sections[i-1].position);
			sections[i].position = positions[i];
		}
		sections[2].LookAt(sections[1]);
		sections[2].Rotate(0,90,0);
		positions[2] = sections[1].position + dists[1]/Vector3.Distance(positions[2],  sections[1].position)*(positions[2] - sections[1].position);
		sections[2].position = positions[2];
		sections[1].LookAt(sections[0]);
		positions[1] = sections[0].position + dists[0]/Vector3.Distance(positions[1],  sections[0].position)*(positions[1] - sections[0].position);
		sections[1].position = positions[1];
		GetComponent<Animation>().CrossFade("Walk");
		// Walk clip speed and body audio pitch follow the forward speed factor set by Follower.
		GetComponent<Animation>()["Walk"].speed = move.y;
		sections[1].GetComponent<AudioSource>().pitch = move.y/2;
		
	}
	void Follower () {
		Vector2 playerDirection = new Vector2(player.position.x, player.position.z) - new Vector2(sections[0].position.x, sections[0].position.z);
		float distance = Vector2.Distance(playerDirection, Vector2.zero);
		// Same heading rule as in FollowerTest: 0 for the player straight ahead on z, 180 for
		// straight behind.
		if(player.position.z < sections[0].position.z){
			playerAngle = 180 - Mathf.Asin(playerDirection.x/distance)*Mathf.Rad2Deg;
		}else{
			playerAngle = Mathf.Asin(playerDirection.x/distance)*Mathf.Rad2Deg;
		}
		dist = Vector2.Distance(new Vector2(sections[0].position.x, sections[0].position.z),new Vector2(player.position.x, player.position.z));
		// Close in, the head circles at 30 degrees per second and low speed instead of chasing.
		if(dist <= 50){
			move = new Vector2(30, 0.6f);
		}else{
			// Farther out, the heading becomes a turn relative to the head's yaw, wrapped into
			// -180..180. Speed is 1.4 from 80 units on, otherwise distance over 40, so 60 units
			// gives 1.5.
			playerAngle = playerAngle - sections[0].eulerAngles.y;
			if(playerAngle <= -180){
				playerAngle += 360;
			}else if(playerAngle >= 180){
				playerAngle -= 360;
			}
			if(dist >=80){
				move = new Vector2(playerAngle, 1.4f);
			}else{
				move = new Vector2(playerAngle, dist/40);
			}
		}
		// Targets are eased in by half of deltaTime per frame, so turns and speed changes build up
		// gradually.
		moveLerp = Vector2.Lerp(moveLerp, move, Time.deltaTime/2);
		sections[0].Rotate(0,Time.deltaTime*moveLerp.x,0);
		// A speed factor of 1.4 moves the head 28 units per second.
		sections[0].Translate(0,0,Time.deltaTime*moveLerp.y*20);
		RaycastHit hit;
		// On a terrain hit the head rides 3.75 above it, and with no hit at all it rises 5 units
		// per second; a hit on anything else leaves it unchanged.
		if (Physics.Raycast(sections[0].position, -Vector3.up, out hit)) {
			if(hit.transform.tag == "Terrain"){
				sections[0].position = hit.point + new Vector3(0, 3.75f, 0);
			}
		}else{
			sections[0].Translate(0, Time.deltaTime*5, 0);
		}
	}
	
	// Update is called once per frame
	void Update () {
		if(start){
			Chain();
			sections[1].GetComponent<AudioSource>().enabled = true;
			Follower();
		}else{
			sections[1].GetComponent<AudioSource>().enabled = false;
			initial = false;
		}
	}
}
