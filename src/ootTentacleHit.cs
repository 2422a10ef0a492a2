using UnityEngine;

public class ootTentacleHit : MonoBehaviour {

	public Oottentacle master;
	public Transform col;

	// Use this for initialization
	void Start () {
	
	}

	/// <summary>
	/// Applies damage to master without a lower limit, and marks it hit and hurt.
	/// </summary>
	void Hit (float dam) {
		master.hit = true;
		master.health -= dam;
		master.hurtTimer = 1;
	}

	// Update is called once per frame
	void Update () {
	
	}
}
