/*
 * Shows the ship's fuel percentage in five GUIText objects, with the last four offset one pixel
 * diagonally around the first so they form an outline. Start places the offsets once, and Update
 * copies the text and master's activate flag into all five.
 */
using UnityEngine;

public class FuelText : MonoBehaviour {

	public ShipControl master;

	public GUIText[] texts;

	// Use this for initialization
	void Start () {
		// texts needs at least five entries.
		texts[1].pixelOffset = texts[0].pixelOffset + new Vector2(1,1);
		texts[2].pixelOffset = texts[0].pixelOffset + new Vector2(-1,1);
		texts[3].pixelOffset = texts[0].pixelOffset + new Vector2(1,-1);
		texts[4].pixelOffset = texts[0].pixelOffset + new Vector2(-1,-1);
	}
	
	// Update is called once per frame
	void Update () {

		// The int cast truncates, so 99.9% shows as 99.
		texts[0].text = "FUEL \n" + (int)(master.fuelMeter/master.maxFuel*100) + "%";
		texts[1].text = texts[0].text;
		texts[2].text = texts[0].text;
		texts[3].text = texts[0].text;
		texts[4].text = texts[0].text;

		if (master.activate) {
			texts[0].enabled = true;
			texts[1].enabled = true;
			texts[2].enabled = true;
			texts[3].enabled = true;
			texts[4].enabled = true;
		} else {

			texts[0].enabled = false;
			texts[1].enabled = false;
			texts[2].enabled = false;
			texts[3].enabled = false;
			texts[4].enabled = false;
		}
	}
}
