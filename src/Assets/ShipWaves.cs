using UnityEngine;

public class ShipWaves : MonoBehaviour
{
	public Transform ship;
	bool above;
	// Use this for initialization
	void Start () 
	{
	
	}
	
	// Update is called once per frame
	void Update ()
	{
		// The ship must first rise to 0.1 before a drop to 0.002 counts. The children are then
		// shown and this component removes itself, so this happens once.
		if (ship.localPosition.y >= 0.1)
		{
			above = true;
		}
		if (ship.localPosition.y <= 0.002 && above == true)
		{
			foreach (Transform child in transform)
			{
				child.gameObject.SetActive(true);
			}
			Destroy(this);
		}
	}
}
