using UnityEngine;

public class BasicLaser : MonoBehaviour
{
	public bool hit;
	public float hitTimer;
	public float damage;


	// Use this for initialization
	void Start ()
	{

	}

	void OnTriggerEnter (Collider en)
	{
		if (en.tag == "Enemy" && !hit)
		{
			en.SendMessage("Hit", damage);
			// This flag blocks any further hits until Update destroys the laser.
			hit = true;
		}
	}
	
	// Update is called once per frame
	void Update ()
	{
		if (hit)
		{
			Destroy(gameObject);
		}
	}
}
