/*
 * Drives an animated ring of six ship save slots around this object's own GUITexture, opening it
 * for one of three modes (load, save, new) and closing it again. Update animates the shared expand
 * value between 0 (closed, all slots stacked on the centre) and 1.5 (open), and hexPositions lays
 * every slot, glow and the connector out from it each frame. LoadPic rebuilds each slot's
 * thumbnail from the character string that takePicture stores under "ShipPic" plus the slot index.
 * A left click while fully open hit-tests the slot glows and the centre glow, and the choice goes
 * to master by SendMessage.
 */
using UnityEngine;

public class shipLoadsScreen : MonoBehaviour {
	public Transform master;
	/// <summary>
	/// Mode flags, checked in the order load, saveAs, newLoad, both for the menu label and for what
	/// a slot click sends.
	/// </summary>
	public bool  newLoad , saveAs , load ;
	public GUIText  menu ;
	/// <summary>
	/// enable is the request to be open and enabled is the reached state; Update moves enabled
	/// towards enable through the expand animation, and clicks only count once both are true.
	/// </summary>
	public bool  enable  , enabled ;
	public GUITexture[]  hexs , hexGlows ;
	public GUITexture midGlow , connector ;
	/// <summary>
	/// expand scales the slot offsets: slots sit 137 px above and below the centre and 120 px by 70
	/// px on the diagonals, times expand, so at 1.5 the top slot is 205.5 px up.
	/// </summary>
	public float  expand , hexDif ;

	public Texture2D  texOutLine;
	public Texture2D[]  Saves;
	public string[]  SaveNames;
	public bool[]  saved;
	public Texture  blankhex;
	/// <summary>
	/// Alpha of the menu label, eased towards 1 while open and towards 0 while closed.
	/// </summary>
	public float  trans;
	public bool  imagesOn;
	/// <summary>
	/// Drives the slot fan-in; it rises 6 per second, so each whole step is one slot's turn and 8
	/// ends the sequence after about 1.33 s.
	/// </summary>
	public float  imagesTimer;
	/// <summary>
	/// Number of slot tick sounds played in the current fan-in, from 0 to 6.
	/// </summary>
	public int  hexAudioPlayed;

	public GameObject  helpWindow ;
	public GUIText helpText;

	void  Start (){
		expand = 0;
		// With expand just set to 0, every slot starts exactly on top of the centre texture.
		hexs[0].pixelInset = new Rect(GetComponent<GUITexture>().pixelInset.x, GetComponent<GUITexture>().pixelInset.y+expand*137.0f, GetComponent<GUITexture>().pixelInset.width, GetComponent<GUITexture>().pixelInset.height);
		hexs[1].pixelInset = new Rect(GetComponent<GUITexture>().pixelInset.x+expand*120.0f, GetComponent<GUITexture>().pixelInset.y+expand*70.0f, GetComponent<GUITexture>().pixelInset.width, GetComponent<GUITexture>().pixelInset.height);
		hexs[2].pixelInset = new Rect(GetComponent<GUITexture>().pixelInset.x+expand*120.0f, GetComponent<GUITexture>().pixelInset.y-expand*70.0f, GetComponent<GUITexture>().pixelInset.width, GetComponent<GUITexture>().pixelInset.height);
		hexs[3].pixelInset = new Rect(GetComponent<GUITexture>().pixelInset.x, GetComponent<GUITexture>().pixelInset.y-expand*137.0f, GetComponent<GUITexture>().pixelInset.width, GetComponent<GUITexture>().pixelInset.height);
		hexs[4].pixelInset = new Rect(GetComponent<GUITexture>().pixelInset.x-expand*120.0f, GetComponent<GUITexture>().pixelInset.y-expand*70.0f, GetComponent<GUITexture>().pixelInset.width, GetComponent<GUITexture>().pixelInset.height);
		hexs[5].pixelInset = new Rect(GetComponent<GUITexture>().pixelInset.x-expand*120.0f, GetComponent<GUITexture>().pixelInset.y+expand*70.0f, GetComponent<GUITexture>().pixelInset.width, GetComponent<GUITexture>().pixelInset.height);

		for(int i=0; i<6; i++){
			hexs[i].GetComponent<GUIText>().pixelOffset = new Vector2(hexs[i].pixelInset.x+hexs[i].pixelInset.width/2 - 25, hexs[i].pixelInset.y+hexs[i].pixelInset.height/2 +35);
		}
		
		// The connector's side is hexDif*(expand-0.5), so it is hexDif at the open value of 1.5.
		connector.pixelInset = new Rect( GetComponent<GUITexture>().pixelInset.x + GetComponent<GUITexture>().pixelInset.width/2 -(hexDif/2)*(expand-0.5f)-22, GetComponent<GUITexture>().pixelInset.y + GetComponent<GUITexture>().pixelInset.height/2 -(hexDif/2)*(expand-0.5f) -27, hexDif*(expand-0.5f), hexDif*(expand-0.5f));
	
		for(int i=0; i<6; i++){
			LoadPic(i);
			// LoadPic gives each slot a tint, and this overwrites it with zero so slots stay
			// hidden until the fan-in shows them.
			hexs[i].color = Color.white*0;
		}

		// Only hexGlows[0] has to be set up; the array is rebuilt with five clones of it, parented
		// here at the same local position.
		GUITexture original = hexGlows[0];
		hexGlows = new GUITexture[6];
		hexGlows[0] = original;
		for(int i=1; i<6; i++){
			GUITexture gInstance = (GUITexture)Instantiate(original);
			hexGlows[i] = gInstance;
			gInstance.transform.parent = transform;             
			gInstance.transform.localPosition = original.transform.localPosition;
		}
	}
	
