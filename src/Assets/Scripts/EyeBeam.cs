/*
 * Grows, flickers and retracts a damaging beam according to its fire flag, which Ternoka sets and
 * clears. While firing it also tints the fog magenta, darkens ambient light and raises its
 * particle sound. When fire clears it pulls everything back toward the fog and ambient colours
 * saved in Start. The fired flag turns on once the beam is fully extended and stays on until it
 * has fully retracted. While either flag is set, the beam is pinned to the eye.
 */
using UnityEngine;

public class EyeBeam : MonoBehaviour {
	public Transform player;
	public Transform eye;
	public Color beamColor;
	public float beamLength,beamWidth;
	public ParticleSystem beamPart;
	public bool fire, fired;
	public Transform darkHalo;
	public Transform cam;
	public GameObject shock;
	public float beamTimer;
	public Color fogColor, ambientColor;
	// Use this for initialization
	void Start () {
		cam = Camera.main.transform;
		// Unparenting lets Update copy the eye's world position and rotation directly while the
		// beam is out.
		transform.parent = null;
		fogColor = RenderSettings.fogColor;
		ambientColor = RenderSettings.ambientLight;
	}
	void OnTriggerEnter (Collider hit) {
		if (fire && hit.transform.tag == "Player") {
			// Dividing the offset by its own length puts this point exactly one unit from the
			// player's centre, toward the beam; it has no defined value when both positions
			// coincide.
			Vector3 hitPoint = (transform.position - hit.transform.position)/Vector3.Distance(hit.transform.position, transform.position) + hit.transform.position;

			hit.transform.SendMessage ("Hit", 20f);
			hit.transform.SendMessage ("BeenHit", hitPoint);
			
			GameObject newShock = Instantiate (shock, hit.transform.position, Quaternion.identity) as GameObject;
			// The shock's first child gets a colour halfway between the beam colour and white.
			newShock.transform.GetChild (0).GetComponent<ParticleSystem> ().startColor = (beamColor/2) + (Color.white/2);
		}
		if (fire && hit.transform.tag == "Enemy") {
			hit.transform.SendMessage ("Hit", 100f);

		}
	}
	void EyeCollision () {
	}
	// Update is called once per frame
	void Update () {
		if (fire) {
			beamPart.gameObject.GetComponent<AudioSource> ().enabled = true;
			beamPart.gameObject.GetComponent<AudioSource> ().pitch = Mathf.MoveTowards (beamPart.gameObject.GetComponent<AudioSource> ().pitch, 1.5f, Time.deltaTime);
			beamPart.gameObject.GetComponent<AudioSource> ().volume = Mathf.MoveTowards (beamPart.gameObject.GetComponent<AudioSource> ().volume, 1, Time.deltaTime);
			beamPart.emissionRate = 100;
			// Length grows at 100 per second, so fired is set about one second after fire turns
			// on.
			beamLength = Mathf.MoveTowards (beamLength, 100, Time.deltaTime * 100);
			beamWidth = Mathf.MoveTowards (beamWidth, 5, Time.deltaTime / 5);
			// Intensity chases a random target between 3 and 8, and range follows at 15 times
			// intensity, so intensity 5 gives range 75.
			GetComponent<Light> ().intensity = Mathf.MoveTowards (GetComponent<Light> ().intensity, Random.value * 5 + 3, Time.deltaTime * 100);
			RenderSettings.fogColor = Color.Lerp(RenderSettings.fogColor, new Color(1,0,1) * GetComponent<Light>().intensity/8,Time.deltaTime * 50);
			RenderSettings.ambientLight = Color.Lerp (RenderSettings.ambientLight, Color.black, Time.deltaTime);
			GetComponent<Light> ().range = GetComponent<Light> ().intensity * 15;
			if (beamLength == 100) {
				fired = true;
			}
			beamPart.startLifetime = beamLength / beamPart.startSpeed * 7.5f;
			beamTimer += Time.deltaTime/3;
		} else {
			// Retraction also runs at 100 per second; fired stays true until length reaches zero,
			// so the shrinking beam keeps tracking the eye.
			beamLength = Mathf.MoveTowards (beamLength, 0, Time.deltaTime * 100);
			beamPart.startLifetime = beamLength / beamPart.startSpeed * 7.5f/2;
			beamPart.emissionRate = 0;
			beamTimer = 0;
			GetComponent<Light> ().intensity = Mathf.MoveTowards (GetComponent<Light> ().intensity, 0, Time.deltaTime * 8);
			GetComponent<Light> ().range = GetComponent<Light> ().intensity * 15;
			if (beamLength == 0) {
				fired = false;
				beamWidth = Mathf.MoveTowards (beamWidth, 0, Time.deltaTime);
				beamPart.emissionRate = 0;
			}
			RenderSettings.fogColor = Color.Lerp(RenderSettings.fogColor, fogColor, Time.deltaTime);
			RenderSettings.ambientLight = Color.Lerp (RenderSettings.ambientLight, ambientColor, Time.deltaTime);

			if (beamPart.gameObject.GetComponent<AudioSource> ().pitch > 0) {
				beamPart.gameObject.GetComponent<AudioSource> ().pitch = Mathf.MoveTowards (beamPart.gameObject.GetComponent<AudioSource> ().pitch, 0, Time.deltaTime);
				beamPart.gameObject.GetComponent<AudioSource> ().volume = Mathf.MoveTowards (beamPart.gameObject.GetComponent<AudioSource> ().volume, 0, Time.deltaTime/2);
			} else {
				beamPart.gameObject.GetComponent<AudioSource> ().enabled = false;
				beamPart.gameObject.GetComponent<AudioSource> ().pitch = 3;
				beamPart.gameObject.GetComponent<AudioSource> ().volume = 0;
			}
		}
		if (fire || fired) {
			EyeCollision ();
			transform.position = eye.position;
			transform.rotation = eye.rotation;
			transform.Rotate (0,180,0);
		} 
		
		
			darkHalo.LookAt (cam);
		// The x scale carries the length and y and z the width, so the beam extends along its
		// local x axis.
		transform.localScale = new Vector3 (beamLength, beamWidth, beamWidth);
	}
}
