/*
 * Moves a ship marker between the map positions stored in positions, choosing the slot from the
 * saved "CompleteLevel" value. If the player has just finished the selected level with "Next" set
 * to 1, the ship starts one slot back and flies forward with visible flames. At slot 4 it also
 * runs the beam, magenta lighting and pulse effects. Each frame the sun's range and brightness
 * follow the camera's distance from the origin.
 */
using UnityEngine;

public class TernokPositions : MonoBehaviour {
	
	public MapSelect select;
	
	public int toPos;
	public int position;
	
	public Transform beam;
	public AudioSource beamAudio;
	public Renderer[] shocks;
	public Material beamM;
	
	public float offset;
	public float speed;
	
	public Light sun;
	public Transform cam;
	public Transform sunGlow;
	
	public Vector3 lerpPos;
	
	public float alpha;
	public Renderer flames;
	
	public float accel;
	
	public Transform ternokGlow;
	
	public Vector3[] positions;
	
	public Light fillLight;
	public float fillPulse;
	
	public Light planetPulse;
	public float planetPulsing;
	
	bool pulseAud;
	
	// Use this for initialization
	void Start ()
	{	
		#region

		//Manage Shockwave Rings
		
		beamM = Instantiate(shocks[0].material) as Material;
		
		// Both shockwave rings share one copied material, so the texture scrolling in FinalLevel
		// moves both at once.
		shocks[0].material = beamM;
		shocks[1].material = beamM;
		
		beamM.mainTextureScale = new Vector2(1,2);
		
		cam = Camera.main.transform;
		
		sunGlow.gameObject.GetComponent<Renderer>().material.SetColor("_TintColor", new Color(1,1,1,1));
		
		toPos = PlayerPrefs.GetInt("CompleteLevel");
		
		int tempNext = PlayerPrefs.GetInt("Next");
		
		// When the selected level is the one just completed and "Next" is 1, position is placed
		// one slot behind toPos.
		if(toPos == PlayerPrefs.GetInt("SelectedLevel") && tempNext == 1)
		{
			position = toPos-1;
		}
		else
		{
			position = toPos;
		}
		
		if(toPos == position)
		{
			Pos();
			
			transform.position = lerpPos;
			
			alpha = 0f;
		}
		else
		{
			// Places the ship at the earlier slot, then retargets position to toPos so that Update
			// flies it forward, with flames at full alpha.
			Pos();
			
			transform.position = lerpPos;
			
			position = toPos;
			
			alpha = 1f;
		}
		
		if(position == 4)
		{
			sun.color = new Color(1, 0, 1);
		}
		
		#endregion
	}
	
	/// <summary>
	/// Update calls this every frame, so changing position retargets the ship.
	/// </summary>
	void Pos () 
	{
		lerpPos = positions[position];
	}
	
	void FinalLevel () 
	{
		#region
		
		//Final level events.
		
		beam.gameObject.SetActive(true);
		// The beam points at the world origin, and its texture scrolls by speed units per second.
		beam.LookAt(Vector3.zero);
		
		offset += Time.deltaTime*speed;
		
		beamM.mainTextureOffset = new Vector2(0, offset);
		
		beamM.mainTextureScale = new Vector2(1,2);
		
		// Beam sound fades out at 1 per second while the builder, a level start or the sound test
		// is active, and fades back in otherwise.
		if(select.builderOpen || select.levelStart || select.soundTest)
		{
			beamAudio.volume = Mathf.MoveTowards(beamAudio.volume, 0, Time.deltaTime);
		}
		else
		{
			beamAudio.volume = Mathf.MoveTowards(beamAudio.volume, 1, Time.deltaTime);
		}
		
		#endregion
	}
	
	void Update () 
	{
		Pos();
		
		if(transform.position != lerpPos)
		{
			#region
			
			//Basic movement.
			
			if(Vector3.Distance(transform.position, lerpPos) > 0)
			{
				// Acceleration ramps from its current value to 1 over at most a second, so the
				// ship reaches its full 100 units per second gradually.
				accel = Mathf.MoveTowards(accel, 1, Time.deltaTime);
			}
			
			transform.position = Vector3.MoveTowards(transform.position, lerpPos, Time.deltaTime*100f*accel);
			
			flames.material.SetColor("_TintColor", new Color(1,0,1,alpha));
			
			if(Vector3.Distance(transform.position, lerpPos) > 0)
			{
				// Flames face the target and are then turned 90 degrees about their local x axis.
				flames.transform.LookAt(lerpPos);
				
				flames.transform.Rotate(90, 0, 0);
			}
			
			#endregion
		}
		else
		{
			#region

			//When the ship has reached its destination

			alpha = Mathf.Lerp(alpha, 0f, Time.deltaTime*10);
			flames.material.SetColor("_TintColor", new Color(1,0,1,alpha));
			
			#region
			if(position == 4)
			{
				FinalLevel();
				
				ternokGlow.localScale = Vector3.one*1.01f;
				fillLight.color = new Color(1, 0, 1);
				
				fillPulse = Mathf.Sin(Time.time*5f);
				fillLight.intensity = 3f+fillPulse;
				planetPulse.color = new Color(1, 0, 1);
				
				// This adds 2/π (about 0.64) per second, so each pulse lasts about 1.57 seconds.
				// The sound plays once per pulse when the value passes 0.2, and wrapping to zero
				// re-arms it.
				planetPulsing += Time.deltaTime/Mathf.PI*2;
				
				if(planetPulsing >= 1)
				{
					planetPulsing = 0;
					
					pulseAud = false;
				}
				
				if(planetPulsing >= 0.2f && pulseAud == false)
				{
					planetPulse.gameObject.GetComponent<AudioSource>().Play();
					
					pulseAud = true;
				}
				
				// The pulse light widens to range 60 while its intensity falls from the sun's
				// intensity to zero.
				planetPulse.range = planetPulsing*60f;
				
				planetPulse.intensity = (1-planetPulsing)*sun.intensity;
			}
			else
			{
				ternokGlow.localScale = Vector3.one*1.2f;
			}
			#endregion
			
			// The flames object is switched off only once alpha reads exactly zero.
			if(alpha == 0)
			{
				flames.gameObject.SetActive(false);
			}
			
			#endregion
		}
		
		// Sun range is 1.1 times the camera's distance from the origin, and intensity is 90 /
		// range. A camera at distance 90 gives range 99 and intensity of about 0.91.
		sun.range = Vector3.Distance(cam.position, Vector3.zero)*1.1f;
		sun.intensity = 1f/(sun.range/90f);
		sunGlow.LookAt(cam);
	}
}
