/*
 * Captures a top-down thumbnail of the ship being built and stores it as a string, and shows
 * stored thumbnails again. Save arms a capture, which waits until partSaver is done saving the
 * model and then counts three frames while the camera aims at the bounds box. Tex then casts one
 * downward ray per pixel over that box, encodes each hit part's colour as one character, and
 * writes the string under "ShipPic" plus the save slot number. While not capturing, the camera
 * eases after the bounds box.
 */
using UnityEngine;

public class takePicture : MonoBehaviour {
	public PartSaverScript partSaver;
	public bool savePhoto;
	public bool snapPic;
	public bool snapUpdate;
	public Texture2D tex;
	public Texture2D texOutLine;
	public int texSize;
	public string picText;
	public int tMult;
	public bool loadPic;
	public Vector2 offset;
	public BuilderCam master;
	public int snapTimer;
	public Transform boundsBox;
	public Vector3 lookAtLerp;
	public Transform picCube;

	public BuilderSaveFlash saveFlash;
	public BuilderCam buildCam;

	void  Start (){
		tex = new Texture2D(texSize, texSize, TextureFormat.ARGB32, true);//Create an instance;
		tex.name = "NewTextureSet";
		lookAtLerp = transform.parent.position;
	}

	/// <summary>
	/// Only arms the capture; Update starts it once partSaver.saveModel is false.
	/// </summary>
	void  Save (){
		savePhoto = true;
		saveFlash.saving = true;
	}

	void  Tex (){
		Texture2D  t = new Texture2D(texSize*tMult, texSize*tMult, TextureFormat.ARGB32, true);//Create an instance;
		tex.Apply();
		picText = string.Empty;
		for(int x=0; x<texSize; x++ ){
			for(int y=0; y<texSize; y++ ){	
				Color outCol = texOutLine.GetPixel(x, y);
				if(outCol.a==0){//outline alpha is blank
					picText+=(char)(161);
					tex.SetPixel(x, y, new Color(0, 0, 0, 0));//Set color to blank
				}else if(outCol.r>=0.2f){//assume that blocks wont be darker than 0.2 and all outlines are.
					picText+=(char)(161);
					tex.SetPixel(x, y, new Color(outCol.r, outCol.r, outCol.r, outCol.r));
				}else{
					int red  = (int)((t.GetPixel(x*tMult, y*tMult).r)*8+1);//Take a square of the center
					int green = (int)((t.GetPixel(x*tMult, y*tMult).g)*8+1);//Take a square of the center
					int blue =  (int)((t.GetPixel(x*tMult, y*tMult).b)*8+1);//Take a square of the center
					float raySize = 0;
					// The grid width follows the wider side of the bounds box, with a larger
					// margin when depth wins.
					if(boundsBox.localScale.x>boundsBox.localScale.z){raySize  = boundsBox.localScale.x*1.2f;}else{ raySize = boundsBox.localScale.z*1.4f;}
					// Rays start 1.7 above the box on a grid centred on it, with x and y minus 50
					// over 100 mapping pixel 0 to 99 across the width.
					Ray ray = new Ray(boundsBox.position + new Vector3(0, 0, 0.05f*raySize) + new Vector3((x-50)/100f*raySize, 1.7f, (y-50)/100f*raySize), Vector3.down);
					RaycastHit hit;
					if (Physics.Raycast(ray, out hit)){ 
						if(hit.transform.tag == "Part"){
							Color col;
							col = hit.transform.parent.parent.gameObject.GetComponent<PartsMaterial>().selectColor*0.9f + Color.white*0.1f;
							// Each channel becomes a digit (int)(c*8+1), with red as units, green
							// as tens and blue as hundreds; black mixed with 10% white gives 0.1
							// per channel, 1.8 truncates to 1, so 111 and char 272.
							int num = (int)(col.r*8  + 1) + (int)(col.g*8  + 1)*10 + (int)(col.b*8  + 1)*100;
							picText+=(char)(num+161);
						}else{
							picText+=(char)(161);//Blank
						}
					}else{
						picText+=(char)(161);//Blank
					}
				}
			}
		}
		snapPic = false;
		snapUpdate = false;
		master.takePhoto = false;
		//Save
		PlayerPrefs.SetString("ShipPic"+partSaver.shipSaveNum, picText);
		Destroy(t);
	}

	void  Update (){
		// Holds the capture back while the model save is still running.
		if(!partSaver.saveModel && savePhoto){
			snapUpdate = true;
			savePhoto = false;
		}
		// snapPic lasts one frame: Tex clears it, and the next frame takes the else branch,
		// restoring the builder camera and stopping the flash.
		if(snapPic){
			master.SendMessage("CheckBounds", master.root);//Incase of ship creation
			Tex();
			buildCam.enabled = false;
		}else{
			saveFlash.saving = false;
			buildCam.enabled = true;
		}
		if(loadPic && PlayerPrefs.GetString("ShipPic"+partSaver.shipSaveNum).Length >0 ){
			picText =PlayerPrefs.GetString("ShipPic"+partSaver.shipSaveNum);
			for(int x=0; x<texSize; x++ ){
				for(int y=0; y<texSize; y++ ){	
					Color outCol = texOutLine.GetPixel(x, y);
					if(outCol.a==0){
						tex.SetPixel(x, y, new Color(0, 0, 0, 0));
					}else if(outCol.r>=0.2f){
						tex.SetPixel(x, y, new Color(outCol.r, outCol.r, outCol.r, outCol.r));
					}else{
						string nums = ((float)(picText[x*texSize+y] - 161)).ToString("000");
						int red = int.Parse(nums[2].ToString());
						int green = int.Parse(nums[1].ToString());
						int blue = int.Parse(nums[0].ToString());
						// Unlike the load screen, code 000 shows here as half-transparent black
						// instead of fully clear.
						if(red==0 && green==0 && blue==0){
							tex.SetPixel(x, y, new Color(0, 0, 0, 0.5f));
						}else{
							tex.SetPixel(x, y, new Color(red/8f, green/8f, blue/8f, 1));
						}
					}

				}
			}
			tex.Apply();
			loadPic = false;
		}else{ loadPic = false; }

		// On the first frame bounds are checked and the camera aimed; after three frames snapPic
		// is set, so Tex sees the updated bounds.
		if(snapUpdate){
			master.takePhoto = true;
			if(snapTimer==0){
				master.checkBounds = true;
				transform.LookAt(master.boundsBox);
			}
			snapTimer++;
			if(snapTimer>=3){
				snapPic=true;
				snapTimer=0;
			}
		}else{
			// While not capturing, the camera's parent glides towards the bounds box and the
			// camera looks at that same point.
			lookAtLerp = Vector3.Lerp(lookAtLerp, boundsBox.position, Time.deltaTime*3);
			transform.LookAt(lookAtLerp);
			transform.parent.position = lookAtLerp;
		}
	}
}
