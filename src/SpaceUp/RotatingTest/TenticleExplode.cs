/*
 * Animates a tentacle's destruction once explode is set: it swaps to a darkening material, plays
 * smoke and an explosion sound, then hides the mesh and removes itself when the smoke particles
 * run out.
 */
using UnityEngine;

public class TenticleExplode : MonoBehaviour {
	
	public bool explode = false;
	public bool exploded = false;
	public Renderer tent;
	public Material explodedM;
	public GameObject smoke;
	public GameObject explosion;
	public ParticleSystem smoking;

	// Use this for initialization
	void Start () {
		// Cloning the material lets each tentacle darken on its own, and the random Idle start
		// time keeps tentacles out of step.
		explodedM = Instantiate(explodedM) as Material;
		gameObject.GetComponent<Animation>()["Idle"].time = Random.value*gameObject.GetComponent<Animation>()["Idle"].length;
	}
	
	// Update is called once per frame
	void Update () {
		if(explode && !exploded) {
			tent.material = explodedM;
			exploded = true;
			smoke.SetActive(true);
			explosion.SetActive(true);
			explosion.GetComponent<AudioSource>().pitch = Random.value*0.4f+0.5f;
			}
		
		if(explode) {
			gameObject.GetComponent<Animation>().CrossFade("Explode");
			// Lerps toward black at deltaTime/2 until red drops to 0.1 or below, then hands over
			// to the smoke effect.
			if(explodedM.color.r > 0.1) {explodedM.color = Color.Lerp(explodedM.color,new Color(0,0,0,1),Time.deltaTime/2);}
			else {
				smoking.gameObject.SetActive(true);
				tent.gameObject.SetActive(false);
				if(smoking.particleCount == 0) {Destroy(gameObject);}
				}
			}
		
		}
}
