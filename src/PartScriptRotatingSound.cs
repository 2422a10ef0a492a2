/*
 * Plays a click when the part's whole-degree rotation changes while it is selected, pitching it by
 * the ratio of the new angle to the old, and removes itself once the part is gone.
 */
using UnityEngine;

public class PartScriptRotatingSound : MonoBehaviour {
	
	
	public PartScript ps;
	public int rot;
	public float prevRot;
	public AudioSource aud;
	public float dif;
	
	void Start () {
	
	}
	void FixedUpdate () {
		if (!ps){Destroy(this);}
		else{
		rot = (int)ps.rotation;
		dif = rot/prevRot;}
		if (rot != prevRot && ps.selected){
		aud.Play();
		if (dif < 0.8){aud.pitch = 1.76f;}
		else if (dif > 1.2){
		aud.pitch = 2.64f;
		}
		else aud.pitch = 2.2f + Random.value * .2f;
		}
		
		if (ps){prevRot = (int)ps.rotation;}
	}
}
