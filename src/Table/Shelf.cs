/*
 * Runs a seven-tab parts shelf drawn with GUITextures. Start clones one template tab, one part
 * slot and one number label into full rows, and Update animates the shelf between a closed height
 * of -70 and an open height of -206. Clicking a tab while closed opens that shelf. Once it is
 * fully open, PartsCheck fills up to six slots from the unlock flags and counts in
 * ShelfPartCreator, and Parts handles the page arrows and slot clicks. The open, opened and closed
 * flags, selectedShelf and the page index shelfInt are shared by all of these and decide which
 * branch of Update runs.
 */
using UnityEngine;

public class Shelf : MonoBehaviour {
	public Texture[] portraits;
	public GUITexture[] tabs;
	public Texture[] tabTexts;
	public GUITexture[] parts;
	public GUIText[] partNumber;
	public GUITexture partsUp;
	public GUITexture partsDown;
	/// <summary>
	/// Blends the slot layout in PartsCheck: 1 spreads the slots in a centred row, and 0 stacks
	/// them all at the centre.
	/// </summary>
	public float shuffler;
	/// <summary>
	/// Number of slots shown on the current page, 0 to 6; Parts only hit-tests this many.
	/// </summary>
	public int partsNum;
	/// <summary>
	/// Requested state: set by a tab click and cleared by clicking the selected tab again.
	/// </summary>
	public bool open;
	/// <summary>
	/// Current vertical inset of the shelf, moved toward -206 when opening and toward -70 when
	/// closing at 500 pixels per second.
	/// </summary>
	public float height;
	public int selectedShelf;
	/// <summary>
	/// Page of six parts within the selected shelf; it is reset to 0 on every closing frame.
	/// </summary>
	public int shelfInt;

	/// <summary>
	/// True only once the opening animation reaches -206; part clicks are handled only then.
	/// </summary>
	public bool opened;
	/// <summary>
	/// True once the closing animation reaches -70; tab clicks are accepted only then.
	/// </summary>
	public bool closed;
	public GUIText shelfName;
	public GameObject partsGroup;
	public ShelfPartCreator partCreator;

	/// <summary>
	/// Receives the PartSelect message with the chosen part number.
	/// </summary>
	public Transform master;

