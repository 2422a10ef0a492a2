/*
 * Runs a start-up menu where the player picks a starting body from tiles shown five per shelf, or
 * switches to loading a saved ship. Update drives it while selecting is true: during the opening
 * phase, Open types the title and grows the select box. After that, each frame sizes the current
 * shelf and calls TilePlacement to lay out, texture and fade in the tiles. Part through Part4,
 * PartUp, PartDown, LoadButton, ClosedShip and Load have no callers in this class. SelectPart and
 * Load both end in Close, which hides everything and resets the shelf to zero.
 */
using UnityEngine;

public class BodySelector : MonoBehaviour {
	public	BuilderOpening master;
	
	public	ShelfPartCreator partCreator;
	
	public	bool	selecting;
	public	bool	selected;
	public	GameObject[]	Bodies;
	public	Texture[]	bodyTex;
	public	bool[]		avail;
	/// <summary>
	/// Counted in Start from the true entries of partCreator.bases, and used to size each shelf and
	/// to decide whether a further shelf exists.
	/// </summary>
	public	int	availNum;
	/// <summary>
	/// Zero-based shelf page, so a tile in slot s shows body s + shelfSelect*5.
	/// </summary>
	public	int	shelfSelect;
	public	int	shelfNum;
	
	public	GUITexture	part;
	public	GUITexture[]	parts;
	public	GUIText	partNum;
	public	GUIText[]	partNums;
	public	GUITexture	up,
		down;
	
	public	BuilderCam	buildCam;
	public	PartSaverScript	saver;
	
	public	ColorWheel	colorwheel;
	
	public	bool	opening;
	public	string	titleText;
	public	int	typer;
	public	float	typerTimer;
	public	float	typeSpeed;
	public	GUIText	title;
	public	GUITexture	selectBox;
	public	Vector4	boxDims;
	public	bool	loadShip;
	public	shipLoadsScreen	shiploader;
	public	GameObject	loadButton;
	public	Transform	menuMaster;
	
	// Use this for initialization
	void Start () {
		// Slot 0 is the scene's template tile, and slots 1 to 4 are clones placed under the same
		// parent.
		parts = new GUITexture[5];
		parts[0] = part;
		
		foreach (bool body in partCreator.bases) {
			if (body)
				availNum++;
		}
		
		for (int i = 1; i < 5; i++) {
			parts[i] = Instantiate(part) as GUITexture;
			parts[i].transform.parent = part.transform.parent;
			parts[i].transform.position = part.transform.position;
			parts[i].name = "Part"+i;
		}
		
		partNums = new GUIText[5];
		partNums[0] = partNum;
		for (int i = 1; i < 5; i++) {
			partNums[i] = Instantiate(partNum) as GUIText;
			partNums[i].transform.parent = partNum.transform.parent;
			partNums[i].transform.position = partNum.transform.position;
		}
		
		boxDims = new Vector4(0,0,0,0);
		selectBox.pixelInset =			new Rect(boxDims.x,boxDims.y,boxDims.z,boxDims.w);
		title.text = string.Empty;
		
		// Integer division centres each arrow over an edge tile. For example, at a width of 1400,
		// up sits at x = -700 + 100 - 25 = -625 and down at 700 - 125 = 575.
		up.pixelInset = new Rect(-Screen.width/2+(Screen.width/7)/2-25, -40, 50, 50);
		down.pixelInset = new Rect(Screen.width/2-(25+(Screen.width/7)/2), -40, 50, 50);
	}
	
	/// <summary>
	/// Spawns the chosen body at the origin, marks it as the root part, and hands it to the camera
	/// and the saver. Bodies must hold an entry at sel.
	/// </summary>
	void SelectPart(int sel) {
		GameObject body = Instantiate(Bodies[sel].gameObject, Vector3.zero, Quaternion.identity) as GameObject;
		selecting = false;
		body.GetComponent<PartScript>().root = true;
		buildCam.root = body.transform;
		saver.root = body.GetComponent<PartScript>();
		selected = true;
		Close ();
	}
	