	void  LoadPic ( int num  ){
		// The stored string holds one character per pixel, read at x*100+y, so it must cover the
		// whole 100 by 100 grid; texOutLine decides per pixel whether it is blank, frame or ship
		// colour.
		if(PlayerPrefs.GetString("ShipPic"+num).Length>0){
			string  picText = PlayerPrefs.GetString("ShipPic"+num);
			int  texSize = 100;
			Texture2D  tex;
			tex = new Texture2D(texSize, texSize, TextureFormat.ARGB32, true);
	
			for(int x=0; x<texSize; x++ ){
				for(int y=0; y<texSize; y++ ){	
					Color  outCol = texOutLine.GetPixel(x, y);
					if(outCol.a==0){
						tex.SetPixel(x, y, new Color(0, 0, 0, 0));
					}else if(outCol.r>=0.2f){
						tex.SetPixel(x, y, new Color(outCol.r, outCol.r, outCol.r, outCol.r));
					}else{
						// The character minus 161 is printed as three digits read as blue, green
						// and red from left to right; for example 161+123 gives "123", so red 3,
						// green 2, blue 1 and Color(3/8, 2/8, 1/8).
						string  nums = ((float)(picText[x*texSize+y] - 161)).ToString("000");
						int  red = int.Parse(nums[2].ToString());
						int  green = int.Parse(nums[1].ToString());
						int  blue = int.Parse(nums[0].ToString());
						// Code 000 is what takePicture writes where no part was hit, so those
						// pixels stay transparent.
						if(red==0 && green==0 && blue==0){
							tex.SetPixel(x, y, new Color(0, 0, 0, 0));
						}else{
							tex.SetPixel(x, y, new Color(red/8f, green/8f, blue/8f, 1));
						}
					}
				}
			}
			//outlines
			for(int x=0; x<texSize; x++ ){
				for(int y=0; y<texSize; y++ ){	
					// Each solid pixel (alpha at least 0.9) paints its eight neighbours white at
					// alpha 0.8 and then the pixels two steps out on the same eight lines at alpha
					// 0.2, but only over pixels with alpha at most 0.5; new glow pixels stay below
					// 0.9, so they never start glows of their own.
					if(tex.GetPixel(x, y).a>=0.9f){
						//distance 1		
						Color  borderCol = new Color(1, 1, 1, 0.8f);
						if(x>0){ if(tex.GetPixel(x-1, y).a<=0.5f ){ tex.SetPixel(x-1, y, borderCol); }}
						if(x>0 && y<texSize-1){ if(tex.GetPixel(x-1, y+1).a<=0.5f ){ tex.SetPixel(x-1, y+1, borderCol); }}
						if(x>0 && y>0){ if(tex.GetPixel(x-1, y-1).a<=0.5f ){ tex.SetPixel(x-1, y-1, borderCol); }}
						if(y>0){ if(tex.GetPixel(x, y-1).a<=0.5f ){ tex.SetPixel(x, y-1, borderCol); }}
						if(y<texSize-1){ if(tex.GetPixel(x, y+1).a<=0.5f ){ tex.SetPixel(x, y+1, borderCol); }}
						if(x<texSize-1){ if(tex.GetPixel(x+1, y).a<=0.5f ){ tex.SetPixel(x+1, y, borderCol); }}
						if(x<texSize-1 && y<texSize-1){ if(tex.GetPixel(x+1, y+1).a<=0.5f ){ tex.SetPixel(x+1, y+1, borderCol); }}
						if(x<texSize-1 && y>0){ if(tex.GetPixel(x+1, y-1).a<=0.5f ){ tex.SetPixel(x+1, y-1, borderCol); }}

						//distance 2		
						borderCol = new Color(1, 1, 1, 0.2f);
						if(x>1){ if(tex.GetPixel(x-2, y).a<=0.5f ){ tex.SetPixel(x-2, y, borderCol); }}
						if(x>1 && y<texSize-2){ if(tex.GetPixel(x-2, y+2).a<=0.5f ){ tex.SetPixel(x-2, y+2, borderCol); }}
						if(x>1 && y>1){ if(tex.GetPixel(x-2, y-2).a<=0.5f ){ tex.SetPixel(x-2, y-2, borderCol); }}
						if(y>1){ if(tex.GetPixel(x, y-2).a<=0.5f ){ tex.SetPixel(x, y-2, borderCol); }}
						if(y<texSize-2){ if(tex.GetPixel(x, y+2).a<=0.5f ){ tex.SetPixel(x, y+2, borderCol); }}
						if(x<texSize-2){ if(tex.GetPixel(x+2, y).a<=0.5f ){ tex.SetPixel(x+2, y, borderCol); }}
						if(x<texSize-2 && y<texSize-2){ if(tex.GetPixel(x+2, y+2).a<=0.5f ){ tex.SetPixel(x+2, y+2, borderCol); }}
						if(x<texSize-2 && y>1){ if(tex.GetPixel(x+2, y-2).a<=0.5f ){ tex.SetPixel(x+2, y-2, borderCol); }}
					}
				}
			}

			tex.Apply();
			hexs[num].texture = tex;
			hexs[num].color = Color.white*0.5f;
			SaveNames[num] = PlayerPrefs.GetString("ShipName"+num);
		}else{
			hexs[num].texture = blankhex;
			hexs[num].color = Color.white*0.2f;
			SaveNames[num] = string.Empty;
		}
	}

