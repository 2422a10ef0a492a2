using UnityEngine;

public class TankFuel : MonoBehaviour 
{
	/// <summary>
	/// Only stores a fuel amount; Start and Update do nothing.
	/// </summary>
	public	float	Fuel;

	// Use this for initialization
	void Start ()
	{
	}
	
	// Update is called once per frame
	void Update () 
	{
	}
}
