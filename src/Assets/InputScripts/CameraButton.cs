/*
 * Acts as an on-screen button: on the frame the left mouse button goes down inside this object's
 * GUITexture pixel inset, it flags itself pressed and messages master.
 */
using UnityEngine;

public class CameraButton : MonoBehaviour {

	public bool pressed;
	public Transform master;

	void Start () {
	
	}
	
	void Update () {
			if(Input.GetMouseButtonDown(0)){
				if(Input.mousePosition.x>=GetComponent<GUITexture>().pixelInset.x)
					if(Input.mousePosition.x<=GetComponent<GUITexture>().pixelInset.x+GetComponent<GUITexture>().pixelInset.width)
						if(Input.mousePosition.y>=GetComponent<GUITexture>().pixelInset.y)
							if(Input.mousePosition.y<=GetComponent<GUITexture>().pixelInset.y+GetComponent<GUITexture>().pixelInset.height){
								// pressed holds for that frame only, because every other frame
								// resets it; the message name is this object's own name.
								pressed=true;
								master.SendMessage(this.transform.name);
							}
							else
								pressed=false;
						else
							pressed=false;
					else
						pressed=false;
				else
					pressed=false;
			}
			else{pressed=false;}
	}
}
