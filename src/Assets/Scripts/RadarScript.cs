/*
 * Draws a corner radar display out of GUITextures and places a blip for each child of pointsGroup
 * according to its offset from the master ship. Each Update does the following in order: it sets
 * the detection range once the startup flicker ends; it shows either the working display, driven
 * by Activated's sweeping scan ring, or the Static noise display; it positions the blips with one
 * of three routines; and last, it refreshes shipPos. Blips flash through the scanBlinked flag on
 * each RadarPoint. The sweep sets that flag, and radarPointsReset clears it when a sweep
 * completes.
 */
using UnityEngine;


public class RadarScript : MonoBehaviour {

	public ShipControl shipControl;
	public bool activated;

	public Vector2 shipPos;

	/// <summary>
	/// When true, the scan ring stays at full size and blips show at a constant faint alpha instead
	/// of flashing on each sweep; Update sets it from the master's Radars count.
	/// </summary>
	public bool radarUltamate;
	/// <summary>
	/// World distance that maps to the outer blip ring, which sits at 75% of half the radar width;
	/// blips fade out between one and two times this distance.
	/// </summary>
	public float radarDist;

	public ShipControl master;

	/// <summary>
	/// Side length in pixels of the radar texture, and also the full size of the scan ring.
	/// </summary>
	public float rSize;
	public Vector2 offset;
	public GUITexture shipCenter;
	public GUITexture scanBar;
	public float scanSize;

	/// <summary>
	/// Sweep phase, rising at scanSpeed per second: from 0 to 1 the ring grows, from 1 to 2 it
	/// fades, and then it wraps to 0.
	/// </summary>
	public float scanning;
	public float scanSpeed;

	bool audioPlayed;

	/// <summary>
	/// Set during the startup flicker and whenever fuel is empty or the ship is dead; while it is
	/// set, Static replaces the normal display.
	/// </summary>
	public bool malf;
	public Texture[] statTexs;
	public Texture mainTex;
	public bool statAudioPlayed;
	public int randomStat;

	public bool start;
	public float startTimer;

	public Transform pointsGroup;

	bool assignRadar;

	/// <summary>
	/// Reference transform that shipPos is measured against when ternok is set; Start looks it up
	/// by name.
	/// </summary>
	public Transform zero;
	public bool ternok;
	public Transform radarFollower;

	void Start () {
		start = true;

		if (ternok) {
			zero = GameObject.Find("Zero").transform;
		}

		shipControl = GameObject.Find ("ShipControl").GetComponent<ShipControl>();
	}
	
	/// <summary>
	/// Grows the ring with an ease-out sine: at scanning 0.5 it is sin(45°)·rSize ≈ 0.71·rSize, and
	/// it reaches rSize at 1. From 1 to 2 the ring stays full while its alpha falls linearly, e.g.
	/// 0.5 at scanning 1.5.
	/// </summary>
	void Activated () {
		if (radarUltamate) {
			scanSize = rSize;
		} else {
			scanning += scanSpeed * Time.deltaTime;
			if (scanning >= 2) {
				scanning = 0;
				audioPlayed = false;
				radarPointsReset();
			}


			if (scanning <= 1) {
				scanSize = Mathf.Sin (scanning * Mathf.PI / 2) * rSize;
				scanBar.color = new Color (1, 1, 1, 1);
			} else {
				scanSize = rSize;
				scanBar.color = new Color (1, 1, 1, 2 - scanning);
			}
		}

		// Update pins this object to viewport (1,1), so this negative inset hangs the radar below
		// and left of the top-right corner, pushed further in by offset.
		GetComponent<GUITexture>().pixelInset = new Rect (-rSize - offset.x, -rSize - offset.y, rSize, rSize);
		// Centres the 50 px ship marker on the radar; the vertical centring also uses the marker's
		// width, so it assumes a square marker.
		shipCenter.pixelInset = new Rect (GetComponent<GUITexture>().pixelInset.x + GetComponent<GUITexture>().pixelInset.width / 2 - shipCenter.pixelInset.width / 2, GetComponent<GUITexture>().pixelInset.y + GetComponent<GUITexture>().pixelInset.height / 2 - shipCenter.pixelInset.width / 2, 50, 50);

		scanBar.pixelInset = new Rect (GetComponent<GUITexture>().pixelInset.x + GetComponent<GUITexture>().pixelInset.width / 2 - scanSize / 2, GetComponent<GUITexture>().pixelInset.y + GetComponent<GUITexture>().pixelInset.height / 2 - scanSize / 2, scanSize, scanSize);


		// audioPlayed is cleared only when a sweep wraps, so the ping plays once per sweep.
		if (!audioPlayed) {
			GetComponent<AudioSource>().Play ();
			audioPlayed = true;
		}
	}

