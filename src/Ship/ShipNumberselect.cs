using UnityEngine;

/// <summary>
/// It holds no state, and Start and Update are empty.
/// </summary>
public class ShipNumberselect : MonoBehaviour {
	// Use this for initialization
	void Start () 
	{
	
	}
	
	// Update is called once per frame
	void Update () 
	{
	
	}
}
