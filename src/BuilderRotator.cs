/*
 * Drives the rotate and scale handles for the part the builder camera has selected. When a part is
 * newly selected, PartInitial runs once: it places the rig on the part and turns the part's stored
 * scale into handle distances. On later frames Manipulate turns handle distances back into scale
 * and the rotator's roll into rotation, then writes both to the part and its mirror. checkArrows
 * then clamps the handles to the part's limits and plays a tick on movement. Deselection hides and
 * resets every handle.
 */
using UnityEngine;

public class BuilderRotator : MonoBehaviour {

	public bool activate;
	public bool rotateable;
	public bool scalable;
	public BuilderCam cam;
	public Vector3 scale;
	public Vector3 scaleMax;
	public Vector3 scaleMin;
	public Transform part;
	public PartScript partScript;
	public bool initial;
	/// <summary>
	/// Set when the parts group's world scale is mirrored; rotation is then negated in both
	/// directions between rig and part.
	/// </summary>
	public bool reverser;
	public Transform rotator;
	public Transform scalerR;
	public Transform scalerL;
	public Transform scalerU;
	public Transform scalerD;
	public Transform scalerF;
	public Vector3 scalefactor;
	public Vector3 ititials;
	public Vector2 arrowsOffset;
	public float rotation;//from partscript
	/// <summary>
	/// Per-frame rotation delta, added in Manipulate and cleared at the end of Update.
	/// </summary>
	public float rot;
	/// <summary>
	/// Last handle positions in order R, L, U, D, F, compared each frame to detect drags; needs at
	/// least five entries.
	/// </summary>
	public float[] prevChecks;
	// Use this for initialization
	void Start () {
	
	}

	void Manipulate () {
		
		rotator.localPosition = new Vector3(0, 0, scalerF.localPosition.z / 4);
		// Uses the previous frame's scale, since scale is recomputed below; scale.x = 4 sizes the
		// ring at 4/2.5 + 0.6 = 2.2.
		if (scale.x > scale.y && scale.x > 1) {
			float local = (scale.x / 2.5f + .6f);
			rotator.localScale = Vector3.one * local;
		}
		else if(scale.y > 1) {
			float local = (scale.y / 2.5f + .6f);
			rotator.localScale = Vector3.one * local;
		}
		else{
			rotator.localScale = Vector3.one;
		}
		// Inverse of PartInitial's mapping: with ititials.x = 1 and scalefactor.x = 0.5, R at x =
		// -3 gives 3*0.5 + 1 - 0.5 = 2, and R at -1 gives 1. R sits on the negative side, hence
		// the sign flip.
		scale = new Vector3(- scalerR.localPosition.x / ititials.x * scalefactor.x + 1
		                    - scalefactor.x,
		                    scalerU.localPosition.y / ititials.y * scalefactor.y + 1
		                    - scalefactor.y,
		                    scalerF.localPosition.z / ititials.z * scalefactor.z + 1
		                    - scalefactor.z);
		partScript.scale = scale;
		partScript.selected = true;
		// A step of at least one degree plays a tick pitched 1.4 minus a tenth of the scale
		// volume's square root, which gives 1.3 at unit scale.
		if (rot <= -1 || rot >= 1) {
			this.GetComponent<AudioSource>().Play ();
			this.GetComponent<AudioSource>().pitch = .2f - 
				Mathf.Sqrt(scale.x * scale.y * scale.z)
					* .1f + 1.2f;
			part.SendMessage ("DestroyChildren");
		}
		// Truncated to whole degrees and wrapped only after being applied, so 365 is shown this
		// frame and stored as 5.
		rotation += rot;
		rotation = (int)rotation;
		this.transform.localEulerAngles = 
			new Vector3 (0, 0,
			             rotation);
		rotation = (int)rotation;
		if (rotation >= 360)
			rotation -= 360;
		else if (rotation < 0)
			rotation += 360;
		if (reverser) {
			partScript.rotation = -rotation;
		} else {
			partScript.rotation = rotation;
		}
			
		// The mirror gets the same scale and the already sign-adjusted rotation, and is flagged to
		// refresh.
		if (partScript.mirror) {
			partScript.mirrorScript.scale = scale;
			partScript.mirrorScript.update = true;
			partScript.mirrorScript.rotation = partScript.rotation;
		}

		this.transform.parent.position = part.position;
	}

