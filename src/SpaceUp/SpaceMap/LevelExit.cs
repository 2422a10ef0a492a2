using UnityEngine;

public class LevelExit : MonoBehaviour {
	
	// Use this for initialization
	void Start () {
	
	}
	
	/// <summary>
	/// Received by message, and loads the MapSystem scene.
	/// </summary>
	void Exit() {
		Application.LoadLevel("MapSystem");
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
