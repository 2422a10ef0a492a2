/*
 * Plays a one-shot lightning bolt from this object to aimPos: the bolt stretches along its length,
 * thins and fades. Meanwhile a detached glow at the target grows while facing the camera. When alp
 * reaches zero both objects are destroyed.
 */
using UnityEngine;

public class BuilderStrike : MonoBehaviour {

	public Vector3 aimPos;
	public Renderer[] lightnings;
	public Material lightningM;
	public float width;
	public float length;
	public float lengthLerp;
	public float alp;
	public float offset;

	public Transform glower;
	public Material glow;

	// Use this for initialization
	void Start () {
		// Both bolt renderers share one copied material, so fading it leaves the source material
		// unchanged.
		lightningM = Instantiate (lightnings [0].material) as Material;
		lightnings [0].material = lightningM;
		lightnings [1].material = lightningM;
		gameObject.GetComponent<AudioSource>().pitch = Random.value * .5f + .5f;
		length = Vector3.Distance (transform.position, aimPos);
		transform.LookAt (aimPos);

		// Detached so the glow stays at the target while the bolt scales.
		glower.parent = null;
		glower.LookAt(Camera.main.transform);
		glower.position = aimPos;

		glow = Instantiate (glower.gameObject.GetComponent<Renderer>().material) as Material;
		glower.gameObject.GetComponent<Renderer>().material = glow;


	}
	
	// Update is called once per frame
	void Update () {
		width = Mathf.MoveTowards (width, .01f, Time.deltaTime * 2);
		lengthLerp = Mathf.Lerp (lengthLerp, length, Time.deltaTime * 50);
		transform.localScale = new Vector3 (width, width, lengthLerp);
		alp = Mathf.MoveTowards (alp, 0, Time.deltaTime * 3);
		lightningM.mainTextureScale = new Vector2 (1, length / 4);
		// alp falls at 3 per second; colours hold full above 0.5 and fade with alp below it, while
		// the glow grows to half size as alp reaches 0.
		if (alp > .5f) {
			glow.SetColor("_TintColor", new Color(.2f, .5f, 1, 1));
			lightningM.SetColor ("_TintColor", 
			                     new Color (1, 1, 1, 1) / 2);
		} else {
			glow.SetColor("_TintColor", new Color(.2f, .5f, 1, alp));
			lightningM.SetColor ("_TintColor", 
			                     new Color (1, 1, 1, alp) / 2);
		}
		glower.localScale = Vector3.one * (1 - alp) / 2;
		if (alp == 0) {
			Destroy(glower.gameObject);
			Destroy(gameObject);
		}
		glower.LookAt (Camera.main.transform);
	}
}