	void PartInitial () {
		this.transform.parent.position = Vector3.zero;
		//intial -1 scales

		float local = partScript.partsGroup.lossyScale.x * 
			partScript.partsGroup.lossyScale.y *
				partScript.partsGroup.lossyScale.z;

		// Handles return to unit distance before the part's values are applied.
		scalerR.localEulerAngles = new Vector3(0, 0, 90);
		scalerU.localEulerAngles = new Vector3(0, 0, 0);
		scalerF.localEulerAngles = new Vector3(90, 0, 0);

		scalerR.localPosition = new Vector3(-1, 0, 0);
		scalerU.localPosition = new Vector3(0, 1, 0);
		scalerF.localPosition = new Vector3(0, 0, 1);

		this.transform.parent.position = part.position;
		// A negative product means an odd number of mirrored axes; the rig then takes the part's
		// rotation with y and z negated.
		if (local < 0) {
			reverser = true;
		
			this.transform.parent.rotation = new Quaternion(
				partScript.transform.rotation.x,
				-partScript.transform.rotation.y,
				-partScript.transform.rotation.z,
				partScript.transform.rotation.w);

		}
		else {
			reverser = false;

			this.transform.parent.rotation = partScript.transform.rotation;
		}

		initial = true;
		scale = partScript.scale;
		scalefactor = partScript.scaleFactor;
		ititials = new Vector3(partScript.intialR,
		                       partScript.intialU,
		                       partScript.intialF);

		

		if (partScript.scalable) {
			scalerR.gameObject.SetActive (true);
			scalerL.gameObject.SetActive (true);
			scalerU.gameObject.SetActive (true);
			scalerD.gameObject.SetActive (true);
			scalerF.gameObject.SetActive (true);
		}
		
		if (partScript.rotatable && !partScript.root
			&& !partScript.midSnap) {
			rotator.gameObject.SetActive (true);
		}

		// distance = (scale - 1 + scalefactor) / (scalefactor / initial); scale 2, factor 0.5 and
		// initial 1 give 1.5/0.5 = 3. Every scalefactor and ititials component must be non-zero.
		scalerR.localPosition = new Vector3(-(scale.x - 1 + scalefactor.x) /
		                                    (scalefactor.x / 
		                                     	ititials.x), 0, 0);
		scalerU.localPosition = new Vector3(0, (scale.y - 1 + scalefactor.y) /
		                                    (scalefactor.y / 
		                                     	ititials.y), 0);
		scalerF.localPosition = new Vector3(0, 0, (scale.z - 1 +
		                                    scalefactor.z) /
		                                    (scalefactor.z /
		                                     	ititials.z));

		// L and D mirror R and U through the origin; F has no partner.
		scalerL.localPosition = -scalerR.localPosition;
		scalerD.localPosition = -scalerU.localPosition;

		if (reverser)
			rotation = -partScript.rotation;
		else
			rotation = partScript.rotation;
		this.transform.localEulerAngles =
			new Vector3(0, 0, rotation);

		this.transform.parent.position = part.position;
		// The limits are copied only here and read by checkArrows on later frames.
		scaleMax = partScript.scaleMax;
		scaleMin = partScript.scaleMin;
	}

