/*
 * Drives a charge-and-release beam weapon. While firing is held, Update grows up to four charge
 * meshes, raises the charging sound and speeds up the orb texture scroll. On release after a full
 * charge, it picks a target with ClosesEnemy and checkChildren, raycasts, stretches the shot
 * transform to the aim point and sends Hit to a struck enemy. Each frame Update chooses one of
 * three branches (charging, release, idle) from the shared flags firing, activate, shoot and
 * activated. Start must have copied the materials before Update writes to them.
 */
using UnityEngine;

public class Ultimate : MonoBehaviour {
	/// <summary>
	/// Read each frame: while true and fired is false, Update keeps activate on; letting it go
	/// decides between shooting and cancelling.
	/// </summary>
	public	bool firing;
	public	bool fired;
    public  ShipControl shipControl;
    public  bool applyParent;

	public	Transform cam;
	public	Transform closeEnemy;
	
	public	bool	activate;
	public	bool	activated;
	
	public	Animation anim;
	/// <summary>
	/// Four charge meshes are indexed: 0 to 2 spin and grow while charging, and 3 is the burst
	/// whose x scale also sets the light range; scales holds the charging target size for each
	/// index.
	/// </summary>
	public	Transform[]	charges;
	public	float[]		scales;
	
	/// <summary>
	/// Rises from 0 toward exactly 4 at 4 per second, so a full charge takes one second; the
	/// release checks compare with 4 exactly, which MoveTowards reaches without overshoot.
	/// </summary>
	public	float	chargeTimer = 0;
	/// <summary>
	/// Number of charges currently growing; it steps up by one whenever chargeTimer passes it, e.g.
	/// timer 0.1 makes it 1 and timer 1.2 makes it 2, and at timer 4 it reaches 4, so charges[3]
	/// grows too.
	/// </summary>
	public	float	chargeInt;

	public	bool	shoot;
	
	public	Renderer orb;
	public	Renderer orbGlow;
	public	Material orbM;

	/// <summary>
	/// Scroll position of the orb texture, kept at or below 1 by subtracting 1 whenever it passes
	/// 1.
	/// </summary>
	public	float	offset = 0;
	public	float	offsetSpeed = 0;

	public	AudioSource chargingAudio;
	public	AudioSource chargeAudio;
	public	bool		chargeAudPlayed;

	public	AudioSource	shotAudio;
	public	bool		shotPlayed;

	public	Transform shot;
	public	Renderer[] elecs;
	public	Material elecM;
	
	public	Vector3		AimPosition;
	/// <summary>
	/// Alpha of the shared electric material; set to 1 when a shot goes off, then fades to 0 at 1
	/// per second during release and 2 per second when idle.
	/// </summary>
	public	float		elecAlph;

	public	Light orbLight;
	
	public Transform enemies;

	/// <summary>
	/// Requires at least four charges and two elecs. The orb and electric materials are replaced by
	/// instantiated copies, so later tint and offset writes reach only these renderers, with
	/// elecs[0] and elecs[1] sharing one copy. The idle clip starts at a random point of its
	/// length. Enemies and ShipControl are looked up by name and stay unset when absent.
	/// </summary>
	void Start(){
		for(int i = 0; i < 4; i++){
			charges[i].localScale = Vector3.zero;
		}

		orbM = (Material)Instantiate(orb.material);
		
		orb.material = orbM;
		orbM.SetColor("_TintColor", new Color(1f , 0.5f , 1f , 1));
		orbGlow.material.SetColor("_TintColor", new Color(1f , 0.5f , 1f , 1));

		cam = Camera.main.transform;

		anim["Idle"].time = anim["Idle"].length * Random.value;
		
		elecM = (Material)Instantiate(elecs[0].material);
		elecs[0].material = elecM;
		elecs[1].material = elecM;

		if(GameObject.Find("Enemies"))
			enemies = GameObject.Find("Enemies").transform;
			
		if(GameObject.Find("ShipControl"))
			shipControl = GameObject.Find("ShipControl").GetComponent<ShipControl>();
	}
	