	/// <summary>
	/// Hides the marker and ring and plays the scanBar sound once, until Update's normal branch
	/// stops it and clears statAudioPlayed. Each frame it shows a randomly chosen texture from
	/// statTexs.
	/// </summary>
	void Static () {
		shipCenter.enabled = false;
		scanBar.enabled = false;

		if (!statAudioPlayed) {
			 scanBar.GetComponent<AudioSource>().Play ();
			statAudioPlayed = true;
		}

		GetComponent<GUITexture>().pixelInset = new Rect (-rSize - offset.x, -rSize - offset.y, rSize, rSize);
		randomStat = (int)(Random.value * 4);

		switch (randomStat) {
			case 0:
				GetComponent<GUITexture>().texture = statTexs[0];
				break;

			case 1:
				GetComponent<GUITexture>().texture = statTexs[1];
				break;

			case 2:
				GetComponent<GUITexture>().texture = statTexs[2];
				break;

			case 3:
				GetComponent<GUITexture>().texture = statTexs[3];
				break;

		}
	}
	
	/// <summary>
	/// Clears every blip's flag so the next sweep can flash it again.
	/// </summary>
	void radarPointsReset () {

		foreach (Transform child in pointsGroup) {
			child.gameObject.GetComponent<RadarPoint>().scanBlinked = false;
		}
	}

