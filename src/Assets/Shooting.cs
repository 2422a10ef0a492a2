/*
 * Drives the player ship's weapons each frame. Update reads the Fire3 button and a touch region,
 * takes the active weapon from the weapon-cycle GUI and calls one fire routine per weapon kind,
 * and each routine charges its cost to control.fuelMeter. Mount points come from the arrays on
 * functions, and a per-kind rotate index walks through them so that successive shots alternate
 * mounts. RayGet must run before a shot because it turns firePos toward the aim point. Holding the
 * missile weapon fills missileTargets through Lock, and releasing it spends those targets in
 * MissileFire, while FixedUpdate draws the scope and the lock markers.
 */
using UnityEngine;

public class Shooting : MonoBehaviour {
	public ShipControl control;
	public Transform targetScope;
	public GUITexture targeter;
	public float targeterSize;
	public Transform shipMesh;
	public ShipFunctions functions;
	public Vector3 targetLerp;
	public bool normal;
	public bool bomb;
	public bool gatlingGun;
	public bool laserBeam;
	public bool missile;
	public bool ultimate;
	public float basicCost;
	public float gatCost;
	public float bombCost;
	public float missileCost;
	/// <summary>
	/// Number of live entries at the front of missiles, kept up to date by the compaction pass in
	/// Update.
	/// </summary>
	public int misInt;
	public Transform[] missiles;
	/// <summary>
	/// Active weapon id: 1 basic, 2 bomb, 3 laser beam, 4 gatling, 5 missile, 6 ultimate, 0 none.
	/// </summary>
	public int selected;
	
	/// <summary>
	/// Count of filled slots at the front of missileTargets.
	/// </summary>
	public int lockedTargets;
	public Transform[] missileTargets;
	public GUITexture[] targetters;
	public GUITexture targetfab;
	public float targetBlink;
	
	//***BASIC***//
	public Transform firePos;
	public Rigidbody laser;
	public float normalTimer;
	
	//***GATLING***//
	public Rigidbody Gatlaser;
	public float shootTimer;
	public int gatRotate;
	public int basicRotate;
	public int missileRotate;
	public bool gatEnd;
	public float gatTimer;
	
	//***BOMB***//
	public Rigidbody bombfab;
	public GUITexture target;
	public int bombsRotate;
	public bool bombsDisabled;
	
	//***MISSILE***//
	public Rigidbody missileFab;
	public bool lockedOn;
	public Transform lockedOnEnemy;
	
	/// <summary>
	/// Aim shift as fractions of screen size, derived from the ship mesh's tilt in Update.
	/// </summary>
	public Vector2 aimOffset;
	
	//***WEAPON CYCLE***//
	public WeaponsCycle weaponGui;
	bool initialCheck;
	public bool clickFired;
	/// <summary>
	/// Previous frame's clickFired, used to detect when a touch starts and ends.
	/// </summary>
	public bool prevClickFired;
	public WeaponsCycle weaponBase;
	public tragetAiming targetAimer;
	public float aimerMult;
	public Shield shield;
	public float shieldCost;
	public bool shieldinit;
	public bool clickFire2;
	public bool clickFired2;
	public PauseScreen pauseScreen;
	/// <summary>
	/// All three arrays are sized to the missile mount count, so lock slot i, marker i and mount i
	/// share one index range. Each slot gets one hidden marker, unparented and placed at the
	/// origin.
	/// </summary>
	void Start () {
		
		
		shipMesh = control.ShipMesh;
		missileTargets = new Transform[functions.Missiles.Length];
		targetters = new GUITexture[missileTargets.Length];
		missiles = new Transform[missileTargets.Length];
		for (int i = 0; i < missileTargets.Length; i++){
			GUITexture newtarget = Instantiate(targetfab) as GUITexture;
			targetters.SetValue(newtarget, i);
			targetters[i].enabled = false;
			targetters[i].transform.parent = null;
			targetters[i].transform.position = Vector3.zero;
			targetters[i].transform.rotation = Quaternion.identity;
		}
		// Detached so that the absolute position written in FixedUpdate is not carried along by
		// the ship's transform.
		targetScope.parent = null;
		// These assignments replace whatever costs were set in the inspector.
		basicCost = 1;
		gatCost = 1f;
		bombCost = 20f;
		missileCost = 30f;
		
	}
	/// <summary>
	/// The sign of the mount child's local z scale picks the end of the mount, half a unit forward
	/// or back, where the shot appears. The light is set here, and Update fades it.
	/// </summary>
	void Shoot(){
		firePos.GetComponent<Light>().intensity = 2;
		firePos.GetComponent<Light>().range = 0.5f;
		if(functions.BasicLasers[basicRotate].GetChild(0).localScale.z > 0){
				
		firePos.position = functions.BasicLasers[basicRotate].position + functions.BasicLasers[basicRotate].TransformDirection(Vector3.forward)*.5f;
		
		}else{
			
		firePos.position = functions.BasicLasers[basicRotate].position + functions.BasicLasers[basicRotate].TransformDirection(Vector3.back)*.5f;
		}
		RayGet();
		Rigidbody newLaser = Instantiate(laser, firePos.position, firePos.rotation) as Rigidbody;
		newLaser.velocity = firePos.TransformDirection(Vector3.forward*150);
		firePos.GetComponent<AudioSource>().Play();
		firePos.GetComponent<AudioSource>().pitch = (Random.value*0.1f)+0.8f;
		// basicRotate wraps to 0 after the last mount, so shots alternate across mounts.
		if(basicRotate < functions.BasicLasers.Length - 1){
			basicRotate++;
		}else{
			basicRotate = 0;
		}
		control.fuelMeter -= basicCost;
			
	}
	
