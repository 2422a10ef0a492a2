/*
 * Shows the result screen for the selected level: it spawns that level's planet and the next one,
 * compares the level's saved star code with its "NEW" code, and works out which editor parts the
 * newly gained stars unlock. Start reads PlayerPrefs, fills the star arrays and part counts, and
 * calls PartsAssign to lay out one holder box per unlocked part. Update then drives the animation.
 * Once the fade-in is nearly clear it sets open, which runs StarsOpen each frame; when the new
 * stars have appeared, BoxOpen grows the shelves and reveals the part boxes. A mouse click sets
 * close, which fades out and loads the map scene.
 */
using UnityEngine;

public class MapStarsAssign : MonoBehaviour {
	
	public bool saveOver;
	
	public GUIText title;
	
	public string[] planetNames;
	
	public int[] partsInts;
	public int[] partNumInts;
	public Texture[] partTexs;
	
	public bool open;
	public bool close;
	
	public int level;
	
	public int partsGet;
	
	public bool[] oldStars;
	public bool[] newStars;
	
	public int allStars;
	
	public string[] levelCodes;
	
	public GameObject[] planets;
	public PlanetRotate planet;
	
	public Transform extraPlanet;
	
	public Transform ms;
	
	public GUITexture shelf;
	public GUITexture shelf2;
	public GUITexture partBox;
	public GUITexture[] partsHolders;
	
	public float shelfWidth;
	public float shelfWidthLerp;
	
	public float shelfWidth2;
	public float shelfWidthLerp2;
	
	public GUITexture[] starHolders;
	public GUITexture[] stars;
	public GUITexture[] specialStars;
	
	public float pHAppear;
	public float starsAppear;
	
	public float sSColor;
	public float[] sSAlps;
	
	public fadeToBlack black;
	
	public Transform camAim;
	
	public Light[] thrusters;
	public float thrustersRange;
	
	public GUIText starsAdd;
	public int starNumberAdd;
	public int starNumberAddNew;
	public float starAddTimer;
	
	public GUIText helpText;
	public string helpTxt;
	public float helpTimer;
	
