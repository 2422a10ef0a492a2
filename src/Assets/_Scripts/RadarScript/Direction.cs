/*
 * Places a pointer sprite on the rim of a round radar GUI. It points, relative to the ship's
 * heading, toward target, or along playerFollower's bearing to entrance when ternok is set. Each
 * Update snaps a 0–360 bearing to one of 24 steps of 15 degrees. TexAssign then picks one of seven
 * textures plus mirroring, and the pointer rect is placed at that angle.
 */
using UnityEngine;

public class Direction : MonoBehaviour {

	public bool ternok;
	
	public bool updateDir;
	public bool updated;
	public GUITexture pointer;
	public GUITexture master;
	
	public float dir;
	public float pointerSize;
	
	public Texture[] texs;
	public Vector2 offset;
	public int point;
	public Vector2 mults;
	public Vector2 flipMults;
	
	public Transform target;
	public Transform player;
	public Vector2 targetPos;
	public float targetDir;
	public float alpha;
	public RadarScript masterScript;
	public Vector2 ternokPosition;
	public Transform playerFollower;
	public Transform entrance;
	public ShipControl shipControl;

	// Use this for initialization
	void Start () {	}
	
	/// <summary>
	/// Steps 0–6 use texs[point] as is, 7–11 mirror y with texs[12-point], 12–17 mirror both with
	/// texs[point-12], 18–23 mirror x with texs[24-point]; e.g. point 13 uses texs[1] with mults
	/// (-1,-1). flipMults shifts the origin by pointerSize so a negative-size rect covers the same
	/// spot.
	/// </summary>
	void TexAssign(){
		if(point < 7){
			pointer.texture = texs[point];
			mults = new Vector2(1,1);
			flipMults = new Vector2(0,0);
		}
		else if(point >= 7 && point < 12){
			pointer.texture = texs[12-point];
			mults = new Vector2(1,-1);
			flipMults = new Vector2(0,1);
		}
		else if(point >= 12 && point <= 17){
			pointer.texture = texs[point-12];
			mults = new Vector2(-1,-1);
			flipMults = new Vector2(1,1);
		}
		else if(point < 24){
			pointer.texture = texs[24-point];
			mults = new Vector2(-1,1);
			flipMults = new Vector2(1,0);
		}
	}
	
	void UpdateDirection() {		
		// Vector from target to player on the XZ plane; the +180 below turns it round to face the
		// target.
		targetPos = new Vector2(player.position.x, player.position.z) - new Vector2(target.position.x, target.position.z);
		
		float targetDist = Vector2.Distance(targetPos, Vector2.zero);
			if(targetPos.x > 0){
				// Acos of y over distance in degrees gives 0–180, mirrored to 180–360 when x is
				// not positive, a clockwise bearing from +Z: (3,0) gives 90, (-3,0) gives 270.
				targetDir = Mathf.Acos(targetPos.y/targetDist)/Mathf.PI*360/2;
			}else{targetDir = 360-Mathf.Acos(targetPos.y/targetDist)/Mathf.PI*360/2;}
		
		// Subtracting the ship's yaw makes the bearing relative to its heading; one wrap each way
		// brings it back into 0–360.
		dir = targetDir+180 - player.localEulerAngles.y;
				
		if(dir >= 360) dir -= 360;
		if(dir < 0) dir += 360;
				
		point = (int)(dir/15);
		TexAssign();
		
		// Snapped angle in radians: point 6 gives 90 degrees, about 1.571.
		float radians = point/Mathf.Rad2Deg*15;
		
		// Sin for x and Cos for y put step 0 at the top, turning clockwise, on a circle 25 pixels
		// inside the radar's half width.
		offset = new Vector2(Mathf.Sin(radians),Mathf.Cos(radians))*(master.pixelInset.width/2-25)+flipMults*pointerSize;
		
		pointer.pixelInset =  new Rect(master.pixelInset.x+master.pixelInset.width/2-pointerSize/2+offset.x, master.pixelInset.y+master.pixelInset.height/2-pointerSize/2+offset.y,  pointerSize*mults.x, pointerSize*mults.y);
	}
	
	void regularPointer(){//the pointer shows the way when a scan passes
		
		// One-shot latch: the direction is refreshed once when scanning reaches 0.1 and re-armed
		// only after scanning drops below 0.1.
		if(masterScript.scanning >= 0.1f && !updated){
			updateDir = true;
		}else{
			updateDir = false;
		}
		
		if(updateDir && !updated){
			alpha = 1;
			UpdateDirection();
			updated = true;
		}
		// Alpha falls from 1 to 0 over two seconds; sin(alpha*2π) is at or below zero until alpha
		// passes 0.5, then peaks at alpha 0.25.
		pointer.color = new Color(1,1,1, Mathf.Sin(alpha*Mathf.PI*2));
	
		if(alpha > 0){
			alpha -= Time.deltaTime/2;
		}else{
			alpha = 0;
		}
		
		if(masterScript.scanning < 0.1){
			updated = false;
		}
	}
	
	void TernokDirection(){
		targetPos = masterScript.shipPos-ternokPosition;
		
		float targetDist = Vector2.Distance(targetPos, Vector2.zero);
		if(targetPos.x > 0){
			targetDir = Mathf.Acos(targetPos.y/targetDist)/Mathf.PI*360/2;
		}else{targetDir = 360-Mathf.Acos(targetPos.y/targetDist)/Mathf.PI*360/2;}
		
		// Here playerFollower's yaw after looking at entrance drives the pointer; targetDir above
		// is only kept in the public field.
		playerFollower.LookAt(entrance);
		
		dir = playerFollower.localEulerAngles.y;
						
		if(dir >= 360) dir -= 360;
		if(dir < 0) dir += 360;
				
		point = (int)(dir/15);
		TexAssign();
		
		float radians = point/Mathf.Rad2Deg*15;
		
		offset = new Vector2(Mathf.Sin(radians),Mathf.Cos(radians))*(master.pixelInset.width/2-25)+flipMults*pointerSize;
		
		pointer.pixelInset =  new Rect(master.pixelInset.x+master.pixelInset.width/2-pointerSize/2+offset.x, master.pixelInset.y+master.pixelInset.height/2-pointerSize/2+offset.y,  pointerSize*mults.x, pointerSize*mults.y);
	}
	
	// Update is called once per frame
	void Update () {
		
		// && binds tighter than ||: the pointer shows when the radar is active and either no
		// ShipControl is assigned or it is not in ternokaBattle.
		if(masterScript.activated && !shipControl || (masterScript.activated && shipControl && !shipControl.ternokaBattle)){
			pointer.enabled = true;
		}else{
			pointer.enabled = false;
		}
		
		if(ternok) TernokDirection();
		else UpdateDirection();
		
		pointer.color = new Color(1,1,1,1);
	}
}
