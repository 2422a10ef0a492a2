/*
 * Adds fuel to the ship each frame through FuelUp, in proportion to how vertical the panel's up
 * axis is in world space.
 */
using UnityEngine;

public class SolarPanel : MonoBehaviour {
	public ShipControl shipControl;
	public Transform panel;
	public float charge;
	// Use this for initialization
	void Start () {
	if (GameObject.Find("ShipControl")) { 
			shipControl = GameObject.Find("ShipControl").GetComponent<ShipControl>();
		}
	}
	
	// Update is called once per frame
	void Update () {
		if (shipControl && shipControl.activate && !shipControl.death) {
			// A panel facing straight up or down gives a charge of 1, adding 1/50 per second; a
			// sideways panel gives 0.
			charge = Mathf.Abs(panel.TransformDirection(Vector3.up).y);
			shipControl.SendMessage("FuelUp", Time.deltaTime / 50 * charge);
		}
	}
}