	void  hexPositions (){
		// Runs every frame of the open and close animations, so the layout follows expand.
		hexs[0].pixelInset = new Rect(GetComponent<GUITexture>().pixelInset.x, GetComponent<GUITexture>().pixelInset.y+expand*137.0f, GetComponent<GUITexture>().pixelInset.width, GetComponent<GUITexture>().pixelInset.height);
		hexs[1].pixelInset = new Rect(GetComponent<GUITexture>().pixelInset.x+expand*120.0f, GetComponent<GUITexture>().pixelInset.y+expand*70.0f, GetComponent<GUITexture>().pixelInset.width, GetComponent<GUITexture>().pixelInset.height);
		hexs[2].pixelInset = new Rect(GetComponent<GUITexture>().pixelInset.x+expand*120.0f, GetComponent<GUITexture>().pixelInset.y-expand*70.0f, GetComponent<GUITexture>().pixelInset.width, GetComponent<GUITexture>().pixelInset.height);
		hexs[3].pixelInset = new Rect(GetComponent<GUITexture>().pixelInset.x, GetComponent<GUITexture>().pixelInset.y-expand*137.0f, GetComponent<GUITexture>().pixelInset.width, GetComponent<GUITexture>().pixelInset.height);
		hexs[4].pixelInset = new Rect(GetComponent<GUITexture>().pixelInset.x-expand*120.0f, GetComponent<GUITexture>().pixelInset.y-expand*70.0f, GetComponent<GUITexture>().pixelInset.width, GetComponent<GUITexture>().pixelInset.height);
		hexs[5].pixelInset = new Rect(GetComponent<GUITexture>().pixelInset.x-expand*120.0f, GetComponent<GUITexture>().pixelInset.y+expand*70.0f, GetComponent<GUITexture>().pixelInset.width, GetComponent<GUITexture>().pixelInset.height);
		
		connector.pixelInset = new Rect( GetComponent<GUITexture>().pixelInset.x + GetComponent<GUITexture>().pixelInset.width/2 -(hexDif/2)*(expand-0.5f), GetComponent<GUITexture>().pixelInset.y + GetComponent<GUITexture>().pixelInset.height/2 -(hexDif/2)*(expand-0.5f) -5, hexDif*(expand-0.5f), hexDif*(expand-0.5f));
		
		for(int i=0; i<6; i++){
			// Each glow is 1.4 times its slot's size and shifted down-left by 30 by 40 px; Click
			// uses these glow rects as the hit areas.
			hexGlows[i].pixelInset = new Rect(hexs[i].pixelInset.x-30, hexs[i].pixelInset.y-40, hexs[i].pixelInset.width*1.4f, hexs[i].pixelInset.height*1.4f);	
			// Filled slots show no label, while empty slots get a "NEW DESIGN" label centred in
			// the hex.
			if(SaveNames[i]!=string.Empty){
				hexs[i].GetComponent<GUIText>().text = string.Empty;
				hexs[i].GetComponent<GUIText>().fontSize = 20;
				hexs[i].GetComponent<GUIText>().pixelOffset = new Vector2(hexs[i].pixelInset.x+hexs[i].pixelInset.width/2, hexs[i].pixelInset.y+hexs[i].pixelInset.height -10);
			}else{
				hexs[i].GetComponent<GUIText>().text = "NEW DESIGN";
				hexs[i].GetComponent<GUIText>().fontSize = 20;
				hexs[i].GetComponent<GUIText>().pixelOffset = new Vector2(hexs[i].pixelInset.x+hexs[i].pixelInset.width/2, hexs[i].pixelInset.y+hexs[i].pixelInset.height/2 - 20);
			}
		}
	}