	/// <summary>
	/// Hides items by setting alpha to zero, not by disabling them, and resets shelfSelect so a
	/// later opening starts on the first shelf.
	/// </summary>
	void Close () {
		for (int i = 0; i < 5; i++) {
			parts[i].color = new Color(1,1,1,0);
			partNums[i].color = new Color(1,1,1,0);
		}
		up.color = new Color(1,1,1,0);
		down.color = new Color(1,1,1,0);
		boxDims = new Vector4(0,0,0,0);
		selectBox.pixelInset =			new Rect(boxDims.x,boxDims.y,boxDims.z,boxDims.w);
		title.enabled = false;
		loadButton.SetActive(false);
		shelfSelect = 0;
	}
	
	void Part () {
		// The enabled check stops empty slots beyond shelfNum from selecting an index past the
		// available bodies.
		if (parts[0].enabled && selecting) {
			SelectPart(0+(shelfSelect*5));
		}
	}
	void Part1 () {
		if (parts[1].enabled && selecting) {
			SelectPart(1+(shelfSelect*5));
		}
	}	
	void Part2 () {
		if (parts[2].enabled && selecting) {
			SelectPart(2+(shelfSelect*5));
		}
	}	
	void Part3 () {
		if (parts[3].enabled && selecting) {
			SelectPart(3+(shelfSelect*5));
		}
	}	
	void Part4 () {
		if (parts[4].enabled && selecting) {
			SelectPart(4+(shelfSelect*5));
		}
	}
	
	void PartDown () {
		
		if (down.enabled) {
			shelfSelect += 1;
		}
	}
	
	void PartUp () {
		
		if (up.enabled) {
			shelfSelect -= 1;
		}
	}
	
	void TilePlacement () {
		up.gameObject.SetActive(true);
		down.gameObject.SetActive(true);
		
		for (int i = 0; i < 5; i++) {
			if (i < shelfNum) {
				parts[i].enabled = true;
				partNums[i].enabled = true;
				parts[i].gameObject.SetActive(true);
				partNums[i].gameObject.SetActive(true);
				// Reads the tile's inset from the previous call, because this frame's layout is
				// assigned further down.
				partNums[i].pixelOffset = new Vector2(parts[i].pixelInset.x+36, parts[i].pixelInset.y+14);
				parts[i].texture = bodyTex[i+shelfSelect*5];
			} else {
				parts[i].enabled = false;
				partNums[i].enabled = false;
			}
		}
		
		// The layout spaces tiles size+10 apart. With size 200 and five tiles, x starts at 2*-210
		// - 100 = -520, so the middle tile spans -100 to 100. With four tiles, x runs from -420 to
		// 210.
		float size = Screen.width/7;
		if (shelfNum % 2 == 0){
		for (int i = 0; i < shelfNum; i++){
			parts[i].pixelInset =				new Rect((shelfNum/2)*-(size+10)+(i*(size+10)), -size/2,
				size, size);
		}
		} else {
			for (int i = 0; i < shelfNum; i++){
			parts[i].pixelInset =				new Rect((shelfNum/2)*-(size+10)+(i*(size+10))-(size/2), -size/2,
				size, size);
		}
		}
		
		// up
		if (shelfSelect > 0)
			up.enabled = true;
		else
			up.enabled = false;
		
		// For example, with 7 bodies, shelf 0 enables down because 7 > 5, and shelf 1 does not
		// because 7 > 10 is false.
		if (availNum > (shelfSelect*5)+5)
			down.enabled = true;
		else
			down.enabled = false;
		
		// Tiles and arrows fade toward half alpha and labels toward full alpha, at a rate scaled
		// by frame time.
		if (up.color.a != 0.5f) {
			for (int i = 0; i < 5; i++) {
				parts[i].color = Color.Lerp(parts[i].color, new Color(1,1,1,0.5f), Time.deltaTime*10);
				partNums[i].color = Color.Lerp(partNums[i].color, new Color(1,1,1,1), Time.deltaTime*10);
			}
			gameObject.GetComponent<GUITexture>().color = Color.Lerp(gameObject.GetComponent<GUITexture>().color, new Color(1,1,1,0.5f), Time.deltaTime*10);
			gameObject.GetComponent<GUIText>().color = Color.Lerp(gameObject.GetComponent<GUIText>().color, new Color(1,1,1,1f), Time.deltaTime*10);
			
			up.color = Color.Lerp(up.color, new Color(1,1,1,0.5f), Time.deltaTime*10);
			down.color = Color.Lerp(down.color, new Color(1,1,1,0.5f), Time.deltaTime*10);
		}
	}
	