	/// <summary>
	/// Does not aim on its own. It uses firePos's current rotation, which Update sets with RayGet
	/// before calling Gatling.
	/// </summary>
	void ShootGat(){
		
		firePos.position = functions.Gats[gatRotate].gameObject.GetComponent<Gatling>().firePosition.position; 
		Rigidbody newLaser = Instantiate(Gatlaser, firePos.position, firePos.rotation) as Rigidbody;
		newLaser.velocity = firePos.TransformDirection(Vector3.forward*80);
		functions.Gats[gatRotate].GetComponent<GatlingGun>().flare.enabled = true;
		if(gatRotate == functions.Gats.Length - 1){
			gatRotate = 0;
		}else{
			gatRotate++;
		}
		
	}
	
	/// <summary>
	/// Every gun spins up, but only the first gun's rotation reaching 500 opens fire.
	/// </summary>
	void Gatling(){
		for (int i = 0; i < functions.Gats.Length; i++){
			
			functions.Gats[i].GetComponent<GatlingGun>().activate = true;
		}
		
		if(functions.Gats[0].GetComponent<GatlingGun>().rotation >= 500){
			
			// The timer is scaled by gun count, so each gun fires about every 0.2 s. With 3 guns a
			// shot leaves roughly every 0.067 s and the shots cycle the mounts.
			shootTimer += Time.deltaTime * functions.Gats.Length;
			if(shootTimer >= 0.2f){
				ShootGat();
				control.fuelMeter -= gatCost;
				shootTimer = 0;
			}
		}
	}
	
	void LaserBeam(){
		for (int i = 0; i < functions.Beams.Length; i++){
			LaserBeamGun beam = functions.Beams[i].gameObject.GetComponent<LaserBeamGun>();
			beam.actvate = true;
			
			// Unlike RayGet, this ray adds the targetAimer offset scaled by aimerMult. The point
			// 5,000,000 units along the ray makes every beam converge on the aim direction.
			Ray ray = Camera.main.ScreenPointToRay (new Vector3((Screen.width/2) + (aimOffset.x*Screen.width), Screen.height *0.75f + (aimOffset.y*Screen.height),0) + new Vector3(targetAimer.values.x *Screen.width ,targetAimer.values.y * Screen.height,0) * aimerMult);
			// Mounts with a negative world x scale are mirrored, so their LookAt rotation is
			// corrected by negating z and w.
			if(beam.laserBeam.transform.lossyScale.x < 0){
				beam.laserBeam.transform.LookAt(ray.GetPoint(5000000f));
				beam.laserBeam.transform.rotation = new Quaternion(beam.laserBeam.transform.rotation.x, beam.laserBeam.transform.rotation.y, -beam.laserBeam.transform.rotation.z, -beam.laserBeam.transform.rotation.w);
			}else{
				beam.laserBeam.transform.LookAt(ray.GetPoint(5000000f));
			}
			
		}
	}
	
