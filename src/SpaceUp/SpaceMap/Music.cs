using UnityEngine;

public class Music : MonoBehaviour {
	
	public float vol;
	
	public fadeToBlack black;
	
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
		// Volume falls as the black overlay rises: alpha 0.25 gives 75% of vol.
		if(black.alpha > 0) {
			GetComponent<AudioSource>().volume = vol * (1 - black.alpha);
			}
		else {GetComponent<AudioSource>().volume = vol;}
		}
}
