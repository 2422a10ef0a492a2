/*
 * A spinning recharger. Whenever the Player enters its trigger, it sends large Heal and FuelUp
 * amounts to the ship and spawns both sparkles. Its glow faces the main camera.
 */
using UnityEngine;
//recharges player on trigger enter
public class recharger : MonoBehaviour {

	public Transform cam;
	public Transform glow;
	public Transform player;

	public GameObject sparkle;
	public GameObject fuelSparkle;
	
	void Start () {
		cam = Camera.main.transform;
		player = GameObject.Find("ShipControl").transform;
	}
	void OnTriggerEnter(Collider en)
	{
		if(en.tag == "Player")
		{
			// Nothing here removes the recharger, so every entry refills again.
			player.SendMessage("Heal", 10000f);
			player.SendMessage("FuelUp", 10000f);
			Instantiate(sparkle, transform.position, Quaternion.identity);
			Instantiate(fuelSparkle, transform.position, Quaternion.identity);
		}
	}
	void Update () {
		glow.LookAt(cam);
		glow.Rotate(0,180,0);
		transform.Rotate(180*Time.deltaTime,90*Time.deltaTime,45*Time.deltaTime);

	}
}
