/*
 * Keeps a full-screen GUITexture showing a copy of the screen. Start sizes the texture and
 * allocates a screen-sized buffer; each LateUpdate with blurOn set copies the current frame into
 * it.
 */
using UnityEngine;

public class MotionBlurEffect : MonoBehaviour
{
	public Texture2D blur;
	public bool blurOn;
	// Use this for initialization
	void Start () 
	{
		GetComponent<GUITexture>().pixelInset = new Rect(-1.0f,-1.0f,Screen.width,Screen.height);
		blur = new Texture2D(Screen.width, Screen.height, TextureFormat.RGB24, false);
		blur.ReadPixels(new Rect(0,0,Screen.width,Screen.height), 0, 0);
		GetComponent<GUITexture>().enabled = true;
		GetComponent<GUITexture>().texture = blur;

	}
	void Blur ()
	{
		// ReadPixels only fills the CPU-side copy; Apply uploads it so the GUITexture shows the
		// new frame.
		blur.ReadPixels(new Rect(0,0,Screen.width,Screen.height), 0, 0);
		blur.Apply();
	}
	void LateUpdate () 
	{
		transform.position = Vector3.zero;
		if (blurOn == true)
		{
			Blur();
		}
	}
}