	void BombFire(){
		// && binds tighter than ||, so the bomb charges while the button or the touch is held and
		// the mount's cooldown is at least 1.
		if(Input.GetButton("Fire3") && functions.Bombs[bombsRotate].GetComponent<BombPart>().cooldown >= 1 || clickFired && functions.Bombs[bombsRotate].GetComponent<BombPart>().cooldown >= 1){
			functions.Bombs[bombsRotate].GetComponent<BombPart>().activate = true;
		}else{
			functions.Bombs[bombsRotate].GetComponent<BombPart>().activate = false;
		}
		// Fires only on release, meaning a button-up or a touch that ended this frame, and only
		// when the charge has reached 20. A shorter charge releases without firing.
		if(functions.Bombs[bombsRotate].GetComponent<BombPart>().chargeSize >= 20 && Input.GetButtonUp("Fire3") || functions.Bombs[bombsRotate].GetComponent<BombPart>().chargeSize >= 20 && !clickFired && prevClickFired){
			RayGet();
			firePos.position = functions.Bombs[bombsRotate].position;
			Rigidbody newBomb = Instantiate(bombfab, firePos.position, firePos.rotation) as Rigidbody;
			newBomb.velocity = firePos.TransformDirection(Vector3.forward*60);
			functions.Bombs[bombsRotate].GetComponent<BombPart>().cooldown = 0;
			functions.Bombs[bombsRotate].GetComponent<BombPart>().activate = false;
			bombsRotate ++;
			if(bombsRotate >= functions.Bombs.Length){
				bombsRotate = 0;
			}
			control.fuelMeter -= bombCost;
		}

	}
	
	/// <summary>
	/// With locks, each locked target i gets one homing missile from mount i. With no locks, a
	/// single missile with no target leaves the next mount in turn and inherits the ship's
	/// velocity.
	/// </summary>
	void MissileFire(){
		if(lockedTargets > 0){
			for (int i = 0; i < lockedTargets; i++){
				// A shot is skipped if there is no mount for that index or no free tracking slot.
				// With 3 slots, misInt 2 and 2 locks, only the first missile fires.
				if(i < functions.Missiles.Length && misInt < missiles.Length){
					firePos.position = functions.Missiles[i].position;
					functions.Missiles[i].SendMessage("Fire");
					Rigidbody newMissile = Instantiate(missileFab, firePos.position, firePos.rotation) as Rigidbody;
					newMissile.velocity = firePos.TransformDirection(Vector3.forward*20);
					newMissile.gameObject.GetComponent<Missile>().target = missileTargets[i];
					missiles[misInt] = newMissile.transform;
					misInt++;
					control.fuelMeter -= missileCost;
				}
			}
		}else{
			if(misInt < missiles.Length){
				firePos.position = functions.Missiles[missileRotate].position;
				functions.Missiles[missileRotate].SendMessage("Fire");
				Rigidbody newMissile = Instantiate(missileFab, firePos.position, firePos.rotation) as Rigidbody;
				newMissile.velocity = firePos.TransformDirection(Vector3.forward*20) + GetComponent<Rigidbody>().velocity;
				missiles[misInt] = newMissile.transform;
				misInt++;
				missileRotate ++;
				if(missileRotate >= functions.Missiles.Length){
					missileRotate = 0;
				}
				control.fuelMeter -= missileCost;
			}
		}
	}
	
