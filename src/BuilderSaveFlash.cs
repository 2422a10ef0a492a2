using UnityEngine;

public class BuilderSaveFlash : MonoBehaviour {

	public bool saving;
	public bool saved;
	public GUITexture white;
	public GUIText savingText;
	public GUIText[] savingShadows;

	public float glow;
	// Use this for initialization
	void Start () {
		// Four clones of the caption become children at local z 80, each offset two pixels
		// diagonally to outline the text.
		savingShadows = new GUIText[4];
		for (int i = 0; i < 4; i++) {
			savingShadows[i] = Instantiate(savingText);
			savingShadows[i].transform.parent = transform;
			savingShadows[i].transform.localPosition = new Vector3(0,0,80);
		}
		savingShadows[0].pixelOffset = new Vector2 (2, 2);
		savingShadows[1].pixelOffset = new Vector2 (2, -2);
		savingShadows[2].pixelOffset = new Vector2 (-2, 2);
		savingShadows[3].pixelOffset = new Vector2 (-2, -2);
	}
	
	// Update is called once per frame
	void Update () {
		// Centres a square of side glow*2000 pixels; glow 0.5 gives a 1000-pixel square inset by
		// -500.
		white.pixelInset = new Rect (-glow/2 * 2000, -glow/2 * 2000, glow * 2000, glow * 2000);
		if (saving) {
				white.enabled = true;
				white.color = new Color (.5f, .5f, 1, .6f);
			savingText.enabled = true;
			savingShadows[0].enabled = true;
			savingShadows[1].enabled = true;
			savingShadows[2].enabled = true;
			savingShadows[3].enabled = true;
			savingText.text = "S A V I N G";
			savingShadows[0].text = savingText.text;
			savingShadows[1].text = savingText.text;
			savingShadows[2].text = savingText.text;
			savingShadows[3].text = savingText.text;
			savingText.color = new Color (1, 1, 1, 1);
			savingShadows[0].color = new Color (.2f, .2f, .3f, 1);
			savingShadows[1].color = savingShadows[0].color;
			savingShadows[2].color = savingShadows[0].color;
			savingShadows[3].color = savingShadows[0].color;
			}
			else if (white.color.a > .05) {
				savingText.text = "S A V I N G";
				white.color = Color.Lerp (white.color,
				                          new Color (0, 0, 0, 0),
				                          Time.deltaTime * 2);
			if(!saved)
			{
				gameObject.GetComponent<AudioSource>().Play();
				saved = true;
			}
			savingShadows[0].text = savingText.text;
			savingShadows[1].text = savingText.text;
			savingShadows[2].text = savingText.text;
			savingShadows[3].text = savingText.text;
				savingText.color = Color.Lerp (savingText.color,
				                          new Color (1, 1, 1, 0),
				                          Time.deltaTime * 6);
			savingShadows[0].color = Color.Lerp (savingShadows[0].color,
			                                     new Color (1, 1, 1, 0),
			                                     Time.deltaTime * 8);
			savingShadows[1].color = savingShadows[0].color;
			savingShadows[2].color = savingShadows[0].color;
			savingShadows[3].color = savingShadows[0].color;

			}
			else{
				// Once the flash is nearly clear, everything is hidden and saved is reset so the
				// next save plays its sound again.
				white.enabled = false;
			savingText.text = "S A V I N G";
			savingText.enabled = false;
			savingShadows[0].enabled = false;
			savingShadows[1].enabled = false;
			savingShadows[2].enabled = false;
			savingShadows[3].enabled = false;
			saved = false;
		}
	}
}
