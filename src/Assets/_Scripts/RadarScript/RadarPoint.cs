using UnityEngine;

public class RadarPoint : MonoBehaviour {
	
	public Vector2 masterPos;
	public bool scanBlinked;
	
	public Vector3 masterPosW;
	
	// Use this for initialization
	void Start () {
		// Needs a GUITexture on the same object.
		GetComponent<GUITexture>().enabled = true;
	}
	
	// Update is called once per frame

	void Update () {
	}
}
