using UnityEngine;

/// <summary>
/// This class only holds a player reference; Update does nothing.
/// </summary>
public class TrailLeader : MonoBehaviour
{
	public Transform player;
	// Use this for initialization
	void Start () 
	{
	
	}
	
	// Update is called once per frame
	void Update ()
	{
	}
}