	// Use this for initialization
	void Start () 
	{
		// The inspector supplies one template tab. The array is rebuilt to seven entries and
		// filled with clones parented beside it, so any other entries assigned in the inspector
		// are dropped.
		GUITexture tab = tabs[0];
		tabs = new GUITexture[7];
		tabs[0] = tab;
		tabs[0].enabled = true;

		float tabX = -Screen.width/2;
		tabs[0].pixelInset = new Rect(tabX, GetComponent<GUITexture>().pixelInset.y-70, 
		                              tabs[0].pixelInset.width, tabs[0].pixelInset.height);

		for (int i = 1; i < 7; i++)
		{
			tabs[i] = Instantiate(tab) as GUITexture;
			tabs[i].transform.parent = tab.transform.parent;
			tabs[i].enabled = true;
		}

		// Each tab's colour becomes the shelf's tint when that tab is opened, and PartsCheck
		// derives the slot colour from it.
		tabs[0].color = new Color(1, 0.2f, 0.2f, 0.5f);
		tabs[1].color = new Color(1, 0.4f, 0.2f, 0.5f);
		tabs[2].color = new Color(0.8f, 1, 0.2f, 0.5f);
		tabs[3].color = new Color(0.2f, 1, 0.2f, 0.5f);
		tabs[4].color = new Color(0.2f, 0.8f, 1, 0.5f);
		tabs[5].color = new Color(0.2f, 0.2f, 1, 0.5f);
		tabs[6].color = new Color(1, 0.2f, 1, 0.5f);

		for (int i = 0; i < 7; i++)
		{
			tabs[i].texture = tabTexts[i];
		}

		TabsPos();

		// Slots are squares one eighth of the screen wide, and eight of them from x = -4w to 3w
		// span the screen. An 800-pixel screen gives 100-pixel slots at -400 to 300, with y =
		// -180.
		parts[0].pixelInset = new Rect(-40,-130-Screen.width/16, Screen.width/8,Screen.width/8);
		GUITexture part = parts[0];
		// Only indices 0 to 7 are filled, and PartsCheck walks those eight.
		parts = new GUITexture[9];
		parts[0] = part;

		for (int i = 1; i < 8; i++)
		{
			parts[i] = Instantiate(part) as GUITexture;
			parts[i].transform.parent = part.transform.parent;
			parts[i].pixelInset = new Rect((i-4)*(parts[i].pixelInset.width),parts[i].pixelInset.y,
			                                parts[i].pixelInset.width,parts[i].pixelInset.height);
			parts[i].transform.localPosition = new Vector3(0,0,5);
		}

		parts[0].pixelInset = new Rect((0-4)*(parts[0].pixelInset.width),parts[0].pixelInset.y,
		                             parts[0].pixelInset.width,parts[0].pixelInset.height);

		// The up arrow sits at the left screen edge and the down arrow flush with the right edge.
		partsUp.pixelInset = new Rect(-Screen.width/2,partsUp.pixelInset.y,partsUp.pixelInset.width,partsUp.pixelInset.height);
		partsDown.pixelInset = new Rect(Screen.width/2-partsDown.pixelInset.width,partsDown.pixelInset.y,partsDown.pixelInset.width,partsDown.pixelInset.height);

		// Each label is centred on its slot. PartsCheck later writes into it the two-digit part
		// number that Parts reads back.
		GUIText partNum = partNumber[0];
		partNumber = new GUIText[8];
		partNumber[0] = partNum;

		for (int i = 1; i < 8; i++)
		{
			partNumber[i] = Instantiate(partNum) as GUIText;
			partNumber[i].transform.parent = partNum.transform.parent;
			partNumber[i].transform.localPosition = partNum.transform.localPosition;
			partNumber[i].pixelOffset = new Vector2(parts[i].pixelInset.x+parts[i].pixelInset.width/2,
			                                        parts[i].pixelInset.y+parts[i].pixelInset.height/2);
		}
	}

	/// <summary>
	/// The x formula reduces to -w/2 + (i-3)*Screen.width/7, so tab 3 is centred and the others are
	/// spaced a seventh of the screen apart; at 700 pixels, tab 0 is centred at -300. While the
	/// shelf is not closed, the selected tab keeps its current y so the y that Update animates
	/// survives. Every other tab sits 70 pixels below the shelf.
	/// </summary>
	void TabsPos()
	{
		for (int i = 0; i < 7; i++)
		{
			float tabX = -tabs[i].pixelInset.width/2 + tabs[i].pixelInset.width*(i-3) + (Screen.width/7-tabs[i].pixelInset.width)*(i-3);
			tabs[i].pixelInset = new Rect(tabX, i == selectedShelf && !closed ? tabs[i].pixelInset.y : GetComponent<GUITexture>().pixelInset.y-70, tabs[i].pixelInset.width, tabs[i].pixelInset.height);
		}
	}