	// Use this for initialization
	void Start () {
		
		// The stored level number is 1-based; subtracting one makes it index planets, levelCodes
		// and planetNames.
		level = PlayerPrefs.GetInt("SelectedLevel")-1;
		
		GameObject newPlanet = Instantiate(planets[level], Vector3.zero, Quaternion.identity) as GameObject;
		planet = newPlanet.gameObject.GetComponent<PlanetRotate>();
		
		// The next planet in the array is shown as a child of extraPlanet, at its local origin and
		// unit scale.
		GameObject nextPlanet = Instantiate(planets[level+1], Vector3.zero, Quaternion.identity) as GameObject;
		nextPlanet.transform.parent = extraPlanet;
		nextPlanet.transform.localPosition = Vector3.zero;
		nextPlanet.transform.localScale = Vector3.one;
		
		planet.rot = 1;
		
		planet.transform.localScale = Vector3.one*400f;
		planet.transform.GetChild(0).localScale = Vector3.one*2f;
		
		// A star code is a string in which an 'A' at position i marks star i as collected; only
		// the first five characters are read, and an empty string means no stars.
		string oldStarCode = PlayerPrefs.GetString(levelCodes[level]+"Stars");
		int oldStarCount = 0;
		// Both counts start at zero here; newStarCount is counted separately from the "StarsNEW"
		// code.
		int newStarCount = oldStarCount;
		
		if(oldStarCode.Length > 0)
		{
			for(int i = 0; i < 5; i ++)
			{
				char starChar = oldStarCode[i];
				
				if (starChar.ToString() == "A")
				{
					oldStarCount++;
					oldStars[i] = true;
					stars[i].enabled = true;
				}
				else
				{
					oldStars[i] = false;
				}
			}
		}
		else
		{
			for(int i = 0; i < 5; i ++)
			{
				oldStars[i] = false;
			}
		}
		
		string newStarCode = PlayerPrefs.GetString(levelCodes[level]+"StarsNEW");
		
		if(newStarCode.Length > 0)
		{
			for(int i = 0; i < 5; i ++)
			{
				char starChar = newStarCode[i];
				
				if (starChar.ToString() == "A")
				{
					newStarCount++;
					newStars[i] = true;
				}
				else
				{
					newStars[i] = false;
				}
			}
		}
		else
		{
			for(int i = 0; i < 5; i ++)
			{
				newStars[i] = false;
			}
		}
		
		// One slot for each star that is set in the NEW code but not in the old one; these are the
		// stars that animate in.
		specialStars = new GUITexture[newStarCount-oldStarCount];
		
		int j = 0;
		
		for(int i = 0; i < 5; i ++)
		{
			if(newStars[i] == true && oldStars[i] == false)
			{
				specialStars[j] = stars[i];
				specialStars[j].enabled = true;
				// The newly gained stars start fully transparent; StarsOpen raises their alpha
				// through sSAlps.
				specialStars[j].color = new Color(1,1,1,0);
				j++;
			}
		}
		
		sSAlps = new float[specialStars.Length];
		
		// Counts 'A' characters across every level's saved "Stars" code. This runs before saveOver
		// copies the new code across, so allStars holds only stars collected before this visit.
		for(int i = 0; i < levelCodes.Length; i ++)
		{
			string levelStarCode = PlayerPrefs.GetString(levelCodes[i]+"Stars");
			
			if(levelStarCode.Length > 0)
			{
				for(int k = 0; k < levelStarCode.Length; k ++)
				{
					char starChar = levelStarCode[k];
				
					if (starChar.ToString() == "A")
					{
						allStars++;
					}
				}
			}	
		}
		
		partsGet = 0;
		
		// Each collected star unlocks partsInts[k] parts, where k is its place in the overall star
		// count. The new stars therefore sum entries starting at allStars. For example, with
		// partsInts = {1,2,3,…}, allStars = 2 and one new star, partsGet = partsInts[2] = 3.
		for(int i = 0; i < (newStarCount-oldStarCount); i ++)
		{
			partsGet += partsInts[i+allStars];
		}
		
		int startPoint = 0;
		
		// Offset into the flat partNumInts list, summed from the parts unlocked by earlier stars.
		// In the same example startPoint = 1 + 2 = 3, so the new parts are partNumInts[3], [4] and
		// [5].
		for(int i = 0; i < allStars; i ++)
		{
			startPoint += partsInts[i];
		}
		
		string partList = string.Empty;
		
		for(int i = 0; i < (partsGet); i ++)
		{
			// Builds a log line such as "#4, #7, " listing the part numbers just unlocked.
			partList += "#"+partNumInts[i+startPoint]+", ";
		}
		
		print(partList);
		
		if(saveOver)
		{
			// Copies the NEW code over the old one, so these stars count as old on the next visit.
			// Every count above was read before this write.
			PlayerPrefs.SetString(levelCodes[level]+"Stars", PlayerPrefs.GetString(levelCodes[level]+"StarsNEW"));
		}
		
		title.text = planetNames[level];
		
		// Levels 0 to 3 each get their own fog colour; any other level keeps the scene's fog.
		if(level == 0)
		{
			RenderSettings.fogColor = new Color(0.5f, 0.75f, 1f);
		}
		else if(level == 1)
		{
			RenderSettings.fogColor = new Color(0.5f, 1f, 0.8f);
		}
		else if(level == 2)
		{
			RenderSettings.fogColor = new Color(1f, 0.1f, 0f);
		}
		else if(level == 3)
		{
			RenderSettings.fogColor = new Color(0.9f, 1f, 1f);
		}
		
		// PartsAssign must run first because it creates partsHolders with one entry per unlocked
		// part. When partsGet is 0 it creates nothing, and the texture loop below does not run.
		PartsAssign();
		
		for(int i = 0; i < partsGet; i++)
		{
			partsHolders[i].texture = partTexs[partNumInts[i+startPoint]];
		}
		
		PlayerPrefs.Save();
		
		// The on-screen star total counts up in Update from the previous total to the previous
		// total plus the new stars.
		starNumberAdd = allStars;
		starNumberAddNew = allStars + specialStars.Length;
	}

