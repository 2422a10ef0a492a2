using UnityEngine;

public class PreOpening : MonoBehaviour {

	public float Timer;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {

		Timer += Time.deltaTime;

		// After three seconds of accumulated frame time, the start screen loads.
		if(Timer>=3f)
		{
			Application.LoadLevel("StartScreen");
		}

	}
}
