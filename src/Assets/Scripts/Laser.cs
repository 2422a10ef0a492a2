using UnityEngine;

public class BasicLaser : MonoBehaviour
{
	public bool hit;
	public float hitTimer;


	// Use this for initialization
	void Start ()
	{

	}
	
	// Update is called once per frame
	void Update ()
	{

	}
}