	/// <summary>
	/// Called each frame while the shelf is fully open. The mouse position is shifted by half the
	/// screen width and the full screen height, so the hit tests read each pixelInset as an offset
	/// from the screen's top centre.
	/// </summary>
	void Parts()
	{
		if (Input.GetMouseButtonDown(0))
		{
			if (partsDown.enabled)
			{
				if (Input.mousePosition.x-Screen.width/2 >= partsDown.pixelInset.x)
				{
					if (Input.mousePosition.x-Screen.width/2 <= partsDown.pixelInset.x+partsDown.pixelInset.width)
					{
						if (Input.mousePosition.y-Screen.height >= partsDown.pixelInset.y)
						{
							if (Input.mousePosition.y-Screen.height <= partsDown.pixelInset.y+partsDown.pixelInset.height)
							{
								// The down arrow moves to the next page of six, and PartsCheck
								// then lays out and refills the slots.
								shelfInt += 1;
								PartsCheck();
							}
						}
					}
				}
			}

			if (partsUp.enabled)
			{
				if (Input.mousePosition.x-Screen.width/2 >= partsUp.pixelInset.x)
				{
					if (Input.mousePosition.x-Screen.width/2 <= partsUp.pixelInset.x+partsUp.pixelInset.width)
					{
						if (Input.mousePosition.y-Screen.height >= partsUp.pixelInset.y)
						{
							if (Input.mousePosition.y-Screen.height <= partsUp.pixelInset.y+partsUp.pixelInset.height)
							{
								shelfInt -= 1;
								PartsCheck();
							}
						}
					}
				}
			}

			for (int i = 0; i < partsNum; i++)
			{
				if (Input.mousePosition.x-Screen.width/2 >= parts[i].pixelInset.x)
				{
					if (Input.mousePosition.x-Screen.width/2 <= parts[i].pixelInset.x+parts[i].pixelInset.width)
					{
						if (Input.mousePosition.y-Screen.height >= parts[i].pixelInset.y)
						{
							if (Input.mousePosition.y-Screen.height <= parts[i].pixelInset.y+parts[i].pixelInset.height)
							{
								// The label's first two characters hold the global part number
								// written by PartsCheck, for example "17" for details flag 2.
								int p = int.Parse((partNumber[i].text[0])+""+(partNumber[i].text[1]));
								master.SendMessage("PartSelect", p);
							}
						}
					}
				}
			}
		}
	}

	/// <summary>
	/// Shows a full page of six when more parts remain after this page, and otherwise the
	/// remainder. With 14 available, pages 0 and 1 show 6 and page 2 shows 14 - 12 = 2.
	/// </summary>
	void PartsCheck()
	{
		if (partCreator.availNumbers[selectedShelf] > (shelfInt+1)*6)
		{
			partsNum = 6;
		}
		else
		{
			partsNum = partCreator.availNumbers[selectedShelf] - shelfInt*6;
		}

		for (int i = 0; i < 8; i++)
		{
			if (i < partsNum)
			{
				parts[i].enabled = true;

				// Integer division centres the row: x = (i - partsNum/2)*1.1w, then odd counts
				// shift left by half a slot and even counts shift right by half the 0.1w gap. With
				// shuffler 1 and three slots, the middle slot spans -w/2 to w/2; with two slots,
				// they sit at -1.05w and 0.05w. Shuffler 0 collapses every slot to -w/2. Because x
				// is recomputed from i, repeated calls don't accumulate.
				parts[i].pixelInset = new Rect((i - partsNum/2)*parts[i].pixelInset.width*1.1f, parts[i].pixelInset.y,
				                               parts[i].pixelInset.width,parts[i].pixelInset.height);
				// The slot and arrow tint is half the shelf colour plus a quarter white:
				// (1,0.2,0.2,0.5) gives (0.75,0.35,0.35,0.5).
				parts[i].color = GetComponent<GUITexture>().color/2 + Color.white/4;
				partsUp.color = parts[i].color;
				partsDown.color = parts[i].color;

				if (partsNum == 1 || partsNum == 3 || partsNum == 5 || partsNum == 7)
				{
					parts[i].pixelInset = new Rect((parts[i].pixelInset.x-parts[i].pixelInset.width/2)*shuffler-parts[i].pixelInset.width/2*(1-shuffler),
					                               parts[i].pixelInset.y, parts[i].pixelInset.width,parts[i].pixelInset.height);
				}
				else 
				{
					parts[i].pixelInset = new Rect((parts[i].pixelInset.x+parts[i].pixelInset.width*0.1f/2)*shuffler-parts[i].pixelInset.width/2*(1-shuffler),
					                               parts[i].pixelInset.y, parts[i].pixelInset.width,parts[i].pixelInset.height);
				}

				partNumber[i].pixelOffset = new Vector2(parts[i].pixelInset.x+parts[i].pixelInset.width/2,
				                                        parts[i].pixelInset.y+parts[i].pixelInset.height/2);
			}
			else
			{
				parts[i].enabled = false;
			}
		}

		// firstPart is each category's start in the global part numbering, matching the ranges
		// ShelfPartCreator uses to sort unlocks; portraits is indexed by that global number.
		int firstPart = 0;
		bool[] unlocked = new bool[0];
		if (selectedShelf == 0)
		{
			unlocked = partCreator.weapons;
			firstPart = 0;
		}
		else if (selectedShelf == 1)
		{
			unlocked = partCreator.bases;
			firstPart = 6;
		}
		else if (selectedShelf == 2)
		{
			unlocked = partCreator.details;
			firstPart = 15;
		}
		else if (selectedShelf == 3)
		{
			unlocked = partCreator.cockpits;
			firstPart = 33;
		}
		else if (selectedShelf == 4)
		{
			unlocked = partCreator.wings;
			firstPart = 46;
		}
		else if (selectedShelf == 5)
		{
			unlocked = partCreator.thrusters;
			firstPart = 56;
		}
		else if (selectedShelf == 6)
		{
			unlocked = partCreator.utility;
			firstPart = 64;
		}

		// For each slot, walks the first 20 flags counting unlocked ones and stops at the (i +
		// shelfInt*6)th, so locked parts are skipped. With flags T,F,T on page 0, slot 1 stops at
		// l = 2.
		for (int i = 0; i < partsNum; i++)
		{
			int j = 0;
			for (int l = 0; l < 20; l++)
			{
				if (unlocked[l])
				{
					j += 1;
				}
				if (j-1 == i+shelfInt*6)
				{
					partNumber[i].text = (l + firstPart).ToString("00");
					parts[i].texture = portraits[l + firstPart];
					break;
				}
			}
		}

		// The up arrow appears only past the first page, and the down arrow only while parts
		// remain beyond this one.
		if (shelfInt == 0)
		{
			partsUp.enabled = false;
		}
		else
		{
			partsUp.enabled = true;
		}

		if (partCreator.availNumbers[selectedShelf] > (shelfInt+1)*6)
		{
			partsDown.enabled = true;
		}
		else
		{
			partsDown.enabled = false;
		}

	}
	
