/*
 * Flies a player hover-ship. It reads tilt, throttle or gamepad input, turns it into smoothed
 * per-axis forces on the ConstantForce component, burns fuel, and handles landing, collisions,
 * running dry and the crash sequence. Start builds the ship's weight, health, fuel capacity,
 * thrust limits and rebound strength from the mesh's ShipFunctions parts. Update burns fuel and
 * recomputes the speeds and accels tables from weight and thrusters. FixedUpdate picks one state
 * (inactive, out of fuel, flying, dying or landed), runs its controls and then steers the camera.
 * Collision callbacks set hitForce, which the control methods decay and apply each physics step.
 */
using UnityEngine;

public class ShipControl : MonoBehaviour
{
	public bool			activate						= true;
	public bool			unlimited						= false;
	public ShipFunctions functions 						= null;

	public GameObject	music							= null;

	public Transform	tempShip						= null;
	public Vector3		shipDim							= Vector3.zero;
	public Vector3		speedMults						= Vector3.zero;
	/// <summary>
	/// Summed from every engine, each component capped at 1; x pairs with steering, y with elev, z
	/// with forward and w with reverse in the fuel and speed formulas.
	/// </summary>
	public Vector4 		thrusters						= Vector4.zero;
	public float		initialWeight					= 0;
	public float		weight							= 0;							// 		0-1(0%-100%)
	public float		maxHealth						= 0;
	public float		maxFuel							= 5000;
	public float		fuelMeter						= 5000;		
	public float		fuelDepleteTimer				= 0;
	/// <summary>
	/// True only when running in the editor; it selects axis and button input instead of tilt and
	/// the on-screen throttle.
	/// </summary>
	public bool			controler						= false;
	public Vector2		Move							= Vector2.zero;
	public float		rotation						= 0;
	/// <summary>
	/// speeds, accels and lerps are indexed 0 to 4 (forward, reverse, lateral, vertical, yaw), so
	/// all three must hold at least five entries before the first frame; speeds and accels are
	/// rewritten every Update unless testing is set.
	/// </summary>
	public float[]		speeds							= null;
	public float[]		accels							= null;
	public float[]		lerps							= null;
	public Vector3		shipRotation					= Vector3.zero;
	public Transform	ShipMesh						= null;
	public Vector3		moveForce						= Vector3.zero;
	/// <summary>
	/// Throttle in 0 to 1; NormalControls maps it to -1 to 1, so 0.5 gives zero lift.
	/// </summary>
	public float		elev							= 0;
	public float		elevSpeed						= 1;							//		Up and Down speed
	public Throttle		throttle						= null;
	public float		tiltTrim						= 1f;		
	public SliderClick	slider2;	
	public float		tiltOffset						= 0;
	public SliderClick	slider3;	
	public float		bounce							= 5000;
	public float		bouncyness						= 60;
	public Vector3		hitForce						= Vector3.zero;
	public float		gravity							= 20f;
	public Transform	mainCam							= null;
	public bool			death							= false;	//		Death Function
	public float		deathTimer						= 0;
	public bool			deathCrash						= false;
	bool				deathMusicPlayed				= false;
	public GameObject	deathExplode					= null;
	public GameObject 	deathExplodeWater 				= null;
	public bool			deathExploded					= false;
	public ParticleSystem deathSmoke					= null;
	public fadeToBlack	black							= null;
	public float		maxElevation					= 10;
	public float		elevationDistance				= 100;
	/// <summary>
	/// Lift multiplier from 1 at low altitude down to 0 at maxElevation. With maxElevation 10 and
	/// elevationDistance 100, a height of -40 gives (10 - -40) / 100 = 0.5.
	/// </summary>
	public float		airDense						= 0;
	public Vector3		velocity						= Vector3.zero;
	public bool			landed							= false;					// 		Landed Function
	
	public int			clickedInput					= 0;		
	public bool		endClicked							=	false;
	public TouchScreenKeyboard keyboard					= null;
	public bool		keyboardOpen						= false;

	public Shield		shieldScript					= null;
	public Transform	radar							= null;
	
	public bool			end 							= false;

	public bool			pause							= false;

	public bool			testing							= false;

	public GameObject	lavaSplash						= null;
	public GameObject	splash							= null;
	public GameObject	ShipHit							= null;

	
	public Transform	planetoid						= null;
	public bool			ternokaBattle					= false;
	public Vector3		camOffset						= Vector3.zero;
	public PlanetRotatingTest	planetRotator			= null;


