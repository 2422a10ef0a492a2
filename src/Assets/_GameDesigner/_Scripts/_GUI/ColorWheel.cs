/*
 * Runs a slide-out color picker panel: a hue wheel with a draggable target, a saturation bar, and
 * a preview square. Each frame Update slides the panel in or out and lays out the wheel and square
 * from the panel's own inset. Once the panel is fully open, ColorControl handles input. When the
 * part selected in BuilderCam changes, SetCol turns that part's stored color into a target
 * position and a bar position. Otherwise ColorCheck turns those positions back into finalColor,
 * which is pushed to the part every frame. Dragging the preview square and releasing sends
 * finalColor to BuilderCam as "ColorApply", and AllButton sends it as "ColorApplyAll".
 */
using UnityEngine;

public class ColorWheel : MonoBehaviour {

	public bool expand;
	public BuilderCam master;
	public PartScript masterPart;
	public PartsMaterial partM;
	public GUITexture wheel;
	public GUITexture square;
	public GUITexture target;
	public Color finalColor;
	public float saturation;
	public float pickerRot;
	public Vector2 targetRel;
	public Color absColor;
	public float white;
	public float hue;
	public float hueWhite;
	public bool dragColor;
	public GUITexture[] dragtracers;
	public GUITexture colorDrag;
	public GUITexture satBar;
	public bool dragSat;
	public float expandRange;
	public bool expanded;
	public bool away;
	public GUITexture expander;
	public GUIText[] labels;
	public GameObject allButton;

	void Start() {
		// Five trail copies of the drag swatch are parented to this panel. Update moves them
		// behind the swatch while a drag is in progress.
		dragtracers = new GUITexture[5];
		for (int i = 0; i < 5; i++) {
			dragtracers[i] = (GUITexture)Instantiate(colorDrag);
			dragtracers[i].transform.parent = transform;
		}
	}

	/// <summary>
	/// Reads the part's color back into wheel and bar positions, the reverse of ColorCheck. It uses
	/// the standard max/min hue formula, giving hue in sixths that are later scaled to degrees.
	/// hueWhite is set to the largest channel. Example: (0.5,0.2,0.2) has max r, hue 0 and hueWhite
	/// 0.5, so the target sits half a radius straight up and the bar sits halfway along.
	/// </summary>
	void SetCol() {
		// input color
		finalColor = new Color(partM.selectColor.r,partM.selectColor.g,partM.selectColor.b,1f);
		
		// convert to hue/saturation
		float min = Mathf.Min(Mathf.Min(finalColor.r, finalColor.g), finalColor.b);
		float max = Mathf.Max(Mathf.Max(finalColor.r, finalColor.g), finalColor.b);
		
		hue = 0;
		// A gray color has no hue; hue stays 0 and hueWhite is fixed further down.
		if (max-min == 0) {
			hue = 0;
		} else {
			if (max == finalColor.r) {
				hue = (finalColor.g - finalColor.b) / (max - min);
				hueWhite = finalColor.r;
			}
			else if (max == finalColor.g) {
				hue = 2.0f + (finalColor.b - finalColor.r) / (max - min);
				hueWhite = finalColor.g;
			}
			else if (max == finalColor.b) {
				hue = 4.0f + (finalColor.r - finalColor.g) / (max - min);
				hueWhite = finalColor.b;
			}
		}
		
		hue = hue * 60;
		if (hue < 0) {
			hue = hue + 360;
		}
		// Kept as a guard so that a non-finite hue never reaches Sin and Cos.
		if (hue == Mathf.Infinity) {
			hue = 0;
		}
		hue = hue * Mathf.Deg2Rad;
		
		if (max-min == 0) {
			hueWhite = 1;
		}
		
		// Sin gives x and Cos gives y, so hue 0 points straight up and angles grow clockwise, the
		// same convention ColorCheck reads back. The distance from the center is the radius times
		// (1 - hueWhite).
		targetRel = new Vector2(Mathf.Sin(hue)*(wheel.pixelInset.width/2),Mathf.Cos(hue)*(wheel.pixelInset.width/2))*(1-hueWhite);
		target.pixelInset = new Rect(targetRel.x-10+wheel.pixelInset.x+wheel.pixelInset.width/2,targetRel.y-10+wheel.pixelInset.y+wheel.pixelInset.width/2,20,20);
		
		// saturation
		if (max-min == 0) {
			// For grays, the target was placed at the center above; the bar then takes the gray
			// level itself.
			hueWhite = finalColor.r;
		}
		// The bar maps hueWhite 0..1 onto the middle 90% of the panel width, starting 5% in, at
		// 13% of the panel height.
		satBar.pixelInset = new Rect(hueWhite*0.9f*GetComponent<GUITexture>().pixelInset.width+GetComponent<GUITexture>().pixelInset.x+GetComponent<GUITexture>().pixelInset.width*0.05f-satBar.pixelInset.width/2,GetComponent<GUITexture>().pixelInset.y + GetComponent<GUITexture>().pixelInset.height*0.13f,satBar.pixelInset.width, satBar.pixelInset.height);
		
	}
	
