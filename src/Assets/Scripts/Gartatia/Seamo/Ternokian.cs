/*
 * Controls an enemy that alternates between swimming in loops around its parent's origin and
 * resting on terrain, while its head tracks the player and a laser beam runs on timers.
 * FixedUpdate picks a state from swim and swiming: take-off, swimming, landing or resting. Landing
 * uses the point and normal that CheckGround stored during swimming. Hits are forwarded to
 * TernokianHit, and Destruct is forwarded to the collider.
 */
using UnityEngine;

public class Ternokian : MonoBehaviour { //Main Logic Controller for Ternokian Enemy

	public Collider collide;
	public Transform player; //Player's location
	public Vector3 playerFollow; // copy of player's position
	public Transform head;
	public Transform headFollow;
	public bool swim; //Can the turn swim?
	public bool swiming; //is he swimming
	public bool overLand; //are we over land
	public Vector3 landNormal; //Land normal vector if we are over land
	public Vector3 landPosition;//position over land
	public Transform circler; // controls swim motion
	public float rotatorOffset; //rotates him so he doesn't swim in a perfect circle
	public bool fireLaser;
	public bool laserFired;
	public float laserTimer; 
	public bool away; // is player behind him
	public float fireTimeout;
	public GameObject lightningEx;
	public float swimTimer;
	public TernokianHit tHit;
	public BasicLaserBeam laserBeam;
	public Transform beamFollow;
	public bool ternoka;
	