	public AudioSource	hoverAudio						= null;
	void Start ()
	{
		music = GameObject.Find("Music");
		if(GameObject.Find("ExtraAudioListener")){
			Destroy(GameObject.Find("ExtraAudioListener"));
		}
		mainCam.gameObject.GetComponent<AudioListener>().enabled = true;

		if(Application.platform.ToString() == "OSXEditor" || Application.platform.ToString() == "WindowsEditor"){
			controler						= true;
		}
		else{
			controler						= false;
		}

		// A ship mesh already in the scene is reused; otherwise tempShip is spawned, so one of
		// them must exist.
		if(GameObject.Find("ShipControlMesh")){
			ShipMesh						= GameObject.Find("ShipControlMesh").transform;
		}
		else{
			ShipMesh						= Instantiate(tempShip, Vector3.zero, Quaternion.identity) as Transform;
		}

		// Half the mesh scale; Update uses these half-extents to derive the speed penalty for
		// cross-section.
		shipDim								= ShipMesh.transform.localScale / 2;
		GetComponent<Collider>().bounds.Encapsulate(ShipMesh.GetComponent<Collider>().bounds);
		// Parenting and zeroing the local pose make the mesh follow the body, so ShipRot's local
		// angles only tilt it relative to the body.
		ShipMesh.parent						= transform;
		ShipMesh.localPosition				= Vector3.zero;
		ShipMesh.localRotation				= Quaternion.identity;
		ShipMesh.GetComponent<Collider>().enabled = true;

		functions							= ShipMesh.gameObject.GetComponent<ShipFunctions>();
		transform.gameObject.GetComponent<Shooting>().functions = functions;

		// Heavier parts make a heavier ship: mass 25 gives sqrt(25) / 10 = 0.5. The next checks
		// keep weight plus the fuel share below 1, then raise anything under 0.2 to 0.2.
		initialWeight						= Mathf.Sqrt(functions.mass) / 10;

		if(initialWeight + fuelMeter * 0.00002f > 1)
			initialWeight					= 0.99f - fuelMeter * 0.00002f;
		if(initialWeight < 0.2)
			initialWeight					= 0.2f;

		// Health grows with weight: initialWeight 0.5 gives 0.5 * 50 + 10 = 35.
		maxHealth							= initialWeight * 50 + 10;

		functions.health					= maxHealth;
		
		for (int i = 0; i < functions.Engines.Length; i++) {
			EngineScript engine				= functions.Engines[i].gameObject.GetComponent<EngineScript>();

			thrusters						+= engine.thrusters * engine.thrustersMult;
		}

		if(thrusters.x > 1)
			thrusters.x						= 1;
		if(thrusters.y > 1)
			thrusters.y						= 1;
		if(thrusters.z > 1)
			thrusters.z						= 1;
		if(thrusters.w > 1)
			thrusters.w						= 1;

		// Base 3000 plus 200 per unit of tank fuel, capped at 6000; tanks holding 10 units in
		// total give 5000.
		maxFuel								= 3000;
		for (int i = 0; i < functions.Tanks.Length; i++) {
			maxFuel							+= 200 * functions.Tanks[i].gameObject.GetComponent<TankFuel>().Fuel;
		}
		if(maxFuel > 6000)
			maxFuel							= 6000;

		fuelMeter							= maxFuel;

		if(functions.Shields.Length > 0){
			shieldScript					.enabled = true;
		}

		// Lighter ships rebound harder, and heavier ones shed hitForce faster. Weight 0.5 gives
		// bounce 7500 and bouncyness 30.
		bounce								= 5000 + 5000 * (1 - initialWeight);
		bouncyness							= initialWeight * 60;
		print("Dimentions: " + shipDim + " Mass: " + functions.mass.ToString("0.0") 
		+ " Weight: " + initialWeight.ToString("0.0") + " Health: " + maxHealth.ToString("0.0") 
		+ " Fuel: " + maxFuel.ToString("0.0"));

		hoverAudio							.enabled = true;
	}

	/// <summary>
	/// Each fuel unit is worth 200 on the meter. A refill that would pass maxFuel sets the meter to
	/// just over maxFuel instead of adding.
	/// </summary>
	void FuelUp(float fuel){
		if((fuelMeter + (fuel * 200)) > maxFuel){
			fuelMeter						= maxFuel * 1.0049f;
		}
		else{
			fuelMeter						+= fuel * 200;
		}
	}

