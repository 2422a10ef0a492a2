/*
 * Shows a retry prompt after the player's death and acts on the answer. Update waits until `black`
 * reports death and has fully faded, then types `retryText` one character at a time with a sound
 * per character. When the text is complete it fades in the yes/no buttons and highlights whichever
 * one the mouse is held over. Releasing on "no" fades to a red "GAME OVER" and loads StartScreen.
 * Releasing on "yes" fades out and reloads the current level; for a boss retry it first keeps this
 * object alive across the load, carrying a string of collected stars.
 */
using UnityEngine;

public class RetryScript : MonoBehaviour {

	public bool bossRetry, escapeRetry;
	public fadeToBlack black;
	public bool activate;

	public string retryText;
	public float letterTime; /* How many seconds between each typed character*/
	/// <summary>
	/// Index of the next character of `retryText` to append; it always equals the number of
	/// characters typed so far.
	/// </summary>
	public int retryTextInt;
	public float retryTxTimer;
	public GUITexture yes;
	public GUITexture no;
	public GUITexture glowOver;
	public GUITexture selectGlow;
	/// <summary>
	/// Shared fade value from 0 to 1 for the buttons; the glow overlay uses half of it.
	/// </summary>
	public float alpha;

	/// <summary>
	/// `pressYes`/`pressNo` are true only while the mouse is held over that button.
	/// `pressedYes`/`pressedNo` latch the final choice and end the input phase.
	/// </summary>
	public bool pressYes;
	public bool pressNo;
	public bool pressedYes;
	public bool pressedNo;

	/// <summary>
	/// Makes the hover click sound play once per hover; it is cleared again when neither button is
	/// held.
	/// </summary>
	private bool clickAudioPlayed = false;

	//Required for when boss is retried
	public StarCollects stars;
	/// <summary>
	/// Holds one character per entry of `stars.starsCollect`: "A" if that star was collected, "0"
	/// if not. For example [true,false,true] gives "A0A".
	/// </summary>
	public string starsString;


	// Use this for initialization
	void Start () {
	
		alpha = 0;
		glowOver.color = new Color(0.2f,0.3f,0.4f,alpha/2);
		yes.color = new Color(1,1,1, alpha);
		no.color = new Color(1,1,1, alpha);
		yes.GetComponent<GUIText>().color = yes.color;
		no.GetComponent<GUIText>().color = no.color;
		GetComponent<GUIText>().text = string.Empty;
		GetComponent<GUIText>().color = new Color(1,1,1,1);

	}
	
