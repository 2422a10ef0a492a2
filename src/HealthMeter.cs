/*
 * Draws a health bar and label from master's health, gives timed warning beeps when health is low,
 * and hides everything while masterControl is inactive. Each Update sets healtPercent as a 0–1
 * fraction, eases healtPercentLerp toward it, and then bars converts that eased value into a pixel
 * width and lays out the start, mid and end pieces. Start positions four label copies as a
 * one-pixel outline, and Update mirrors the text into them and ties their visibility to this
 * object's GUITexture.
 */
using UnityEngine;

public class HealthMeter : MonoBehaviour {

public float healtPercent;
public float healtPercentLerp;

public GUITexture mid;
public GUITexture start;
public GUITexture end;
public Health master;

public float wid;
public ShipControl masterControl;

public GUIText[] healthTexts;
public float beepTimer;

	// Use this for initialization
	void Start () {
		// healthTexts needs at least five entries.
		healthTexts[1].pixelOffset = healthTexts[0].pixelOffset + new Vector2(1,1);
		healthTexts[2].pixelOffset = healthTexts[0].pixelOffset + new Vector2(-1,1);
		healthTexts[3].pixelOffset = healthTexts[0].pixelOffset + new Vector2(1,-1);
		healthTexts[4].pixelOffset = healthTexts[0].pixelOffset + new Vector2(-1,-1);
	}

	/// <summary>
	/// wid maps the fraction onto 343 pixels. Example: 0.5 gives wid 171.5, a mid width of 155.5,
	/// and an end x of 158.45-165.5 = -7.05.
	/// </summary>
	void bars () {

		wid = healtPercentLerp*343;

			// Start and end follow mid's visibility, which Update set just before this call.
			start.enabled = mid.enabled;
			end.enabled = mid.enabled;

		if (wid >= 337) {
			mid.pixelInset = new Rect(-168,-50,321,43);
			// At wid 343 the end piece has x 164 and width -11; at 337 it has x 158 and width -5.
			end.pixelInset = new Rect(164 - 1*(343 - wid), -50, -1*(wid-332),43);

		} else if (wid >= 16) {
			mid.pixelInset = new Rect(-168,-50,wid-16,43);
			end.pixelInset = new Rect(158.45f - (337 - wid), -50, -5.45f, 43);
			start.pixelInset = new Rect (-179, -50,11, 43);
		} else {
			mid.pixelInset = new Rect(0,0,0,0);
			// Below 16 pixels, the start cap scales by wid/16 and shifts by half the height it
			// loses (21.5 is half of 43), so it shrinks toward its vertical centre.
			start.pixelInset = new Rect (-179, -50 + (1-wid/16)*21.5f,11*(wid/16),43*(wid/16));
			// Uses end's width from the previous frame to align it with start's right edge.
			end.pixelInset = new Rect(start.pixelInset.x+start.pixelInset.width-end.pixelInset.width, start.pixelInset.y, -5.45f*(wid/16),43*(wid/16));
		}
	}
	
	// Update is called once per frame
	void Update () {
		if (masterControl.activate) {
			GetComponent<GUITexture>().enabled = true;
			mid.enabled = true;
		} else {
			GetComponent<GUITexture>().enabled = false;
			mid.enabled = false;
		}


		if (master.health > 0 && masterControl.activate) {
			healtPercent = master.health/master.maxHealth;
			// The label shows health times 10. A positive health that truncates to 0 is shown as
			// 1.
			if ((int)(master.health*10) == 0) {
				healthTexts[0].text = "HEALTH 1 / " + (int)(master.maxHealth*10);
			} else {
				healthTexts[0].text = "HEALTH " + (int)(master.health*10) + " / " + (int)(master.maxHealth*10);
			}

			// There are three bands. From 10–20% the bar beeps every 1 s at pitch 0.75, from 5–10%
			// every 0.6 s, and from 0–5% every 0.3 s. Each beep flashes the background and bar
			// red.
			if ((master.health/master.maxHealth <= 0.2 && master.health/master.maxHealth > 0.1)) {
				beepTimer += Time.deltaTime;
				if (beepTimer >= 1) {

					GetComponent<AudioSource>().pitch = 0.75f;
					GetComponent<AudioSource>().Play();
					beepTimer = 0;
					GetComponent<GUITexture>().color = new Color(1,0,0,0.4f);
					mid.color = new Color(0.8f,0,0,1);
				}
			} else if (master.health/master.maxHealth <= 0.1 && master.health/master.maxHealth > 0.05) {

				beepTimer += Time.deltaTime;
				if (beepTimer >= 0.6) {

					GetComponent<AudioSource>().pitch = 1.0f;
					GetComponent<AudioSource>().Play();
					beepTimer = 0;
					GetComponent<GUITexture>().color = new Color(1,0,0,0.4f);
					mid.color = new Color(0.8f,0,0,1);
				}

			} else if (master.health/master.maxHealth <= 0.05 && master.health/master.maxHealth > 0.0f) {
				
				beepTimer += Time.deltaTime;
				if (beepTimer >= 0.3) {

					GetComponent<AudioSource>().pitch = 1.2f;
					GetComponent<AudioSource>().Play();
					beepTimer = 0;
					GetComponent<GUITexture>().color = new Color(1,0,0,0.4f);
					mid.color = new Color(0.8f,0,0,1);
				}
				
			}

			// Below 20%, the red flash eases toward dark grey at a rate of deltaTime*2. Otherwise
			// the colours snap to a grey background and a green bar.
			if (master.health/master.maxHealth <= 0.2 && master.health/master.maxHealth > 0.0f) {
				GetComponent<GUITexture>().color = Color.Lerp(GetComponent<GUITexture>().color, new Color(0.2f,0.2f,0.2f,0.4f), Time.deltaTime*2);
				mid.color = Color.Lerp(mid.color, new Color(0.2f,0.2f,0.2f,1), Time.deltaTime*2);
			} else {
				GetComponent<GUITexture>().color = new Color(0.5f,0.5f,0.5f,0.4f);
				mid.color = new Color(0.2f,1,0.2f,1);
			}
			end.color = mid.color;
			start.color = mid.color;

		} else {
			// Beep and colour updates are skipped here, and the bar eases toward empty.
			healtPercent = 0;
			healthTexts[0].text = "DEPLETED";
		}

		// Each frame closes about deltaTime*10 of the gap, which is roughly one sixth at 60 fps.
		healtPercentLerp = Mathf.Lerp(healtPercentLerp, healtPercent, Time.deltaTime*10);

		bars();

		healthTexts[1].text = healthTexts[0].text;
		healthTexts[2].text = healthTexts[0].text;
		healthTexts[3].text = healthTexts[0].text;
		healthTexts[4].text = healthTexts[0].text;

		healthTexts[0].enabled = GetComponent<GUITexture>().enabled;
		healthTexts[1].enabled = GetComponent<GUITexture>().enabled;
		healthTexts[2].enabled = GetComponent<GUITexture>().enabled;
		healthTexts[3].enabled = GetComponent<GUITexture>().enabled;
		healthTexts[4].enabled = GetComponent<GUITexture>().enabled;
	}
}
