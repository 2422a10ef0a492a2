/*
 * Folds a two-segment arm so the second segment turns twice as far as the first in the opposite
 * direction, by an angle derived from aimer's local distance.
 */
using UnityEngine;

public class ExtenderArm : MonoBehaviour {

	public Transform aimer;
	public Transform arm1;
	public Transform arm2;
	public Transform end;
	public float armRotations;
	public float dist;
	public float dist2;
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
		if (Vector3.Distance(aimer.localPosition, transform.localPosition) <= 5)
			dist2 = 1 - Vector3.Distance (aimer.localPosition, transform.localPosition);
		else dist2 = 0;
		arm1.localEulerAngles = new Vector3 (0, armRotations, 0);
		arm2.localEulerAngles = new Vector3 (0, -armRotations * 2, 0);
		dist = dist2;
		// Asin(d/√(1+d²)) equals atan(d), doubled into degrees: d = 1 gives 90, applied next
		// frame.
		armRotations = Mathf.Asin(dist / Mathf.Sqrt(1 + dist * dist)) * 360 / Mathf.PI;
	}
}
