/*
 * Keeps an object aimed at the ship with a small random jitter. It spawns a sparkle and removes
 * itself on getting within 3 units, and also removes itself after coming within 10 units and then
 * being 10 or more away, or after 5 seconds.
 */
using UnityEngine;

public class GhostTravel : MonoBehaviour {

	public Transform cam;
	public Transform glow;
	public Transform Player;
	public float rot;
	public GameObject sparkle;
	public float timeout;
	public bool passed;
	void Start () {
		cam = Camera.main.transform;
		Player = GameObject.Find("ShipControl").transform;
	}
	
	// Update is called once per frame
	void Update () {
		// A random up vector each frame keeps the glow facing the camera while it rolls at random.
		glow.LookAt(cam.position,new Vector3(Random.value*2-1, Random.value*2-1, Random.value*2-1));
		transform.LookAt(Player.position + new Vector3(Random.value - 0.5f, Random.value - 0.5f, Random.value - 0.5f));
		if(Vector3.Distance(transform.position, Player.position) <= 10){
			passed = true;
		}
		if(Vector3.Distance(transform.position, Player.position) >= 10 && passed){
			Destroy(gameObject);
		}
		if(Vector3.Distance(transform.position, Player.position) <= 3){
			Instantiate(sparkle,Player.position, Quaternion.identity);
			Destroy(gameObject);
		}
		timeout += Time.deltaTime;
		if(timeout >= 5){
			Destroy(gameObject);
		}
	}
}
