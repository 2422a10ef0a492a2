/*
 * Makes a fuel pickup if the ship's fuel fraction is below its health fraction, a healing pickup
 * if above, and removes itself if they are equal. pickupSize sets the amount and scale. The pickup
 * spins and drifts up, or away from the Planetoid, while rise decays. After five seconds it blinks
 * faster and faster, and at ten it is replaced by the destruct effect. A Player touch sends the
 * amount by message and spawns a sparkle tinted with the glow color.
 */
using UnityEngine;
//pickup object for healing/fuel
public class PickupScript : MonoBehaviour {

	public bool ter;
	public Transform planet;
	public int pickupSize;
	public Color glowColor;
	public Transform player;
	public float heal;
	public bool fuel;
	public Transform glow;
	public GameObject sparkle;
	public GameObject fuelSparkle;
	public float timer;
	public float rise;
	public GameObject destruct;

	public float blinkAlpha;
	public float blinkTimer;
	public float blinkTimerInc;
	
	void Start () {
		player = GameObject.Find("ShipControl").transform;
//automatically decides what the pickup type is based on player's current stats
		ShipControl shipStats = player.gameObject.GetComponent<ShipControl>();
		Health healthStats = player.gameObject.GetComponent<Health>();
		// Example: fuel 30/100 against health 50/100 gives 0.3 < 0.5, so this becomes a fuel
		// pickup.
		if(shipStats.fuelMeter/shipStats.maxFuel<healthStats.health/healthStats.maxHealth)
			{glowColor = new Color(0.1f,0.5f,1);
			fuel=true;}
		else if(shipStats.fuelMeter/shipStats.maxFuel>healthStats.health/healthStats.maxHealth)
			{	glowColor = new Color(0.1f,1,0.1f);
				fuel =false;}
		else
			{Destroy(gameObject);}
		// Sizes outside 1 to 4 keep the serialized heal amount and scale.
		if(pickupSize ==1){
			heal = 5;
			transform.localScale = Vector3.one*50;}
		else if(pickupSize ==2){
			heal = 10;
			transform.localScale = Vector3.one*65;}
		else if(pickupSize ==3){
			heal = 25;
			transform.localScale = Vector3.one*85;}
		else if(pickupSize ==4){
			heal = 100;
			transform.localScale = Vector3.one*100;}
		GetComponent<Light>().color = glowColor;
		// The light keeps the full color, while the glow mesh gets a color halfway to white.
		glowColor = glowColor/2 + Color.white/2;
		GetComponent<Light>().range = transform.localScale.x/10;
		glow.GetComponent<Renderer>().material.color = glowColor;
		rise=5;
		if(GameObject.Find("Planetoid"))
		{ter = true;
		planet = GameObject.Find("Planetoid").transform;}
	}
//heals the player and instantiates a sparkle
	void PickUp()
	{
	if(fuel==false)
		{player.SendMessage("HealH",heal);
		GameObject sparkled = Instantiate(sparkle, transform.position, Quaternion.identity) as GameObject;
		sparkled.GetComponent<ParticleSystem>().startColor = glowColor;
		Destroy(gameObject);
		}
	else
		{
			player.SendMessage("FuelUp",heal);
			GameObject sparkled = Instantiate(fuelSparkle, transform.position, Quaternion.identity) as GameObject;
			sparkled.GetComponent<ParticleSystem>().startColor = glowColor;
		Destroy(gameObject);
		}
	}
	void OnTriggerEnter(Collider en)
	{
	if(en.tag == "Player")
		{PickUp();}	
	}

	void Update () {
		transform.Rotate(180*Time.deltaTime,90*Time.deltaTime,45*Time.deltaTime);
	if(ter)
		{
			rise = Mathf.MoveTowards(rise,0,Time.deltaTime);
			// LookAt only aims the translation away from the planet. The saved angles are restored
			// afterwards so the spin isn't lost.
			Vector3 rot = transform.eulerAngles;
			transform.LookAt(planet);
			transform.Translate(0,0,-rise*Time.deltaTime);
			transform.eulerAngles = rot;
		}
	else{
		rise = Mathf.MoveTowards(rise,0,Time.deltaTime);
		transform.position = transform.position + new Vector3(0,rise*Time.deltaTime,0);
		}
		glow.LookAt(player);
		glow.Rotate(0,180,0);
		timer+=Time.deltaTime;
		if(timer>=5)
		{
			blinkTimer+=Time.deltaTime;
			// Visible phases last blinkTimerInc and hidden phases last 0.02 s. blinkTimerInc
			// starts at 0.5 and shrinks 0.1 per second, reaching zero at ten seconds.
			if(blinkTimer>=blinkTimerInc && GetComponent<Renderer>().enabled || blinkTimer>=0.02 && !GetComponent<Renderer>().enabled)
			{
				if(GetComponent<Renderer>().enabled)
				{GetComponent<Renderer>().enabled=false;}
				else
				{GetComponent<Renderer>().enabled=true;}
				glow.GetComponent<Renderer>().enabled = GetComponent<Renderer>().enabled;
				transform.GetChild(0).GetComponent<Renderer>().enabled = GetComponent<Renderer>().enabled;
				blinkTimer=0;
			}
			blinkTimerInc -= Time.deltaTime/10;
		}
		else
		{blinkTimerInc=0.5f;}
		// Ten seconds without a pickup ends it with a destruct effect at scale 10.
		if(timer >=10)
		{
			//disappear partciles instantiated
		GameObject disappear = Instantiate(destruct, transform.position, Quaternion.identity) as GameObject;
		disappear.transform.localScale = Vector3.one*10;
			Destroy(gameObject);
		}
	}
}
