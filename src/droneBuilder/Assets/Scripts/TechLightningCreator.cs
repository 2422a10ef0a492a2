/*
 * Spawns a lightning prefab every lightningInterval seconds as a randomly rotated child at this
 * object's position. It also pulses planetGlow's scale between scaleLower and scaleUpper.
 */
using UnityEngine;

public class TechLightningCreator : MonoBehaviour {
	
	public GameObject lightningFab;
	
	public float timer;
	public float lightningInterval;
	
	public float glowPulse;
	public float pulseSpeed;
	
	public Transform planetGlow;
	
	public float scaleLower;
	public float scaleUpper;
	
	// Use this for initialization
	void Start () {
	
	}
	
	void LightningStrike()
	{
		GameObject temp = Instantiate(lightningFab, transform.position, Random.rotation) as GameObject;
		
		temp.transform.parent = transform;
	}
	
	// Update is called once per frame
	void Update () {
		
		timer += Time.deltaTime;
		
		if(timer  >= lightningInterval)
		{
			LightningStrike();
			
			timer = 0;
		}

		// The sine is mapped from -1..1 to 0..1, so the glow completes one pulse every 2π /
		// pulseSpeed seconds.
		glowPulse = (Mathf.Sin(Time.time*pulseSpeed)+1)/2;
		
		planetGlow.localScale = Vector3.one*scaleLower+Vector3.one*((scaleUpper-scaleLower)*glowPulse);
	}
}
