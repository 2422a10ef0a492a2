/*
 * Turns a touch or a left mouse press inside the slider's box into a knob height and a 0 to 1
 * value. Input is read only while ShipControl is active and unpaused. All slider graphics are
 * shown or hidden with ShipControl.activate.
 */
using UnityEngine;

public class Throttle : MonoBehaviour
{

	public ShipControl shipControl;

	public bool touchSet;
	public int touchNum;
	public Vector2 sliderMax;
	public float height;
	public float value;
	public GUITexture[] bases;
	public GUITexture color;
	public GUITexture bw;
	public GUIText[] texts;

	public int bound;

	// Use this for initialization
	void Start ()
	{
		
	}
	
	// Update is called once per frame
	void Update ()
	{
		if (Input.touchCount > 0 && shipControl.activate && !shipControl.pause) {
			Touch[] t = Input.touches;

			for (int i = 0; i < Input.touchCount; i++) {
				// The box spans from the left of bases[0] to the right of bases[1], and across the
				// vertical extent of bases[0] shifted by localPosition.y as a fraction of screen
				// height, all padded by bound. A later touch inside the box overrides an earlier
				// one.
				if (t [i].position.x >= bases [0].pixelInset.x - bound) {
					if (t [i].position.x <= bases [1].pixelInset.x + bases [1].pixelInset.width + bound) {
						if (t [i].position.y >= bases [0].pixelInset.y + Screen.height * transform.localPosition.y - bound) {
							if (t [i].position.y <= bases [0].pixelInset.y + bases [0].pixelInset.height + Screen.height * transform.localPosition.y + bound) {
								// Subtracting half the knob height centres the knob on the finger.
								height = Input.touches [i].position.y - Screen.height * transform.localPosition.y - GetComponent<GUITexture> ().pixelInset.height / 2;
							}
						}
					}
				}
			}
		}
		// Mouse input also needs shipControl.controler, and because it is read after the touches
		// it wins when both are present.
		if (Input.GetMouseButton (0) && shipControl.activate && shipControl.controler && !shipControl.pause) {
			if (Input.mousePosition.x >= bases [0].pixelInset.x - bound) {
				if (Input.mousePosition.x <= bases [1].pixelInset.x + bases [1].pixelInset.width + bound) {
					if (Input.mousePosition.y >= bases [0].pixelInset.y + Screen.height * transform.localPosition.y - bound) {
						if (Input.mousePosition.y <= bases [0].pixelInset.y + bases [0].pixelInset.height + Screen.height * transform.localPosition.y + bound) {
							height = Input.mousePosition.y - Screen.height * transform.localPosition.y - GetComponent<GUITexture> ().pixelInset.height / 2;
						}
					}
				}
			}
		}

		// This reads the knob's pixelInset.y before this frame's update below, so the coloured
		// fill lags the knob by one frame.
		color.border = new RectOffset (0, -40, - (int)(GetComponent<GUITexture> ().pixelInset.y - sliderMax.x), 0);

		GetComponent<GUITexture> ().enabled = shipControl.activate;
		texts [0].enabled = shipControl.activate;
		texts [1].enabled = shipControl.activate;
		texts [2].enabled = shipControl.activate;
		texts [3].enabled = shipControl.activate;
		texts [4].enabled = shipControl.activate;
		bases [0].enabled = shipControl.activate;
		bases [1].enabled = shipControl.activate;
		color.enabled = shipControl.activate;
		bw.enabled = shipControl.activate;

		if (height > sliderMax.y) {
			height = sliderMax.y;
		} else if (height < sliderMax.x) {
			height = sliderMax.x;
		}
		GetComponent<GUITexture> ().pixelInset = new Rect (GetComponent<GUITexture> ().pixelInset.x, height, GetComponent<GUITexture> ().pixelInset.width, GetComponent<GUITexture> ().pixelInset.height);

		// For example, sliderMax (50, 250) with a height of 150 gives a value of 0.5.
		value = (height - sliderMax.x) / (sliderMax.y - sliderMax.x);
	}
}