	/// <summary>
	/// Turns the target position into finalColor. The angle picks the hue, the distance from the
	/// center sets how much white is added, and saturation scales all three channels.
	/// </summary>
	void ColorCheck() {
		// hue
		targetRel = new Vector2(target.pixelInset.x+10-wheel.pixelInset.x-wheel.pixelInset.width/2,target.pixelInset.y+10-wheel.pixelInset.y-wheel.pixelInset.height/2);
		if (targetRel.y > 0) {
			// This is the angle from the +y axis, with positive x to the right. The Asin result is
			// mirrored for the lower half so that it covers 0..360 degrees.
			pickerRot = Mathf.Asin(targetRel.x/Vector2.Distance(targetRel,Vector2.zero))/Mathf.PI/2*360;
		} else {
			pickerRot = 180 - Mathf.Asin(targetRel.x/Vector2.Distance(targetRel,Vector2.zero))/Mathf.PI/2*360;
		}
		if (pickerRot < 0) {
			pickerRot = pickerRot + 360;
		}
		//saturation and 'white'
		white = 1 - Vector2.Distance(targetRel,Vector2.zero)/wheel.pixelInset.width*2;
		//apply color
		if (pickerRot >= 0 && pickerRot < 60) {
			absColor = new Color(1,pickerRot/60,0);
		} else if (pickerRot >= 60 && pickerRot < 120) {
			absColor = new Color((120-pickerRot)/60,1,0);
		} else if (pickerRot >= 120 && pickerRot < 180) {
			absColor = new Color(0,1,(pickerRot-120)/60);
		} else if (pickerRot >= 180 && pickerRot < 240) {
			absColor = new Color(0,(240-pickerRot)/60,1);
		} else if (pickerRot >= 240 && pickerRot < 300) {
			absColor = new Color((pickerRot-240)/60,0,1);
		} else if (pickerRot <= 360) {
			absColor = new Color(1,0,(360-pickerRot)/60);
		} 
		finalColor = absColor + Color.white*white;
		// Adding white can push channels above 1, so each channel is clamped separately.
		if (finalColor.r > 1) {
			finalColor = new Color(1,finalColor.g,finalColor.b);
		}
		if (finalColor.g > 1) {
			finalColor = new Color(finalColor.r,1,finalColor.b);
		}
		if (finalColor.b > 1) {
			finalColor = new Color(finalColor.r,finalColor.g,1);
		}
		finalColor = new Color(finalColor.r*saturation,finalColor.g*saturation,finalColor.b*saturation,1);
	}
	
