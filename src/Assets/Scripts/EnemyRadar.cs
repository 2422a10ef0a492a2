/*
 * Moves this enemy's radar blip under the shared "EnemiesRadarPoints" group and feeds it a
 * position every frame. When a "Planetoid" object exists, the position is a pair of angles
 * measured against the "Zero" object. Otherwise it is the flat X/Z position.
 */
using UnityEngine;

public class EnemyRadar : MonoBehaviour {

	public Transform radarGroup;
	public GUITexture radarPoint;
	public RadarPoint radarScript;

	public bool ternok;
	public Vector2 ternokPos;
	public Transform zero;

	// Use this for initialization
	void Start () {
		radarGroup = GameObject.Find("EnemiesRadarPoints").transform;
		radarPoint.transform.parent = radarGroup;
		radarPoint.transform.localPosition = new Vector3(0, 0, 1);

		if (GameObject.Find("Planetoid")) {
			ternok = true;

			zero = GameObject.Find("Zero").transform;
		}
	}

	/// <summary>
	/// Destruct is also reached by message from EnemySpawner, and removes only the blip object.
	/// </summary>
	void Destruct () {
		if (radarPoint) {
			Destroy(radarPoint.gameObject);
		}
	}

	void Death () {
		Destruct();
	}
	
	// Update is called once per frame
	void Update () {

		if (ternok) {
			// Each arctangent in radians is divided by PI and multiplied by 360, which gives twice
			// the angle in degrees. A ratio of 1 gives PI/4, then 0.25, then 90.
			ternokPos = new Vector2(Mathf.Atan((zero.position.x - transform.position.x) / (zero.position.x - transform.position.y)), Mathf.Atan((zero.position.x - transform.position.z) / (zero.position.x - transform.position.y))) / Mathf.PI  * 2 * 180;

			if (transform.position.y < 0) {
				ternokPos = new Vector2(ternokPos.x, 360 + ternokPos.y);
			}

			// Halving turns the doubled value back into degrees, so the example above becomes 45.
			radarScript.masterPos = ternokPos / 2;
			radarScript.masterPosW = transform.position;
		} else {
			radarScript.masterPos = new Vector2(transform.position.x, transform.position.z);
		}
	}
}
