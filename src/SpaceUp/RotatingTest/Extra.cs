/*
 * Runs a webcam feed into a GUITexture. While update is set, each frame rebuilds a processed copy
 * of the frame and classifies the colour under each selector into a name stored in switches. The
 * camera starts in Start and stops in OnDestroy.
 */
using UnityEngine;

public class Extra : MonoBehaviour {
	
	public bool normal;
	
	public GUITexture txt;
	public GUIText info;
	
	private WebCamTexture webTxt;
	private Texture2D madeTex;
	
	public float timer;public float timout;
	
	public bool update;
	
	public string testy;
	
	public Texture2D tex2;
	public Texture2D texRef;
	
	public Color col;
	
	public float pixelBrightness;
	public float pixelCutoff;
	
	public Vector3 avg;
	
	public GUITexture[] selectors;
	
	public Color selectedColor;
	public Vector2 selectPos;
	
	public string[] switches;
	public float smallRange;
	
	// Use this for initialization
	void Start () {
		webTxt = new WebCamTexture();
		webTxt.Play();
		webTxt.mipMapBias = 0;
		txt.texture = tex2;
	}
	
	void OnDestroy () {
		webTxt.Stop();
	}
	
	void Averagebright(){
		avg = Vector3.zero;
		for(int i=0;i<webTxt.width;i++) {
			for(int j=0;j<webTxt.height;j++) {
				Color pixel = webTxt.GetPixel(i,j);
				avg = new Vector3(avg.x + pixel.r,avg.y + pixel.g,avg.z + pixel.b);
			}
		}
		// Per-channel mean over every pixel, used to normalise colours in ChangeTexture.
		avg = avg/(webTxt.width * webTxt.height);
	}
	
	void ChangeTexture () {
		// Frees the previous frame's texture, since a new one is allocated on every call.
		if(madeTex) Destroy(madeTex);
		tex2 = new Texture2D(webTxt.width,webTxt.height,TextureFormat.ARGB32,false);
		madeTex = tex2;
		
		Averagebright();
		
		for(int i=0;i<webTxt.width;i++) {
			for(int j=0;j<webTxt.height;j++) {
				col = webTxt.GetPixel(i,j);
				pixelBrightness = (col.r * col.g * col.b) * 3;
				// Each channel is divided by its frame average. For example, r 0.6 with avg.x 0.3
				// becomes 2.0 before pixelCutoff scales it.
				Color newColor = new Color(col.r/avg.x,col.g/avg.y,col.b/avg.z);
				
				if(normal) {
					tex2.SetPixel(i,j,col);
				}
				else {
					// Writes to column width-1-i, so the processed image is mirrored left to
					// right.
					tex2.SetPixel(webTxt.width-1-i,j,newColor * pixelCutoff);
				}
				
				
			}
		}
		
		
		tex2.Apply(false);
		txt.texture = tex2;
	}
	
	void selectColor(int num) {
		// The sample point is half the display inset plus the selector's inset plus 10 px. It is
		// read from the raw webcam frame, not the processed texture.
		selectPos = new Vector2(txt.pixelInset.width/2 + selectors[num].pixelInset.x + 10,txt.pixelInset.height/2 + selectors[num].pixelInset.y + 10);
		selectedColor = webTxt.GetPixel((int)selectPos.x,(int)selectPos.y);
		
		// Each channel is tested against smallRange, giving eight low/high combinations. For
		// example, smallRange 0.5 with (0.2, 0.7, 0.8) falls to Cobalt.
		if(selectedColor.r < smallRange && selectedColor.g < smallRange && selectedColor.b < smallRange) { //black
			switches.SetValue("Black",num);
		}
		else if (selectedColor.r < smallRange && selectedColor.g < smallRange && selectedColor.b >= smallRange) { //everythings less than smallrange except for blue
			switches.SetValue("Blue",num);
		}
		else if (selectedColor.r < smallRange && selectedColor.g >= smallRange && selectedColor.b < smallRange) { //green
			switches.SetValue("Green",num);
		}
		else if (selectedColor.r < smallRange && selectedColor.g >= smallRange && selectedColor.b >= smallRange) { //R down, G up, B up
			switches.SetValue("Cobalt",num);
		}
		else if (selectedColor.r >= smallRange && selectedColor.g < smallRange && selectedColor.b < smallRange) { //red
			switches.SetValue("Red",num);
		}
		else if (selectedColor.r >= smallRange && selectedColor.g < smallRange && selectedColor.b >= smallRange) {
			switches.SetValue("Purple",num);
		}
		else if (selectedColor.r >= smallRange && selectedColor.g >= smallRange && selectedColor.b < smallRange) {
			switches.SetValue("Yellow",num);
		}
		else {
			switches.SetValue("White",num);
		}
	}
	
	// Update is called once per frame
	void Update () {
		if(update) {
			ChangeTexture();
			
			// Reallocated every frame to match selectors, so each index selectColor writes exists.
			switches = new string[selectors.Length];
			
			//selectcolor
			for(int i=0;i<selectors.Length;i++) {
				selectColor(i);
				}
			
			
		}
	}
}