	void ColorControl() {
		// color wheel UI update
		square.color = finalColor;
		wheel.color = new Color(0.5f,0.5f,0.5f,1f);
		
		// current part update
		if (!master.partScript) {
			partM = null;
		}
		// A newly selected part must be read in through SetCol before anything is written back.
		// Otherwise the else branch would overwrite its color with the previous part's finalColor.
		if ((master.partScript && !partM) || (master.partScript && masterPart != master.partScript)) {
			if (master.partScript.gameObject.GetComponent<PartsMaterial>()) {
				partM = master.partScript.gameObject.GetComponent<PartsMaterial>();
				masterPart = master.partScript;
				SetCol();
			}
		} else if (partM) {
			partM.selectColor = finalColor;
			partM.selected = true;
		}
		
		// wheel input
		if (Input.GetMouseButton(0) && dragColor == false) {
			// Mouse y is shifted by Screen.height to match the inset coordinates used throughout.
			// The click counts if it falls within the wheel radius plus 4 px.
			if (Vector2.Distance(new Vector2(Input.mousePosition.x,Input.mousePosition.y-Screen.height),new Vector2(wheel.pixelInset.x + wheel.pixelInset.width/2,wheel.pixelInset.y + wheel.pixelInset.height/2)) <= wheel.pixelInset.width/2 + 4) {
				target.pixelInset = new Rect(Input.mousePosition.x - 10,Input.mousePosition.y-10-Screen.height,20,20);
				ColorCheck();
			}}
		
		if (Input.GetMouseButtonDown(0)) {
			// A press inside the preview square starts a color drag, which lasts until the button
			// is released.
			if (Input.mousePosition.x > square.pixelInset.x) {
				if (Input.mousePosition.x < square.pixelInset.x + square.pixelInset.width) {
					if (Input.mousePosition.y - Screen.height > square.pixelInset.y) {
						if (Input.mousePosition.y - Screen.height < square.pixelInset.y + square.pixelInset.height) {
							dragColor = true;
						}
					}
				}
			}
		}
		
		// saturation
		if (Input.GetMouseButtonDown(0) || dragSat) {
			if (Input.mousePosition.x >= GetComponent<GUITexture>().pixelInset.x + GetComponent<GUITexture>().pixelInset.width*0.05) {
				if (Input.mousePosition.x <= GetComponent<GUITexture>().pixelInset.x + GetComponent<GUITexture>().pixelInset.width - GetComponent<GUITexture>().pixelInset.width*0.05) {
					if (Input.mousePosition.y-Screen.height >= GetComponent<GUITexture>().pixelInset.y) {
						if (Input.mousePosition.y-Screen.height <= GetComponent<GUITexture>().pixelInset.y + GetComponent<GUITexture>().pixelInset.height*0.3) {
							satBar.pixelInset = new Rect(Input.mousePosition.x-satBar.pixelInset.width/2,GetComponent<GUITexture>().pixelInset.y + GetComponent<GUITexture>().pixelInset.height*0.13f,satBar.pixelInset.width,satBar.pixelInset.height);
							dragSat = true;
							// Example with a panel 200 px wide: mouse x 100 gives (100 - 10) / 180
							// = 0.5.
							saturation = (Input.mousePosition.x - GetComponent<GUITexture>().pixelInset.width*0.05f)/(GetComponent<GUITexture>().pixelInset.width-GetComponent<GUITexture>().pixelInset.width*0.1f);
							ColorCheck();
						}
					}
				}
			}
		}
		if (Input.GetMouseButtonUp(0)) {
			dragSat = false;
		}
		
		if (dragColor == true) {
			colorDrag.color = new Color(finalColor.r,finalColor.g,finalColor.b,0.75f);
			colorDrag.pixelInset = new Rect(Input.mousePosition.x - colorDrag.pixelInset.width/2,Input.mousePosition.y - Screen.height - colorDrag.pixelInset.height/2,colorDrag.pixelInset.width,colorDrag.pixelInset.height);
			colorDrag.enabled = true;
			
			// Releasing the button hands the color to BuilderCam through SendMessage and ends the
			// drag.
			if(Input.GetMouseButtonUp(0)) {
				master.SendMessage("ColorApply",finalColor);
				dragColor = false;
			}
			
		} else {
			colorDrag.enabled = false;
		}
	}
	
