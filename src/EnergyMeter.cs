/*
 * Draws a fuel gauge from stacked GUITexture pieces and drives its colours and alarm sound from
 * the ship's fuel percentage. Each frame, Update copies Ship.activate to show or hide the pieces,
 * computes level as a 0–100 percentage, and calls Levels. Levels turns that level into the shared
 * fields midHeight, endHeight, startShrink, topAlpha, fluidAlpha, fluidCol and alarm. Update then
 * reads those fields to size and tint each piece relative to this object's own GUITexture inset,
 * so Levels must run before the layout and colour steps.
 */
using UnityEngine;

public class EnergyMeter : MonoBehaviour {

public bool activate;

public float level;

public float midHeight;
public float endHeight;

public GUITexture end;
public GUITexture start;
public GUITexture mid;
public GUITexture glow;
public GUITexture top;

public float topAlpha;
public float startShrink;
public float fluidAlpha;
public Color fluidCol;

public float alarm;

private bool alarmPlayed;
private bool depletionPlayed;

public ShipControl Ship;

	// Use this for initialization
	void Start () {
	
	}

	/// <summary>
	/// Splits level into bands. At 90 and above, the end cap grows and the top overlay fades. From
	/// 10 to 90, the middle column scales, for example level 50 gives midHeight (50-10)/80 = 0.5.
	/// Above 0 but under 10, the bar shrinks and the alarm pulses. At 0 or below, the fluid
	/// disappears.
	/// </summary>
	void Levels () {
		if (level >= 90f) {
			endHeight = (level-90)/10 + 0.5f;
			midHeight = 1;
			startShrink = 1;
			topAlpha = (level-90)/10;

			fluidAlpha = 1;
			fluidCol = new Color(0.2f, 0.5f, 1);
		} else if (level < 90f && level >= 10f) {
			midHeight = (level-10)/80;
			endHeight = 0.5f;
			startShrink = 1;
			topAlpha = 0;

			fluidAlpha = 1;
			if (level >= 45) {
				// At level 45 this gives (0.2, 0.833, 0.2), and at 90 it would give (0.2, 0.5, 1),
				// shifting from green toward blue.
				fluidCol = new Color(0.2f, (1-(level-45)/45)/3 + 0.5f, (level-45)/45*0.8f+0.2f);
			} else {
				fluidCol = new Color((1-level/45)*0.8f+0.2f, level/45, 0.2f);
			}
			alarm = 0;
		} else if (level > 0) {
			if (level >= 5) {
				// alarm swings between 0 and 1. Below 5 and below 2, the pulse rate doubles and
				// the pitch rises.
				alarm = 0.5f + Mathf.Sin(Time.time*10)/2;
				GetComponent<AudioSource>().pitch = 0.13f;
			} else if (level >= 2) {
				alarm = 0.5f + Mathf.Sin(Time.time*20)/2;
				GetComponent<AudioSource>().pitch = 0.26f;
			} else {
				alarm = 0.5f + Mathf.Sin(Time.time*40)/2;
				GetComponent<AudioSource>().pitch = 0.52f;
			}

			// fluidAlpha takes startShrink as it was before the next line updates it, so the fade
			// trails the shrink by one call.
			fluidAlpha = startShrink;
			startShrink = level/10;

			// alarmPlayed resets once alarm drops back to 0.5 or below, so the sound starts once
			// per pulse as alarm rises past 0.5.
			if (alarm > 0.5 && !alarmPlayed) {
				GetComponent<AudioSource>().Play();
				alarmPlayed = true;
			} else if (alarm <= 0.5) {
				alarmPlayed = false;
			}
		} else {
			fluidAlpha = 0;
			alarm = 0;
		}
	}

	// Update is called once per frame
	void Update () {
		activate = Ship.activate;

		if (activate) {
			GetComponent<GUITexture>().enabled = true;
			end.enabled = true;
			start.enabled = true;
			mid.enabled = true;
			top.enabled = true;
		} else {
			GetComponent<GUITexture>().enabled = false;
			end.enabled = false;
			start.enabled = false;
			mid.enabled = false;
			top.enabled = false;
		}

		// Example: fuelMeter 30 of maxFuel 60 gives level 50.
		level = Ship.fuelMeter/Ship.maxFuel*100;

		Levels();

		// The width factor is sin(startShrink*10/(2π)); at startShrink 1 that is about sin(1.59) ≈
		// 1, so the start piece spans about 82% of the frame width. Its height is a negative
		// fraction of the frame height, scaled by startShrink.
		start.pixelInset = new Rect(GetComponent<GUITexture>().pixelInset.x + GetComponent<GUITexture>().pixelInset.width/2 - start.pixelInset.width/2, GetComponent<GUITexture>().pixelInset.y + GetComponent<GUITexture>().pixelInset.height/15.5f - start.pixelInset.height/2 - (1-startShrink)*GetComponent<GUITexture>().pixelInset.height*0.03f, GetComponent<GUITexture>().pixelInset.width*0.82f*Mathf.Sin(startShrink*10/(Mathf.PI*2)), -(GetComponent<GUITexture>().pixelInset.height/10.3f*startShrink));
		mid.pixelInset = new Rect(start.pixelInset.x, start.pixelInset.y, start.pixelInset.width, midHeight*GetComponent<GUITexture>().pixelInset.height/1.3f);
		end.pixelInset = new Rect(start.pixelInset.x, start.pixelInset.y + midHeight*GetComponent<GUITexture>().pixelInset.height/1.3f, start.pixelInset.width, (endHeight*(GetComponent<GUITexture>().pixelInset.height*0.07f))*startShrink);
		// The overlay copies end's rectangle, shifted 5 pixels lower.
		top.pixelInset = new Rect(end.pixelInset.x, end.pixelInset.y-5, end.pixelInset.width, end.pixelInset.height);
		// Centring uses glow's width from the previous frame, since the new width is set in this
		// same call.
		glow.pixelInset = new Rect(start.pixelInset.x - (glow.pixelInset.width - start.pixelInset.width)/2, start.pixelInset.y, start.pixelInset.width*1.5f, (-start.pixelInset.height + end.pixelInset.height + midHeight*GetComponent<GUITexture>().pixelInset.height/1.3f)*1.2f);

		if (level >= 10) {
			start.color = new Color(fluidCol.r, fluidCol.g, fluidCol.b, fluidAlpha/2);
		} else {
			start.color = new Color(alarm, 0, 0, fluidAlpha/2);
		}
		
		mid.color = start.color;
		end.color = start.color;
		top.color = new Color(1,1,1,(0.5f)*(1-topAlpha));

		// depletionPlayed is cleared whenever level is above 0, so the depletion sound on start's
		// AudioSource plays once each time fuel reaches zero.
		if (level > 10) {
			GetComponent<GUITexture>().color = new Color(0.5f, 0.5f, 0.5f, 0.3f);
			depletionPlayed = false;
		} else if (level > 0) {
			GetComponent<GUITexture>().color = new Color(alarm/2+0.5f, 0, 0, 0.3f);
			depletionPlayed = false;
		} else {
			GetComponent<GUITexture>().color = new Color(0.1f, 0.1f, 0.1f, 0.3f);
			if (!depletionPlayed) {
				start.GetComponent<AudioSource>().Play();
				depletionPlayed = true;
			}
		}
	}
}