	void checkArrows () {
		bool playSound = false;
		// A moved handle is clamped to the distances the limits map to, then mirrored to its
		// partner. With scaleMax.x = 3, factor 0.5 and initial 1, R stays at or above -(3 - 1 +
		// 0.5)/0.5 = -5.
		if (prevChecks [0] != scalerR.localPosition.x) {
			if (scalerR.localPosition.x < 
			    -(scaleMax.x - 1 + scalefactor.x)/
				(scalefactor.x / ititials.x)) {
				scalerR.localPosition = new Vector3 (-(scaleMax.x - 1 + scalefactor.x) /
				                                     (scalefactor.x / 
				 ititials.x),
				                                     0, 0);
			}
			if (scalerR.localPosition.x >
			    -(scaleMin.x - 1 + scalefactor.x) /
			    (scalefactor.x / ititials.x)) {
				scalerR.localPosition = 
					new Vector3(-(scaleMin.x - 1 + scalefactor.x) /
					            (scalefactor.x /
					 ititials.x),
					            0, 0);
			}
			scalerL.localPosition = -scalerR.localPosition;
			playSound = true;
		}
		// If R changed above, L was just overwritten from it, so this check usually fires too and
		// copies the clamped value back.
		if (prevChecks [1] != scalerL.localPosition.x) {
			if (scalerL.localPosition.x > 
					(scaleMax.x - 1 + scalefactor.x) /
					(scalefactor.x / ititials.x)) {
				scalerL.localPosition = 
					new Vector3 ((scaleMax.x - 1 + scalefactor.x) /
					             (scalefactor.x / ititials.x),
					             0, 0);
			}
			if (scalerL.localPosition.x <
			    (scaleMin.x - 1 + scalefactor.x) /
			    (scalefactor.x / ititials.x)) {
				scalerL.localPosition =
					new Vector3((scaleMin.x - 1 + scalefactor.x) /
					            (scalefactor.x / ititials.x),
					            0, 0);
			}
			scalerR.localPosition = -scalerL.localPosition;
			playSound = true;
		}
		if (prevChecks [2] != scalerU.localPosition.y) {
			if (scalerU.localPosition.y > 
			    (scaleMax.y - 1 + scalefactor.y) /
				(scalefactor.y / ititials.y)) {
				scalerU.localPosition =
					new Vector3 (0, (scaleMax.y - 1 + scalefactor.y) /
					             (scalefactor.y / ititials.y),
					             0);
			}
			if (scalerU.localPosition.y < 
			    (scaleMin.y - 1 + scalefactor.y) /
			    (scalefactor.y / ititials.y)) {
				scalerU.localPosition = 
					new Vector3(0,(scaleMin.y - 1 + scalefactor.y) /
					            (scalefactor.y / ititials.y),
					            0);
			}
			scalerD.localPosition = -scalerU.localPosition;
			playSound = true;
		}
		if (prevChecks [3] != scalerD.localPosition.y) {
			if (scalerD.localPosition.y < 
			    -(scaleMax.y - 1 + scalefactor.y) /
				(scalefactor.y / ititials.y)) {
				scalerD.localPosition =
					new Vector3 (0, -(scaleMax.y - 1 + scalefactor.y) /
					             (scalefactor.y / ititials.y),
					             0);
			}
			if (scalerD.localPosition.y >
			    -(scaleMin.y - 1 + scalefactor.y) /
			    (scalefactor.y / ititials.y)) {
				scalerD.localPosition =
					new Vector3(0, -(scaleMin.y - 1 + scalefactor.y) /
					            (scalefactor.y /ititials.y),
					            0);
			}
			scalerU.localPosition = -scalerD.localPosition;
			playSound = true;
		}
		if (prevChecks [4] != scalerF.localPosition.z) {
			if (scalerF.localPosition.z >
			    (scaleMax.z - 1 + scalefactor.z) /
				(scalefactor.z / ititials.z)) {
				scalerF.localPosition = 
					new Vector3(0, 0, (scaleMax.z - 1 + scalefactor.z) /
					            (scalefactor.z / ititials.z));
			}
			if (scalerF.localPosition.z <
			    (scaleMin.z - 1 + scalefactor.z) /
				(scalefactor.z / ititials.z)) {
				scalerF.localPosition = 
					new Vector3(0, 0, (scaleMin.z - 1 + scalefactor.z) /
					            (scalefactor.z / ititials.z));
			}
			playSound = true;
		}
		// At unit scale the pitch is 0.2 - 0.05 + 2.2 = 2.35.
		if (playSound == true) {
			this.GetComponent<AudioSource>().Play ();
			this.GetComponent<AudioSource>().pitch = .2f - 
				Mathf.Sqrt(scale.x * scale.y * scale.z)
					* .05f + 2.2f;
		}
		// Stored after clamping, so a clamped handle is not seen as moved next frame.
		prevChecks [0] = scalerR.localPosition.x;
		prevChecks [1] = scalerL.localPosition.x;
		prevChecks [2] = scalerU.localPosition.y;
		prevChecks [3] = scalerD.localPosition.y;
		prevChecks [4] = scalerF.localPosition.z;
	}

	void Update () {

		// A new part is adopted only when nothing is held and activate is set. Switching parts,
		// losing the selection or clearing activate drops the held part, so a switch takes a frame
		// before PartInitial reruns.
		if (cam.partScript && !partScript && activate) {
			partScript = cam.partScript;
		} else if (cam.partScript && partScript &&
				partScript != cam.partScript
		           || !cam.partScript || !activate) {
			partScript = null;
			part = null;
			initial = false;
		}


		if (partScript) {	
			if (!part)
				part = partScript.transform;

			if (!initial) {
				PartInitial ();
			} else {
				Manipulate();
			}
			// Also runs on the PartInitial frame, which seeds prevChecks.
			checkArrows();
		}
		else {
			part = null;
			initial = false;
			this.transform.parent.position = Vector3.zero;
			this.transform.localEulerAngles = Vector3.zero;
			scalerR.gameObject.SetActive(false);
			scalerL.gameObject.SetActive(false);
			scalerU.gameObject.SetActive(false);
			scalerD.gameObject.SetActive(false);
			scalerF.gameObject.SetActive(false);

			rotator.gameObject.SetActive(false);
			scalerR.localPosition = new Vector3(-1, 0, 0);
			scalerU.localPosition = new Vector3(0, 1, 0);
			scalerF.localPosition = new Vector3(0, 0, 1);

			scalerR.localEulerAngles = new Vector3(0, 0, 90);
			scalerU.localEulerAngles = new Vector3(0, 0, 0);
			scalerF.localEulerAngles = new Vector3(90, 0, 0);
		}

		// Runs last, so whenever activate is on, this component's scalable flag decides handle
		// visibility over the part's own setting.
		if (activate) {
			if (scalable) {
				scalerR.gameObject.SetActive (true);
				scalerL.gameObject.SetActive (true);
				scalerU.gameObject.SetActive (true);
				scalerD.gameObject.SetActive (true);
				scalerF.gameObject.SetActive (true);
			} else {
				scalerR.gameObject.SetActive (false);
				scalerL.gameObject.SetActive (false);
				scalerU.gameObject.SetActive (false);
				scalerD.gameObject.SetActive (false);
				scalerF.gameObject.SetActive (false);
			}
		}
		rot = 0;
	}
}
