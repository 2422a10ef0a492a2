/*
 * Draws a scrolling minimap. Each FixedUpdate while the radar is active, it samples the map
 * texture around the player's scaled XZ position into the 100x100 mapDisplay, shown on mapQuad
 * turned by the player's yaw.
 */
using UnityEngine;

public class RadarMap : MonoBehaviour {

	public Transform player;
	
	public RadarScript radarScript;
	
	public Texture2D mapDisplay;
	public Renderer mapQuad;
	public Texture2D map;
	public Texture2D cutout;
	
	public Vector2 offest;
	public Vector2 offestInitial;
	public Color[] colors;
	public int size;
	public float sizeOffset;
	public int multiplyer;
		
	// Use this for initialization
	void Start () {
		size = 100;
		mapDisplay = new Texture2D(size, size, TextureFormat.RGB24, false);
		mapQuad.material.SetTexture("_MainTex", mapDisplay);
		colors = new Color[size*size];
		player = GameObject.Find("ShipControl").transform;
	}

	void FixedUpdate () {
		if(radarScript.activated){
		mapQuad.enabled = true;
		offest = new Vector2(player.position.x, player.position.z)*sizeOffset;
		mapQuad.transform.localEulerAngles = new Vector3(0, 0, player.localEulerAngles.y);
		for(int i = 0; i < size; ++i){
			for(int t = 0; t < size; ++t){
				// Only pixels within 42 of the centre (size/2-8) are sampled, giving a round view;
				// the rest get transparent black, which the alpha-less RGB24 texture shows as
				// black.
				if(Vector2.Distance(new Vector2(i, t), new Vector2(size/2, size/2)) <= size/2-8){
					// E.g. i=10, multiplyer 2, offest.x 30.7, offestInitial.x 100 samples x
					// 20+30+100=150, each part truncated separately.
					colors[t*size+i] = map.GetPixel(i*multiplyer+(int)offest.x+(int)offestInitial.x, t*multiplyer+(int)offest.y+(int)offestInitial.y);
				}else{colors[t*size+i] = new Color(0,0,0, 0);}
			}
		}
		mapDisplay.SetPixels(colors);
		mapDisplay.Apply();
		}
		else if(radarScript.master.functions){
		// While inactive, the sampling stride becomes the number of Radars, so each display pixel
		// spans more map pixels.
		multiplyer = radarScript.master.functions.Radars.Length;
		mapQuad.enabled = false;
		}
	}
}
