/*
 * Runs the map-scene mothership, which orbits the selected planet and flies to a neighbouring one
 * when an arrow action changes the selection. `Start` places the ship and camera group on the
 * planet saved under "CurrentLevel". In `FixedUpdate`, idle orbiting slows toward speed 15. A
 * flight first computes the heading to the target, then spins up until that heading comes around,
 * then launches. Launch moves the ship straight to the target and resets to idle on arrival.
 * `fly`, `launch`, `flyAngle` and `selectedPlanet` are read by the map camera.
 */
using UnityEngine;

public class MapMotherShip : MonoBehaviour {

	public RecordDetails record;
	public Transform camGroup;
	public Transform mother;
	public float planetsize;
	public Transform[] planets;
	public int selectedPlanet = 0;
	public Vector3 target;
	public bool fly = false;
	bool flyAngleCal = false;
	public float flyAngle;
	public float flySpeed;
	public bool launch = false;
	public bool Arrival = false;
	bool arivalinit = false;
	
	void Start () {
		
		// The scene must contain an object named "RecordDetails" with a `RecordDetails` component.
		record = GameObject.Find ("RecordDetails").GetComponent<RecordDetails>();
		
		selectedPlanet = PlayerPrefs.GetInt("CurrentLevel") ;
		transform.position = planets[selectedPlanet].position;
		camGroup.position = planets[selectedPlanet].position;
		// The camera group faces the origin, keeping only the yaw so it stays level.
		camGroup.LookAt(Vector3.zero);
		camGroup.localEulerAngles = new Vector3 (0, camGroup.localEulerAngles.y, 0);

	}
	
	void RightArrow () {
		
		if (!fly) {
			// Selection steps one planet at a time, up to index 5, and is blocked during a flight
			// or once `record.levelComplete` is set.
			if (selectedPlanet < 5 && !record.levelComplete) {
				selectedPlanet++;
				fly = true;
			}
		}
		
	}
	
	void LeftArrow () {
		

		if (!fly) {
			if (selectedPlanet > 0 && !record.levelComplete) {
				selectedPlanet--;
				fly = true;
			} 
		}
	}

	void FixedUpdate () {

		target = planets[selectedPlanet].position;

		if (!fly) {
			flySpeed = Mathf.Lerp(flySpeed,15,Time.deltaTime);
			mother.localPosition = Vector3.Lerp (mother.localPosition, new Vector3 (-1.5f, .5f, 0)  * planetsize,Time.deltaTime);
			// Yaw speed in degrees per second is `flySpeed` divided by `planetsize`. For example,
			// with speed 15 and size 2 it turns 7.5 degrees per second.
			transform.Rotate(0,1/planetsize * flySpeed * Time.deltaTime,0);
			flyAngleCal = false;
		} else {
			if (!flyAngleCal) {

				// The heading is computed once per flight in the x/z plane as the angle from +z
				// toward +x. For example, a target straight along +x gives acos(0) = 90, and along
				// -x gives 360 - 90 = 270.
				Vector2 dirCalc = new Vector2(target.x, target.z) - new Vector2(transform.position.x, transform.position.z);
				float dist = Vector2.Distance(Vector2.zero,dirCalc);
				
				if (target.x > transform.position.x) {
					flyAngle = Mathf.Acos(dirCalc.y/dist)/Mathf.PI * 180;
				} else {
					flyAngle = 360 - Mathf.Acos(dirCalc.y/dist)/Mathf.PI * 180;
				}

				flyAngleCal = true;
			}

			transform.Rotate(0,1/planetsize * flySpeed * Time.deltaTime,0);

			// Launch triggers when the ship's yaw is within 10 degrees short of `flyAngle` and
			// speed is at least 300. For example, yaw 85 with heading 90 gives (85 - 90 + 360) %
			// 360 = 355. The `|| launch` keeps this branch latched until arrival.
			if (((transform.eulerAngles.y - flyAngle + 360) % 360 >= 350 && flySpeed >= 300) || launch) {
				flySpeed = Mathf.Lerp(flySpeed,0,Time.deltaTime*5);
				launch = true;
			} else {
				
				flySpeed = Mathf.Lerp(flySpeed,500,Time.deltaTime);
				
				mother.localPosition = Vector3.Lerp(mother.localPosition, new Vector3 (-3, 0,0), Time.deltaTime/2);
			}

			if (launch ) {

			transform.position = Vector3.MoveTowards(transform.position, target, Time.deltaTime * 20);
			transform.localEulerAngles = Vector3.Lerp(transform.localEulerAngles, new Vector3(0, flyAngle,0)  ,Time.deltaTime * 50);

				// On arrival, the position snaps exactly to the target and the flight flags clear.
				// `flySpeed` restarts at 400, and the idle branch then eases it back toward 15.
				if (Vector3.Distance(transform.position, target) <= .01f) {
					fly = false;
					launch = false;
					flySpeed = 400;
					transform.position = target;
				}
			}
		}
	}
}