	/// <summary>
	/// Lays out up to nine part boxes in a centred row and puts any further boxes in a second row
	/// 100 pixels lower. It also sets target shelf widths and picks the help message.
	/// </summary>
	void PartsAssign()
	{
		if(partsGet == 0)
		{
			shelf.enabled = false;
			partBox.enabled = false;
		}
		else if(partsGet >= 1)
		{
			shelf.enabled = true;
			
			if(partsGet > 9)
			{
				shelf2.enabled = true;
			}
			
			// Box size scales with screen width: 80 pixels at a width of 768.
			float boxSize = Screen.width/768f*80f;
			
			partBox.enabled = true;
			
			partBox.pixelInset = new Rect(0,0,boxSize,boxSize);
			
			// Centres a row of n boxes with 4-pixel gaps. The left edge is -(w(n-1))/2 - 2(n-1) -
			// w/2; with w = 80 and n = 3 this is -124. The boxes then sit at -124, -40 and 44,
			// ending at 124.
			if(partsGet <= 9)
			partBox.pixelInset = new Rect(-(partBox.pixelInset.width*(partsGet-1))/2-(partsGet-1)*2-partBox.pixelInset.width/2, -430, boxSize, boxSize);
			else
			partBox.pixelInset = new Rect(-(partBox.pixelInset.width*8)/2-8*2-partBox.pixelInset.width/2, -430, boxSize, boxSize);
		
			partsHolders = new GUITexture[partsGet];
			partsHolders[0] = partBox;
			
			for(int i = 1; i < partsGet; i ++)
			{
				// Each holder is a copy of partBox under the same parent, placed by its pixelInset
				// alone.
				GUITexture holder = Instantiate(partBox);
				
				holder.transform.parent = partBox.transform.parent;
				holder.transform.localPosition = partBox.transform.localPosition;
				
				if(partsGet <= 9)
				{
					holder.pixelInset = new Rect(partBox.pixelInset.x+partBox.pixelInset.width*i+4*i, partBox.pixelInset.y, partBox.pixelInset.width, partBox.pixelInset.height);
				}
				else
				{
					if(i < 9)
					{
						holder.pixelInset = new Rect(partBox.pixelInset.x+partBox.pixelInset.width*i+4*i, partBox.pixelInset.y, partBox.pixelInset.width, partBox.pixelInset.height);
					}
					else if(i == 9)
					{
						// The tenth box starts the second row, centred with the same formula for
						// partsGet - 9 boxes; partsGet - 10 is that count minus one.
						holder.pixelInset = new Rect(-(holder.pixelInset.width*(partsGet-10))/2-(partsGet-10)*2-holder.pixelInset.width/2, -530, boxSize, boxSize);
					}
					else
					{
						// Later second-row boxes step right from box 9 by width plus 4, 100 pixels
						// below the first row.
						holder.pixelInset = new Rect(partsHolders[9].pixelInset.x+partBox.pixelInset.width*(i-9)+4*(i-9), partBox.pixelInset.y-100, partBox.pixelInset.width, partBox.pixelInset.height);
					}
				}
				
				partsHolders[i] = holder;
			}
			
			if(partsGet <= 9)
			{
				// Shelves get 100 pixels per part. The first shelf is capped at nine parts (900),
				// and the second takes the rest.
				shelfWidth = 100*partsGet;
				shelfWidth2 = 0;
			}
			else
			{
				shelfWidth = 900;
				shelfWidth2 = 100*(partsGet-9);
			}
			
			// Update replaces this rect every frame with one centred on the animated width
			// shelfWidthLerp.
			shelf.pixelInset = new Rect(partBox.pixelInset.x-10, -450, 100*(partsGet), 120);
		}
		
		int fullStars = 0;
		
		for(int i = 0; i < 5; i ++)
		{
			if(newStars[i] == true)
			{
				fullStars++;
			}
		}
		
		// Messages are checked in order: all five stars, then no new stars this visit, then
		// exactly four (singular "IS"), then the plural form.
		if(fullStars == 5)
		{
			helpTxt = "YOU HAVE COLLECTED ALL THE STARS IN THIS LEVEL";
		}
		else if(specialStars.Length == 0)
		{
			helpTxt = "COLLECT STARS IN THE LEVEL TO UNLOCK NEW PARTS IN THE EDITOR";
		}
		else if(fullStars == 4)
		{
			helpTxt = partsGet.ToString()+" PARTS UNLOCKED! THERE IS "+(5-fullStars)+" MORE STARS IN THE LEVEL TO COLLECT";
		}
		else
		{
			helpTxt = partsGet.ToString()+" PARTS UNLOCKED! THERE ARE "+(5-fullStars)+" MORE STARS IN THE LEVEL TO COLLECT";
		}
		
		// Font size follows screen width, for example 40 at a width of 1120.
		helpText.fontSize = Screen.width/28;
	}
	
