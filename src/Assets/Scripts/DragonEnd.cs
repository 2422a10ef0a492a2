/*
 * Plays the ending once Death in DargonMove enables it: Start takes control from the player and
 * plays End. Update fades the music out at 0.5 per second. It flashes white from 1 s and clears
 * the flash after 2 s while pinning the ship and camera to follow points. It then fades to black
 * over the last 2 s and loads the map once black is full.
 */
using UnityEngine;

public class DragonEnd : MonoBehaviour {
	public GameObject healthBar;
	public ShipControl shipControl;
	public Transform ship;
	public Transform cam;
	public Transform shipFollow;
	public Transform camFollow;
	public fadeToBlack black;
	public GUITexture blackGui;
	public GUITexture white;
	public float whiteAlpha;
	public AudioSource music;
	public StarCollects stars;
	bool saved;
	
	void Start () {
		shipControl.activate = false;
		stars.save = true;
		GetComponent<Animation>().Play("End");
	}
	
	void Update () {
		healthBar.SetActive(false);
		
		music.volume = Mathf.MoveTowards(music.volume, 0, Time.deltaTime/2);
		
		if (GetComponent<Animation>()["End"].time >= 2.0f){
			ship.position = shipFollow.position;
			ship.rotation = shipFollow.rotation;
			
			cam.position = camFollow.position;
			cam.rotation = camFollow.rotation;
			cam.Rotate(0,180,0);
			
			RenderSettings.fogEndDistance = Mathf.MoveTowards(RenderSettings.fogEndDistance, 200, Time.deltaTime * 50);
			
			whiteAlpha = Mathf.MoveTowards(whiteAlpha, 0, Time.deltaTime * 1.4f);
		}
		else if (GetComponent<Animation>()["End"].time >= 1.0f){
			whiteAlpha = Mathf.MoveTowards(whiteAlpha, 1, Time.deltaTime * 1.0f);
		}
		
		white.color = new Color(1,1,1,whiteAlpha);
		
		if (GetComponent<Animation>()["End"].time >= GetComponent<Animation>()["End"].length - 2.0f){
			black.fade = true;
			black.fadeSpeed = 0.5f;
			if (black.alpha == 1){
				// Raises the completion level only from 2 to 3, leaving a higher value alone.
				if (PlayerPrefs.GetInt("CompleteLevel") == 2){
					PlayerPrefs.SetInt("CompleteLevel",3);
				}
				PlayerPrefs.SetInt("SelectedLevel",3);
				PlayerPrefs.SetInt("Next", 1);
				Application.LoadLevel("MapStars");	
			}
		}
	}
}
