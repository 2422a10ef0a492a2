/*
 * Runs the title screen. It spins, pulses the light and text with a sine, and waits for a click to
 * start the map at level 0. If 95 seconds of music pass first, it plays the opening scene instead,
 * and both paths fade to black and silence before loading.
 */
using UnityEngine;

public class StartPlane : MonoBehaviour {
	public float trans;
	public Transform start;
	public Light StartLight;
	public bool StartGame;
	public bool openingScene;
	public fadeToBlack black;
	void Start () {
	
	}
	void Update () {
		transform.Rotate(0,Time.deltaTime*5,0);
		StartLight.intensity = trans*10;
		start.GetComponent<GUIText>().color = new Color(1,1,1,trans);
		// trans swings between 0 and 1 over about 6.28 seconds, and the child texts reach at most
		// 0.2 alpha.
		trans = Mathf.Sin(Time.fixedTime)/2 + 0.5f;
		foreach (Transform text in start) {
			
			text.GetComponent<GUIText>().color = new Color(0.15f,0.85f,1,trans/5);
		}
		// Clicks are ignored once the opening scene has been triggered.
		if(Input.GetMouseButtonDown(0) && !openingScene){
			black.fade = true;
			black.fadeSpeed = 0.5f;
			StartGame = true;
		}
		if(GetComponent<AudioSource>().time >= 95 && !StartGame){
			openingScene = true;
			black.fade = true;
			black.fadeSpeed = 0.5f;
		}
		if(openingScene){
			GetComponent<AudioSource>().volume = Mathf.MoveTowards(GetComponent<AudioSource>().volume, 0, Time.deltaTime*2);
			// The level loads only on the frame when alpha equals exactly 1.
			if(black.alpha == 1){
				Application.LoadLevel("Opening");
			}
		}else{
			if(StartGame){
				GetComponent<AudioSource>().volume = Mathf.MoveTowards(GetComponent<AudioSource>().volume, 0, Time.deltaTime*2);
				if(black.alpha == 1){
					PlayerPrefs.SetInt("CurrentLevel", 0);
					Application.LoadLevel("MapSystem");
				}
			}else{
				GetComponent<AudioSource>().volume = Mathf.Lerp(GetComponent<AudioSource>().volume,0.7f,Time.deltaTime*2);
			}
		}
	}
}
