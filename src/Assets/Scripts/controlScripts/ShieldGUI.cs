/*
 * Drives the on-screen shield button. Each frame it sets `shielding` if any touch, or the held
 * mouse, lies inside this object's GUITexture inset, but only while the shield is enabled and the
 * ship is active. The button and its base are shown only under those same conditions. The glow
 * rises quickly toward 0.5 while shielding and fades slowly otherwise.
 */
using UnityEngine;

public class ShieldGUI : MonoBehaviour {

	public ShipControl shipControl;
	public GUITexture baseText;
	public GUITexture glow;
	public float glowAlpha;
	public bool shielding;
	public Shield shield;

	// Use this for initialization
	void Start () {
		if(!shield.active){


		}
	}
	
	// Update is called once per frame
	void Update () {
		// Recomputed from scratch every frame, so it is true only during frames with input on the
		// button.
		shielding = false;
		if(Input.touchCount > 0 && shield.enabled && shipControl.activate){
						Touch[] myTouches = Input.touches;
						
						for (int i = 0; i < Input.touchCount; i++) {
								
								// X is offset by the full screen width, so the inset is measured
								// from the right edge, while y is measured from the bottom. With a
								// 1024-wide screen, an inset with x -150 and width 120 covers x
								// 874 to 994.
								if (myTouches [i].position.x >= GetComponent<GUITexture>().pixelInset.x + Screen.width) {
										if (myTouches [i].position.x <= GetComponent<GUITexture>().pixelInset.x + GetComponent<GUITexture>().pixelInset.width + Screen.width) {
												if (myTouches [i].position.y >= GetComponent<GUITexture>().pixelInset.y) {
														if (myTouches [i].position.y <= GetComponent<GUITexture>().pixelInset.y + GetComponent<GUITexture>().pixelInset.height) {
																shielding = true;
														}
												}
										}
								}
				
						}
		}
		if(Input.GetMouseButton(0)){
			if(Input.mousePosition.x >= GetComponent<GUITexture>().pixelInset.x + Screen.width){
				if(Input.mousePosition.x <= GetComponent<GUITexture>().pixelInset.x + GetComponent<GUITexture>().pixelInset.width + Screen.width)
				{
					if(Input.mousePosition.y >= GetComponent<GUITexture>().pixelInset.y){
						if(Input.mousePosition.y <= GetComponent<GUITexture>().pixelInset.y + GetComponent<GUITexture>().pixelInset.height)
						{
							if(shield.enabled && shipControl.activate)
							{
								shielding = true;
							}
						}
					}
				}
			}
		}

		if(shipControl.activate && shield.enabled){
			GetComponent<GUITexture>().enabled = true;
			baseText.enabled = true;
		}
		else{
			GetComponent<GUITexture>().enabled = false;
			baseText.enabled = false;
		}


		if(shielding && shield.enabled){
			// Rising at ten units per second, the glow reaches 0.5 in 0.05 s; falling at one unit
			// per second, it takes 0.5 s to vanish.
			glowAlpha = Mathf.MoveTowards (glowAlpha , 0.5f, Time.deltaTime * 10);
		}
		else{
			glowAlpha = Mathf.MoveTowards (glowAlpha , 0, Time.deltaTime);
		}

		glow.color = new Color(0.5f,1,1 , glowAlpha);
	}
}