	/// <summary>
	/// Adds hl * 200 to the fuel meter and caps it at maxFuel; HealF below does the same.
	/// </summary>
	void Heal(float hl){
		fuelMeter							+= hl * 200;
		if(fuelMeter >= maxFuel){
			fuelMeter						= maxFuel;
		}
	}

	void HealF(float hl){
		fuelMeter							+= hl * 200;
		if(fuelMeter >= maxFuel){
			fuelMeter						= maxFuel;
		}
	}

	void MoveInputs(){
			// Device tilt is divided by tiltTrim, shifted by tiltOffset on y and eased in at rate
			// 10, so brief shakes are damped. With tiltTrim 0.5, a tilt of 0.3 targets 0.6; the
			// clamps below keep both axes within -1 to 1.
			Move							= Vector2.Lerp(Move, new Vector2(Input.acceleration.x / tiltTrim, (Input.acceleration.y / tiltTrim) + tiltOffset), Time.deltaTime * 10);
		
		if(Move.x > 1)
			Move							= new Vector2(1, Move.y);
		else if(Move.x < -1)
			Move							= new Vector2(-1, Move.y);
		if(Move.y > 1)
			Move							= new Vector2(Move.x, 1);
		else if(Move.y < -1)
			Move							= new Vector2(Move.x, -1);
	}

	void ControllerMove(){
		Move								= new Vector2(Input.GetAxis("Horizontal"), Input.GetAxis("Vertical"));
	}

	void OnCollisionEnter(Collision en){
		// Touching terrain named Lift counts as landing; the body collider is switched off so the
		// ship rests without further bounces.
		if(en.transform.tag == "Terrain" && en.transform.name == "Lift"){
			landed						= true;
			GetComponent<Collider>().enabled = false;
			GetComponent<Collider>().isTrigger = true;
		}
		else if((en.transform.tag == "Terrain" && !landed && activate) || (en.transform.tag == "Enemy" && !landed && activate)){
			// Pushes the ship away from the contact point, scaled by bounce: a contact 0.5 units
			// away with bounce 7500 gives 3750. Control methods then decay this push toward zero.
			hitForce					= (transform.position - en.contacts[0].point) * bounce;
			GetComponent<AudioSource>().Play();

			// A ship already dying loses its physics and explodes on any further terrain or enemy
			// contact.
			if(death){
				GetComponent<Collider>().isTrigger = true;
				Destroy(GetComponent<ConstantForce>());
				Destroy(GetComponent<Rigidbody>());
				DeathCrash();
			}
			// Damage is sent only when the shield is down, as a Hit message with 1.
			if(!shieldScript.active && activate){
				Instantiate(ShipHit, en.contacts[0].point, Quaternion.identity);
				transform.SendMessage("Hit", 1f);}
		}
		else if (en.transform.tag == "Lava" && !landed){
			hitForce 					= (transform.position - en.contacts[0].point) * bounce;
			GetComponent<AudioSource>().Play();

			if(death){
				GetComponent<Collider>().isTrigger = true;
				Destroy(GetComponent<ConstantForce>());
				Destroy(GetComponent<Rigidbody>());
				DeathCrash();
			}

			if(!shieldScript.active && activate){
				transform.SendMessage("Hit", 1f);
			}
			GameObject newSplash 		= Instantiate(lavaSplash, en.contacts[0].point, Quaternion.identity) as GameObject;
			newSplash					.transform.rotation = Quaternion.FromToRotation(Vector3.up, en.contacts[0].normal);
				
		}
		else if (en.transform.tag == "Water" && !landed){
			hitForce 					= (transform.position - en.contacts[0].point) * bounce;
			GameObject waterSplash 		= Instantiate(splash, en.contacts[0].point, Quaternion.identity) as GameObject;
			waterSplash					.transform.rotation = Quaternion.FromToRotation(Vector3.up, en.contacts[0].normal);
			waterSplash					.transform.Rotate(-90,0,0);
		}

		// Final-crash cases: dying ships hitting terrain, lasers, enemies or lava, and dry ships
		// hitting terrain. DeathCrash returns early once the mesh is hidden, so repeated calls add
		// no more explosions.
		if((en.transform.tag == "Terrain" && death) || (en.transform.tag == "Terrain" && fuelMeter <= 0) || (en.transform.tag == "Laser" && death) || (en.transform.tag == "Enemy" && death) || (en.transform.tag == "Lava" && death)){
			
			GetComponent<Collider>().isTrigger = true;
			Destroy(GetComponent<ConstantForce>());
			Destroy(GetComponent<Rigidbody>());
			DeathCrash();
			transform.SendMessage("DeathHit");
		}

		if((en.transform.tag == "Laser" && fuelMeter <= 0)){
			transform.SendMessage("DeathHit");
		}

		// Water crashes use their own explosion and stop the smoke.
		if(en.transform.tag == "Water" && death || (en.transform.tag == "Water" && fuelMeter <= 0)){
			
			GetComponent<Collider>().isTrigger = true;
			Destroy(GetComponent<ConstantForce>());
			Destroy(GetComponent<Rigidbody>());
			DeathCrashWater();
		}
	}

