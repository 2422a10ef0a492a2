/*
 * Records the sound test as unlocked, then waits for the enter or exit method; whichever is called
 * first wins, and Update fades to black, enables the audio, and loads the sound test or start
 * screen.
 */
using UnityEngine;

public class SoundTestUnlocked : MonoBehaviour {

	public fadeToBlack black;
	public bool enter;
	public bool exit;

	// Use this for initialization
	void Start () {
		PlayerPrefs.SetInt("SoundTest", 1);
	}

	void SoundTestExit () {
		if(!enter)
		{exit = true;}
	}

	void SoundTestEnter () {
		if(!exit)
		{enter = true;}
	}
	
	// Update is called once per frame
	void Update () {

		if(exit)
		{
			black.fade = true;
			if(black.alpha>=0.9)
			{
				Application.LoadLevel("StartScreen");
			}
			GetComponent<AudioSource>().enabled = true;
		}

		if(enter)
		{
			black.fade = true;
			if(black.alpha>=0.9)
			{
				Application.LoadLevel("SoundTest");
			}
			GetComponent<AudioSource>().enabled = true;
		}

	}
}
