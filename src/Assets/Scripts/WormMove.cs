using UnityEngine;

/// <summary>
/// Start and Update are empty, so this component has no runtime effect.
/// </summary>
public class WormMove : MonoBehaviour {

	public Transform[] sections;
	public Vector3 rotations;
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
	}
}