	/// <summary>
	/// Chooses AimPosition for a shot. It starts 200 units straight ahead of the ship; then any
	/// candidate nearer to shot than the current aim and within 200 of shot replaces it, so the
	/// nearest qualifying candidate wins. Which objects count as candidates depends on the loaded
	/// scene name; in Ternok an object named Eye, when found, overrides the result regardless of
	/// distance.
	/// </summary>
	void ClosesEnemy(){
        
        shot.localEulerAngles = Vector3.zero;
        // Precondition: shipControl must have been found in Start.
        AimPosition = shipControl.transform.position + shipControl.transform.TransformDirection(Vector3.forward) * 200;

		if(enemies)
			checkChildren(enemies);

        if (Application.loadedLevelName == "Alenthia2")
            if (GameObject.Find("Eye"))
            {

                var target = GameObject.Find("Eye");
                if (target.tag == "Enemy" && target.GetComponent<Collider>())
                {
                    if (Vector3.Distance(target.transform.position, shot.position) < Vector3.Distance(AimPosition, shot.position)
                        && Vector3.Distance(target.transform.position, shot.position) < 200)
                        AimPosition = target.transform.position;
                }

            }

        if (Application.loadedLevelName == "Sek2")
            if (GameObject.Find("Shell"))
            {
                checkChildren(GameObject.Find("Shell").transform);
            }

        if (Application.loadedLevelName == "Sek2")
            if (GameObject.Find("HeadExtra"))
            {

                var target = GameObject.Find("HeadExtra");
                if (target.tag == "Enemy" && target.GetComponent<Collider>())
                {
                    if (Vector3.Distance(target.transform.position, shot.position) < Vector3.Distance(AimPosition, shot.position)
                        && Vector3.Distance(target.transform.position, shot.position) < 200)
                        AimPosition = target.transform.position;
                }

            }

        if (Application.loadedLevelName == "Keplar2")
        {
            // Scans the scene's GameObjects; names containing WeakPoint or Orb that are also
            // tagged Enemy are candidates.
            var allObjects = FindObjectsOfType(typeof(GameObject)) as GameObject[];

            for (int i = 0; i < allObjects.Length; i++)
            {
                if (allObjects[i].name.Contains("WeakPoint") && allObjects[i].tag == "Enemy")
                    if (Vector3.Distance(allObjects[i].transform.position, shot.position) < Vector3.Distance(AimPosition, shot.position)
                        && Vector3.Distance(allObjects[i].transform.position, shot.position) < 200)
                        AimPosition = allObjects[i].transform.position;

                if (allObjects[i].name.Contains("Orb") && allObjects[i].tag == "Enemy")
                    if (Vector3.Distance(allObjects[i].transform.position, shot.position) < Vector3.Distance(AimPosition, shot.position)
                        && Vector3.Distance(allObjects[i].transform.position, shot.position) < 200)
                        AimPosition = allObjects[i].transform.position;
            }

        }

        if (Application.loadedLevelName == "Veloni")
        {
            var allObjects = FindObjectsOfType(typeof(GameObject)) as GameObject[];

            for (int i = 0; i < allObjects.Length; i++)
            {
                if (allObjects[i].tag == "Enemy")
                    if (Vector3.Distance(allObjects[i].transform.position, shot.position) < Vector3.Distance(AimPosition, shot.position)
                        && Vector3.Distance(allObjects[i].transform.position, shot.position) < 200)
                        AimPosition = allObjects[i].transform.position;
            }

        }

        if (Application.loadedLevelName == "Ternok")
        {
            var allObjects = FindObjectsOfType(typeof(GameObject)) as GameObject[];

            for (int i = 0; i < allObjects.Length; i++)
            {
                // Here the tag is not checked; any name containing TentacleCollide counts.
                if (allObjects[i].name.Contains("TentacleCollide"))
                    if (Vector3.Distance(allObjects[i].transform.position, shot.position) < Vector3.Distance(AimPosition, shot.position)
                        && Vector3.Distance(allObjects[i].transform.position, shot.position) < 200)
                        AimPosition = allObjects[i].transform.position;
            }

            if (GameObject.Find("Eye"))
                AimPosition = GameObject.Find("Eye").transform.position; 
            
        
        }
	}


    /// <summary>
    /// Walks the hierarchy under parent depth-first. An active child tagged Enemy that has a
    /// Collider is a candidate, tested by the same nearer-and-within-200 rule. Any other active
    /// child that is tagged Enemy or Terrain, or has Enemy in its name, is treated as a group and
    /// searched recursively. Inactive children and their subtrees are skipped.
    /// </summary>
    void checkChildren(Transform parent)
    {

        for (int i = 0; i < parent.childCount; i++)
		{
            if (parent.GetChild(i).gameObject.activeSelf && parent.GetChild(i).tag == "Enemy" && parent.GetChild(i).gameObject.GetComponent<Collider>())
            {
                if (Vector3.Distance(parent.GetChild(i).position, shot.position) < Vector3.Distance(AimPosition, shot.position)
                    && Vector3.Distance(parent.GetChild(i).position, shot.position) < 200)
                    AimPosition = parent.GetChild(i).position;
            }
            else if (parent.GetChild(i).gameObject.activeSelf && (parent.GetChild(i).name.Contains("Enemy") 
                || parent.GetChild(i).tag == "Enemy" || parent.GetChild(i).tag == "Terrain"))
			{
                checkChildren(parent.GetChild(i));
			}
        }
    }

