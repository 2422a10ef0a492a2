/*
 * Pulses a camera-facing glow and drives its light intensity and sound volume from the glow alpha.
 */
using UnityEngine;

public class Beacon : MonoBehaviour {
	public Transform cam;
	public Transform glowRotate;

	public Renderer glow1;

	public float alpha;
	
	
	void Start () {
	
	}
	

	void Update () {
		if(alpha > 0)
		{
			if(alpha <=1)
			{glow1.material.color = new Color(1,1,1,alpha);}
			else
			{glow1.material.color = new Color(1,1,1,1);}
		}
		else
		{glow1.material.color= new Color(1,1,1,0);}
		glowRotate.LookAt(cam);
		glowRotate.Rotate(0,180,0);
		glow1.GetComponent<Light>().intensity=glow1.material.color.a/4;
		glow1.GetComponent<AudioSource>().volume=glow1.material.color.a;
		// Ranges from -0.9 to 1.9, and the checks above clamp it, so the glow stays off or full
		// for part of each cycle.
		alpha = Mathf.Sin(Time.time*1.5f)*1.4f+0.5f;
	}
}
