/*
 * Scrolls this renderer's main texture each physics step by movement × step time × 0.05, making
 * the surface appear to flow.
 */
using UnityEngine;

public class LavaSegmentMove : MonoBehaviour
{
	public Vector2 movement;
	public Vector2 UVs;
	// Use this for initialization
	void Start () 
	{
		
	}
	
	void FixedUpdate () 
	{
		GetComponent<Renderer>().material.SetTextureOffset("_MainTex",UVs);
		UVs += movement * Time.deltaTime * 0.05f;
	}
}
