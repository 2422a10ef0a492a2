/*
 * Eases a cutscene rig from a tilted start toward zero rotation while panning the camera. It also
 * scripts the master eye's blinkRot over time.
 */
using UnityEngine;

public class ShellExplodeCutscene : MonoBehaviour {
	public Vector3 rot;
	public float smooth;
	public Transform camPan;
	public float timer;
	public Ternoka masterEye;
	public Transform eyeFollow;
	// Use this for initialization
	void Start () {
		rot = new Vector3 (-14, 60, -35);
	}
	
	// Update is called once per frame
	void Update () {
		transform.localEulerAngles = rot;
		// smooth decays at 0.1 per second and scales both the rotation and the pan speed, so
		// motion slows and stops wherever it is once smooth reaches zero.
		rot = Vector3.MoveTowards (rot, Vector3.zero, Time.deltaTime * 10 * smooth);
		smooth = Mathf.MoveTowards (smooth, 0, Time.deltaTime/10);
		timer += Time.deltaTime;
		camPan.localPosition = Vector3.MoveTowards (camPan.localPosition, new Vector3(-20,0,0), Time.deltaTime*5*smooth);

		// From 5 to 6 seconds the lid eases toward -16, from 6 to 6.5 toward 60, and after that
		// back toward 0.
		if (timer > 5f && timer <= 6) {
			masterEye.blinkRot = Mathf.Lerp (masterEye.blinkRot, -16, Time.deltaTime * 5);
		} else if (timer > 6 && timer <= 6.5) {
			masterEye.blinkRot = Mathf.Lerp (masterEye.blinkRot, 60, Time.deltaTime * 5);
		}
		if (timer > 6.5) {
			masterEye.blinkRot = Mathf.Lerp (masterEye.blinkRot, 0, Time.deltaTime * 5);
		}
	}
}
