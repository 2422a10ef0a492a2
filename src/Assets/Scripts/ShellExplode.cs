/*
 * Charges a shell over time, with its glow, particles and pitch rising together. When the charge
 * is full it switches on extra colliders, spawns the explosion and removes itself and the shell.
 * Ternoka activates this object during shell break.
 */
using UnityEngine;

public class ShellExplode : MonoBehaviour {
	public Material shellM;
	public float charge;
	public Transform shell;
	public GameObject shellEx;
	public TernokaShellCharge shellScript;
	public Renderer shellInner;
	public GameObject[] extraColliders;
	// Use this for initialization
	void Start () {
		// Cloning the material keeps emission changes off every other user of the shared asset.
		shellM = Instantiate (shellM) as Material;
		shell.GetComponent<Renderer> ().material = shellM;
		shellScript.enabled = false;
	}
	
	// Update is called once per frame
	void Update () {
		// Charge rises 0.5 per second, so a charge that starts at zero takes four seconds to reach
		// 2.
		charge = Mathf.MoveTowards (charge, 2, Time.deltaTime/2);
		GetComponent<ParticleSystem> ().emissionRate = charge * 200;
		GetComponent<AudioSource> ().pitch = charge * 1.5f;
		shellM.SetColor ("_Emission",Color.white * charge/2);
		shellInner.material.SetColor ("_Emission",Color.white * charge/2);
		if (charge >= 2) {
			for (int i = 0; i < extraColliders.Length; i++) {
				extraColliders[i].SetActive (true);
			}
			Instantiate (shellEx, transform.position, transform.rotation);
			Destroy (gameObject);
			Destroy (shell.gameObject);
		}
	}
}
