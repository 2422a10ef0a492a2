/*
 * Animates one ship engine as either a jet glow or a spinning propeller, and drives its sound from
 * the same values. Movement and Direction store a movement vector and a direction code. Each
 * frame, Thrust or Prop eases a level toward the movement component that points the engine's way,
 * and Jet or Prop turns that level into scale, colour, light and audio. Sound plays only while the
 * ShipControl and PauseScreen found in Start report active and unpaused.
 */
using UnityEngine;

public class EngineScript : MonoBehaviour
{
	public float propulsion;

	public bool jet;
	public bool prop;

	public bool forewards;
	public bool backwards;
	public bool upwards;
	public bool downwards;

	public Transform mainCam;
	public ShipControl shipControl;
	public PauseScreen pauseScreen;

	public float thrust;

	//----Stuffs
	public Transform glow;
	public Transform glowBall;
	public Renderer glowplane1;
	public Renderer glowplane2;
	public Color glowColor;
	
	public Vector4 thrusters;
	public float thrustersMult;

	public bool fore;
	public bool back;
	public bool right;
	public bool left;
	public bool down;

	public Vector3 movement;

	public bool reverse;

	//----Stuffs	
	public Transform propeller;
	public float propSpeed;
	public float propIdleSpeed;
	public Transform fastProp;
	public float propAlpha;
	public Renderer propRen;
	public Renderer fastPropRen;

	// Use this for initialization
	void Start ()
	{
		// A negative product of the first child's world scale axes means an odd number of them are
		// flipped, so the engine is mirrored; Jet then adds a 90 degree turn to the camera-facing
		// glow ball.
		if (transform.GetChild (0).lossyScale.x * transform.GetChild (0).lossyScale.y * transform.GetChild (0).lossyScale.z < 0)
			reverse = true;

		mainCam = Camera.main.transform;
		// These are looked up only when a ShipControl object exists. The audio tests check
		// pauseScreen before reading shipControl, so with neither present the jet stays silent and
		// the propeller plays a fixed pitch.
		if (GameObject.Find ("ShipControl")) {
			pauseScreen = GameObject.Find ("PauseScreen").GetComponent<PauseScreen> ();

			shipControl = GameObject.Find ("ShipControl").GetComponent<ShipControl> ();
		}
	}

	void Movement (Vector3 mv)
	{
		movement = mv;
	}
	
	void ThrustDir (Vector4 td)
	{
		thrusters = td;
	}
	
	/// <summary>
	/// Codes 1 to 5 set fore, back, left, right or down, and other values change nothing. No flag
	/// is cleared here, so two can end up set; the first match in the else-if chain of Thrust or
	/// Prop then wins.
	/// </summary>
	void Direction (int dir)
	{
		if (dir == 1) {
			fore = true;
		} else if (dir == 2) {
			back = true;
		} else if (dir == 3) {
			left = true;
		} else if (dir == 4) {
			right = true;
		} else if (dir == 5) {
			down = true;
		}
	}

	void Thrust ()
	{
		// Each branch eases thrust toward the input component pointing this engine's way, or
		// toward zero if the input points the other way. At 50 frames per second the rate
		// Time.deltaTime * 5 closes a tenth of the gap per frame, e.g. 0 becomes 0.1 toward a
		// target of 1.
		if (fore) {
			if (movement.z > 0) {
			    thrust = Mathf.Lerp (thrust, movement.z, Time.deltaTime * 5);
		    } else {
			    thrust = Mathf.Lerp (thrust, 0, Time.deltaTime * 5);
			}
		} else if (back) {
			if (movement.z < 0) {
			    thrust = Mathf.Lerp (thrust, -movement.z, Time.deltaTime * 5);
		    } else {
			    thrust = Mathf.Lerp (thrust, 0, Time.deltaTime * 5);
			}
		} else if (right) {
			if (movement.x > 0) {
			    thrust = Mathf.Lerp (thrust, movement.x, Time.deltaTime * 5);
		    } else {
			    thrust = Mathf.Lerp (thrust, 0, Time.deltaTime * 5);
			}
		} else if (left) {
			if (movement.x < 0) {
			    thrust = Mathf.Lerp (thrust, -movement.x, Time.deltaTime * 5);
		    } else {
			    thrust = Mathf.Lerp (thrust, 0, Time.deltaTime * 5);
			}
		} else if (down) {
			if (movement.y > 0) {
			    thrust = Mathf.Lerp (thrust, movement.y, Time.deltaTime * 5);
		    } else {
			    thrust = Mathf.Lerp (thrust, 0, Time.deltaTime * 5);
			}
		}

		if (pauseScreen && thrust > 0.01 && mainCam && shipControl.activate && !pauseScreen.pause) {
			AudioSource engineAudio = gameObject.GetComponent<AudioSource> ();
			engineAudio.enabled = true;
			// Pitch slides at up to 10 per second toward thrust * 0.8, and volume is a fifth of
			// pitch, so thrust 1 settles at pitch 0.8 and volume 0.16.
			engineAudio.pitch = Mathf.MoveTowards (engineAudio.pitch, thrust * 0.8f, Time.deltaTime * 10);
			engineAudio.volume = engineAudio.pitch / 5;
		} else {
			gameObject.GetComponent<AudioSource> ().enabled = false;
		}
	}

