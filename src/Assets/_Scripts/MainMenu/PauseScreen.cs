/*
 * Runs the in-game pause overlay. A tap or click on the pause button sets pause here and on the
 * ShipControl. From then on, Update shows the YES/NO dialog each frame, mutes the music and hands
 * off to Pausing or FadeOut. Pausing tracks which icon the held mouse is over and, on release,
 * either confirms leaving (pressedYes) or resumes play. FadeOut then darkens the screen to black
 * and loads MapSystem2, sharing the fade field with Pausing; fade is reset to 0 whenever the game
 * is unpaused.
 */
using UnityEngine;

public class PauseScreen : MonoBehaviour {
	
	public bool pause;

	public GUITexture TextGlow;//PAUSE GLOW
	public GUIText pauseText;
	public GUIText exitText;
	public ShipControl master;
	public GUITexture pauseButton;
	public GUIText pauseButtonText;
	public GUIText[] pauseShadows;
	public GUITexture selectGlow;//button Glow
	public GUITexture yes;
	public GUITexture no;
	public bool pressYes;//true while the YES icon is pressed
	public bool pressNo;
	public bool pressedYes;//true once leaving is confirmed
	public bool pressedNo;
		
	private bool clickAudioPlayed;
	public float fade;
	
	public AudioSource music;//turned down while paused

	// Use this for initialization
	void Start () {
		// Detached and moved to z 50 with no rotation so the overlay keeps a fixed place and
		// depth; for GUI elements z sets draw order, higher in front.
		transform.parent = null;
		transform.position = new Vector3(0,0,50);
		transform.rotation = Quaternion.identity;
		fade = 1;
		
		// The four shadow labels sit 2 pixels right, left, up and down of the pause button text,
		// forming an outline; pauseShadows needs at least four entries.
		pauseShadows[0].pixelOffset = pauseButtonText.pixelOffset+new Vector2(2,0);
		pauseShadows[1].pixelOffset = pauseButtonText.pixelOffset+new Vector2(-2,0);
		pauseShadows[2].pixelOffset = pauseButtonText.pixelOffset+new Vector2(0,2);
		pauseShadows[3].pixelOffset = pauseButtonText.pixelOffset+new Vector2(0,-2);
	}
	
		void Pausing(){
			// The release is read before the hit tests below because on the release frame
			// GetMouseButton is already false and the else branch clears both press flags; reading
			// it first lets the flags from the last held frame decide the choice.
			if(Input.GetMouseButtonUp(0)){
				if(pressYes){
					pressedYes = true;
				}
				// Choosing NO resumes play and restores full music pitch and volume, undoing the
				// muting in Update.
				if(pressNo){
					pause = false;
					master.pause = false;
					music.pitch = 1;
					music.volume = 1;
				}
			}
			if(Input.GetMouseButton(0)){
				// YES and NO insets are measured from the screen centre (Screen.width/2 is integer
				// division), so half the screen size is added; any failed bound clears the flag.
				if(Input.mousePosition.x >= yes.pixelInset.x+Screen.width/2){
					if(Input.mousePosition.x <= yes.pixelInset.x+Screen.width/2+yes.pixelInset.width){
						if(Input.mousePosition.y >= yes.pixelInset.y+Screen.height/2){
							if(Input.mousePosition.y <= yes.pixelInset.y+Screen.height/2+yes.pixelInset.height){
								pressYes = true;
								// The glow is a fixed 229.6 by 138.7 rect shifted 36.9 left and
								// 24.9 down from the icon's corner so it frames the icon.
								selectGlow.pixelInset = new Rect(yes.pixelInset.x-36.9f, yes.pixelInset.y-24.9f, 229.6f, 138.7f);
								selectGlow.color = new Color(0.5f,0.75f,1f,0.5f);
								// clickAudioPlayed lets the click sound play once per press; it is
								// cleared only when neither icon is held.
								if(!clickAudioPlayed){
								selectGlow.GetComponent<AudioSource>().Play();
								clickAudioPlayed = true;
								}
							}
							else{
								pressYes = false;
							}
						}
						else{
							pressYes = false;
						}
					}
					else{
						pressYes = false;
					}
				}
				else{
					pressYes = false;
				}
				if(Input.mousePosition.x >= no.pixelInset.x+Screen.width/2){
					if(Input.mousePosition.x <= no.pixelInset.x+Screen.width/2+no.pixelInset.width){
						if(Input.mousePosition.y >= no.pixelInset.y+Screen.height/2){
							if(Input.mousePosition.y <= no.pixelInset.y+Screen.height/2+no.pixelInset.height){
								pressNo = true;
								selectGlow.pixelInset = new Rect(no.pixelInset.x-36.9f, no.pixelInset.y-24.9f, 229.6f, 138.7f);
								selectGlow.color = new Color(0.5f,0.75f,1f,0.5f);
								if(!clickAudioPlayed){
								selectGlow.GetComponent<AudioSource>().Play();
								clickAudioPlayed = true;
								}
							}
							else{
								pressNo = false;
							}
						}
						else{
							pressNo = false;
						}
					}
					else{
						pressNo = false;
					}
				}
				else{
					pressNo = false;
				}
			}
			else{
				pressYes = false;
				pressNo = false;
			}
				
			if(!pressNo && !pressYes){
				// Glow alpha moves 10% of the way to zero each frame, so it fades out rather than
				// vanishing.
				selectGlow.color = Color.Lerp(selectGlow.color, new Color(0.5f,0.75f,1f,0), 0.1f);
				clickAudioPlayed = false;
			}
				
			// Fade-in: from 0 it reaches 1 after ten frames of +0.1, then is pinned at 1.
			if(fade < 1) fade += 0.1f; else fade = 1;
			yes.color = new Color(1,1,1, fade);
			yes.GetComponent<GUIText>().color = new Color(1,1,1, fade);
			no.color = new Color(1,1,1, fade);
			no.GetComponent<GUIText>().color = new Color(1,1,1, fade);
			pauseText.color = new Color(1,1,1, fade);
			exitText.color = new Color(1,1,1, fade);
			// The backdrop stays at 25% black while the dialog is open; FadeOut starts from this
			// same value.
			GetComponent<GUITexture>().color = new Color(0,0,0, 0.25f);
		}

