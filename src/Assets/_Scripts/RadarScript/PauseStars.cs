/*
 * Shows five star icons on the pause screen, tinting those StarCollects marks as collected and
 * pulsing them while paused; starIcons and starsCollect need at least five entries.
 */
using UnityEngine;

public class PauseStars : MonoBehaviour {

	public StarCollects stars;//the stars collected light their icons
	public GUITexture[] starIcons;	
	public PauseScreen pauseScreen;

	
	public float starGlow;
	public Color glowColor;
	
	// Use this for initialization
	void Start () {}
	
	// Update is called once per frame
	void Update () {
				
		if(pauseScreen.pressedYes){
			for(int i = 0; i < 5; i++){
				starIcons[i].enabled = false;
			}
		}
		
		// starIcons[0].enabled stands for the whole set, so the icons are enabled and tinted once
		// per pause.
		if(pauseScreen.pause && !starIcons[0].enabled && !pauseScreen.pressedYes){
			for(int i = 0; i < 5; i++){
				starIcons[i].enabled = true;
				if(stars.starsCollect[i]) starIcons[i].color = new Color(0.5f, 0.5f, 0.5f, 0.5f);
				else starIcons[i].color = new Color(0.2f, 0.2f, 0.2f, 0.5f);
			}
		}else if(!pauseScreen.pause && starIcons[0].enabled){
			for(int i = 0; i < 5; i++){
				starIcons[i].enabled = false;
			}
		}
		
		if(pauseScreen.pause){
			starGlow += 0.1f;
			if(starGlow >= Mathf.PI*2) starGlow -= Mathf.PI*2;
			
			// starGlow advances 0.1 per frame and wraps at 2π, so glow swings between 0.5 and 1
			// and scales glowColor, repainting the tint above every frame.
			float glow = Mathf.Sin(starGlow)/4+0.75f;
			for(int i = 0; i < 5; i++){
				if(stars.starsCollect[i]) starIcons[i].color = new Color(glow*glowColor.r,glow*glowColor.g,glow*glowColor.b, 0.5f);
				else starIcons[i].color = new Color(0.2f, 0.2f, 0.2f, 0.5f);
			}
		}
	}
}
