/*
 * While the left mouse button is held, compares the pointer against the GUITexture's pixelInset,
 * treated as screen pixels with edges included, and loads StartScreen when the pointer is inside
 * it.
 */
using UnityEngine;

public class ExitClick : MonoBehaviour {
	
	
	
	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
		if(Input.GetMouseButton(0)) {
			if(Input.mousePosition.x >= GetComponent<GUITexture>().pixelInset.x) {
				if(Input.mousePosition.x <= GetComponent<GUITexture>().pixelInset.x + GetComponent<GUITexture>().pixelInset.width) {
					if(Input.mousePosition.y >= GetComponent<GUITexture>().pixelInset.y) {
							if(Input.mousePosition.y <= GetComponent<GUITexture>().pixelInset.y + GetComponent<GUITexture>().pixelInset.height) {
							Application.LoadLevel("StartScreen");
							}
						}
					}
				}
			}
		}
}
