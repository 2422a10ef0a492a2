/*
 * A virtual joystick. Touches near the base texture on this object, or a held mouse button when
 * controller is set, set pos as the offset from the base center. pos is clamped so the circle knob
 * stays inside the base, the knob is drawn there, and values holds the scaled reading. Without
 * input, pos keeps its last value.
 */
using UnityEngine;
//targetting system container
public class tragetAiming : MonoBehaviour {
	public GUITexture circle;
	public Vector2 pos;
	public Vector2 values;
	public bool controller;

	void Start () {
	// Starts the knob at half the base size, centered on the base. For example, a 200x200 base at
	// (10,10) gives a 100x100 knob at (60,60).
	circle.pixelInset = new Rect(GetComponent<GUITexture>().pixelInset.x+GetComponent<GUITexture>().pixelInset.width/2-GetComponent<GUITexture>().pixelInset.width/4,GetComponent<GUITexture>().pixelInset.y+GetComponent<GUITexture>().pixelInset.height/2-GetComponent<GUITexture>().pixelInset.height/4,GetComponent<GUITexture>().pixelInset.width/2,GetComponent<GUITexture>().pixelInset.height/2);
	}
	
	void Update () //all reads ontouch position and converts it into [-1,1] values
	{
	if(Input.touchCount>0)
		{	Touch[] myTouches = Input.touches;
		// Touches inside the base padded by a quarter of its size count, and later ones overwrite
		// earlier ones.
		for(int i = 0;i<Input.touchCount;i++)
		{if(myTouches[i].position.x>=GetComponent<GUITexture>().pixelInset.x-GetComponent<GUITexture>().pixelInset.width/4)
			{if(myTouches[i].position.x<=GetComponent<GUITexture>().pixelInset.x+GetComponent<GUITexture>().pixelInset.width*1.25f)
				{if(myTouches[i].position.y>=GetComponent<GUITexture>().pixelInset.y-GetComponent<GUITexture>().pixelInset.height/4)
					{if(myTouches[i].position.y<=GetComponent<GUITexture>().pixelInset.y+GetComponent<GUITexture>().pixelInset.height*1.25f)
						{pos = myTouches[i].position - new Vector2(GetComponent<GUITexture>().pixelInset.x+GetComponent<GUITexture>().pixelInset.width/2,GetComponent<GUITexture>().pixelInset.y+GetComponent<GUITexture>().pixelInset.height/2);}}}}}}
		// The mouse test uses half-size padding and overrides any touch from this frame.
		if(Input.GetMouseButton(0) && controller)
			{
			if(Input.mousePosition.x>=GetComponent<GUITexture>().pixelInset.x-GetComponent<GUITexture>().pixelInset.width/2)
			{if(Input.mousePosition.x<=GetComponent<GUITexture>().pixelInset.x+GetComponent<GUITexture>().pixelInset.width*1.5f)
				{if(Input.mousePosition.y>=GetComponent<GUITexture>().pixelInset.y-GetComponent<GUITexture>().pixelInset.height/2)
					{if(Input.mousePosition.y<=GetComponent<GUITexture>().pixelInset.y+GetComponent<GUITexture>().pixelInset.height*1.5f)
						{pos = new Vector2(Input.mousePosition.x,Input.mousePosition.y) - new Vector2(GetComponent<GUITexture>().pixelInset.x+GetComponent<GUITexture>().pixelInset.width/2,GetComponent<GUITexture>().pixelInset.y+GetComponent<GUITexture>().pixelInset.height/2);}}}}}
		// Example: base width 200 and knob width 100 give a limit of 50. A pos of (80,60) has
		// length 100, so factor is 2 and pos becomes (40,30).
		if(Vector2.Distance(pos,Vector2.zero)>GetComponent<GUITexture>().pixelInset.width/2 - circle.pixelInset.width/2)
			{float factor = Vector2.Distance(pos,Vector2.zero)/(GetComponent<GUITexture>().pixelInset.width/2 - circle.pixelInset.width/2);
			print (factor);
			pos = (pos/factor);}
		circle.pixelInset = new Rect(pos.x+GetComponent<GUITexture>().pixelInset.x+GetComponent<GUITexture>().pixelInset.width/2-circle.pixelInset.width/2,pos.y+GetComponent<GUITexture>().pixelInset.y+GetComponent<GUITexture>().pixelInset.height/2-circle.pixelInset.height/2,circle.pixelInset.height,circle.pixelInset.height);
		// With that 200/100 setup, the largest single-axis reading is 50/200*4 = 1.
		values = (pos/GetComponent<GUITexture>().pixelInset.width)*4;

	}
}