	void Open () {
		// Appends one character every typeSpeed seconds, and plays the click for every character
		// except spaces and hyphens.
		if (typer < titleText.Length) {
		typerTimer += Time.deltaTime;
		if (typerTimer >= typeSpeed) {
			if (titleText[typer].ToString() != " ")
			if (titleText[typer].ToString() != "-")
				gameObject.GetComponent<AudioSource>().Play();
			title.text = title.text+titleText[typer];
			typer++;
			typerTimer = 0;
		}
		}
		
		// Once the text is fully typed and the box has come within a pixel of the left edge, the
		// box snaps to its final size and the opening ends. Tiles are zeroed so that TilePlacement
		// fades them in.
		if (boxDims.x <= (-Screen.width/2)+1 && typer == titleText.Length) {
			boxDims = new Vector4(-Screen.width/2, -61, Screen.width, 124.0f);
			selectBox.pixelInset =			new Rect(boxDims.x,boxDims.y,boxDims.z,boxDims.w);
        	
			opening = false;
			
			for (int i = 0; i < 5; i++) {
				parts[i].color = new Color(1,1,1,0);
				partNums[i].color = new Color(1,1,1,0);
			}
			up.color = new Color(1,1,1,0);
			down.color = new Color(1,1,1,0);
		} else {
			boxDims = Vector4.Lerp(boxDims, new Vector4(-Screen.width/2, -61, Screen.width, 124.0f), Time.deltaTime*10);
			selectBox.pixelInset =				new Rect(boxDims.x,boxDims.y,boxDims.z,boxDims.w);
		}
	}
	
	void ClosedShip () {
		loadShip = false;
	}
	
	void LoadButton () {
		loadShip = true;
		loadButton.SetActive(false);
	}
	
	/// <summary>
	/// Flags the master's part and saver state, then forwards the index a to menuMaster's Load
	/// handler by message.
	/// </summary>
	void Load (int a) {
		master.parts.enabled = true;
		master.saver.enabled = true;
		master.bodySelect = true;
		master.bodySelected = true;
		menuMaster.SendMessage("Load", a);
		loadShip = false;
		selecting = false;
		selected = true;
		Close ();
	}
	
	void Update () {
		if (selecting) {
			// Collapses the box to a flat strip, clears the title and rewinds typer, so the
			// opening replays once loadShip turns false.
			if (loadShip) {
				shiploader.enable = true;
				boxDims = new Vector4(-171, 0, 341f, 0.0f);
				selectBox.pixelInset =					new Rect(boxDims.x,boxDims.y,boxDims.z,boxDims.w);
				title.text = string.Empty;
				opening = true;
				typer = 0;
			
				for (int i = 0; i < 5; i++) {
					parts[i].color = new Color(1,1,1,0);
					partNums[i].color = new Color(1,1,1,0);
					parts[i].gameObject.SetActive(false);
				}
				up.color = new Color(1,1,1,0);
				down.color = new Color(1,1,1,0);
			} else {
				
				if (opening) {
					loadButton.SetActive(true);
					title.enabled = true;
					Open ();
				} else {
					// For example, with 7 bodies, shelf 0 gets 5 tiles because 0 < 2, and shelf 1
					// gets 7 - 5 = 2.
					if (shelfSelect*5 < availNum-5)
						shelfNum = 5;
					else {
						shelfNum = availNum-(shelfSelect*5);
					}
					TilePlacement();
	
					gameObject.GetComponent<GUITexture>().enabled = true;
					gameObject.GetComponent<GUIText>().enabled = true;
				}
			}	
			
			if (colorwheel.gameObject.activeSelf)
				colorwheel.gameObject.SetActive(false);
		}
	}
}
