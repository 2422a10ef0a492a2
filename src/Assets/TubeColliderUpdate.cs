using UnityEngine;

public class TubeColliderUpdate : MonoBehaviour
{
	public float update;
	public float updateTimr;
	// Use this for initialization
	void Start () 
	{
	
	}
	
	// Update is called once per frame
	void Update () 
	{
		// The collider is enabled each frame and left disabled for one frame every update seconds.
		GetComponent<Collider>().enabled = true;
		updateTimr += Time.deltaTime;
		if (updateTimr >= update)
		{
			GetComponent<Collider>().enabled = false;
			updateTimr = 0;
		}
	}
}
