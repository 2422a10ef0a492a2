/*
 * Toggles master.pause on the Pause message. While paused it shows the arrow overlay and black
 * cover, and each frame pushes the arrow values into ShipControl's tilt trim, tilt offset and five
 * accel/speed slots. On the first pause the arrows are seeded from the ship's current values, and
 * testing then stays set so later pauses keep the edited values.
 */
using UnityEngine;

public class PauseButton : MonoBehaviour {
	
	public GUIText info;
	
	public ShipControl master;
	
	public GameObject pauseArrows;
	public GUITexture pauseBlack;
	
	public TestingArrows trim;
	public TestingArrows tiltOffset;
	public TestingArrows[] speedArrows;
	public TestingArrows[] accelArrows;

	// Use this for initialization
	void Start () {
		valuesSet();
	}
	
	void Pause() {
		if(master.pause) {master.pause = false;}
		else {master.pause = true;}
		
		}
	
	void valuesSet () {
		info.text = "Ship Dims: " + master.shipDim.ToString("0.00");
		master.tiltTrim = trim.val;
		master.tiltOffset = tiltOffset.val;
		// Assumes at least five entries in master.accels, master.speeds and both arrow arrays.
		for(int i=0;i<5;i++) {
			master.accels[i] = accelArrows[i].val;
			master.speeds[i] = speedArrows[i].val;
			}
		}
	
	// Update is called once per frame
	void Update () {
		if(master.pause) {
			if(!master.testing) {
				for(int i=0;i<5;i++) {accelArrows[i].val = master.accels[i];
				speedArrows[i].val = master.speeds[i];}
				master.testing = true;
				}
			pauseArrows.SetActive(true);
			pauseBlack.enabled = true;
			valuesSet();
			info.enabled = true;
			}
		else {
			pauseArrows.SetActive(false);
			pauseBlack.enabled = false;
			info.enabled = false;
			}
		}
}