	/// <summary>
	/// Makes the new stars glow in cycling colours and fades them in one after another, enabling
	/// each star's sound as it appears.
	/// </summary>
	void StarsOpen()
	{
		// sSColor runs from 0 to 12 at 6 units per second, so one full colour cycle takes 2
		// seconds. Each unit either holds a colour or blends between neighbours: blue, cyan,
		// green, yellow, red, magenta and back to blue.
		sSColor += Time.deltaTime*6;
		
		if(sSColor >= 12)
		{
			sSColor -= 12;
		}
		
		Color glowColor = Color.white;
		
		if(sSColor <= 1)
		{
			glowColor = new Color(0,Mathf.Lerp(0,1,sSColor), 1);
		}
		else if(sSColor <= 2)
		{
			glowColor = new Color(0,1,1);
		}
		else if(sSColor <= 3)
		{
			glowColor = new Color(0,1, Mathf.Lerp(1,0,sSColor-2));
		}
		else if(sSColor <= 4)
		{
			glowColor = new Color(0,1,0);
		}
		else if(sSColor <= 5)
		{
			glowColor = new Color(Mathf.Lerp(0,1,sSColor-4), 1,0);
		}
		else if(sSColor <= 6)
		{
			glowColor = new Color(1,1,0);
		}
		else if(sSColor <= 7)
		{
			glowColor = new Color(1, Mathf.Lerp(1,0,sSColor-6), 0);
		}
		else if(sSColor <= 8)
		{
			glowColor = new Color(1,0,0);
		}
		else if(sSColor <= 9)
		{
			glowColor = new Color(1,0, Mathf.Lerp(0,1,sSColor-8));
		}
		else if(sSColor <= 10)
		{
			glowColor = new Color(1,0,1);
		}
		else if(sSColor <= 11)
		{
			glowColor = new Color(Mathf.Lerp(1,0,sSColor-10), 0,1);
		}
		else if(sSColor <= 12)
		{
			glowColor = new Color(0,0,1);
		}
		
		// Halving the colour and adding a third of white gives a pale tint; red becomes about
		// (0.83, 0.33, 0.33).
		glowColor = glowColor/2+Color.white/3;
		
		// starsAppear climbs 5 per second and then snaps exactly to partsGet. Update waits for
		// that exact equality before calling BoxOpen.
		if(starsAppear < partsGet)
		{
			starsAppear += (Time.deltaTime*5);
		}
		else
		{
			starsAppear = partsGet;
		}
		
		for(int i = 0; i < sSAlps.Length; i ++)
		{
			if(starsAppear >= i)
			{
				// Each revealed star eases toward full alpha; the final alpha is scaled to at most
				// 0.7.
				sSAlps[i] = Mathf.Lerp(sSAlps[i], 1, Time.deltaTime);
				
				AudioSource starAudio = specialStars[i].gameObject.GetComponent<AudioSource>();
		
				if(!starAudio.enabled)
				starAudio.enabled = true;
			}
		}
		
		for(int i = 0; i < specialStars.Length; i ++)
		{
			specialStars[i].color = new Color(glowColor.r, glowColor.g, glowColor.b, sSAlps[i]*0.7f);
		}
	}
	
