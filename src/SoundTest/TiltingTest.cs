using UnityEngine;

public class TiltingTest : MonoBehaviour {

	public Vector3 tilt;
	public GUIText tiltText;
	public GUITexture webCam;
	public bool camOn;
	public GUITexture camButton;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {

		// The raw accelerometer vector is shown each frame for checking device tilt.
		tilt = Input.acceleration;
		tiltText.text = tilt.ToString();

	}
}