	void AllButton() {
		master.SendMessage("ColorApplyAll",finalColor);
		allButton.GetComponent<AudioSource>().Play();
	}
	
	void Update () {
		// While opening, expandRange eases toward 0 at rate 20. Once it is within 5 px, it snaps
		// to 0 and the controls are shown. ColorControl only runs after that.
		if (expand) {
			if (expanded) {
				ColorControl();
			} else {
				expandRange = Mathf.Lerp(expandRange,0,Time.deltaTime*20);
				GetComponent<GUITexture>().pixelInset = new Rect(expandRange,GetComponent<GUITexture>().pixelInset.y,GetComponent<GUITexture>().pixelInset.width,GetComponent<GUITexture>().pixelInset.height);
				// The expander tab follows the panel's right edge.
				expander.pixelInset = new Rect(GetComponent<GUITexture>().pixelInset.x + GetComponent<GUITexture>().pixelInset.width - expander.pixelInset.width+5f,expander.pixelInset.y,expander.pixelInset.width,expander.pixelInset.height);
				if (expandRange > -5f) {
					expandRange = 0;
					GetComponent<GUITexture>().pixelInset = new Rect(expandRange,GetComponent<GUITexture>().pixelInset.y,GetComponent<GUITexture>().pixelInset.width,GetComponent<GUITexture>().pixelInset.height);
					expanded = true;
					target.enabled = true;
					satBar.enabled = true;
					labels[0].enabled = true;
					labels[1].enabled = true;
					allButton.SetActive(true);
				}
			}
			away = false;
		} else {
			expanded = false;
			labels[0].enabled = false;
			labels[1].enabled = false;
			// While closing, the panel eases toward minus its own width at rate 10. It snaps once
			// it is within 1 px, and away stops further sliding. Any color drag is cancelled when
			// it snaps.
			if (away == false) {
				expandRange = Mathf.Lerp(expandRange,-GetComponent<GUITexture>().pixelInset.width,Time.deltaTime*10);
				target.enabled = false;
				satBar.enabled = false;
				GetComponent<GUITexture>().pixelInset = new Rect(expandRange,GetComponent<GUITexture>().pixelInset.y,GetComponent<GUITexture>().pixelInset.width,GetComponent<GUITexture>().pixelInset.height);
				expander.pixelInset = new Rect(GetComponent<GUITexture>().pixelInset.x + GetComponent<GUITexture>().pixelInset.width+5f,expander.pixelInset.y,expander.pixelInset.width,expander.pixelInset.height);
				if (expandRange < -GetComponent<GUITexture>().pixelInset.width+1) {
					expandRange = -GetComponent<GUITexture>().pixelInset.width;
					away = true;
					dragColor = false;
				}
			}
			allButton.SetActive(false);
		}
		if (Input.GetMouseButtonDown(0) && expand) {
			// When open, the tab's width has been negated by the toggle below, so x + width lies
			// left of x. This test is therefore the mirror of the closed case.
			if (Input.mousePosition.x >= expander.pixelInset.x + expander.pixelInset.width) {
				if (Input.mousePosition.x <= expander.pixelInset.x) {
					if (Input.mousePosition.y - Screen.height >= expander.pixelInset.y) {
						if (Input.mousePosition.y - Screen.height <= expander.pixelInset.y + expander.pixelInset.height) {
							// Each toggle negates the tab width, which flips the tab graphic, and
							// plays the tab sound at a lower pitch for closing and a higher pitch
							// for opening.
							expander.pixelInset = new Rect(expander.pixelInset.x,expander.pixelInset.y,-expander.pixelInset.width,expander.pixelInset.height);
							//contract
							expand = false;
							expander.GetComponent<AudioSource>().Play();
							expander.GetComponent<AudioSource>().pitch = 0.7f;
						}
					}
				}
			}
		}
		else if (Input.GetMouseButtonDown(0) && !expand) {
			if (Input.mousePosition.x >= expander.pixelInset.x) {
				if (Input.mousePosition.x <= expander.pixelInset.x + expander.pixelInset.width) {
					if (Input.mousePosition.y - Screen.height >= expander.pixelInset.y) {
						if (Input.mousePosition.y - Screen.height <= expander.pixelInset.y + expander.pixelInset.height) {
							expander.pixelInset = new Rect(expander.pixelInset.x,expander.pixelInset.y,-expander.pixelInset.width,expander.pixelInset.height);
							//expand
							expand = true;
							expander.GetComponent<AudioSource>().Play();
							expander.GetComponent<AudioSource>().pitch = 1.1f;
						}
					}
				}
			}
		}
		
		// light trail shit
		if (colorDrag.enabled) {
			// The trail is switched on, and its sound started, only on the first frame of a drag.
			if (dragtracers[0].enabled == false) {
				for (int i = 0; i < 5; i++) {
					dragtracers[i].enabled = true;
				}
				colorDrag.GetComponent<AudioSource>().enabled = true;
				colorDrag.GetComponent<AudioSource>().Play();
			}
			Vector2 dragPosition = new Vector2(dragtracers[0].pixelInset.x,dragtracers[0].pixelInset.y);
			// Tracer 0 eases toward the swatch at 90% of its size with half its alpha. Each later
			// tracer eases toward the one before it with half that one's alpha, so the five alphas
			// run 0.375, 0.1875 and so on, halving each time.
			dragPosition = Vector2.Lerp(dragPosition,new Vector2(colorDrag.pixelInset.x,colorDrag.pixelInset.y),Time.deltaTime*10);
			dragtracers[0].pixelInset = new Rect(dragPosition.x,dragPosition.y,colorDrag.pixelInset.width*0.9f,colorDrag.pixelInset.height*0.9f);
			dragtracers[0].color = new Color (colorDrag.color.r,colorDrag.color.g,colorDrag.color.b,colorDrag.color.a/2);
			
			for (int i = 1; i < 5; i++) {
				dragtracers[i].pixelInset = new Rect(Mathf.Lerp(dragtracers[i].pixelInset.x,dragtracers[i-1].pixelInset.x,Time.deltaTime*10),Mathf.Lerp(dragtracers[i].pixelInset.y,dragtracers[i-1].pixelInset.y,Time.deltaTime*10),dragtracers[i-1].pixelInset.width,dragtracers[i-1].pixelInset.height);
				dragtracers[i].color = new Color (dragtracers[i-1].color.r,dragtracers[i-1].color.g,dragtracers[i-1].color.b,dragtracers[i-1].color.a/2);
			}
			
		} else {
			if (dragtracers[0].enabled) {
				for (int i = 0; i < 5; i++) {
					dragtracers[i].enabled = false;
					// Hidden tracers are parked on the preview square, so the next trail starts
					// from there.
					dragtracers[i].pixelInset = square.pixelInset;
				}
				colorDrag.GetComponent<AudioSource>().enabled = false;
			}
		}
		
		// set up UI
		wheel.pixelInset = new Rect(GetComponent<GUITexture>().pixelInset.x + GetComponent<GUITexture>().pixelInset.width*0.034f,GetComponent<GUITexture>().pixelInset.y + GetComponent<GUITexture>().pixelInset.height*0.315f, GetComponent<GUITexture>().pixelInset.width*0.65f, GetComponent<GUITexture>().pixelInset.height*0.65f);
		square.pixelInset = new Rect(GetComponent<GUITexture>().pixelInset.x + GetComponent<GUITexture>().pixelInset.width*0.7f,GetComponent<GUITexture>().pixelInset.y + GetComponent<GUITexture>().pixelInset.height*0.7f, GetComponent<GUITexture>().pixelInset.width*0.255f, GetComponent<GUITexture>().pixelInset.height*0.255f);
	}
}