	/// <summary>
	/// distance points from the blip's master position to the ship. Its bearing is the acos angle
	/// minus 180 when x &gt; 0, and 180 minus that angle otherwise. For example, distance (0,-10)
	/// has an acos angle of 180°, giving a bearing of 0°, which is drawn straight up.
	/// </summary>
	void radarPoints () {

		foreach (Transform child in pointsGroup) {

			RadarPoint cScript = child.gameObject.GetComponent<RadarPoint>();
			GUITexture cPoint = child.GetComponent<GUITexture>();
			cPoint.enabled = true;

			Vector2 distance = shipPos - cScript.masterPos;
			float angle = 0;

			if (distance.x > 0) {
				angle = Mathf.Acos(distance.y / Vector2.Distance((Vector2.zero), distance)) / Mathf.PI * 360 / 2 - 180;
			} else {
				angle = 360 - Mathf.Acos(distance.y / Vector2.Distance((Vector2.zero), distance)) / Mathf.PI * 360 / 2 - 180;
			}

			if (angle >= 360) {angle -= 360;}
			if (angle < 0) {angle += 360;}

			float centerDist;
			Vector2 newPos;



			// When ternok is set, the planar bearing is discarded and the yaw of radarFollower
			// aimed at the blip's world position is used instead.
			if (ternok) {
				radarFollower.LookAt(cScript.masterPosW);
				angle = radarFollower.localEulerAngles.y;

			} else {
				// Makes the bearing relative to the ship's heading.
				angle -= master.transform.localEulerAngles.y;
			}

			// Converts to radians for Sin/Cos; newPos is built as (sin, cos), so 0 points up the
			// screen and angles increase clockwise.
			angle /= Mathf.Rad2Deg;

			//player/enemy distance
			if (Vector2.Distance(distance, Vector2.zero) >= radarDist) {
				// Blips at or beyond radarDist are pinned to the outer ring.
				centerDist = GetComponent<GUITexture>().pixelInset.width / 2 * 0.75f;
			} else {
				// Example: radar width 200, radarDist 50, distance 25 gives 25/50·100·0.75 = 37.5
				// px from the centre, and a blip size of 50 − 18.75 = 31.25 px.
				centerDist = Vector2.Distance(distance, Vector2.zero) / radarDist * GetComponent<GUITexture>().pixelInset.width / 2 * 0.75f;
			}

			//position
			newPos = new Vector2(Mathf.Sin(angle), Mathf.Cos(angle)) * centerDist;



			//point alpha
			float pointAlpha;

			// Alpha is 1 inside range and falls linearly to 0 at twice the range: at 1.5·radarDist
			// it is 1 − (1.5 − 1) = 0.5.
			if (Vector2.Distance(distance, Vector2.zero) <= radarDist) {
				pointAlpha = 1;
			} else if (Vector2.Distance(distance, Vector2.zero) < radarDist * 2) {
				pointAlpha = 1 - (Vector2.Distance(distance, Vector2.zero) / radarDist - 1);
			} else {
				pointAlpha = 0;
			}

			// Flashes once per sweep when the ring's relative size reaches the blip's relative
			// distance; a half-size ring reveals blips within half of radarDist.
			if ((scanSize / rSize) >= Vector2.Distance(distance, Vector2.zero) / radarDist && !cScript.scanBlinked) {
				cPoint.color = new Color(cPoint.color.r, cPoint.color.g, cPoint.color.b, pointAlpha * 0.75f);
				cScript.scanBlinked = true;
			}

			// Each frame moves alpha toward 0 by deltaTime·3 of the remaining gap, so the flash
			// decays until the next sweep sets it again.
			cPoint.color = Color.Lerp(cPoint.color, new Color(cPoint.color.r, cPoint.color.g, cPoint.color.b, 0), Time.deltaTime * 3);

			//updating pos;
			cPoint.pixelInset = new Rect (GetComponent<GUITexture>().pixelInset.x + GetComponent<GUITexture>().pixelInset.width / 2 - cPoint.pixelInset.width / 2 + newPos.x, GetComponent<GUITexture>().pixelInset.y + GetComponent<GUITexture>().pixelInset.height / 2 - cPoint.pixelInset.width / 2 + newPos.y, 50 - centerDist / 2, 50 - centerDist / 2);
		}

	}

	/// <summary>
	/// Same placement as radarPoints, but with no flashing: the alpha is rewritten every frame to
	/// 40% of pointAlpha.
	/// </summary>
	void radarPointsUlt () {

		foreach (Transform child in pointsGroup) {
			
			RadarPoint cScript = child.gameObject.GetComponent<RadarPoint>();
			GUITexture cPoint = child.GetComponent<GUITexture>();
			cPoint.enabled = true;
			
			Vector2 distance = shipPos - cScript.masterPos;
			float angle = 0;
			
			if (distance.x > 0) {
				angle = Mathf.Acos(distance.y / Vector2.Distance((Vector2.zero), distance)) / Mathf.PI * 360 / 2 - 180;
			} else {
				angle = 360 - Mathf.Acos(distance.y / Vector2.Distance((Vector2.zero), distance)) / Mathf.PI * 360 / 2 - 180;
			}
			
			if (angle >= 360) {angle -= 360;}
			if (angle < 0) {angle += 360;}
			
			float centerDist;
			Vector2 newPos;
			
			
			
			if (ternok) {
				radarFollower.LookAt(cScript.masterPosW);
				angle = radarFollower.localEulerAngles.y;
				
			} else {
				angle -= master.transform.localEulerAngles.y;
			}
			
			angle /= Mathf.Rad2Deg;
			
			//player/enemy distance
			if (Vector2.Distance(distance, Vector2.zero) >= radarDist) {
				centerDist = GetComponent<GUITexture>().pixelInset.width / 2 * 0.75f;
			} else {
				centerDist = Vector2.Distance(distance, Vector2.zero) / radarDist * GetComponent<GUITexture>().pixelInset.width / 2 * 0.75f;
			}
			
			//position
			newPos = new Vector2(Mathf.Sin(angle), Mathf.Cos(angle)) * centerDist;
			
			
			
			//point alpha
			float pointAlpha;
			
			if (Vector2.Distance(distance, Vector2.zero) <= radarDist) {
				pointAlpha = 1;
			} else if (Vector2.Distance(distance, Vector2.zero) < radarDist * 2) {
				pointAlpha = 1 - (Vector2.Distance(distance, Vector2.zero) / radarDist - 1);
			} else {
				pointAlpha = 0;
			}
			
				cPoint.color = new Color(cPoint.color.r, cPoint.color.g, cPoint.color.b, pointAlpha * 0.40f);

			//updating pos;
			cPoint.pixelInset = new Rect (GetComponent<GUITexture>().pixelInset.x + GetComponent<GUITexture>().pixelInset.width / 2 - cPoint.pixelInset.width / 2 + newPos.x, GetComponent<GUITexture>().pixelInset.y + GetComponent<GUITexture>().pixelInset.height / 2 - cPoint.pixelInset.width / 2 + newPos.y, 50 - centerDist / 2, 50 - centerDist / 2);
		}
		
	}

