/*
 * Turns a left click inside this GUITexture's screen rectangle into a message to master. When
 * partCreate is set, the object's name parsed as an integer goes to CreatePart; otherwise the name
 * itself is the method called.
 */
using UnityEngine;

public class ButtonClick : MonoBehaviour {

	public bool clicked;
	public Transform master;

	public bool partCreate;
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
		if (Input.GetMouseButtonDown(0)) {
			// The rectangle is pixelInset shifted by the transform's viewport position in pixels;
			// the edges are exclusive.
			if (Input.mousePosition.x >
			   GetComponent<GUITexture>().pixelInset.x +
			   transform.position.x * Screen.width)
				if (Input.mousePosition.x <
				    	GetComponent<GUITexture>().pixelInset.x +
				    	GetComponent<GUITexture>().pixelInset.width +
				    transform.position.x * Screen.width)
					if (Input.mousePosition.y >
					    	GetComponent<GUITexture>().pixelInset.y +
					    transform.position.y * Screen.height)
						if (Input.mousePosition.y <
						    	GetComponent<GUITexture>().pixelInset.y +
						    	GetComponent<GUITexture>().pixelInset.height +
						    transform.position.y * Screen.height) {
							clicked = true;
						}
		}
		if (clicked && partCreate) {
			// int.Parse throws if the name is not a whole number.
			master.SendMessage ("CreatePart", int.Parse(transform.name));
			clicked = false;
		}
		else if (clicked && !partCreate) {
			master.SendMessage (transform.name);
			clicked = false;
		}
	}
}
