/*
 * Shows a warning text on a dimmed background when another script sets text and raises update. The
 * message holds at full opacity for 2 seconds, then fades over about 1 second. A click skips the
 * hold and fades five times faster, in 0.2 seconds.
 */
using UnityEngine;

public class WarningMessage : MonoBehaviour {

	public GUIText WarnText;
	public bool update;
	public string text;
	public float timeout;
	public float alpha;
	public float textTimer;
	public float textSpeed;
	public bool exit;
	
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
		// Each new message resets the fade and hold state and restarts at full opacity.
		if (update) {
			WarnText.text = text;
			alpha = 1;
			update = false;
			timeout = 0;
			exit = false;
		}

		if (alpha > 0) {
			if (timeout >= 2) {
				if (exit) {
					alpha -= Time.deltaTime*5;
				} else {
					alpha -= Time.deltaTime;
				}
			}
			if (alpha <= 0) {
				WarnText.enabled = false;
				GetComponent<GUITexture>().enabled = false;
				timeout = 0;
				exit = false;
			} else {
				// The background's alpha stays at a fifth of the text's alpha.
				GetComponent<GUITexture>().color = new Color(0.2f,0.2f,0.2f,alpha*0.2f);
				WarnText.color = new Color(1,1,1,alpha);
				WarnText.enabled = true;
				GetComponent<GUITexture>().enabled = true;
				timeout += Time.deltaTime;
			}
			if (Input.GetMouseButtonDown(0)) {
				timeout = 2;
				exit = true;
			}
		}

		// The font scales with the screen width; for example, 1000 px wide gives size 40.
		WarnText.fontSize = Screen.width/25;
	}
}