	/// <summary>
	/// Placement for ternok mode. The bearing is radarFollower's yaw after looking at the target
	/// with its parent's up axis, and the range is half the 3D distance. For example, a 3D distance
	/// of 100 with radarDist 50 counts as 50, which puts the blip on the outer ring at full alpha.
	/// </summary>
	void TernokPoints () {

		foreach (Transform child in pointsGroup) {

			RadarPoint cScript = child.gameObject.GetComponent<RadarPoint>();
			GUITexture cPoint = child.GetComponent<GUITexture>();
			cPoint.enabled = true;


			float angle, centerDist;
			Vector2 newPos;


			radarFollower.LookAt(cScript.masterPosW, radarFollower.parent.TransformDirection(Vector3.up));
			angle = radarFollower.localEulerAngles.y;
			angle /= Mathf.Rad2Deg;


			//player/enemy distance
			if (Vector3.Distance(radarFollower.position, cScript.masterPosW) / 2 >= radarDist) {
				centerDist = GetComponent<GUITexture>().pixelInset.width / 2 * 0.75f;
			} else {
				centerDist = Vector3.Distance(radarFollower.position, cScript.masterPosW) / 2 / radarDist * GetComponent<GUITexture>().pixelInset.width / 2 * 0.75f;
			}

			//position
			newPos = new Vector2(Mathf.Sin(angle), Mathf.Cos(angle)) * centerDist;



			//point alpha
			float pointAlpha;

			if (Vector3.Distance(radarFollower.position, cScript.masterPosW) / 2 <= radarDist) {
				pointAlpha = 1;
			} else if (Vector3.Distance(radarFollower.position, cScript.masterPosW) / 2 < radarDist * 2) {
				pointAlpha = 1 - (Vector3.Distance(radarFollower.position, cScript.masterPosW) / 2 / radarDist - 1);
			} else {
				pointAlpha = 0;
			}


			// Ultimate mode uses the constant faint alpha; otherwise the same sweep flash and fade
			// as radarPoints apply.
			if (radarUltamate) {
				cPoint.color = new Color(cPoint.color.r, cPoint.color.g, cPoint.color.b, pointAlpha * 0.40f);
			} else {
				if ((scanSize / rSize) >= Vector3.Distance(radarFollower.position, cScript.masterPosW) / 2 / radarDist && !cScript.scanBlinked) {
					cPoint.color = new Color(cPoint.color.r, cPoint.color.g, cPoint.color.b, pointAlpha * 0.75f);
					cScript.scanBlinked = true;
				}

				cPoint.color = Color.Lerp(cPoint.color, new Color(cPoint.color.r, cPoint.color.g, cPoint.color.b, 0), Time.deltaTime * 3);
			}

			//updating pos;
			cPoint.pixelInset = new Rect (GetComponent<GUITexture>().pixelInset.x + GetComponent<GUITexture>().pixelInset.width / 2 - cPoint.pixelInset.width / 2 + newPos.x, GetComponent<GUITexture>().pixelInset.y + GetComponent<GUITexture>().pixelInset.height / 2 - cPoint.pixelInset.width / 2 + newPos.y, 50 - centerDist / 2, 50 - centerDist / 2);
		}
		
	}
		


