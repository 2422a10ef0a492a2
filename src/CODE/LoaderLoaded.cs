/*
 * Waits for the ship loader to raise loadLevel, then turns on ship control, shooting, health and
 * weapons, lifts the fade and destroys itself, so this happens once. Start reads and destroys a
 * RetrySave object to choose a normal start or a start at the boss, with an optional escape
 * sequence.
 */
using UnityEngine;

public class LoaderLoaded : MonoBehaviour {

	public shipLoader loader; // Builder loader
	public ShipControl shipControl; // Ship control
	public fadeToBlack fader;
	public Shooting shooter; // Ship shooter
	public Health health; // Health
	public levelS levelStart; // Level start
	public WeaponsCycle weapons; // Weapons cycle
	public bool bossStart; // Starting at boss
	public GameObject boss; // Boss
	public bool escape; // Retrying escape

	void Start () {
		// The retry object is found by name and destroyed after reading, so a later load starts
		// normally.
		if (GameObject.Find ("RetrySave")) { // Check if retrying
			if (GameObject.Find ("RetrySave").GetComponent<RetryScript>().bossRetry) {
				bossStart = true;
			}
			if (GameObject.Find ("RetrySave").GetComponent<RetryScript>().escapeRetry) {
				escape = true;
			}
			Destroy (GameObject.Find ("RetrySave"));
		} else {
			bossStart = false; // Reset
		}
    }
	
	void Update () {
		if (loader.loadLevel) {
			if (!bossStart) {
				shipControl.enabled = true;
				levelStart.enabled = true;
			} else {
				// A boss start skips levelS and applies its fog, ambience, atmosphere, clip
				// distance and music itself, with music volume starting at 0.
				if (!boss.activeSelf) {
					boss.SetActive(true);
				}
                shipControl.enabled = true;

				boss.SendMessage("Activate");
				RenderSettings.fogEndDistance = levelStart.fogDist;
				RenderSettings.fogColor = levelStart.fogColor;
				RenderSettings.ambientLight = levelStart.ambience;
				if (levelStart.AtmosphereBits) {
					levelStart.AtmosphereBits.SetActive(true);
				}
				Camera.main.farClipPlane = 200;
				GameObject.Find("Music").GetComponent<AudioSource>().enabled = true;
                GameObject.Find("Music").GetComponent<AudioSource>().volume = 0;
				if (shipControl.planetRotator) {
					shipControl.planetRotator.enabled = true;
				}
				if (escape) {
					boss.SendMessage("EscapeStart");
				}
			}
			fader.fade = false; // Unblack screen
			shooter.enabled = true;
			health.enabled = true;
			weapons.enabled = true;
			Destroy (gameObject);
		}
	}
}
