using UnityEngine;

public class PlanetGlowRotate : MonoBehaviour {

	public Color glowColor;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
		if(Camera.main)
		{
			transform.LookAt(Camera.main.transform);
			transform.Rotate(-90, 0, 0);
		}
	}
}
