using UnityEngine;

public class TestingArrows : MonoBehaviour {
	
	public float val;
	
	// Use this for initialization
	void Start () {
	
	}
}
