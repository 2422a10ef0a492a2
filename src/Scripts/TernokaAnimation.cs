using UnityEngine;

public class TernokaAnimation : MonoBehaviour
{
	// Use this for initialization
	void Start () 
	{
		// The Move clip plays at half speed; the Animation component needs a clip named "Move".
		GetComponent<Animation>()["Move"].speed = 0.5f;
	}
	
	// Update is called once per frame
	void Update () 
	{
	
	}
}