		void FadeOut(){
			// At 0.05 per frame, fading from 1 takes about 20 frames; the else branch snaps a
			// small negative to exactly 0, which is what lets the equality test below fire.
			if(fade > 0) fade -= 0.05f; else fade = 0;
			yes.color = new Color(1,1,1, fade);
			yes.GetComponent<GUIText>().color = new Color(1,1,1, fade);
			no.color = new Color(1,1,1, fade);
			no.GetComponent<GUIText>().color = new Color(1,1,1, fade);
			selectGlow.color =  Color.Lerp(selectGlow.color, new Color(0.5f,0.75f,1f,0), 0.5f);
			pauseText.color = new Color(1,1,1, fade);
			exitText.color = new Color(1,1,1, fade);
			// Backdrop alpha is 1 - fade*0.75: 0.25 at fade 1, up to fully opaque black at fade 0.
			GetComponent<GUITexture>().color = new Color(0,0,0, 1f-fade*0.75f);
			TextGlow.color = Color.Lerp(TextGlow.color, new Color(0,0,0,0), 0.1f);
			// Once black, the ship is unpaused and Time.timeScale set to 1 before loading, so the
			// next scene runs at normal speed whatever scale was set before.
			if(fade == 0){
				master.pause = false;
				Time.timeScale = 1;
				Application.LoadLevel("MapSystem2");
			}
		}
	
	// Update is called once per frame
	void Update () {
		
		// Touch pause works only while the ship is active, not dead and not already paused; the
		// button's x bounds are offset by 20% of screen width while y is used as is.
		if(Input.touchCount > 0 && master.activate && !pause){
			Touch[] touches = Input.touches;
			// Check each touch to see if the touch happens within the graphics bounds
			for (int i = 0; i < Input.touchCount; i++)
			{
				if(touches[i].position.x >= pauseButton.pixelInset.x+(Screen.width*0.2f))
				{
					if(touches[i].position.x <= pauseButton.pixelInset.x + pauseButton.pixelInset.width+(Screen.width*0.2f))
					{
						if(touches[i].position.y >= pauseButton.pixelInset.y)
						{
							if(touches[i].position.y <= pauseButton.pixelInset.y+pauseButton.pixelInset.height && !master.death)
							{				
								pause = true;
								master.pause = true;
							}
						}
					}
				}
			}
		}
		
		// Check cursor position
			if(Input.GetMouseButton(0) ){
				// The mouse path tests the same rectangle but not pause, so holding the button
				// while paused just sets it again.
				if(Input.mousePosition.x >= pauseButton.pixelInset.x+(Screen.width*0.2f)){
					if(Input.mousePosition.x <= pauseButton.pixelInset.x + pauseButton.pixelInset.width+(Screen.width*0.2f)){
						if(Input.mousePosition.y >= pauseButton.pixelInset.y){
							if(Input.mousePosition.y <= pauseButton.pixelInset.y+pauseButton.pixelInset.height && master.activate && !master.death){
								
								pause = true;
								master.pause = true;
							}
						}
					}
				}
			}
			
		if(pause){
				// Pitch and volume 0 silence the music while paused.
				music.pitch = 0;
				music.volume = 0;
				
				yes.enabled = true;
				yes.GetComponent<GUIText>().enabled = true;
				no.enabled = true;
				no.GetComponent<GUIText>().enabled = true;
				GetComponent<GUITexture>().enabled = true;
				selectGlow.enabled = true;
				pauseText.enabled = true;
				exitText.enabled = true;
				
				pauseButton.enabled = false;
				pauseButtonText.enabled = false;
				
				// This class only ever sets pressedYes to true, so after leaving is confirmed
				// every paused frame goes to FadeOut until the scene loads.
				if(!pressedYes){
					Pausing();
				}else{
					FadeOut();
				}
				TextGlow.enabled = true;
			}
			else{
				selectGlow.color = new Color(0.5f,0.75f,1f,0);
				GetComponent<GUITexture>().enabled = false;
				yes.enabled = false;
				yes.GetComponent<GUIText>().enabled = false;
				no.enabled = false;
				no.GetComponent<GUIText>().enabled = false;
				selectGlow.enabled = false;
				pauseText.enabled = false;
				exitText.enabled = false;
				TextGlow.enabled = false;
				
				// The pause button is offered only when the ship is active, alive and has fuel
				// left.
				if(master.activate && !master.death && master.fuelMeter > 0){
				pauseButton.enabled = true;
				pauseButtonText.enabled = true;
				}
				else{
				pauseButton.enabled = false;
				pauseButtonText.enabled = false;
				}				
				// Resetting fade makes each new pause fade the dialog in from transparent.
				fade = 0;
			}
			
			// The shadows follow the button text so the outline never shows without it.
			pauseShadows[0].enabled = pauseButtonText.enabled;
			pauseShadows[1].enabled = pauseButtonText.enabled;
			pauseShadows[2].enabled = pauseButtonText.enabled;
			pauseShadows[3].enabled = pauseButtonText.enabled;
	}
}