	// Update is called once per frame
	void Update () {

		// Exact equality means the prompt starts only after the fade has fully reached black.
		if(black.death && black.alpha == 1){
			activate = true;
			glowOver.GetComponent<AudioSource>().enabled = true;
		}

		if(activate && !pressedYes && !pressedNo){
			// One character is added each time the timer passes `letterTime`. With `letterTime`
			// 0.1 at 60 fps, that is one character about every six or seven frames.
			if(GetComponent<GUIText>().text != retryText){
				retryTxTimer += Time.deltaTime;
				if(retryTxTimer >= letterTime){

					GetComponent<AudioSource>().Play();
					GetComponent<GUIText>().text += retryText[retryTextInt];
					retryTextInt++;
					// The timer resets to zero instead of subtracting, so leftover time is dropped
					// and at most one character is added per frame.
					retryTxTimer = 0;
				}
			}
			else{

				// Alpha rises by one unit per second, so the buttons take one second to appear
				// fully.
				alpha = Mathf.MoveTowards (alpha, 1, Time.deltaTime);

				glowOver.color = new Color(0.2f,0.3f,0.4f,alpha/2);
				yes.color = new Color(1,1,1, alpha);
				no.color = new Color(1,1,1, alpha);

				yes.GetComponent<GUIText>().color = yes.color;
				no.GetComponent<GUIText>().color = no.color;
				// This runs before the hover test below. On the release frame, `GetMouseButton(0)`
				// is false, so `pressYes`/`pressNo` still hold the previous frame's hover when the
				// choice is read; they are cleared afterwards.
				if(Input.GetMouseButtonUp(0)){
					if(pressYes){
						pressedYes = true;
					}
					if(pressNo){
						pressedNo = true;
						retryTextInt = 0;
						GetComponent<GUIText>().text = string.Empty;
						letterTime = 0.2f;
						// Turns the prompt text red; the game-over branch later lerps it to black.
						GetComponent<GUIText>().color = new Color(1, 0.1f, 0.1f, 1);
						
					}
				}

				// The hit test shifts each inset by half the screen size, so insets are measured
				// from the screen centre. For an 800x600 screen and an inset with x -100 and width
				// 200, x must be between 300 and 500.
				if(Input.GetMouseButton(0) && alpha == 1)
				{
					if(Input.mousePosition.x >= yes.pixelInset.x + Screen.width /2){
						if(Input.mousePosition.x <= yes.pixelInset.x + Screen.width /2 + yes.pixelInset.width){
							if(Input.mousePosition.y >= yes.pixelInset.y + Screen.height /2){
								if(Input.mousePosition.y <= yes.pixelInset.y + Screen.height /2 + yes.pixelInset.height){
									pressYes = true;
									selectGlow.pixelInset = new Rect(yes.pixelInset.x - 36.9f, yes.pixelInset.y - 24.9f, 229.6f, 138.7f);
									selectGlow.color = new Color(0.5f,0.75f,1,0.5f);
									if(clickAudioPlayed == false){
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

					if(Input.mousePosition.x >= no.pixelInset.x + Screen.width /2){
						if(Input.mousePosition.x <= no.pixelInset.x + Screen.width /2 + no.pixelInset.width){
							if(Input.mousePosition.y >= no.pixelInset.y + Screen.height /2){
								if(Input.mousePosition.y <= no.pixelInset.y + Screen.height /2 + no.pixelInset.height){
									pressNo = true;
									selectGlow.pixelInset = new Rect(no.pixelInset.x - 36.9f, no.pixelInset.y - 24.9f, 229.6f, 138.7f);
									selectGlow.color = new Color(0.5f,0.75f,1,0.5f);
									if(clickAudioPlayed == false){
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
					// With the button up, neither option counts as hovered.
					pressYes = false;
					pressNo = false;
				}

				if(pressNo == false && pressYes == false){
					// A lerp factor of deltaTime*20 is about 0.33 per frame at 60 fps, so the
					// highlight vanishes within a few frames.
					selectGlow.color = Color.Lerp (selectGlow.color , new Color(0.5f,0.75f,1,0), Time.deltaTime * 20);
					clickAudioPlayed = false;
				}
			}
		}

		else if(pressedNo){

			// Alpha falls by a quarter per second, so StartScreen loads about four seconds after
			// "no".
			alpha = Mathf.MoveTowards (alpha, 0, Time.deltaTime / 4);
			
			glowOver.GetComponent<AudioSource>().volume = Mathf.MoveTowards(glowOver.GetComponent<AudioSource>().volume, 0, Time.deltaTime / 3);
			glowOver.GetComponent<AudioSource>().pitch = Mathf.MoveTowards(glowOver.GetComponent<AudioSource>().pitch, 0, Time.deltaTime / 2);
			GetComponent<GUIText>().text = "GAME OVER";
			if(alpha <= 0.5f){
				// The factor 2*deltaTime/alpha grows as alpha shrinks, so the glow follows alpha
				// more tightly near the end; Color.Lerp clamps it at 1.
				glowOver.color = Color.Lerp (glowOver.color, new Color(1,0.2f,0.2f, alpha), Time.deltaTime * 2 / alpha);
				GetComponent<GUIText>().color = Color.Lerp (GetComponent<GUIText>().color, Color.black, Time.deltaTime * 2);
			}
			else{
				glowOver.color = Color.Lerp (glowOver.color, new Color(1,0.2f,0.2f, 0.5f), Time.deltaTime * 2 / alpha);
			}
			selectGlow.color = Color.Lerp (selectGlow.color , new Color(1,0.2f,0.2f,0), Time.deltaTime * 4);
			yes.color = Color.Lerp (yes.color , new Color(1,1,1,0), Time.deltaTime * 4);
			yes.GetComponent<GUIText>().color = yes.color;
			no.color = Color.Lerp (no.color , new Color(1,1,1,0), Time.deltaTime * 4);
			no.GetComponent<GUIText>().color = no.color;

			// MoveTowards lands exactly on its target, so this exact comparison is reached.
			if(alpha == 0){
				Application.LoadLevel("StartScreen");
			}
		}
		else if(pressedYes)
		{
			// Falls at half a unit per second: two seconds from full alpha to the reload.
			alpha = Mathf.MoveTowards (alpha, 0, Time.deltaTime / 2);
			
			glowOver.GetComponent<AudioSource>().volume = Mathf.MoveTowards(glowOver.GetComponent<AudioSource>().volume, 0, Time.deltaTime / 2);

			if(alpha == 0){

				if(bossRetry){
					// The object is renamed and detached, because DontDestroyOnLoad acts on root
					// objects. It then survives the reload under the name RetrySave, carrying
					// `starsString`.
					transform.name = "RetrySave";
					transform.parent = null;
					DontDestroyOnLoad(gameObject);
					string s = string.Empty;
					for(int i = 0; i < stars.starsCollect.Length; i++){
						if(stars.starsCollect[i]){
							s += "A";
						}
						else
						{
							s += "0";
						}
					}
					starsString = s;

				}

				Application.LoadLevel(Application.loadedLevelName);
				// The kept object stays disabled after the load, so its Update does not run again
				// in the reloaded scene.
				enabled = false;
			}
			selectGlow.color = new Color(0.5f,0.75f,1,alpha/2);
			glowOver.color = new Color(0.2f,0.3f,0.4f,alpha/2);
			yes.color = new Color(1,1,1, alpha);
			yes.GetComponent<GUIText>().color = yes.color;
			GetComponent<GUIText>().color = Color.Lerp (GetComponent<GUIText>().color, Color.black, Time.deltaTime);
			no.color = Color.Lerp (yes.color , new Color(1,1,1,0), Time.deltaTime * 2);
			no.GetComponent<GUIText>().color = yes.color;
		}
		else{
		}
	}
}
