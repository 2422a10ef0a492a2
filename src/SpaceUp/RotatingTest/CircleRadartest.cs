using UnityEngine;

public class CircleRadartest : MonoBehaviour {
	
	public Transform shipTemp;
	
	public Vector2 pos;
	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
		// Scales atan radians by 360/π, so a ratio of 1 (π/4) gives 90.
		pos = new Vector2(Mathf.Atan(shipTemp.position.x / shipTemp.position.y), Mathf.Atan(shipTemp.position.z / shipTemp.position.y)) / Mathf.PI * 2 * 180;
		if(shipTemp.position.y < 0) {pos = new Vector2(pos.x,360+pos.y);}
	}
}
