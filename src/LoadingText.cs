/*
 * Animates a LOADING label with zero to three trailing dots that step every 0.2 s. It pulses the
 * alpha while buildCam is set; once buildCam is gone, it fades the label out over about a second
 * and destroys the object.
 */
using UnityEngine;

public class LoadingText : MonoBehaviour {

public GameObject buildCam;

public float loadTimer;
public int loadInt;
public float alphaFade;

	// Use this for initialization
	void Start () {
	
	}

	// Update is called once per frame
	void Update () {
		loadTimer += Time.deltaTime;
		if (loadTimer >= 0.2) {
			loadInt += 1;
			// loadInt cycles 0, 1, 2, 3, 0.
			if (loadInt > 3) {
				loadInt = 0;
			}
			loadTimer = 0;
		}

		GetComponent<GUIText>().text = "LOADING";
		for (int i = 0; i < loadInt; i++) {
			GetComponent<GUIText>().text += " .";
		}

		if (buildCam) {
			alphaFade = Mathf.Sin(Time.time*2);

			GetComponent<GUIText>().color = new Color(1,1,1,(alphaFade+1)/2);
		} else {
			// MoveTowards lands exactly on -1, so the equality check below does trigger the
			// destroy.
			alphaFade = Mathf.MoveTowards(alphaFade, -1, Time.deltaTime*2);
			
			GetComponent<GUIText>().color = new Color(1,1,1,(alphaFade+1)/2);
			if (alphaFade == -1) {
				Destroy(gameObject);
			}
		}
	}
}
