/*
 * Makes a GUITexture a vertical slider knob dragged with the mouse, and publishes its position as
 * SlideVal, from 0 to 1.
 */
using UnityEngine;

public class SliderClick : MonoBehaviour {
	public bool pressed;
	public bool initialClick;
	public float sliderInit;
	public float slide;
	public float SlideVal;
	public float sliderOffset;
	void Start () {
	
	}
	void FixedUpdate () {
		// pressed is true only while the mouse is held over the knob's current rectangle, so a
		// drag that outruns the knob lets go.
		if(Input.GetMouseButton(0)){
			if(Input.mousePosition.x >= GetComponent<GUITexture>().pixelInset.x){
				if(Input.mousePosition.x <= GetComponent<GUITexture>().pixelInset.x + GetComponent<GUITexture>().pixelInset.width){
					if(Input.mousePosition.y >= GetComponent<GUITexture>().pixelInset.y){
						if (Input.mousePosition.y <= GetComponent<GUITexture>().pixelInset.y + GetComponent<GUITexture>().pixelInset.height){
							pressed = true;
						}else{
						pressed = false;
					}
					}else{
						pressed = false;
					}
				}else{
					pressed = false;
				}	
			}else{
				pressed = false;
			}
		}else{
			pressed = false;
		}
		
		if (pressed){
			if(GetComponent<GUITexture>().pixelInset.y >= 25 + sliderOffset){
				if(GetComponent<GUITexture>().pixelInset.y <= 225 + sliderOffset){
					// The knob is centred on the cursor (minus 30, half of its 60 px height) and
					// keeps a fixed x and size.
					GetComponent<GUITexture>().pixelInset = new Rect(19, Input.mousePosition.y - 30, 66, 60);
				}
			}
			// Clamps the knob to the range from 25 to 225 plus sliderOffset.
			if (GetComponent<GUITexture>().pixelInset.y < 25+ sliderOffset){
				GetComponent<GUITexture>().pixelInset = new Rect(19, 25+ sliderOffset, 66, 60);
			}
			if (GetComponent<GUITexture>().pixelInset.y > 225+ sliderOffset){
				GetComponent<GUITexture>().pixelInset = new Rect(19, 225+ sliderOffset, 66, 60);
			}
			GetComponent<GUITexture>().color = Color.Lerp(GetComponent<GUITexture>().color,new Color(1,1,1,1),Time.deltaTime*5);
		}else{
			initialClick = false;
			GetComponent<GUITexture>().color = Color.Lerp(GetComponent<GUITexture>().color,new Color(1,1,1,0.2f),Time.deltaTime*5);
		}
		// The 200 px travel maps to 0 to 1, so a knob at 125+sliderOffset gives 0.5.
		SlideVal = (GetComponent<GUITexture>().pixelInset.y-25-sliderOffset) / 200;
	}
}
