using UnityEngine;

public class MissileLauncher : MonoBehaviour
{
	public Transform firePos;
	public Transform smokePos;
	public GameObject smokePuff;

	// Use this for initialization
	void Start ()
	{

	}

	/// <summary>
	/// Spawns a smoke puff at smokePos, parented so it moves with the launcher.
	/// </summary>
	void Fire ()
	{
		GameObject temp = Instantiate (smokePuff, smokePos.position, smokePos.rotation) as GameObject;
		temp.transform.parent = transform;
	}

	// Update is called once per frame
	void Update ()
	{
	}
}
