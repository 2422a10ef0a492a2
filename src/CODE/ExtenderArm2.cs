/*
 * Drives a two-segment builder arm that reaches toward the part held by the builder camera. Each
 * frame Update sets the two joint angles from `rotate`, which Follow, QuickFollow or the
 * return-to-rest branch derive from the horizontal distance to the `follow` target. Update also
 * stretches a beam toward the part, scrolls its texture, and fades a glow and its audio. With no
 * part held, `follow` walks back to local (0,0,-4) and `rest` stops the recalculation once it
 * arrives. QuickFollow snaps the arm in one call and sets quickLoading, which holds off the beam
 * shrink and the audio overwrite for the next Update only.
 */
using UnityEngine;

public class ExtenderArm2 : MonoBehaviour {

	public Transform part; // Part in the builder
	public Transform part2; // Part whose position will be stored
	public Transform arm1; // Main arm
	public Transform arm2; // Secondary arm
	public float dist; // Distance betwixt arms
	public float rotate; // How much the arms are rotated
	public Transform follow; // Position to stay at
	public Transform aim; // Position to aim at
	public Transform end; // Position of elbow
	public Transform end2; // Not used
	public bool rest; // If at anchor
	public BuilderCam bulderCam;

	public Renderer glow;
	public Transform glowRotate;
	public Color GlowColor;

	public Transform beam1;
	public Material beamM;
	public float offset;

	public bool quickLoading; // If loaded from cache

	void Start () {

	}

	/// <summary>
	/// Does in one call what Follow does over many frames, and starts the glow at full colour with
	/// a louder volume factor (5 rather than .1).
	/// </summary>
	void QuickFollow (Vector3 pos) { // Used when loading from cache
		beam1.localScale = new Vector3(.05f,.05f,Vector3.Distance(beam1.position, pos) * .05f);

		// Keeps the parent's height, so the distance and the aim below are horizontal only.
		follow.position = new Vector3(pos.x, transform.parent.position.y, pos.z);
		// Dividing by 5 brings dist into the range Asin accepts; a distance of 2.5 gives .5.
		dist = Vector3.Distance(transform.localPosition, follow.localPosition) / 5;
		aim.LookAt(follow);
		transform.localEulerAngles = new Vector3(0, aim.localEulerAngles.y, 0);

		end.LookAt(pos);
		end.Rotate(-90f, 0, 0);
		if (dist <= 1) {
			// Converts asin to degrees: dist .5 gives .5236 rad, so rotate is 30. Above 1 asin has
			// no value, so the arm is clamped at 90.
			rotate = (Mathf.Asin (dist) / Mathf.PI / 2) * 360;
		} else {
			rotate = 90;
		}
		// Cleared at the end of the next Update.
		quickLoading = true;
		beamM.SetTextureOffset("_MainTex", new Vector2(0, Random.value));
		GlowColor = new Color (.1f,.5f,1f, .8f);
		glowRotate.GetComponent<AudioSource>().pitch = GlowColor.a * 2;
		glowRotate.GetComponent<AudioSource>().volume = GlowColor.a * 5;
	}

	void Follow () { // Follows the part 
		// Slides toward the part's x and z at 2 units per second, not snapping.
		follow.position = Vector3.MoveTowards(follow.position, new Vector3(bulderCam.partScript.transform.position.x, transform.parent.position.y, bulderCam.partScript.transform.position.z), Time.deltaTime * 2);
		dist = Vector3.Distance(transform.localPosition, follow.localPosition) / 5;
		aim.LookAt(follow);
		transform.localEulerAngles = new Vector3(0, aim.localEulerAngles.y, 0);

		end.LookAt(bulderCam.partScript.transform, Vector3.right);
		end.Rotate(-90f, 0, 0);
		if (dist <= 1) {
			rotate = (Mathf.Asin (dist) / Mathf.PI / 2) * 360;
		} else {
			rotate = 90;
		}
	}

	void Update () {
		// With rotate 30 the joints read 60 and 240; with 0 they read 90 and 180, so arm2 points
		// back along arm1; with 90 both line up.
		arm1.localEulerAngles = new Vector3 (0, 90 - rotate, 0);
		arm2.localEulerAngles = new Vector3 (0, 180 + (rotate * 2), 0);
		if (bulderCam.partScript) {

			part = bulderCam.partScript.transform;

			GlowColor = Color.Lerp(GlowColor, new Color(.1f,.5f,1,.8f), Time.deltaTime * 20);
			beam1.localScale = new Vector3(.05f,.05f,Vector3.Distance(beam1.position, part.position) * .05f);
			beamM.SetTextureOffset("_MainTex", new Vector2(0, offset));
			offset -= Time.deltaTime * 4;

		} else if (!bulderCam.partScript) {
			part = null;
			end.rotation = Quaternion.identity;

			GlowColor = Color.Lerp(GlowColor, new Color(0, 0, 0, 0), Time.deltaTime * 10);
			// Skipped on the frame after QuickFollow so the beam it sized is not shrunk at once.
			if (!quickLoading) { 
				beam1.localScale = Vector3.MoveTowards(beam1.localScale, Vector3.zero, Time.deltaTime * 2);
			}
		}

		glow.material.SetColor("_TintColor", GlowColor);

		glowRotate.LookAt (Camera.main.transform);
		// Pitch and volume follow the glow alpha, so the sound fades with the glow.
		if (!quickLoading) {
			glowRotate.GetComponent<AudioSource> ().pitch = GlowColor.a * 2;
			glowRotate.GetComponent<AudioSource> ().volume = GlowColor.a * .1f;
		}
		if (part) { // If in builder
			Follow ();
			rest = false;

		} else if (!rest) { // If not in builder
			dist = Vector3.Distance(transform.localPosition, follow.localPosition) / 5;
			aim.LookAt(follow);
			transform.localEulerAngles = new Vector3(0, aim.localEulerAngles.y, 0);
			
			end.localEulerAngles = Vector3.MoveTowards(end.localEulerAngles, Vector3.zero, Time.deltaTime * 10);
			if (dist <= 1) {
				rotate = (Mathf.Asin (dist) / Mathf.PI / 2) * 360;
			} else {
				rotate = 90;
			}
			
			follow.localPosition = Vector3.MoveTowards(follow.localPosition, new Vector3(0, 0, -4), Time.deltaTime * 2);
			// Exact equality works here because MoveTowards returns the target itself once it is
			// within reach.
			if (follow.localPosition.z == -4) {
				rest = true;
			}

		}
		if (quickLoading) {
			quickLoading = false;
		}
	}
}