	/// <summary>
	/// Positions are compared with the mouse measured from the screen centre, the frame the
	/// pixelInset rects are laid out in.
	/// </summary>
	void  Click (){
		bool  clicked = false;
		//Is the mouse over a selected hex?
		for(int i=0; i<6; i++){
			if(Input.mousePosition.x-Screen.width/2 >= hexGlows[i].pixelInset.x){
				if(Input.mousePosition.x-Screen.width/2 <= hexGlows[i].pixelInset.x + hexGlows[i].pixelInset.width){
					if(Input.mousePosition.y-Screen.height/2 >= hexGlows[i].pixelInset.y){
						if(Input.mousePosition.y-Screen.height/2 <= hexGlows[i].pixelInset.y + hexGlows[i].pixelInset.height){
							// In load mode an empty slot does nothing and falls through to the
							// other modes, and any slot hit still counts as a click.
							if(load && SaveNames[i]!=string.Empty){
								enable = false;
								master.SendMessage("Load", i );
							}else if(saveAs){
								enable = false;
								master.SendMessage("Save", i );
							}else if(newLoad){
								enable = false;
								master.SendMessage("New", i );
							}
							clicked = true;
						}
					}
				}
			}
		}
		if(Input.mousePosition.x-Screen.width/2 >= midGlow.pixelInset.x){
			if(Input.mousePosition.x-Screen.width/2 <= midGlow.pixelInset.x + midGlow.pixelInset.width){
				if(Input.mousePosition.y-Screen.height/2 >= midGlow.pixelInset.y){
					if(Input.mousePosition.y-Screen.height/2 <= midGlow.pixelInset.y + midGlow.pixelInset.height){
						enable = false;
						master.SendMessage("ClosedShip");
						clicked = true;
					}
				}
			}
		}
		// Only in new mode does a click on neither a slot nor the centre close the screen, sending
		// Close.
		if(newLoad && !clicked){
			master.SendMessage("Close");
			enable = false;
		}
	}

