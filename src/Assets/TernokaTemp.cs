using UnityEngine;

public class TernokaTemp : MonoBehaviour
{
	public Transform player;
	// Use this for initialization
	void Start () 
	{
		// GameObject.Find returns null if nothing is named "ShipControl", and .transform then
		// throws.
		player = GameObject.Find("ShipControl").transform;
	}
	
	// Update is called once per frame
	void Update () 
	{
	}
}
