/*
 * Lets a click on a named object fade the screen to black and load that object's scene, with an
 * on-screen toggle for a boss option. On a click, a raycast matches substrings of the hit object's
 * name to set select from 1 to 6, start the fade and pass a star string to retryScript. Once the
 * fade is complete, a boss run on a planet keeps the retry object alive across the load.
 */
using UnityEngine;

public class MapSelectTemp : MonoBehaviour {
	public bool fading;
	public int select;
	public fadeToBlack black;
	public bool boss;
	public GUITexture bossGlow;
	public GameObject retry;
	public RetryScript retryScript;
	public MapStars stars;
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
		if(boss){
			bossGlow.enabled = true;
		}else{
			bossGlow.enabled = false;
		}
		if(!fading && Input.GetMouseButtonDown(0)){
			Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
			RaycastHit hitInfo;
			if (Physics.Raycast (ray, out hitInfo)) {
				// The checks are independent, so a name matching several keys keeps the values of
				// the last match.
				if(hitInfo.transform.name.Contains("Alenthia")){
					fading = true;
					select = 1;
					black.fade = true;
					retryScript.starsString = stars.stars[0];
				}
				if(hitInfo.transform.name.Contains("Sek")){
					fading = true;
					select = 2;
					black.fade = true;
					retryScript.starsString = stars.stars[1];
				}
				if(hitInfo.transform.name.Contains("Kep")){
					fading = true;
					select = 3;
					black.fade = true;
					retryScript.starsString = stars.stars[3];
				}
				if(hitInfo.transform.name.Contains("Veloni")){
					fading = true;
					select = 4;
					black.fade = true;
					retryScript.starsString = stars.stars[2];
				}
				if(hitInfo.transform.name.Contains("Ternok")){
					fading = true;
					select = 5;
					black.fade = true;
					retryScript.starsString = stars.stars[4];
				}
				if(hitInfo.transform.name.Contains("Mother")){
					fading = true;
					select = 6;
					black.fade = true;
				}
				
			}
			// The inset is measured from the screen centre: on a 1920-wide screen, an inset x of
			// -100 and width 200 covers x 860 to 1060.
			if(Input.mousePosition.x >= bossGlow.pixelInset.x+Screen.width/2){
				if(Input.mousePosition.x <= (bossGlow.pixelInset.x+Screen.width/2)+bossGlow.pixelInset.width){
					if(Input.mousePosition.y >= bossGlow.pixelInset.y+Screen.height/2){
						if(Input.mousePosition.y <= (bossGlow.pixelInset.y+Screen.height/2)+bossGlow.pixelInset.height){
							if(boss){
								boss = false;
							}else{
								boss = true;
							}
						}
					}
				}
			}
		}
		if(fading && black.alpha >=1){
			// select 6 is the builder, so the retry object is never carried there.
			if(boss && select<6){
				DontDestroyOnLoad(retry);
				retry.SetActive(true);
			}
			if(select == 1){
				Application.LoadLevel("Alenthia2");
			}else if(select == 2){
				Application.LoadLevel("Sek2");
			}else if(select == 3){
				Application.LoadLevel("Keplar2");
			}else if(select == 4){
				Application.LoadLevel("Veloni");
			}else if(select == 5){
				Application.LoadLevel("Ternok");
			}else if(select == 6){
				Application.LoadLevel("Builder");
			}
		}
	}
}
