using UnityEngine;
//kept across the scene change by TakeOff, found by name on the map
public class RecordDetails : MonoBehaviour {

	public int level;
	public bool levelComplete;
	public bool inLevel;
	public bool checkRating;

	// Use this for initialization
	void Start () {
	
	}
}