	void Update () {

		// The range is chosen once, after startup ends: 3 radars give radarDist 150 and ultimate
		// mode, while none gives 50 with sweeping.
		if (!start && !assignRadar) {
			if (master.functions.Radars.Length > 0) {
				radarUltamate = true;
				radarDist = master.functions.Radars.Length * 50;
			} else {
				radarDist = 50;
				radarUltamate = false;
			}
			assignRadar = true;
		}


		// Keeps the GUITexture anchored at the top-right viewport corner, which every pixelInset
		// here is measured from.
		transform.position = new Vector3 (1, 1, 0);
		transform.rotation = Quaternion.identity;

		if (master.activate) {

			GetComponent<GUITexture>().enabled = true;

			// Leaving the static display stops its sound, restores mainTex and re-arms the static
			// sound for next time.
			if (!malf) {
				scanBar.GetComponent<AudioSource>().Stop ();
				scanBar.enabled = true;
				GetComponent<GUITexture>().texture = mainTex;
				shipCenter.enabled = true;
				statAudioPlayed = false;
				Activated();
			} else {
				Static ();
			}


			activated = true;
		} else {
			GetComponent<GUITexture>().enabled = false;
			shipCenter.enabled = false;
			scanBar.enabled = false;
			activated = false;
		}	

		// During the first second of activation, malf is true except between 0.4–0.6 s and 0.8–0.9
		// s. At 1 s, start is cleared, so the range block above runs on the next frame.
		if (start && master.activate) {
			startTimer += Time.deltaTime;

			if ((startTimer >= 0.4 && startTimer < 0.6) || (startTimer >= 0.8 && startTimer < 0.9)) {
				malf = false;
			} else if (startTimer >= 1) {
				malf = false;
				start = false;
				scanBar.GetComponent<AudioSource>().Play ();
			} else {
				malf = true;
			}

		}

		// Keeps the radar in static and fades the scanBar sound by 0.5 volume per second.
		if (master.fuelMeter <= 0 || master.death) {
			malf = true;
			scanBar.GetComponent<AudioSource>().volume = Mathf.MoveTowards(scanBar.GetComponent<AudioSource>().volume, 0, Time.deltaTime / 2);
		}

		// Blips are gated by the ShipControl found by name in Start rather than by master; when it
		// is inactive, every blip is hidden.
		if (shipControl.activate) {

			if (ternok) {
				TernokPoints();
				
			} else if (radarUltamate) {
				radarPointsUlt ();
			} else {
				radarPoints ();
			}
			
		} else {

			foreach (Transform child in pointsGroup) {
				GUITexture cPoint = child.GetComponent<GUITexture>();
				cPoint.enabled = false;
			}

		}

		// shipPos is updated after the blips are drawn, so the blips use last frame's position;
		// outside ternok it is the ship's X/Z position.
		if (!ternok) {
			shipPos = new Vector2 (master.transform.position.x, master.transform.position.z);
		} else {
			shipPos = new Vector2 (Mathf.Atan((zero.position.x - master.transform.position.x) / (zero.position.x - master.transform.position.y)), Mathf.Atan((zero.position.x - master.transform.position.z) / (zero.position.x - master.transform.position.y))) / Mathf.PI * 2 * 180;
			
			shipPos /= 2;
			
		}
	}

}