	/// <summary>
	/// First widens the top shelf toward shelfWidth at twice its target per second, taking about
	/// half a second. When MoveTowards lands exactly on the target, it grows the second shelf and
	/// reveals boxes in index order.
	/// </summary>
	void BoxOpen()
	{
		shelfWidthLerp = Mathf.MoveTowards(shelfWidthLerp, shelfWidth, Time.deltaTime*2*shelfWidth);
		
		if(shelfWidth == shelfWidthLerp)
		{
			// pHAppear grows by 2 × partsGet per second, so all boxes begin fading in within about
			// half a second.
			pHAppear += (Time.deltaTime*partsGet*2);
			
			shelfWidthLerp2 = Mathf.MoveTowards(shelfWidthLerp2, shelfWidth2, Time.deltaTime*2*shelfWidth2);
			if(partsGet <= 9)
			{
				for(int i = 0; i < partsHolders.Length; i ++)
				{
					// Each revealed box eases toward half-grey at half alpha.
					if(pHAppear >= i)
					partsHolders[i].color = Color.Lerp(partsHolders[i].color, new Color(0.5f, 0.5f, 0.5f, 0.5f), Time.deltaTime);
				}
			}
			else
			{
				for(int i = 0; i < 9; i ++)
				{
					if(pHAppear >= i)
					partsHolders[i].color = Color.Lerp(partsHolders[i].color, new Color(0.5f, 0.5f, 0.5f, 0.5f), Time.deltaTime);
				}
				if(shelfWidth == shelfWidthLerp)
				{
					for(int i = 9; i < partsHolders.Length; i ++)
					{
						if(pHAppear >= i)
						partsHolders[i].color = Color.Lerp(partsHolders[i].color, new Color(0.5f, 0.5f, 0.5f, 0.5f), Time.deltaTime);
					}
				}
			}
		}
	}

