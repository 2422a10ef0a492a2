/*
 * Start scatters the children 3 units out in random directions, gives Ghost particle renderers a
 * private copy of heartM and varies child audio pitch. Update moves Ghost children, and raises
 * Explode children unless a Planetoid exists. Meanwhile MAlpha falls from 1 to 0 over 2.5 seconds,
 * which dims the light from 4 and fades the tint alpha.
 */
using UnityEngine;

public class HeartdeathExplode : MonoBehaviour {
	public bool ter;
	public Material heartM;
	
	public float MAlpha;
	public Light light;

	public bool autoDes;
	public float autoTimer;

	// Use this for initialization
	void Start () {
	
		foreach (Transform child in transform) {
			
			
			child.localEulerAngles = new Vector3 (Random.value * 360, Random.value * 360, Random.value * 360);
			child.Translate(Vector3.forward * 3);
			
		}
		
		MAlpha = 1;
		
		// Copying the material keeps the alpha fade from changing the shared asset.
		heartM = (Material) Instantiate(heartM);
		
		
		foreach (Transform child in transform) {
			
			if(child.name == "Ghost"){
				ParticleSystemRenderer rend = child.gameObject.GetComponent<ParticleSystemRenderer>();
				rend.material = heartM;
			}
			
			if(child.GetComponent<AudioSource>()){
				child.GetComponent<AudioSource>().pitch = child.GetComponent<AudioSource>().pitch + (Random.value * 0.5f - 0.25f);
			}
		}
		
		if(GameObject.Find("Planetoid")){
			ter = true;
		}
		
	}
	
	void Ghosts(){
		
		foreach (Transform child in transform) {
			
			if(child.name == "Ghost"){
				child.Translate(Vector3.forward * Time.deltaTime * 40);
				child.Rotate(0,Time.deltaTime * 80,Time.deltaTime * 50);
				
			}else if(child.name == "Explode" && !ter){
				child.position += new Vector3(0,Time.deltaTime * 10,0);
			}
		}
		
	}
	// Update is called once per frame
	void Update () {
		if (MAlpha > 0) {
			Ghosts ();
			MAlpha = Mathf.MoveTowards (MAlpha, 0, Time.deltaTime / 2.5f);
		}

		if (autoDes) {
			autoTimer += Time.deltaTime;
			// With autoDes set, the object is destroyed 3 seconds after its first update.
			if(autoTimer >= 3){
				Destroy(gameObject);
			}
		}
		
		light.intensity = MAlpha * 4;
		heartM.SetColor("_TintColor", new Color(1,0.2f,1,MAlpha));
	}
}