	void OnCollisionStay (Collision en){

		if(en.transform.tag == "Lava" && !landed){
			print("Stay: " + en.transform.name);
			if(!shieldScript.active && activate){
				// Staying in lava deals Time.deltaTime * 10 per physics step, about 10 per second
				// of contact, and keeps pushing the ship off via BeenHit.
				transform.SendMessage("Hit", Time.deltaTime * 10);
				transform.SendMessage("BeenHit", en.contacts[0].point);
			}
				
		}


	}

	void BeenHit(Vector3 hpt){
		// Raising the hit point half a unit along the ship's up axis before taking the difference
		// gives the push a downward bias.
		hpt										+= transform.TransformDirection(Vector3.up) / 2;

		if(!shieldScript.active && !death && fuelMeter > 0){
			hitForce							= (transform.position - hpt) * bounce;
			GetComponent<AudioSource>().Play();
		}
	}

	void Death(){

		// The music is switched off and the death track played once, shared with OutaFuel through
		// deathMusicPlayed.
		if(!deathMusicPlayed){
			music.SetActive(false);
			mainCam.GetComponent<AudioSource>().Play();
			deathMusicPlayed					= true;
		}

		deathTimer								+= Time.deltaTime;
		// Starts a new fade every 5 seconds while no fade is running.
		if(deathTimer >= 5 && !black.fade){
			DeathFade();
			deathTimer							= 0;
		}


		deathSmoke								.enableEmission = true;
		if(GetComponent<ConstantForce>()){
			// While a ConstantForce remains, the ship is pulled down harder than normal gravity
			// and tumbles.
			GetComponent<ConstantForce>()		.relativeForce = new Vector3(0, -10 - (gravity * 2), 0);
			transform							.Rotate(15 * Time.deltaTime, 40 * Time.deltaTime, 20 * Time.deltaTime);
		}

		if(planetoid == null)
		{
			if(GetComponent<Rigidbody>())
			{
				GetComponent<Rigidbody>().useGravity = true;
				GetComponent<Rigidbody>().drag = 5;
			}
			
			mainCam.RotateAround(transform.position, Vector3.up, Time.deltaTime * 13);
			mainCam.LookAt(transform);
			mainCam.parent = null;
		}
		else
		{
			// With a planetoid, the wreck drifts toward its centre at 1 unit per second instead of
			// falling; either way the camera detaches and circles the ship at 13 degrees per
			// second.
			transform.position = Vector3.MoveTowards(transform.position, planetoid.position, Time.deltaTime);
			
			mainCam.RotateAround(transform.position, Vector3.up, Time.deltaTime * 13);
			mainCam.LookAt(transform);
			mainCam.parent = null;
		}
	}

	void DeathFade(){
		black.fadeSpeed							= 0.2f;
		black.fade								= true;
		black.alpha								= -0.2f;
		black.death								= true;
	}

	/// <summary>
	/// The guard on the mesh's active flag makes this run once per crash.
	/// </summary>
	void DeathCrash(){
		if(!ShipMesh.gameObject.activeSelf)
			return;
		ShipMesh								.gameObject.SetActive(false);
		Instantiate(deathExplode, transform.position, Quaternion.identity);
		deathSmoke.transform					.rotation = Quaternion.identity;
		// Turns the smoke emitter to point upward.
		deathSmoke.transform					.Rotate(-90,0,0);
		deathSmoke.startSpeed					= 1;
		deathSmoke.startLifetime				= 5;
		deathSmoke.emissionRate					= 10;


		if(!black.fade){
			DeathFade();
		}
	}

