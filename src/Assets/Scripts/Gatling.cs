using UnityEngine;

/// <summary>
/// Holds only a fire position; Start and Update do nothing.
/// </summary>
public class Gatling : MonoBehaviour
{
	public Transform firePosition;

	// Use this for initialization
	void Start ()
	{

	}
	
	// Update is called once per frame
	void Update ()
	{

	}
}