	void Jet ()
	{
		glow.localScale = new Vector3 (1 + thrust, 0.2f + thrust * 3.8f, 1 + thrust);
		glowBall.localScale = Vector3.one * (1 + thrust);

		if (thrust > 0.2f) {
			// Below 0.2 thrust the alpha fades in linearly, e.g. thrust 0.1 gives alpha 0.5. The
			// random factor between 0.75 and 1 then scales all four channels for a flicker.
			glowColor = new Color (0.5f, 1, 1, 1) * (Random.value * 0.25f + 0.75f);
		} else {
			glowColor = new Color (0.5f, 1, 1, thrust / 0.2f) * (Random.value * 0.25f + 0.75f);
		}

		glowBall.GetComponent<Renderer> ().material.SetColor ("_TintColor", glowColor);
		glowBall.GetComponent<Light> ().intensity = thrust * 5;
		glow.GetComponent<Renderer> ().material.SetColor ("_TintColor", glowColor);
		glowplane1.material.SetColor ("_TintColor", glowColor);
		glowplane2.material.SetColor ("_TintColor", glowColor);
		// Thrust runs after the visuals are set, so the glow shows the previous frame's thrust.
		Thrust ();

		if (mainCam) {
			glowBall.LookAt (mainCam);
			if (reverse)
				glowBall.Rotate (90, 0, 0);
		}
	}

	void Prop ()
	{
		// The propeller turns at propIdleSpeed plus propSpeed * 1500 degrees per second, while
		// fastProp turns at a twentieth of the powered part only.
		propeller.Rotate (0, -Time.deltaTime * (propIdleSpeed + propSpeed * 1500), 0);
		fastProp.Rotate (0, 0, -Time.deltaTime * (propSpeed * 1500) / 20);
		propRen.material.color = new Color (propRen.material.color.r, propRen.material.color.g, propRen.material.color.b, 1 - propAlpha);
		fastPropRen.material.SetColor ("_TintColor", new Color (0.8f, 0.8f, 0.8f, propAlpha * 0.2f));

		if (pauseScreen && mainCam && shipControl.activate && !pauseScreen.pause) {
			// Pitch is the propeller's degrees per second divided by 1000, e.g. propSpeed 0.5 with
			// idle 200 gives 0.95 and volume 0.575.
			propeller.GetComponent<AudioSource> ().pitch = (propSpeed * 1500 + propIdleSpeed) / 1000;
			propeller.GetComponent<AudioSource> ().volume = propeller.GetComponent<AudioSource> ().pitch / 2 + 0.1f;
			propeller.GetComponent<AudioSource> ().enabled = true;
		} else if (pauseScreen == false) {
			propeller.GetComponent<AudioSource> ().enabled = true;
			propeller.GetComponent<AudioSource> ().pitch = 0.5f;
		} else {
			propeller.GetComponent<AudioSource> ().enabled = false;
		}

		// propAlpha stays 0 up to half speed, then rises linearly to 1 at full speed, e.g. 0.75
		// gives 0.5. It is applied above on the next frame, fading the solid blades out as the
		// blur appears.
		if (propSpeed > 0.5) {
			propAlpha = propSpeed * 2 - 1;
		} else {
			propAlpha = 0;
		}

		// Down is tested first here and follows movement.y with no sign test, unlike the other
		// directions and unlike Thrust, where fore is tested first.
		if (down) {
			propSpeed = Mathf.Lerp (propSpeed, movement.y, Time.deltaTime * 10);
		} else if (fore) {
			if (movement.z > 0) {
			    propSpeed = Mathf.Lerp (propSpeed, movement.z, Time.deltaTime * 10);
		    } else {
			    propSpeed = Mathf.Lerp (propSpeed, 0, Time.deltaTime * 10);
			}
		} else if (back) {
			if (movement.z < 0) {
			    propSpeed = Mathf.Lerp (propSpeed, -movement.z, Time.deltaTime * 10);
		    } else {
			    propSpeed = Mathf.Lerp (propSpeed, 0, Time.deltaTime * 10);
			}
		} else if (left) {
			if (movement.x < 0) {
			    propSpeed = Mathf.Lerp (propSpeed, -movement.x, Time.deltaTime * 10);
		    } else {
			    propSpeed = Mathf.Lerp (propSpeed, 0, Time.deltaTime * 10);
			}
		} else if (right) {
			if (movement.x > 0) {
			    propSpeed = Mathf.Lerp (propSpeed, movement.x, Time.deltaTime * 10);
		    } else {
			    propSpeed = Mathf.Lerp (propSpeed, 0, Time.deltaTime * 10);
			}
		}
	}

	// Update is called once per frame
	void Update ()
	{
		if (jet) {
			Jet ();
		} else if (prop) {
			Prop ();
		}
	}
}