	void DeathCrashWater(){
		ShipMesh								.gameObject.SetActive(false);
		GameObject explode						= Instantiate(deathExplodeWater, transform.position, Quaternion.identity) as GameObject;
		explode									.transform.Rotate(-90,0,0);
		deathSmoke.emissionRate					= 0;


		if(!black.fade){
			DeathFade();
		}
	}

	void NormalControls(){
		velocity								= GetComponent<Rigidbody>().velocity;

		// Each channel eases toward input times its top speed at its own accel rate. Vertical uses
		// (elev - 0.5) * 2, so elev 0.75 targets half of speeds[3] and elev 0 targets full
		// descent.
		lerps[0]								= Mathf.Lerp(lerps[0], Move.y * speeds[0], accels[0] * Time.deltaTime);
		lerps[1]								= Mathf.Lerp(lerps[1], Move.y * speeds[1], accels[1] * Time.deltaTime);
		lerps[2]								= Mathf.Lerp(lerps[2], Move.x * speeds[2], accels[2] * Time.deltaTime);
		lerps[3]								= Mathf.Lerp(lerps[3], ((elev - 0.5f) * 2) * speeds[3], accels[3] * Time.deltaTime);
		lerps[4]								= Mathf.Lerp(lerps[4], Move.x * speeds[4], accels[4] * Time.deltaTime);

		// Forward input uses the forward channel, anything else the reverse one; lift is scaled by
		// airDense and gravity is subtracted in the ship's local frame.
		if(Move.y > 0)
			GetComponent<ConstantForce>().relativeForce = new Vector3(lerps[2], (lerps[3] * airDense), lerps[0]) - new Vector3(0,gravity,0);
		else 
			GetComponent<ConstantForce>().relativeForce = new Vector3(lerps[2], (lerps[3] * airDense), lerps[1]) - new Vector3(0,gravity,0);

		hitForce								= Vector3.Lerp(hitForce, Vector3.zero, Time.deltaTime * bouncyness);

		// Yaw rate in degrees per second; speeds[2] is negative, so lateral force is opposite to
		// the sign of Move.x while yaw follows it.
		transform.Rotate(0, Time.deltaTime * lerps[4], 0);

		GetComponent<ConstantForce>().force		= hitForce;


		// Input is read after the forces are set, so forces use the previous step's Move and elev.
		if(controler){
			ControllerMove();
			
			if(Input.GetButton("Fire1"))
				elev								+= Time.deltaTime * elevSpeed;
			if(Input.GetButton("Fire2"))
				elev								-= Time.deltaTime * elevSpeed;

			if(elev > 1)
				elev							= 1;
			if(elev < 0)
				elev							= 0;
		}
		else{
			MoveInputs();
			elev									= throttle.value;
		}

		// Around a planetoid, altitude is the distance to its centre rather than world height.
		if(planetoid)
		{
			if(Vector3.Distance(transform.position, planetoid.position) < maxElevation - (elevationDistance))
			{
				airDense							= 1;
			}
			else if(Vector3.Distance(transform.position, planetoid.position) < maxElevation)
			{
				airDense							= (maxElevation - Vector3.Distance(transform.position, planetoid.position))/ elevationDistance;
			}
			else
			{
				airDense							= 0;
			}
		}
		else
		{
			if(transform.position.y < maxElevation - (elevationDistance))
			{
				airDense							= 1;
			}
			else if(transform.position.y < maxElevation)
			{
				airDense							= (maxElevation - transform.position.y)/ elevationDistance;
			}
			else
			{
				airDense							= 0;
			}
		}
	}

