/*
 * Takes damage for an EyeDoor. It tints the eight renderers redder as health falls and flickers
 * them between the damaged and normal materials after each hit. It also flags the master's hit or
 * death state. Hit arrives by message, and Update plays the flicker until hitTimeout runs out.
 */
using UnityEngine;

public class EyeDoorHit : MonoBehaviour {

	public Renderer[] parts;
	public Material mat;
	public Material damMat;
	public Color baseColor;
	public EyeDoor master;
	public float health;
	public float maxHealth;
	public float hitTimeout;
	public float colorTimer;
	private bool ColSwitch;
	public GameObject explode;

	// Use this for initialization
	void Start () {
		health = maxHealth;
		// mat is a copy of part 0's material, so tinting affects only this eye. parts needs eight
		// entries.
		mat = Instantiate (parts [0].material) as Material;
		SetM (mat);
		damMat = Instantiate (damMat) as Material;
		damMat.SetTexture ("_MainTex", parts [0].material.GetTexture ("_MainTex"));
	}

	void SetM(Material m){
		for (int i = 0; i < 8; i++) {
			parts [i].material = m;
		}
	}
	
	void Hit(float dam){
		health -= dam;
		// master.hit is raised only when no flicker is currently running.
		if (hitTimeout == 0) {
			master.hit = true;
		}
		hitTimeout = 1;
		float hp = health / maxHealth;
		// At half health the colour is (1, 0.5, 0.5).
		mat.color = new Color (1, hp, hp, 1);
		if (health <= 0) {
			SendMessage("Destruct");
			Instantiate (explode, transform.position, transform.rotation);
			SetM (mat);
			master.death = true;
			// Removing this component stops any further damage handling and flicker.
			Destroy (this);
		}
	}

	void BeenHit(Vector3 dm){

	}

	// Update is called once per frame
	void Update () {
		if (hitTimeout > 0) {
			colorTimer += Time.deltaTime;
			// The interval 0.1 × (1 − hitTimeout) is near zero just after a hit and widens to 0.1
			// s. Meanwhile the sound pitch falls from 1.6 toward 0.6.
			if(colorTimer >= 0.1*(1-hitTimeout)){
				if(ColSwitch){
					SetM(damMat);
					ColSwitch = false;
				}else{
					GetComponent<AudioSource>().Play();
					GetComponent<AudioSource>().pitch = hitTimeout+0.6f;
					SetM(mat);
					ColSwitch = true;
				}
				colorTimer = 0;
			}
			if(hitTimeout <= 0){
				colorTimer = 0;
				SetM (mat);
				ColSwitch = false;
			}else{
				hitTimeout -= Time.deltaTime;
			}
		} else {
			SetM(mat);
			hitTimeout = 0;
		}
	}
}