	// Update is called once per frame
	void Update () 
	{
		// Opening branch: runs each frame until the shelf reaches -206, playing the audio at pitch
		// 2.2 and hiding every tab except the selected one. It starts on the frame after a tab
		// click, because the click is handled later in Update.
		if (open && !opened)
		{
			GetComponent<AudioSource>().enabled = true;
			GetComponent<AudioSource>().pitch = 2.2f;
			height = Mathf.MoveTowards(height,-206,Time.deltaTime*500);
			
			for (int i = 0; i < 7; i++)
			{
				tabs[i].enabled = false;
			}
			tabs[selectedShelf].enabled = true;
			
			// MoveTowards lands exactly on its target, so this equality fires on arrival. The
			// tint, header, part group and slots are set up then.
			if (height == -206)
			{
				GetComponent<GUITexture>().color = tabs[selectedShelf].color;
				shelfName.pixelOffset = new Vector2(0,-30);
				opened = true;
				shelfName.color = GetComponent<GUITexture>().color*0.5f+Color.grey;
				shelfName.fontSize = 40;
				partsGroup.SetActive(true);
				if (selectedShelf == 0)
				{
					shelfName.text = "Weapons";
				}
				else if (selectedShelf == 1)
				{
					shelfName.text = "Bases";
				}
				else if (selectedShelf == 2)
				{
					shelfName.text = "Details";
				}
				else if (selectedShelf == 3)
				{
					shelfName.text = "Cockpits";
				}
				else if (selectedShelf == 4)
				{
					shelfName.text = "Wings";
				}
				else if (selectedShelf == 5)
				{
					shelfName.text = "Thrusters";
				}
				else if (selectedShelf == 6)
				{
					shelfName.text = "Utility";
				}
				PartsCheck();
				GetComponent<AudioSource>().enabled = false;
			}
			else 
			{
				shelfName.text = string.Empty;
			}
			
			GetComponent<GUITexture>().pixelInset = new Rect(GetComponent<GUITexture>().pixelInset.x,height,
			                                                 GetComponent<GUITexture>().pixelInset.width,GetComponent<GUITexture>().pixelInset.height);
		
			// The selected tab rides 78 pixels below the moving shelf. Clearing closed lets
			// TabsPos keep this y instead of resetting it.
			tabs[selectedShelf].pixelInset = new Rect(tabs[selectedShelf].pixelInset.x, GetComponent<GUITexture>().pixelInset.y-78,
			                                                 tabs[selectedShelf].pixelInset.width,tabs[selectedShelf].pixelInset.height);

			closed = false;
		}
		// Closing branch: repeats its resets every frame until height reaches -70. It then marks
		// the shelf closed and shows all tabs again so they can be clicked.
		if (!open && !closed)
		{
			shelfName.text = "Weapons     Bases       Details     Cockpits      Wings   Thrusters      Utility";
			shelfName.color = Color.white;
			shelfName.fontSize = Screen.width/28;
			// This uses integer arithmetic: a 1120-pixel screen gives font size 40 and an x offset
			// of -(32-40)/2 = 4.
			shelfName.pixelOffset = new Vector2((32-shelfName.fontSize)/2*-1,-39);
			opened = false;
			partsGroup.SetActive(false);
			GetComponent<AudioSource>().enabled = true;
			GetComponent<AudioSource>().pitch = 2;
			height = Mathf.MoveTowards(height,-70,Time.deltaTime*500);
			shelfInt = 0;
			GetComponent<GUITexture>().color = new Color(1,1,1,0.5f);
			
			if (height == -70)
			{
				closed = true;
				for (int i = 0; i < 7; i++)
				{
					tabs[i].enabled = true;
				}
				GetComponent<AudioSource>().enabled = false;
			}
			
			GetComponent<GUITexture>().pixelInset = new Rect(GetComponent<GUITexture>().pixelInset.x,height,
			                                                 GetComponent<GUITexture>().pixelInset.width,GetComponent<GUITexture>().pixelInset.height);
			
			tabs[selectedShelf].pixelInset = new Rect(tabs[selectedShelf].pixelInset.x, GetComponent<GUITexture>().pixelInset.y-76,
			                                                 tabs[selectedShelf].pixelInset.width,tabs[selectedShelf].pixelInset.height);
		}

		// Tab clicks are taken only when the shelf is fully closed, so a shelf can't be reopened
		// mid-animation; the first tab hit wins.
		if (Input.GetMouseButtonDown(0) && !open && closed)
		{
			for (int i = 0; i < 7; i++)
			{
				if (Input.mousePosition.x-Screen.width/2 >= tabs[i].pixelInset.x)
				{
					if (Input.mousePosition.x-Screen.width/2 <= tabs[i].pixelInset.x+tabs[i].pixelInset.width)
					{
						if (Input.mousePosition.y-Screen.height >= tabs[i].pixelInset.y)
						{
							if (Input.mousePosition.y-Screen.height <= tabs[i].pixelInset.y+tabs[i].pixelInset.height)
							{
								open = true;
								selectedShelf = i;
								break;
							}
						}
					}
				}
			}
		}
		
		// Once the shelf is fully open, clicking the selected tab starts closing.
		if (Input.GetMouseButtonDown(0) && open && opened)
		{
			if (Input.mousePosition.x-Screen.width/2 >= tabs[selectedShelf].pixelInset.x)
			{
				if (Input.mousePosition.x-Screen.width/2 <= tabs[selectedShelf].pixelInset.x+tabs[selectedShelf].pixelInset.width)
				{
					if (Input.mousePosition.y-Screen.height >= tabs[selectedShelf].pixelInset.y)
					{
						if (Input.mousePosition.y-Screen.height <= tabs[selectedShelf].pixelInset.y+tabs[selectedShelf].pixelInset.height)
						{
							open = false;
						}
					}
				}
			}
		}

		// Part clicks are handled only while the shelf is fully open.
		if (opened)
		{
			Parts();
			GetComponent<AudioSource>().enabled = false;
		}
		TabsPos();
	}
}