	void LandedControls(){
		velocity								= Vector3.zero;

		lerps[0]								= Mathf.Lerp(lerps[0], 0, accels[0] * Time.deltaTime);
		lerps[1]								= Mathf.Lerp(lerps[1], 0, accels[1] * Time.deltaTime);
		lerps[2]								= Mathf.Lerp(lerps[2], 0, accels[2] * Time.deltaTime);
		// On the ground, only lift is kept, and it is driven by elev in 0 to 1, so it can only
		// push up.
		lerps[3]								= Mathf.Lerp(lerps[3], elev * speeds[3], accels[3] * Time.deltaTime);
		lerps[4]								= Mathf.Lerp(lerps[4], 0, accels[4] * Time.deltaTime);
		
		if(Move.y > 0)
			GetComponent<ConstantForce>().relativeForce = new Vector3(lerps[2], lerps[3], lerps[0]) - new Vector3(0,gravity,0);
		else 
			GetComponent<ConstantForce>().relativeForce = new Vector3(lerps[2], lerps[3], lerps[1]) - new Vector3(0,gravity,0);

		hitForce								= Vector3.Lerp(hitForce, Vector3.zero, Time.deltaTime * bouncyness);

		// Yaw is scaled by airDense here, unlike in flight.
		transform.Rotate(0, Time.deltaTime * lerps[4] * airDense, 0);
		
		// An extra downward pull of twice gravity presses the ship onto the ground.
		GetComponent<ConstantForce>().force		= new Vector3(0, -gravity * 2, 0) + hitForce;

		if(controler){
			ControllerMove();
			
			if(Input.GetButton("Fire1"))
				elev								+= Time.deltaTime * elevSpeed;
			if(Input.GetButton("Fire2"))
				elev								-= Time.deltaTime * elevSpeed;
			
			if(elev > 1)
				elev							= 1;
			if(elev < 0)
				elev							= 0;
		}
		else{
			MoveInputs();
			elev									= throttle.value;
		}


		// Altitude here is always world height, even when a planetoid is set.
		if(transform.position.y < maxElevation - (elevationDistance)){
			airDense							= 1;
		}
		else if(transform.position.y < maxElevation){
			airDense							= (maxElevation - transform.position.y)/ elevationDistance;
		}
		else{
			airDense							= 0;
		}


		RaycastHit hitGround;
		if(Physics.Raycast(transform.position, transform.TransformDirection(Vector3.down), out hitGround)){
			if(hitGround.collider.tag == "Terrain"){
				landed						= true;
				GetComponent<Collider>().enabled = false;
				GetComponent<Collider>().isTrigger = true;

				// The ship stays landed only while the ground below is within the mesh's scaled
				// half-height plus 0.1; beyond that it takes off and its collider comes back on.
				if(hitGround.distance > ShipMesh.GetComponent<Collider>().bounds.extents.y * ShipMesh.localScale.y + 0.1f){
					landed					= false;
					GetComponent<Collider>().enabled = true;
					GetComponent<Collider>().isTrigger = false;
				}
			}
			else{
				landed						= false;
				GetComponent<Collider>().enabled = true;
				GetComponent<Collider>().isTrigger = false;
			}
		}
		else{
			landed							= false;
			GetComponent<Collider>().enabled = true;
			GetComponent<Collider>().isTrigger = false;
		}

	}

	void Engines(){

		for (int i = 0; i < functions.Engines.Length; i++) {
			if(fuelMeter > 0 && !landed){
				// Engines get (steer, throttle, forward) to animate; they get zero when landed or
				// out of fuel.
				functions.Engines[i].SendMessage("Movement", new Vector3(Move.x, elev, Move.y), SendMessageOptions.DontRequireReceiver);
			}
			else{
				functions.Engines[i].SendMessage("Movement", Vector3.zero, SendMessageOptions.DontRequireReceiver);
			}
		}
	}

	void ShipRot(){
		if(landed){
			shipRotation						= Vector3.Lerp(shipRotation, Vector3.zero, Time.deltaTime * 5);
		}
		else{
			// Tilts the mesh up to 30 degrees in pitch and roll and 10 in yaw. The rate 2 / weight
			// makes lighter ships respond faster: weight 0.5 eases at rate 4.
			shipRotation						= Vector3.Lerp (shipRotation, new Vector3 ((Move.y) * 30, Move.x * 10f, -Move.x * 30f), Time.deltaTime * 2 / weight);
		}
		ShipMesh.localEulerAngles				= shipRotation;

	}

	void OutaFuel(){

		if(!deathMusicPlayed){
			music.SetActive(false);
			mainCam.GetComponent<AudioSource>().Play();
			deathMusicPlayed					= true;
		}

		if(GetComponent<Rigidbody>()){
			velocity							= GetComponent<Rigidbody>().velocity;
		}
		
		// Without fuel, lift fades to zero while three times gravity pulls the ship down.
		lerps[3]								= Mathf.Lerp(lerps[3], 0, accels[3] * Time.deltaTime);

		if(gameObject.GetComponent<ConstantForce>()){
			GetComponent<ConstantForce>()		.relativeForce = new Vector3(lerps[2], lerps[3], lerps[1]) - new Vector3(0,gravity * 3,0);
			GetComponent<ConstantForce>().force	= hitForce;
		}
		
		hitForce								= Vector3.Lerp(hitForce, Vector3.zero, Time.deltaTime * bouncyness);
		
		transform.Rotate(0, Time.deltaTime * lerps[4], 0);

		if(transform.position.y < maxElevation - (elevationDistance)){
			airDense							= 1;
		}
		else if(transform.position.y < maxElevation){
			airDense							= (maxElevation - transform.position.y)/ elevationDistance;
		}
		else{
			airDense							= 0;
		}

		fuelDepleteTimer						+= Time.deltaTime;
		// After 5 seconds dry, the fade starts and death is set, which moves FixedUpdate to the
		// Death branch.
		if(fuelDepleteTimer >= 5 && !death && !black.fade){
			DeathFade();
			death								= true;
		}
	}


