/*
 * Moves a test target at a constant velocity each physics step and fires lasers at it to try out
 * aiming. A laser is fired straight ahead once per second regardless of mode. predict measures the
 * target's displacement over timerLength before firing. predict2 re-aims every step using a lead
 * computed from the last step's displacement.
 */
using UnityEngine;

public class EnemyTrackingTest : MonoBehaviour {
	public Transform playerTemp;
	public Transform aimer;

	public Vector3 movement;

	public bool predict;
	public bool predict2;
	public float predictTimer;

	public bool initialP;
	public Vector3 initial;
	public Vector3 final;
	public Vector3 dif;

	public Rigidbody basicLaser;
	public Transform firedLaser;
	public float laserDistance;

	public float predictCycler;
	public float projSpeed;
	public float timerLength;

	// Use this for initialization
	void Start () {
	
	}

	/// <summary>
	/// Fires along the current facing at projSpeed, and remembers the shot so its distance can be
	/// tracked.
	/// </summary>
	void ShootLaser () {
		Rigidbody temp = Instantiate(basicLaser, transform.position, transform.rotation) as Rigidbody;
		temp.velocity = transform.TransformDirection(Vector3.forward * (projSpeed));
		firedLaser = temp.transform;
	}

	/// <summary>
	/// Aims straight at the target's current position with no lead before firing.
	/// </summary>
	void ShootLaser2 () {
		aimer.position = playerTemp.position;
		transform.LookAt(aimer);

		Rigidbody temp = Instantiate(basicLaser, transform.position, transform.rotation) as Rigidbody;
		temp.velocity = transform.TransformDirection(Vector3.forward * (projSpeed));
		firedLaser = temp.transform;
	}

	void FixedUpdate () {
		playerTemp.position += movement * Time.deltaTime;

		// The initial position is latched once per cycle. After timerLength seconds the
		// displacement is stored, a shot is fired, and the cycle resets.
		if (predict) {
			if(!initialP) {
			initial = playerTemp.position;
			initialP = true;
			}

			predictTimer += Time.deltaTime;

			if (predictTimer >= timerLength) {
				final = playerTemp.position;
				dif = final - initial;
				ShootLaser();

				predict = false;
				initialP = false;
				predictTimer = 0;
			} 
		}

		if (predict2) {

			final = playerTemp.position;
			dif = final - initial;

			float dist = Vector3.Distance(transform.position, final);

			// The lead is the flight time divided by the sample interval, times the per-interval
			// displacement. For example, dist 100, projSpeed 50 and timerLength 0.02 give a factor
			// of 100, so a 0.1 step displacement becomes a 10 unit lead.
			Vector3 targetTemp = ((dist / (projSpeed * timerLength)) * dif);

			aimer.position = final + targetTemp;

			transform.LookAt(aimer);

			initial = playerTemp.position;
			// Setting timerLength to this step's deltaTime makes the next dif a one-step
			// displacement. The first predict2 step still uses the inspector value and the old
			// initial position.
			timerLength = Time.deltaTime;
		}

		if (firedLaser) {
			laserDistance = Vector3.Distance(transform.position, firedLaser.position);
		}

		predictCycler += Time.deltaTime;

		if (predictCycler >= 1) {
			ShootLaser();
			predictCycler = 0;
		}
	}
}
