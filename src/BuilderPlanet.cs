/*
 * Spawns the planet prefab indexed by the BuilderPlanet preference and slows its spin to a tenth.
 * It then tints the glow plane, this object's light and the glass material with the planet's glow
 * colour. Each frame it spins this object at that rate and keeps the glow plane facing the main
 * camera.
 */
using UnityEngine;

public class BuilderPlanet : MonoBehaviour {

	public int location;
	public GameObject[] planets;

	public Transform planetLoc;
	public float rotation;
	public Transform glowPlane;
	public Color planetGlowColor;
	public Material glassM;

	public GameObject sun;

	// Use this for initialization
	void Start () {
		// An unset preference gives 0; the value must index into planets.
		location = PlayerPrefs.GetInt ("BuilderPlanet");
		GameObject local = Instantiate (planets [location], transform.position, Quaternion.identity) as GameObject;
		local.transform.localScale = local.transform.localScale;
		local.transform.Rotate (0, 0, -32);
		rotation = local.GetComponent<PlanetRotate> ().rot / 10;
		local.GetComponent<PlanetRotate> ().rot = rotation;
		planetLoc = local.transform;

		planetGlowColor = local.transform.GetChild (0).
			GetComponent<PlanetGlowRotate> ().glowColor;
		glowPlane.GetComponent<Renderer> ().material.
			SetColor ("_TintColor", planetGlowColor);
		this.GetComponent<Light> ().color = planetGlowColor;
		glassM.color = new Color (planetGlowColor.r, planetGlowColor.g,
		                                   planetGlowColor.b, .1f);
	
		if (location == 4) {
			sun.SetActive(false);
		}
	}

	// Update is called once per frame
	void Update () {
		transform.Rotate (0, rotation *
			Time.deltaTime, 0);
		glowPlane.LookAt (Camera.main.transform);
		glowPlane.Rotate (-90, 0, 0);
	}
}