	void FixedUpdate () {
		mainCam.GetComponent<Camera>().backgroundColor = RenderSettings.fogColor;
		// Branch order decides the state: inactive, then out of fuel, then flying, then dying,
		// then landed. Death is checked before landed, so a dying ship never runs LandedControls.
		if(!activate){
			
			if(GetComponent<ConstantForce>()){
				GetComponent<ConstantForce>().relativeForce = Vector3.zero;
			}

			ShipMesh.localEulerAngles				= shipRotation;
			shipRotation						= Vector3.MoveTowards(shipRotation, Vector3.zero, Time.deltaTime * 20);
			hoverAudio				.enabled = false;
		}
		else if (fuelMeter <= 0 && !death){
			OutaFuel();
			mainCam.parent						= null;
			mainCam.position					= Vector3.MoveTowards(mainCam.position, transform.position, Time.deltaTime);
			mainCam.RotateAround(transform.position, Vector3.up, Time.deltaTime * 13);
			hoverAudio							.enabled = false;
		}
		else if(!death && !landed){
			NormalControls();
			deathSmoke.enableEmission = false;
			hoverAudio			.enabled = true;
			// Hover pitch rises with throttle and falls with weight; elev 1 at weight 0.5 gives
			// pitch 0.5.
			hoverAudio			.pitch = elev / weight / 4;
			hoverAudio			.volume = elev / 2;
		}
		else if(death){
			Death();
			hoverAudio				.enabled = false;
		}
		else if(landed){
			
			LandedControls();
			deathSmoke.enableEmission = false;
			hoverAudio				.enabled = false;
		}

		if(activate && !death && fuelMeter > 0){

		RaycastHit hitCam;
		// When terrain lies between the ship and the camera, the camera moves at 50 units per
		// second toward the point halfway to the hit. Otherwise it eases back to its chase pose,
		// or to a steeper 80-degree view while ternokaBattle is set.
		if(Physics.Raycast (transform.position, mainCam.position - transform.position, out hitCam, Mathf.Infinity) && hitCam.transform.tag == "Terrain" && hitCam.distance <= Vector3.Distance(transform.position, mainCam.position) * 2){
				mainCam.position = Vector3.MoveTowards(mainCam.position,
			                                           (transform.position + ((hitCam.point - transform.position)*0.5f)), 
			                                          Time.deltaTime * 50);
			}
			else if (ternokaBattle){
				mainCam.localEulerAngles				= new Vector3(mainCam.localEulerAngles.x, 0, 0);
				mainCam.localEulerAngles				= Vector3.Lerp(mainCam.localEulerAngles, new Vector3(80,0,0), Time.deltaTime);

				mainCam.localPosition				=	Vector3.MoveTowards(mainCam.localPosition, new Vector3(0,4,0), Time.deltaTime);
			}
			else{
			// Zeroing local yaw and roll first keeps the lerp on pitch only.
			mainCam.localEulerAngles				= new Vector3(mainCam.localEulerAngles.x, 0, 0);
			mainCam.localEulerAngles				= Vector3.Lerp(mainCam.localEulerAngles, new Vector3(60,0,0), Time.deltaTime);

			mainCam.localPosition				=	Vector3.MoveTowards(mainCam.localPosition, new Vector3(0,2.5f,-0.8f), Time.deltaTime);
			}
		}

		// Fuel adds to weight: initialWeight 0.5 with 6000 fuel gives 0.62. Weight is 0 until this
		// first runs.
		weight									= initialWeight + fuelMeter * 0.00002f;

		if(unlimited){
			fuelMeter							= maxFuel;
		}

	}
	
