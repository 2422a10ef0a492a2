/*
 * Subtracts damage received through Hit and sends Death on every frame health is at or below zero.
 */
using UnityEngine;

public class EnemyHealth : MonoBehaviour {

	public float health;
	public float maxHealth;
	
	void Start () {
		health = maxHealth;
	}
	
	void Hit (float dam) {
		health -= dam;
	}
	
	void Update () {
		if (health <= 0) {
			transform.SendMessage ("Death");
		}
	}
}