	void  Update (){
		// Clicks are ignored during the open and close animations, because enabled is only set
		// once expand snaps to 1.5.
		if(enable && enabled && Input.GetMouseButtonDown(0)){
			Click();
		}
		if(enable){
			menu.enabled = true;
			if(saveAs){
				menu.text = "SAVE";
			}else if(load){
				menu.text = "LOAD";
			}else if(newLoad){
				menu.text = "NEW";
			}
			// Fades in at 3 per second and out at 4 per second, so the label takes about 0.33 s to
			// appear and 0.25 s to vanish.
			trans = Mathf.MoveTowards(trans, 1, Time.deltaTime*3);
			if(helpWindow){helpWindow.SetActive(true);}
		}else{
			if(trans>0){
				trans = Mathf.MoveTowards(trans, 0, Time.deltaTime*4);
				for(int i=0; i<6; i++){ hexs[i].enabled = false; }
			}
		}
		menu.color = Color.white * trans;
		if(!enable && !enabled){
			menu.enabled = false;
		}

		// The opening branch runs while a request is pending and the ring is not yet fully open.
		if(enable && !enabled ){
			// expand is exactly 0 only on the first opening frame, so the sound plays and the
			// thumbnails are reloaded once per opening, picking up any save made meanwhile.
			if(expand ==0){ GetComponent<AudioSource>().pitch = 2.1f;	GetComponent<AudioSource>().Play(); 
			for(int i=0; i<6; i++){ LoadPic(i); } 	}
			GetComponent<GUITexture>().enabled =  true;
			// The lerp only comes near 1.5, so the check below snaps it there and marks the ring
			// open; the closing branch needs that exact 1.5 to start.
			expand = Mathf.Lerp(expand, 1.5f, Time.deltaTime*10);
			// Centre, connector, glows and the centre glow share one alpha of 0.5*expand, which is
			// 0.75 when fully open.
			GetComponent<GUITexture>().color = new Color(GetComponent<GUITexture>().color.r, GetComponent<GUITexture>().color.g, GetComponent<GUITexture>().color.b, 0.5f*expand);
			connector.color = GetComponent<GUITexture>().color;
			connector.enabled = true;
			midGlow.color = GetComponent<GUITexture>().color;
			midGlow.enabled = true;
			for(int i=0; i<6; i++){
				hexGlows[i].color = GetComponent<GUITexture>().color;
				hexGlows[i].enabled = true;
			}
			// Slots and labels are blacked out when the ring finishes opening; the fan-in, already
			// started at 1.3, brings them back.
			if(expand >1.495){
				for(int i=0; i<6; i++){ hexs[i].color = Color.black * 0; hexs[i].GetComponent<GUIText>().color = Color.black * 0; }
				expand = 1.5f;
				enabled = true;
			}
			if(expand >1.3){ imagesOn = true; }
			hexPositions();
		}
		if(!enable && enabled ){
			// expand equals 1.5 only on the first closing frame, so slots are hidden and the close
			// sound plays once.
			if(expand ==1.5){ for(int i=0; i<6; i++){ hexs[i].GetComponent<GUIText>().enabled =  false; hexs[i].enabled = false; }	GetComponent<AudioSource>().Play();GetComponent<AudioSource>().pitch = 1.8f; }
			expand = Mathf.Lerp(expand, 0f, Time.deltaTime*10);
			GetComponent<GUITexture>().color = new Color(GetComponent<GUITexture>().color.r, GetComponent<GUITexture>().color.g, GetComponent<GUITexture>().color.b, 0.5f*expand);
			connector.color = GetComponent<GUITexture>().color;
			midGlow.color = GetComponent<GUITexture>().color;
			for(int i=0; i<6; i++){
				hexGlows[i].color = GetComponent<GUITexture>().color;
			}
			// As with opening, the lerp never reaches 0, so it snaps below 0.01 and the remaining
			// visuals switch off.
			if(expand <=0.01f){
				expand =0;
				enabled = false;
				GetComponent<GUITexture>().enabled = false;
				connector.enabled = false;
				midGlow.enabled = false;
				for(int i=0; i<6; i++){ hexGlows[i].enabled = false; }
			}
			hexPositions();
			if(helpWindow){helpWindow.SetActive(false);
				float heightScale=Screen.height/1024f;
				helpWindow.GetComponent<GUITexture>().pixelInset = 
					new Rect(-250/heightScale, -200/heightScale, 500/heightScale, 200/heightScale);
			}
		}
		//Image fan animation
		if(imagesOn && enable){
			// Slot i animates while the timer is in [i, i+2), so slots appear one after another
			// with overlapping turns.
			imagesTimer+=Time.deltaTime*6;
			for(int i=0; i<6; i++ ){
				hexGlows[i].enabled = true;
				float slotShade = 0;
				// Empty slots are drawn at 0.2 of a filled slot's brightness.
				if(SaveNames[i]==string.Empty){ slotShade = 0.2f;}else{ slotShade = 1;}
				if(imagesTimer >= i && imagesTimer < i+2 ){
					// During [i+0.4, i+1) and [i+1.2, i+1.6) the slot shows flat and without its
					// label, giving a flicker; the rest of the window it brightens with timer
					// minus i.
					if(imagesTimer >= i+0.4 && imagesTimer < i+1 || imagesTimer >= i+1.2 && imagesTimer < i+1.6){
						hexs[i].GetComponent<GUIText>().enabled = false;
						hexs[i].color = new Color(1, 1, 1, 0.5f)*slotShade;
						hexs[i].GetComponent<GUIText>().color = hexs[i].color;
					}else{
						hexs[i].GetComponent<GUIText>().enabled = true;
						hexs[i].color = Color.white*0.5f*(imagesTimer-i)*slotShade/2;
						hexs[i].GetComponent<GUIText>().color = hexs[i].color*2/slotShade/2;
					}
					hexs[i].enabled =  true;
				}else{
					// Once a slot's turn has passed, it settles at half brightness scaled by its
					// shade, with a white label.
					if(imagesTimer >= i+1){hexs[i].color = Color.white*0.5f*slotShade; hexs[i].GetComponent<GUIText>().color = Color.white;}
				}
				// One tick per whole timer step, six at most; each restarts the sound on the first
				// slot's AudioSource.
				if(imagesTimer >= hexAudioPlayed && hexAudioPlayed<6){
					hexAudioPlayed++;
					hexs[0].GetComponent<AudioSource>().Stop();
					hexs[0].GetComponent<AudioSource>().Play();
				}

			}
			// At 8 the fan-in stops; the next frame falls into the reset branch and clears the
			// timer for the next opening.
			if(imagesTimer >= 8){ GetComponent<GUITexture>().enabled = true; imagesOn = false; hexAudioPlayed = 0;} //Ending transition
		}else{
			imagesTimer = 0; hexAudioPlayed = 0;
		}
		//Turn on/off new ship backgrounds
		if(newLoad){menu.enabled = false; midGlow.enabled = false; gameObject.GetComponent<GUITexture>().enabled = false;}
		if(helpWindow && helpWindow.activeSelf){
			// Sizes are scaled from a 1024 px screen height; at 768 px the factor is 0.75, giving
			// a 375 by 150 box whose lower-left corner is at -187.5, -150.
			float heightScale=Screen.height/1024f;
			helpWindow.GetComponent<GUITexture>().pixelInset = 
				new Rect(-250*heightScale, -200*heightScale, 500*heightScale, 200*heightScale);
			helpText.pixelOffset = new Vector2( 0, helpWindow.GetComponent<GUITexture>().pixelInset.y/2);
			helpText.fontSize = Screen.height/ 25;
		}
	}
}
