using UnityEngine;

public class ScoreCounter : MonoBehaviour {
	
	public ShipControl control;
	public float timer;
	public int enemiesDestroyed;

	// Use this for initialization
	void Start () {

	}

	/// <summary>
	/// Adds e to the kill count; negative values subtract.
	/// </summary>
	void EnemyDestroy(int e){
		enemiesDestroyed += e;
	}


	// Update is called once per frame
	void Update () {
		// The timer runs only while ship control is enabled and active.
		if(control.enabled && control.activate){
			timer += Time.deltaTime;
		}
	}
}