	// Use this for initialization
	void Start () {
		player = GameObject.Find("ShipControl").transform;
		// beamFollow becomes a sibling, so it trails headFollow without inheriting this body's
		// rotation.
		beamFollow.parent = transform.parent;
	}
	void Hit(float dam)
	{
		tHit.SendMessage("Hit",dam);
	}
	void BeenHit(Vector3 pos)
	{
	}
	void Destruct()
	{
		collide.SendMessage("Destruct");
	}
	void CheckGround()
	{
		RaycastHit hit;
		// The ray reaches 20 units along the local down axis, and only hits tagged Terrain count
		// as land.
		if(Physics.Raycast(transform.position,(transform.TransformDirection(Vector3.down)),out hit, 20) && hit.transform.tag == "Terrain")
		{
			overLand = true;
			landNormal = hit.normal;
			landPosition = hit.point;
		}
		else
		{
			overLand = false;
		}
	}
	void Swimming()
	{
		GetComponent<Animation>().CrossFade("Swim");
		// The speed is re-randomized between 0.5 and 1 on each step, and the clip time is wrapped
		// by hand so the time checks below stay within one cycle.
		GetComponent<Animation>()["Swim"].speed = Random.value/2 + 0.5f;
		if(GetComponent<Animation>()["Swim"].time >= GetComponent<Animation>()["Swim"].length)
		{
			GetComponent<Animation>()["Swim"].time -= GetComponent<Animation>()["Swim"].length;
		}
		float t = GetComponent<Animation>()["Swim"].time;
		// The forward force is 50 only between seconds 1 and 2 of the clip, giving one stroke per
		// cycle.
		if(t >= 1 && t <= 2)
		{
			GetComponent<ConstantForce>().relativeForce = new Vector3(0,0,50);
		}
		else
		{
			GetComponent<ConstantForce>().relativeForce = new Vector3(0,0,1);
		}
		float outerRadius;
		float innerRadius;
		if(ternoka)
		{
			outerRadius = 50;
			innerRadius = 20;
		}
		else
		{
			outerRadius = 20;
			innerRadius = 5;
		}
		// Distance from the parent origin sets the turn offset: outside the outer radius it moves
		// toward -20, inside the inner radius toward +20 and otherwise back to 0, at 10 degrees
		// per second. ternoka uses radii 50 and 20 instead of 20 and 5.
		float d = Vector3.Distance(transform.localPosition, Vector3.zero);
		if(d >= outerRadius)
		{
			rotatorOffset = Mathf.MoveTowards(rotatorOffset,-20,Time.deltaTime*10);
		}
		else if (d <= innerRadius)
		{
			rotatorOffset = Mathf.MoveTowards(rotatorOffset,20,Time.deltaTime*10);
		}
		else
		{
			rotatorOffset = Mathf.MoveTowards(rotatorOffset,0,Time.deltaTime*10);
		}
		// The circler drifts toward the parent origin; facing it and then turning by -90 minus the
		// offset keeps the circler to one side, so the body swims in loops.
		circler.localPosition = Vector3.MoveTowards(circler.localPosition, Vector3.zero, Time.deltaTime*2);
		transform.LookAt(circler);
		transform.Rotate(0,-90-rotatorOffset,0);
		if(!ternoka)
			CheckGround();
	}
	void Laser()
	{
		laserTimer += Time.deltaTime;
		if(laserTimer >= 2)
		{
			laserBeam.active = false;
			fireLaser = false;
			laserFired = false;
			laserTimer = 0;
		}
	}
	void Head()
	{
		headFollow.position = Vector3.MoveTowards(headFollow.position, player.position, Time.deltaTime*20);
		
		if(headFollow.localPosition.z >= 0.1)
		{
			head.LookAt(headFollow,transform.TransformDirection(Vector3.up));
			away = false;
		}
		else
		{
			head.localEulerAngles = Vector3.zero;
			away = true;
		}
	}
	// Update is called once per frame
	void FixedUpdate () {
		//Swimming Logic
		if(swim && !swiming)
		{
			GetComponent<Animation>().CrossFade("Float");
			// When Float ends, Swim starts at a random phase; from second 1 of Float an upward
			// force lifts the body, and the circler is placed 15 units to its right to center the
			// first loop.
			if(GetComponent<Animation>()["Float"].time >= GetComponent<Animation>()["Float"].length)
			{
				GetComponent<Animation>()["Swim"].time = Random.value*GetComponent<Animation>()["Swim"].length;
				swiming = true;
			}
			if(GetComponent<Animation>()["Float"].time >= 1)
			{
				GetComponent<ConstantForce>().relativeForce = new Vector3(0,20,0);
			}
			circler.position = transform.position + (transform.TransformDirection(Vector3.right)*15);
		}
		else if(swim && swiming)
		{
			Swimming();
			collide.enabled = true;
			swimTimer+=Time.deltaTime*(Random.value)/Random.value;
			// Landing needs enough swim time, ground below and no active laser.
			if(swimTimer >= 200 && overLand && !fireLaser)
			{
				swimTimer = 0;
				swim = false;
			}
		}
		else if(!swim && swiming)
		{
			GetComponent<Animation>().CrossFade("Land");
			GetComponent<ConstantForce>().relativeForce = new Vector3(0,0,0);
			if(GetComponent<Animation>()["Land"].time >= GetComponent<Animation>()["Land"].length)
			{
				swiming = false;
			}
			// Landing eases toward the stored ground point and tilts up to the stored normal.
			transform.position = Vector3.Lerp(transform.position, landPosition, Time.deltaTime);
			transform.rotation = Quaternion.Lerp(transform.rotation, Quaternion.FromToRotation(Vector3.up, landNormal),Time.deltaTime);
		}
		Head();
		if(!swim && !swiming)
		{
			// Dividing by two random values usually makes this timer grow faster than the swim
			// timer.
			swimTimer+=Time.deltaTime/Random.value/Random.value;
			if(swimTimer >= 200)
			{
				swimTimer = 0;
				swim = true;
			}
			transform.position = Vector3.Lerp(transform.position, landPosition, Time.deltaTime);
			transform.rotation = Quaternion.FromToRotation(Vector3.up, landNormal);
		}
		//Laser Logic
		if(fireLaser)
		{
			if(!laserFired)
			{
				laserBeam.active = true;
				laserFired = true;
			}
			Laser();
		}
		
		// Firing needs the head facing the player and a distance under 300; if either check fails
		// the timeout resets to 0.
		float dist = Vector3.Distance(transform.position,player.position);
		if(!away && !fireLaser && dist < 300 )
		{
			fireTimeout+=Time.deltaTime/Random.value/Random.value;
			if(fireTimeout >= 50)
			{
				fireLaser = true;
				fireTimeout = 0;
			}
		}
		else
		{
			fireTimeout = 0;
		}
		beamFollow.position = Vector3.Lerp(beamFollow.position, headFollow.position,Time.deltaTime*20);
	}
}