	void Lock(){
		RayGet();
		RaycastHit hit;
		if(lockedTargets > 0){
			// Fills a null slot from the entry just after it, so a destroyed target does not leave
			// a gap ahead of later locks.
			for (int i = 1; i < missileTargets.Length; i++){
				if(missileTargets[i-1] == null && missileTargets[i] != null){
					missileTargets.SetValue(missileTargets[i], i-1);
				}
			}
		}
		
		// Four parallel rays, offset one unit up, down, right and left of firePos, widen the catch
		// area. Short-circuiting leaves hit holding the first ray that struck something.
		if(Physics.Raycast(firePos.position + firePos.TransformDirection(Vector3.up), firePos.TransformDirection(Vector3.forward), out hit, Mathf.Infinity) || Physics.Raycast(firePos.position + firePos.TransformDirection(Vector3.down), firePos.TransformDirection(Vector3.forward), out hit, Mathf.Infinity) || Physics.Raycast(firePos.position + firePos.TransformDirection(Vector3.right), firePos.TransformDirection(Vector3.forward), out hit, Mathf.Infinity) || Physics.Raycast(firePos.position + firePos.TransformDirection(Vector3.left), firePos.TransformDirection(Vector3.forward), out hit, Mathf.Infinity)){
			if(hit.collider.tag == "Enemy"){
				if(lockedTargets > 0){
					bool exists = false;
					for (int i = 0; i < missileTargets.Length; i++){
						// A target that is already locked is never added twice.
						if(hit.transform == missileTargets[i]){
							exists = true;
						}
					}
					if(!exists){
						if(lockedTargets < missileTargets.Length){
							missileTargets.SetValue(hit.transform,lockedTargets);
							targetters[lockedTargets].GetComponent<AudioSource>().Play();
							lockedTargets ++;
						}else{
							// When every slot is full, the oldest lock at index 0 is dropped and
							// the new one goes last.
							for (int i = 1; i < lockedTargets; i++){
								missileTargets.SetValue(missileTargets[i],i-1);
							}
							missileTargets.SetValue(hit.transform,lockedTargets-1);
						}
					}
				}else{
					missileTargets.SetValue(hit.transform,0);
					targetters[0].GetComponent<AudioSource>().Play();
					lockedTargets = 1;
				}
				Debug.DrawLine(firePos.position, hit.point, Color.green);
			}else{
				Debug.DrawLine(firePos.position, hit.point, Color.red);
			}
		}
	}
	/// <summary>
	/// Moves selected forward one step past a weapon kind that is absent, wraps values above 5 to
	/// 1, and gives 0 when no weapon exists.
	/// </summary>
	void Selection(){
		
		switch(selected){
			case 1:
				if(normal == false){
					selected ++;
				}
			break;
			
			case 2:
				if(bomb == false){
					selected ++;
				}
			break;
			
			case 3:
				if(gatlingGun == false){
					selected ++;
				}
			break;
			
			case 4:
				if(laserBeam == false){
					selected ++;
				}
			break;
			
			case 5:
				if(missile == false){
					selected ++;
				}
			break;
		}
		if(selected > 5){
			selected = 1;
		}
		if(normal == false && bomb == false && gatlingGun == false && laserBeam == false && missile == false){
			selected = 0;
		}
	}
	void RayGet(){
		// The aim point sits at the horizontal centre and 75% of screen height, shifted by
		// aimOffset. On a 1920x1080 screen with aimOffset (0.1, 0) it lands at pixel (1152, 810).
		Ray ray = Camera.main.ScreenPointToRay (new Vector3((Screen.width/2) + (aimOffset.x*Screen.width), Screen.height *0.75f + (aimOffset.y*Screen.height),0));
		firePos.LookAt(ray.GetPoint(5000000f));
	}
	void Update () {
		
		// clickFired is true while any touch lies in the baseSize square at the bottom-right
		// corner, since touch y starts at the bottom. Touches are ignored during shield or pause.
		clickFired = false;
		if(Input.touchCount > 0 && !shield.active && !control.pause){
			Touch[] myTouches = Input.touches;
			for(var i = 0;i < Input.touchCount;++i){
					if(myTouches[i].position.x >= Screen.width - weaponBase.baseSize){
						if(myTouches[i].position.y <= weaponBase.baseSize){
								clickFired = true;
						}
					}
				}
		}
		if(shield.active){
			// The shield drains sqrt(maxSize)*10 fuel per second plus a one-off sqrt(maxSize)*2 on
			// the frame it turns on. With maxSize 4 that is 20 per second and 4 up front, and
			// shieldinit re-arms while the shield is off.
			control.fuelMeter -= Mathf.Sqrt(shield.maxSize)*10 * Time.deltaTime;
			clickFired = false;
			if(shieldinit){
				control.fuelMeter -= Mathf.Sqrt(shield.maxSize) * 2;
				shieldinit = false;
			}
		}else{
			shieldinit = true;
		}
		// The availability flags are refreshed near the end of Update, so the GUI sees the
		// previous frame's values.
		weaponGui.normal = normal;
		weaponGui.bomb = bomb;
		weaponGui.beam = laserBeam;
		weaponGui.missile = missile;
		weaponGui.gat = gatlingGun;
		weaponGui.ultimate = ultimate;
		if(control.activate && !control.death){
			target.enabled = true;	
		}else{
			target.enabled = false;
		}
		if(weaponGui.available.Length > 0 && control.fuelMeter > 0 && control.activate){
			// weaponGui.selected is 1-based. Without fuel, without weapons or while control is
			// inactive, selected drops to 0.
			selected = weaponGui.available[weaponGui.selected-1];
		}else{
			selected = 0;
		}
		// Angles above 180 are read as negative, so 350 becomes -10. Yaw is scaled by 0.02, so a
		// 10 degree yaw shifts the aim by 0.2 of the screen width.
		if(shipMesh.localEulerAngles.y > 180){
			aimOffset = new Vector2((shipMesh.localEulerAngles.y-360)*0.02f,aimOffset.y);
		}else{
			aimOffset = new Vector2(-(-(shipMesh.localEulerAngles.y)*0.02f),aimOffset.y);
		}
		// Pitch uses 0.008 below zero and 0.007 above it. A pitch of 350 gives an offset of -0.08.
		if(shipMesh.localEulerAngles.x > 180){
			aimOffset = new Vector2(aimOffset.x, (shipMesh.localEulerAngles.x-360)*0.008f);
		}else{
			aimOffset = new Vector2(aimOffset.x, (shipMesh.localEulerAngles.x)*0.007f);
		}
		// Missiles launch on release, but only once the targeter has fully grown to 40. The locks
		// and markers are then cleared.
		if(Input.GetButtonUp("Fire3") && selected == 5 && targeterSize >= 40 && !shield.active || !clickFired && prevClickFired && selected == 5 && targeterSize >= 40 && !shield.active){
			MissileFire();
			lockedTargets = 0;
			for (int i = 0; i < missileTargets.Length; i++){
				missileTargets[i] = null;
				targetters[i].enabled = false;
			}
		}
		//missiles
		if(misInt > 0){
			int j = 0;
			for (int i = 0; i < missiles.Length; i++){
				if(missiles[i] != null){
					if(missiles[i].gameObject.GetComponent<Missile>().hit){
						missiles[i] = null;
						for (int x = i; x < missiles.Length - 1; x++){
							missiles[x] = missiles[x+1];
						}
						missiles[missiles.Length - 1] = null;
						i--;
					}else{
						if(missiles[i]!=null){
							j++;
						}
					}
				}
			}
			misInt = j;
		}
		
		//basic
		
		if(Input.GetButtonDown("Fire3") && selected == 1 && !pauseScreen.pause && !shield.active && !control.death || clickFired && !prevClickFired && selected == 1 && !pauseScreen.pause && !shield.active && !control.death){
			Shoot();
		}
		
		//targets
		targeter.pixelInset = new Rect(-targeterSize/2,-targeterSize/2,targeterSize,targeterSize);
		if(clickFired && selected == 6 && !shield.active || Input.GetButton("Fire3") && selected == 6 && !shield.active){
			for (int i = 0; i < functions.Ultimates.Length;i ++){
				functions.Ultimates[i].GetComponent<Ultimate>().firing = true;
			}
		}else{
			for (int i = 0; i < functions.Ultimates.Length;i ++){
				functions.Ultimates[i].GetComponent<Ultimate>().firing = false;
			}
		}
		// Holding with missiles selected grows the targeter to 40 at 100 per second, about 0.1 s
		// from 30. After that Lock runs every frame, and the colour blinks lighter for about a
		// third of each 0.31 s sine cycle.
		if(clickFired && selected == 5 && !shield.active || Input.GetButton("Fire3") && selected == 5 && !shield.active){
			targeterSize = Mathf.MoveTowards(targeterSize,40,Time.deltaTime*100);
			if(targeterSize >= 40){
				
				Lock();
				float blinker = Mathf.Sin(Time.time * 20);
				if(blinker >= 0.5f){
					targeter.color = new Color(1,0.5f, 0.5f, 1);
				}else{
					targeter.color = new Color(1,0.2f, 0.2f, 1);
				}
			}
		}else{
			// When not holding, all locks are forgotten and the targeter eases back to 30, or to 0
			// for the ultimate.
			for (int i = 0; i < missileTargets.Length; i++){
				missileTargets[i] = null;
			}
			targeter.color = new Color(1,1, 1, 0.7f);
			if(selected != 6){
				targeterSize = Mathf.MoveTowards(targeterSize,30,Time.deltaTime*60);
			}else{
				targeterSize = Mathf.MoveTowards(targeterSize,0,Time.deltaTime*120);
			}
		}
		if(clickFired && selected == 3 || Input.GetButton("Fire3") && selected == 3){
			RayGet();
			if(laserBeam && selected == 3){
				LaserBeam();
			}
		}else{
			for (int i = 0; i < functions.Beams.Length; i++){
				functions.Beams[i].gameObject.GetComponent<LaserBeamGun>().actvate = false;
			}
		}
		if(Input.GetButton("Fire3") && selected == 4 && !shield.active || clickFired && selected == 4 && !shield.active){
			RayGet();
			
			if(gatlingGun && selected == 4){
				Gatling();
			}
			gatTimer += Time.deltaTime;
			if (gatTimer >= functions.Gats.Length * 3){
				gatTimer = 0;
			}
			gatEnd = false;
		}else if(gatEnd == false){
			for (int i = 0; i < functions.Gats.Length; i++){
				functions.Gats[i].GetComponent<GatlingGun>().activate = false;
			}
			gatEnd = true;
			gatTimer = 0;
		}
		//bomb
		if(bomb && selected == 2){
			BombFire();
			bombsDisabled = false;
		}else if(bombsDisabled == false){
			for (int i = 0; i < functions.Bombs.Length; i++){
				functions.Bombs[i].GetComponent<BombPart>().activate = false;
			}
			bombsDisabled = true;
		}
		//light
		if(firePos.GetComponent<Light>().intensity > 0){
			firePos.GetComponent<Light>().intensity -= Time.deltaTime*8;
			firePos.GetComponent<Light>().range += Time.deltaTime*2;
			firePos.GetComponent<Light>().enabled = true;
		}else{
			firePos.GetComponent<Light>().intensity = 0;
			firePos.GetComponent<Light>().enabled = false;
		}
		
		// A weapon kind counts as available exactly when the ship has at least one mount for it.
		if(functions.BasicLasers.Length > 0){
			normal = true;
		}else{
			normal = false;
		}
		
		if(functions.Beams.Length > 0){
			laserBeam = true;
		}else{
			laserBeam = false;
		}
		
		if(functions.Bombs.Length > 0){
			bomb = true;
		}else{
			bomb = false;
		}
		
		if(functions.Gats.Length > 0){
			gatlingGun = true;
		}else{
			gatlingGun = false;
		}
		
		if(functions.Missiles.Length > 0){
			missile = true;
		}else{
			missile = false;
		}
		
		if(functions.Ultimates.Length > 0){
			ultimate = true;
		}else{
			ultimate = false;
		}
		
		if(Input.GetButtonDown("Select")){
			// Cycles weaponGui.selected through 1 to available.Length.
			if(weaponGui.selected < weaponGui.available.Length){
				weaponGui.selected ++;
			}else{
				weaponGui.selected = 1;
			 }
		}
		
		
		if(!initialCheck){
			initialCheck = true;
		}
		
		// Must stay last so that the edge tests earlier in the next frame compare against this
		// frame.
		prevClickFired = clickFired;
	}
	void FixedUpdate () {
		// The scope uses the same screen-fraction aim point as LaserBeam's ray.
		targetLerp = Vector3.Lerp(targetLerp,new Vector3(0.5f+aimOffset.x,0.75f+aimOffset.y,0)+ new Vector3(targetAimer.values.x,targetAimer.values.y,0) * aimerMult, Time.deltaTime*50);
		targetScope.position = targetLerp;
		targetScope.position = new Vector3(0.5f+aimOffset.x,0.75f+aimOffset.y,0)+ new Vector3(targetAimer.values.x,targetAimer.values.y,0) * aimerMult;
		if(lockedTargets > 0){
			targetBlink = Mathf.Sin(Time.time * 200);
			// Each marker is centred on its target's screen position at its existing size. Empty
			// slots hide their marker.
			for (int i = 0; i < missileTargets.Length; i++){
				if(missileTargets[i]){
					targetters[i].enabled = true;
					Vector3 pos = Camera.main.WorldToScreenPoint(missileTargets[i].position);
					targetters[i].pixelInset = new Rect(pos.x -targetters[i].pixelInset.width/2, pos.y -targetters[i].pixelInset.height/2, targetters[i].pixelInset.width,targetters[i].pixelInset.height);
					targetters[i].color = new Color(1,targetBlink/2,targetBlink/2,0.75f);
				}else{
					targetters[i].enabled = false;
				}
			}
		}else{
			for (int i = 0; i < missileTargets.Length; i++){
				targetters[i].enabled = false;
			}
		}
		clickFire2 = false;
		if(Input.touchCount > 0 && !shield.active && !control.pause){
			Touch[] myTouches = Input.touches;
			
			for(var i = 0;i < Input.touchCount;++i){
				if(myTouches[i].position.x >= Screen.width - weaponBase.baseSize){
					if(myTouches[i].position.y <= weaponBase.baseSize){
						clickFire2 = true;
					}
				}
			}
			if(!clickFire2){
				clickFired2 = false;
			}
		}else{
			clickFired2 = false;
		}
	}
}
