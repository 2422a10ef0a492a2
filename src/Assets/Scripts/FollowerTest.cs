/*
 * Turns this object about the world Y axis toward the player's position on the XZ plane each
 * frame, at a rate proportional to the angle still left, so it slows as it lines up. fromZero
 * works out the same heading, but measured from the world origin instead of from this object.
 */
using UnityEngine;

public class FollowerTest : MonoBehaviour {

	public Transform player;
	public float playerAngle;
	public float playerAngleDif;
	void Start () {
	
	}

	void fromZero(){
		if(player.position.z < transform.position.z){
			playerAngle = 180 - Mathf.Asin(player.position.x/Vector2.Distance(Vector2.zero, new Vector2(player.position.x, player.position.z)))*Mathf.Rad2Deg;
		}else{
			playerAngle = Mathf.Asin(player.position.x/Vector2.Distance(Vector2.zero, new Vector2(player.position.x, player.position.z)))*Mathf.Rad2Deg;
		}
	}
	
	// Update is called once per frame
	void Update () {
		Vector2 playerDirection = new Vector2(player.position.x, player.position.z) - new Vector2(transform.position.x, transform.position.z);
		float distance = Vector2.Distance(playerDirection, Vector2.zero);
		if(player.position.z < transform.position.z){
			// Asin only covers -90 to 90, so when the player is behind on z the heading is
			// mirrored as 180 minus it. A player straight ahead gives 0 and one straight behind
			// gives 180, matching the Y euler convention.
			playerAngle = 180 - Mathf.Asin(playerDirection.x/distance)*Mathf.Rad2Deg;
		}else{
			playerAngle = Mathf.Asin(playerDirection.x/distance)*Mathf.Rad2Deg;
		}
		playerAngleDif = transform.localEulerAngles.y - playerAngle;
		// Wrapping into -180..180 makes it turn the short way: yaw 350 and target 10 give 340,
		// which wraps to -20, and Rotate then adds 40 degrees per second toward 10.
		if(playerAngleDif >= 180){
			playerAngleDif -= 360;
		}else if(playerAngleDif < -180){
			playerAngleDif += 360;
		}
		transform.Rotate(0,-playerAngleDif*Time.deltaTime*2,0);
	}
}
