using UnityEngine;

public class Waves : MonoBehaviour
{
	public Material waves;
	public Vector2 mainUV;
	public Vector2 mainUVMove;
	public Vector2 UV2nd;
	public Vector2 UV2ndMove;
	// Use this for initialization
	void Start () 
	{
		
	}
	
	// Update is called once per frame
	void Update () 
	{
		// Speeds are per 100 seconds, e.g. a move of 1 shifts the offset by 0.01 per second.
		// Offsets grow without wrapping.
		mainUV += mainUVMove * Time.deltaTime / 100;
		UV2nd += UV2ndMove * Time.deltaTime / 100;
		waves.SetTextureOffset ("_MainTex", mainUV);
		waves.SetTextureOffset ("_RepeatTex", UV2nd);
	}
}