	void Update () {

		Engines();

		if(activate)
			ShipRot();
		if(death){
			GetComponent<Collider>().enabled 	= true;
			GetComponent<Collider>().isTrigger 	= true;
		}


		if(activate){
			// Burn rate scales with throttle, steering and their thruster ratings, then with
			// weight. elev 1 with thrusters.y 0.5 at weight 0.6 costs 1 * 6 * 0.6 * 2 = 7.2 per
			// second.
			fuelMeter							-= ((elev * (1 + (thrusters.y * 10)) + Mathf.Abs(Move.x) * (1 + (thrusters.x * 10))) * Time.deltaTime * weight * 2);
			// Fore and aft burn only applies in the air; with Move.y at 0, the reverse term costs
			// nothing.
			if(Move.y > 0 && !landed){
				fuelMeter						-= (Move.y * (1 + (thrusters.z * 10))) * Time.deltaTime * weight * 2;
			}
			else if(!landed){
				fuelMeter						-= (-Move.y * (1 + (thrusters.w * 10)))* Time.deltaTime * weight * 2;
			}
		}
		// Face areas of the ship over 10; a larger cross-section lowers the top speeds below.
		speedMults							= new Vector3(shipDim.y * shipDim.z, shipDim.x * shipDim.z, shipDim.y * shipDim.x)/10;

		if(!testing){
			// Example: with speedMults.z 0.5, thrusters.z 0.5 and weight 0.6, this gives (5000 -
			// 2000 + 200 + 1200) * 0.8 = 3520.
			speeds[0]							= ((5000 - (speedMults.z * 4000) + (thrusters.z * 1000 * (1 - weight)) + ((weight / 2) * 4000)) * 0.8f);
			speeds[1]							= ((3000 - (speedMults.z * 2000) + (thrusters.w * 1000 * (1 - weight)) + ((weight / 2) * 4000)) * 0.8f);
			speeds[2]							= -(500 - (speedMults.x * 250) + (thrusters.x * 1000 * (1 - weight)) + ((weight / 2) * 4000)) * 0.2f;
			speeds[3]							= (3000 - (speedMults.y * 2000) + (thrusters.y * 1000 * (1 - weight)) + ((weight / 2) * 4000)) * 0.8f;
			speeds[4]							= ((4 - (speedMults.x * 2) + 100 - ((1.1f - weight) * 65)) * 0.8f + thrusters.x) * 1.5f;
			
			// Heavier ships accelerate more slowly: weight 0.6 gives 15 * 0.25 = 3.75, multiplied
			// by (thruster * 10 + 1).
			accels[0]							= 15 * (1.1f - weight) * (1.1f - weight) * (thrusters.z * 10 + 1);
			accels[1]							= 15 * (1.1f - weight) * (1.1f - weight) * (thrusters.w * 10 + 1);
			accels[2]							= 15 * (1.1f - weight) * (1.1f - weight) * (thrusters.x * 10 + 1);
			accels[3]							= 15 * (1.1f - weight) * (1.1f - weight) * (thrusters.y * 10 + 1);
			accels[4]							= 15 * (1.1f - weight) * (1.1f - weight);

			// Tying gravity to a quarter of vertical speed means that at airDense 1, the ship
			// holds height once (elev - 0.5) * 2 = 0.25, so elev is about 0.625.
			gravity								= speeds[3] / 4;
		}

		if(Input.GetButtonDown("Start") && activate){
			
			if(pause){
				pause							= false;
			}
			else{
				pause							= true;
			}
		}

		if(pause)
		{
			// With timeScale 0, FixedUpdate stops but Update still runs, so the Start button can
			// still unpause.
			Time.timeScale						= 0;
		}
		else
		{
			Time.timeScale						= 1;
		}

		// The battle camera turns on inside the region y <= -440, z >= -65 and within 330 of the
		// planetoid, and turns off again in the same y and z band at 330 or more.
		if(planetoid && !ternokaBattle)
		{
			if(transform.position.y <= -440)
			{
				if(transform.position.z >= -65 && Vector3.Distance(transform.position, planetoid.position) <= 330)
				{
					ternokaBattle = true;
				}
			}
		}
		else if(planetoid && ternokaBattle)
		{
			if(transform.position.y <= -440)
			{
				if(transform.position.z >= -65 && Vector3.Distance(transform.position, planetoid.position) >= 330)
				{
					ternokaBattle = false;
				}
			}
		}


		// Keeps the meter at 0 or above; the dry-state checks elsewhere test for fuelMeter <= 0.
		if(fuelMeter < 0)
			fuelMeter							= 0;
	}
}