	// Update is called once per frame
	void Update () {
		
		// Both shelves are centred on x = 0 at their current animated width; the second sits 100
		// pixels below the first.
		shelf.pixelInset = new Rect(-shelfWidthLerp/2, -450, shelfWidthLerp, 120);
		shelf2.pixelInset = new Rect(-shelfWidthLerp2/2, -550, shelfWidthLerp2, 120);
				
		transform.LookAt(camAim);
		
		// Closing fades to black at speed 0.2 and loads "MapSystem2" once alpha reaches 0.9.
		// Meanwhile it flies ms forward, turns up the thrusters and pushes fog out to 1000.
		if(close)
		{
			black.fade = true;
			black.fadeSpeed = 0.2f;
			
			if(black.alpha >= 0.9)
			Application.LoadLevel("MapSystem2");
			
			if(!shelf.gameObject.GetComponent<AudioSource>().enabled)
			shelf.gameObject.GetComponent<AudioSource>().enabled = true;
			
			ms.Translate(0,0, Time.deltaTime);
			
			// The look target eases toward a point half a unit ahead of ms, so the view follows it
			// as it flies off.
			camAim.position = Vector3.Lerp(camAim.position, ms.position+ms.TransformDirection(Vector3.forward)/2f, Time.deltaTime);
			
			ms.gameObject.GetComponent<AudioSource>().volume = Mathf.MoveTowards(ms.gameObject.GetComponent<AudioSource>().volume, 0, Time.deltaTime/2);
			
			GetComponent<AudioSource>().volume = Mathf.MoveTowards(GetComponent<AudioSource>().volume, 0, Time.deltaTime);
			
			thrustersRange = Mathf.MoveTowards(thrustersRange, 1, Time.deltaTime);
			
			thrusters[0].range = thrustersRange/3;
			thrusters[1].range = thrustersRange/5;
			thrusters[2].range = thrustersRange/5;
			
			thrusters[0].intensity = Mathf.MoveTowards(thrusters[0].intensity, 3, Time.deltaTime*2);
			
			thrusters[1].intensity = thrusters[0].intensity;
			thrusters[2].intensity = thrusters[0].intensity;
			
			RenderSettings.fogEndDistance = Mathf.MoveTowards(RenderSettings.fogEndDistance, 1000,Time.deltaTime*300f);
		}
		else if(black.alpha <= 0.2)
		{open = true;}
		
		if(open)
		{
			StarsOpen();
			
			if(starsAppear == partsGet && partsGet > 0)
			{
				BoxOpen();
				
				partBox.gameObject.GetComponent<AudioSource>().enabled = true;
			}
			
			ms.localScale = Vector3.Lerp(ms.localScale, Vector3.one, Time.deltaTime*1.3f);
			
			transform.localPosition = Vector3.Lerp(transform.localPosition, new Vector3(-0.08f, -0.008f, 0.076f), Time.deltaTime*1.3f);
			
			if(Input.GetMouseButton(0))
			{
				close = true;
			}
			
			// Raises the displayed star total by one every 0.2 seconds, with a sound each time,
			// until it reaches the new total.
			if(starNumberAdd < starNumberAddNew)
			{
				starAddTimer += Time.deltaTime;
				
				if(starAddTimer >= 0.2)
				{
					starNumberAdd++;
					
					starAddTimer = 0;
					
					starsAdd.gameObject.GetComponent<AudioSource>().Play();
				}
			}
			
			// Types helpTxt one character every 0.025 seconds, playing a click for each non-space
			// character. The next character is read at index helpText.text.Length, so this works
			// only while helpText.text is a prefix of helpTxt.
			if(helpText.text != helpTxt)
			{
				helpTimer += Time.deltaTime;
				
				if(helpTimer >= 0.025)
				{
					if(helpTxt[helpText.text.Length].ToString() != " ")
					{
						helpText.gameObject.GetComponent<AudioSource>().Play();
					}
					
					helpText.text += helpTxt[helpText.text.Length];
					
					helpTimer = 0;
				}
			}
		}
		else
		{
			ms.localScale = Vector3.Lerp(ms.localScale, Vector3.one, Time.deltaTime*1.3f);
			
			transform.localPosition = Vector3.Lerp(transform.localPosition, new Vector3(-0.08f, -0.008f, 0.076f), Time.deltaTime*1.3f);
		}
		
		// The screen's own AudioSource is enabled every frame. Its volume rises to 0.8 at 1 per
		// second unless closing, and then falls to 0.
		GetComponent<AudioSource>().enabled = true;
		
		if(!close && GetComponent<AudioSource>().volume < 0.8)
		{
			GetComponent<AudioSource>().volume = Mathf.MoveTowards(GetComponent<AudioSource>().volume, 0.8f, Time.deltaTime);
		}
		else if(close)
		{
			GetComponent<AudioSource>().volume = Mathf.MoveTowards(GetComponent<AudioSource>().volume, 0, Time.deltaTime);
		}
		
		starsAdd.text = "= "+starNumberAdd;
		
		for(int i = 0; i < 5; i ++)
		{
			// Five equal squares, each a fifth of the screen wide, span the screen from its left
			// edge. With integer division at width 1000 they start at x = -500, -300, -100, 100
			// and 300. Each star uses its holder's rect.
			starHolders[i].pixelInset = new Rect(Screen.width/5*i-Screen.width/2, -135, Screen.width/5, Screen.width/5);
			stars[i].pixelInset = starHolders[i].pixelInset;
		}
	}
}
