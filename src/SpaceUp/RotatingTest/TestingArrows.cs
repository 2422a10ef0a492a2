using UnityEngine;

public class TestingArrows : MonoBehaviour {
	
	public float val;
	public float step; // How much each arrow press changes the value
	
	// Use this for initialization
	void Start () {
	
	}
	
	void Up() { // Up arrow GUI
		val += step;
	}
	
	void Down() { // Down arrow GUI
		val -= step;
	}
	
	void Update () {
		GetComponent<GUIText>().text = val.ToString(); // The value alone
	}
}