	void Update () {
		
		orbGlow.transform.LookAt(cam);

		// Scroll speed follows offsetSpeed, which heads for 2 while charging, 0.5 after release
		// and 0 when idle.
		offset+= offsetSpeed * Time.deltaTime;
		if(offset > 1){
			offset --;
		}
		orbM.mainTextureOffset = new Vector2(0 , offset);

		for(int i = 0; i < 3; i++){
			charges[i].localEulerAngles += new Vector3(0f , 0f , Time.deltaTime * 300);
		}
		
		if(firing && !fired){
			activate = true;
		}

		// Release with a full charge (timer exactly 4) starts the shot; release earlier with no
		// shot in progress cancels, and the idle branch then resets the timer.
		if(!firing && chargeTimer == 4){
			shoot = true;
		}else
		if(!firing && chargeTimer != 4 && !shoot){
			activate = false;
		}

		// Charging branch. activated blocks it after a shot until offsetSpeed has decayed to 0, so
		// holding fire again cannot restart charging at once.
		if(activate && !shoot && !activated){
			chargeTimer = Mathf.MoveTowards(chargeTimer, 4f, Time.deltaTime * 4);
			
			if(chargeTimer > chargeInt){
				chargeInt ++;
			}
			
			for(int i = 0; i < chargeInt; i++){
				charges[i].localScale = Vector3.Lerp(charges[i].localScale, Vector3.one * scales[i], Time.deltaTime);			
			}
			
			anim.CrossFade("Shoot", 0.5f);
			
			if(!chargeAudPlayed){
				chargeAudio.Play();
				chargeAudPlayed = true;
				chargingAudio.pitch = 1;
			}
			
			chargingAudio.volume = Mathf.MoveTowards(chargingAudio.volume , 0.2f , Time.deltaTime / 2f);
			chargingAudio.pitch = Mathf.MoveTowards(chargingAudio.pitch , 4f , Time.deltaTime * 4);
			offsetSpeed = Mathf.MoveTowards(offsetSpeed , 2f , Time.deltaTime * 2);
			
			// Keeps the beam at the orb and pointed at the last aim while charging.
			shot.position = orb.transform.position;
			shot.LookAt(AimPosition);
	
		}else
		if(activate && shoot){
			
			// Release branch: it lasts until ShootEnd is half played, then clears activate and
			// shoot so that the next frame goes idle.
			anim.CrossFade("ShootEnd");
			
			if(anim["ShootEnd"].time >= anim["ShootEnd"].length / 2){
				activate = false;
				shoot = false;
				anim["Idle"].time = anim["Idle"].length * Random.value;
			}
			
			for(int i = 0; i < 3; i++){
				charges[i].localScale = Vector3.Lerp(charges[i].localScale , Vector3.zero , Time.deltaTime * 5);
			}
			
			charges[3].localScale = Vector3.Lerp(charges[3].localScale , Vector3.one * 1 , Time.deltaTime * 10);
	
			// Hit detection runs once per shot: shotPlayed is false only on the first release
			// frame and is cleared again in the idle branch.
			if(!shotPlayed){
				charges[3].localScale = Vector3.one * 1.5f;
				shotAudio.Play();
				shotAudio.pitch = Random.value /2 + 0.8f;
				shotPlayed = true;
                elecAlph = 1;

                ClosesEnemy();              
                
                shot.LookAt(AimPosition);
				
				RaycastHit hit;
				// Casts a 200-unit ray along the aimed shot. The tag picks the beam width (Terrain
				// 30, Enemy 50, other 20). Terrain or Enemy hits move the aim to the hit point,
				// and an Enemy also receives Hit with 100.
				if(Physics.Raycast(shot.position , shot.TransformDirection(Vector3.forward) , out hit , 200)){
					if(hit.transform.tag == "Terrain"){
						shot.localScale = new Vector3(30,30, hit.distance*10);
						AimPosition = hit.point;
					}else
					if(hit.transform.tag == "Enemy"){
						shot.localScale = new Vector3(50,50, hit.distance*10);
						AimPosition = hit.point;
						hit.transform.SendMessage("Hit" , 100f);
					}else{
						shot.localScale = new Vector3(20,20, hit.distance*10);
					}
				}else{
					shot.localScale = new Vector3(20,20, 200 );
				}	
			}
			
			chargingAudio.volume = Mathf.MoveTowards(chargingAudio.volume , 0 , Time.deltaTime * 20f);
			chargingAudio.pitch = Mathf.MoveTowards(chargingAudio.pitch , 1f , Time.deltaTime * 20f);
			offsetSpeed = Mathf.MoveTowards(offsetSpeed , 0.5f , Time.deltaTime * 2);
			
			// Beam length is the z scale, ten scale units per unit of distance, recomputed each
			// frame from AimPosition; e.g. an aim 15 units away gives z 150. This replaces the z
			// set in the raycast block.
			shot.localScale = new Vector3 (shot.localScale.x , shot.localScale.y , Vector3.Distance(shot.position,AimPosition) * 10);

			// Width eases back to 20 at rate 4 per second.
			shot.localScale = Vector3.Lerp(shot.localScale , new Vector3(20,20,shot.localScale.z) , Time.deltaTime * 4);
			
			shot.position = orb.transform.position;
			shot.LookAt(AimPosition);
			
			// Cleared so that after this branch ends, a released trigger does not see a full
			// charge and fire again.
			chargeTimer = 0;

			elecM.mainTextureOffset += new Vector2(0 , Time.deltaTime * 2);
			// The electric texture repeats once per 20 units of beam scale, e.g. z 150 gives 7.5
			// repeats, keeping the pattern density constant as the beam stretches.
			elecM.mainTextureScale = new Vector2(1 , shot.localScale.z / 20);

			elecM.SetColor("_TintColor" , new Color(1f , 0.5f , 1f , elecAlph));

			elecAlph = Mathf.MoveTowards(elecAlph, 0 , Time.deltaTime);

			elecM.SetColor("_TintColor" , new Color(1f , 0.5f , 1f , elecAlph));

			// Marks that a shot happened; cleared only once offsetSpeed reaches 0 below.
			activated = true;
			
		}else{
			// Idle branch: resets the charge count and timer, shrinks all four charges and the
			// beam width, fades the sound and electric alpha, and re-arms the one-shot audio and
			// hit flags.
			chargeInt = 0;
			chargeTimer = 0;
			anim.CrossFade("Idle");
			for(int i = 0; i < 4; i++)
				charges[i].localScale = Vector3.Lerp(charges[i].localScale , Vector3.zero , Time.deltaTime * 5);

			
			chargeAudPlayed = false;
			shotPlayed = false;
			
			chargingAudio.volume = Mathf.MoveTowards(chargingAudio.volume , 0 , Time.deltaTime / 10f);
			chargingAudio.pitch = Mathf.MoveTowards(chargingAudio.pitch , 0f , Time.deltaTime * 4);
			offsetSpeed = Mathf.MoveTowards(offsetSpeed , 0f , Time.deltaTime * 2);
		
			shot.localScale = Vector3.Lerp(shot.localScale , new Vector3(0,0, shot.localScale.z) , Time.deltaTime * 10);

			elecM.mainTextureOffset += new Vector2(0 , Time.deltaTime * 2);
			elecAlph = Mathf.MoveTowards(elecAlph, 0 , Time.deltaTime * 2);
			elecM.SetColor("_TintColor" , new Color(1f , 0.5f , 1f , elecAlph));
			
			shot.position = orb.transform.position;
			
		}
		if(offsetSpeed == 0)
			activated = false;
		// Light range is the square of the burst charge's x scale, e.g. 1.5 gives 2.25 and 0 gives
		// 0.
		orbLight.range = charges[3].localScale.x * charges[3].localScale.x;
		
		// Re-finds Enemies when none is held or the held one is inactive; GameObject.Find returns
		// only active objects, so an active group of that name takes over.
		if((!enemies && GameObject.Find("Enemies")) || (enemies && (!enemies.gameObject.activeSelf && GameObject.Find("Enemies"))))
			enemies = GameObject.Find("Enemies").transform;
			
		// Once the ship's activate flag is set, the beam is parented to the ship a single time,
		// guarded by applyParent.
		if(this.shipControl && this.shipControl.activate && !applyParent){
		    shot.parent = shipControl.transform;
		applyParent = true;
		}
	}
}
