/*
 * Shows ship builder stats as animated bars plus a centred row of weapon icons. Start fills
 * weaponIcons with copies of the first icon. Each frame, Update eases every bar's displayed value
 * toward its target, clamped to 1. When updateStats is set, it calls UpdateBars once to recompute
 * the targets from buildCam and shipFunctions and rebuild the icons. UpdateBars writes
 * values[0..6] and weapons[0..6], and the loops index lerps, Bars, weaponIcons, weaponTexts and
 * weaponColors by those same indices.
 */
using UnityEngine;

public class BuilderStats : MonoBehaviour {
	public BuilderCam	buildCam;

	public float[] values;
	public float[] lerps;

	public bool[] weapons;

	public GUITexture[] Bars;

	public Texture[] weaponTexts;
	public GUITexture[] weaponIcons;

	public Color[] weaponColors;

	//Counts the number of icons to display
	public	int functions;

	public bool updateStats;
	//Script to give us the number of functions
	public	ShipFunctions shipFunctions;

	// Use this for initialization
	void Start () 
	{
		for(int i = 1;i < weaponIcons.Length;i++)
		{
			// Copies share icon 0's parent and position; UpdateBars later spreads them apart
			// through pixelInset.
			weaponIcons[i] = Instantiate(weaponIcons[0]) as GUITexture;
			weaponIcons[i].transform.parent = weaponIcons[0].transform.parent;
			weaponIcons[i].transform.position = weaponIcons[0].transform.position;
		}
	}
	
	/// <summary>
	/// Height bar maps weight w to (50w + 10) / 60, so w = 0.5 gives about 0.58 and w = 1 gives 1.
	/// Fuel is maxFuel / 6000.
	/// </summary>
	void UpdateBars () 
	{
		//Weight bar
		values[0] = buildCam.totalWeight;
		//Now the height
		values[1] = (buildCam.totalWeight*50+10)/60;
		//Now the fuel
		values[2] = shipFunctions.maxFuel/6000;


		//Reset all checks
		for(int i = 0;i < weapons.Length;i++)
		{
			// Flags are cleared first so a weapon type that was removed does not stay counted.
			weapons[i] = false;
		}
		//Then see what weapons we have
		if(shipFunctions.BasicLasers.Length > 0)
		{
			weapons[0] = true;
		}
		if(shipFunctions.Bombs.Length > 0)
		{
			weapons[1] = true;
		}
		if(shipFunctions.Gats.Length > 0)
		{
			weapons[2] = true;
		}
		if(shipFunctions.Beams.Length > 0)
		{
			weapons[3] = true;
		}
		if(shipFunctions.Missiles.Length > 0)
		{
			weapons[4] = true;
		}
		if(shipFunctions.Ultimates.Length > 0)
		{
			weapons[5] = true;
		}
		if(shipFunctions.Shields.Length > 0)
		{
			weapons[6] = true;
		}

		//Now calculate the number of functions
		functions = 0;
		for(int i = 0; i < weapons.Length;i++)
		{
			if(weapons[i])
			{
				functions++;
			}
		}
		//Now adjust the weapon icons
		for(int i = 0; i < weapons.Length;i++)
		{
			
			// Only the first functions icons are shown, centred on this object's GUITexture.
			// (functions - 1) * 25 / 2 is integer division, so 3 functions give offsets -25, 0 and
			// 25, while 2 give -12 and 13.
			if(i < functions)
			{
				
				weaponIcons[i].enabled = true;
				//Adjust the scale
				weaponIcons[i].pixelInset = new Rect(GetComponent<GUITexture>().pixelInset.x+GetComponent<GUITexture>().pixelInset.width/2
				                                     -weaponIcons[i].pixelInset.width/2+25*i - (functions-1)*25/2,16.7f,30,30);
				// y counts how many present weapon types to skip, so icon i shows the i-th present
				// type. With flags {T, F, T, T}, icon 1 gets type 2.
				int y = i;
				//Loop through the icons
				for(int k = 0; k < weapons.Length;k++)
				{
					if(weapons[k] && y == 0)
					{
					weaponIcons[i].texture = weaponTexts[k];
					weaponIcons[i].color = weaponColors[k];
						
						break;
					}
					else if(weapons[k] && y > 0)
					{
						y--;
					}
					
				}
			}
			else
			{
				weaponIcons[i].enabled = false;
			}
			
		}
		// The four thrust bars use the same formula on axes z, w, x, y. For zero speedMults, zero
		// thrusters and zero weight it gives (5000 / 6400) * 1.21 * 0.5 ≈ 0.47.
		values[3] = ((5000f-shipFunctions.speedMults.z*4000f + buildCam.thrusters.z*1000*(1-buildCam.totalWeight)+buildCam.totalWeight/2*4000)/6400)
			*(1.1f-buildCam.totalWeight)*(1.1f-buildCam.totalWeight)*(buildCam.thrusters.z+1)/2;
		values[4] = ((5000f-shipFunctions.speedMults.z*4000f + buildCam.thrusters.w*1000*(1-buildCam.totalWeight)+buildCam.totalWeight/2*4000)/6400)
			*(1.1f-buildCam.totalWeight)*(1.1f-buildCam.totalWeight)*(buildCam.thrusters.w+1)/2;
		values[5] = ((5000f-shipFunctions.speedMults.x*4000f + buildCam.thrusters.x*1000*(1-buildCam.totalWeight)+buildCam.totalWeight/2*4000)/6400)
			*(1.1f-buildCam.totalWeight)*(1.1f-buildCam.totalWeight)*(buildCam.thrusters.x+1)/2;
		values[6] = ((5000f-shipFunctions.speedMults.y*4000f + buildCam.thrusters.y*1000*(1-buildCam.totalWeight)+buildCam.totalWeight/2*4000)/6400)
			*(1.1f-buildCam.totalWeight)*(1.1f-buildCam.totalWeight)*(buildCam.thrusters.y+1)/2;


	}
	void Update()
	{

		//First move the movables things
		for (int i = 0; i < values.Length; i++)
		{
			// Values of 1 or more are clamped so a bar never exceeds its full width.
			if(values[i] < 1)
			{
				lerps[i] = Mathf.Lerp(lerps[i],values[i],Time.deltaTime*10);
			}
			else
			{
				lerps[i] = Mathf.Lerp(lerps[i],1,Time.deltaTime*10);
			}
			
			
			// Width is lerp * 138, and x moves left by 2 * lerp as the bar grows.
			Bars[i].pixelInset = new Rect (-168-lerps[i]*2,Bars[i].pixelInset.y, lerps[i]*138,Bars[i].pixelInset.height);
		}
		if(updateStats)
		{
			UpdateBars();
			// Cleared so the recalculation runs only once per request.
			updateStats = false;
		}
		
	}
}
