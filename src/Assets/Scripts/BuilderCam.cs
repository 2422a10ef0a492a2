/*
 * Runs a ship editor: the camera orbits under mouse drags, parts are picked or spawned by raycast,
 * dragged onto matching attach points, resized or turned through handles, recoloured, and
 * destroyed with an effect when a drop fails. Parts form a tree in which each PartScript keeps its
 * child parts under a partsGroup transform, and a clicked collider sits two levels below the part
 * that owns it, which is why the code reads hit.transform.parent.parent so often. snapPart and
 * partScript hold the part being dragged or selected. The flags deleteSelect and gunAttachFail are
 * set while dragging and read on mouse release. Update calls Main each frame while the menu is
 * closed. After a release or a checkBounds request, Update rescans the whole tree a few frames
 * later, rebuilding the bounds box, the ShipFunctions arrays, the thrust, the weight and the part
 * count.
 */
using UnityEngine;
using System.Collections;

public class BuilderCam : MonoBehaviour
{
    //Ship Variables

    public int totalParts;
    /// <summary>
    /// Sum of mass times scale volume over the tree, turned into sqrt(sum)/10 after each rescan;
    /// snaps are refused while it is above 1.
    /// </summary>
    public float totalWeight;
    /// <summary>
    /// Sum over all engines of thrusters times thrustersMult, with each component capped at 1.
    /// </summary>
    public Vector4 thrusters;
    public Menu menu;
    public Transform holder1;
    public Transform holder2;
    public Transform arm2;
    public BuilderRotator rotator;
    public Transform root;
    public PartSaverScript saver;
    public bool camRotate;
    public Vector2 move;
    /// <summary>
    /// Mouse position from the previous frame of a camera drag, or the press position of a part
    /// drag; CameraMove measures each frame's delta from it.
    /// </summary>
    public Vector2 moveInitial;
    /// <summary>
    /// Becomes true once the pointer has moved far enough from the press point (5 px for the
    /// camera, 15 px for a part); Create sets it at once so a new part starts snapping immediately.
    /// </summary>
    public bool moveMin;
    /// <summary>
    /// Press position, kept fixed for the whole drag and used for the movement threshold behind
    /// moveMin.
    /// </summary>
    private Vector2 newMoveInitial;
	public float zoom;
    public bool nullSelect;
    public bool deleteSelect;
	public bool partSelect;
	/// <summary>
	/// x is yaw, wrapped into 0..360; y is pitch, clamped to -30..50. Main writes them to the
	/// parent pivot as (pitch, yaw, 0).
	/// </summary>
	public Vector2 rotation;
    public bool gunAttachFail;

    //Scaling
    public bool scaler;
    Vector3 scaleHitPos;
    public Transform selecedScale;

    //Rotating
    public bool rotate;
    public Vector3 rotateHitPos;
    public Transform selectedRotate;
    public Transform rotateSnap;
    /// <summary>
    /// Angle in degrees of the press point around the rotation handle; Rotating subtracts the
    /// current angle from it.
    /// </summary>
    public float initalRotateCal;
    public float rotateCal;

    //Part Variables
    public PartScript partScript;
    public float partInitRot;
    public Transform snapPart;
    public Transform snapParent;
    /// <summary>
    /// Setting this makes Update reset checker, which schedules a full rescan.
    /// </summary>
    public bool checkBounds;
    public Bounds bounds;
    public Transform boundsBox;
    public bool snapReverse;
    /// <summary>
    /// Product of localScale.z along the parent chain, built by PolarityTest; a negative result
    /// marks a reversed (mirrored) chain.
    /// </summary>
    public float polarity;

    public bool firstSelect;
    public Transform toggleTrans;

	//Ship Level
	public bool startLevel;
    public float shipMass;
	public ShipFunctions function;
    public Transform thrustersChecker;

    //Mouse Variables
    public Vector3 mousePos;
    public Vector3 mouseOffset;

    //Gun Variable
    public Transform builderArm;
    public GameObject partdestroy;

    //Colors
    public GUITexture colorPicker;
    public ColorWheel colorWheel;
   
   //Screenshot
    public bool takePhoto;
    /// <summary>
    /// Frame counter for the deferred rescan: it runs when the counter reaches 2 and then climbs
    /// past 2, so the rescan happens once per reset.
    /// </summary>
    public int checker;

	public bool opening;

    public GameObject zap;
    public Transform[] zapPoints;
    public WarningMessage message;
    public BuilderStats stats;
	
	// Use this for initialization
	void Start () {
	    
	}

	/// <summary>
	/// Switches to part-drag mode and stops camera orbiting.
	/// </summary>
	void CreatePart(int nm){
		
		partSelect = true;
		camRotate = false;
	}
	
    /// <summary>
    /// Recursively disables the PartScript of every descendant part reachable through partsGroup;
    /// the caller disables the root's own script.
    /// </summary>
    void DisableCreate(PartScript partS) {
        foreach (Transform child in partS.partsGroup)
        {
            if (child.gameObject.GetComponent<PartScript>())
            {
                child.gameObject.GetComponent<PartScript>().enabled = false;
                DisableCreate(child.gameObject.GetComponent<PartScript>());
            }
        }
    }
	/// <summary>
	/// Spawns prt at the camera position and makes it the dragged part. Scripts are disabled and
	/// everything is deselected first, so the new part is the only one selected. Its colliders are
	/// turned off so the cursor ray passes through it to the ship underneath. moveMin is set so
	/// snapping starts without a movement threshold.
	/// </summary>
	void Create(GameObject prt){
        root.gameObject.GetComponent<PartScript>().enabled = false;
        DisableCreate(root.gameObject.GetComponent<PartScript>());
        DeselectAll(root.gameObject.GetComponent<PartScript>());
		camRotate = false;
        moveMin = true;
        nullSelect = false;
		GameObject newPart = Instantiate(prt, transform.position, Quaternion.identity) as GameObject;
		snapPart = newPart.transform;
		partScript = newPart.GetComponent<PartScript>();
		partScript.parentScale = Vector3.one;
		snapPart.localScale = new Vector3(10,10,10);
		DisableCollider(snapPart);
		// A new part starts as centre-snapped; HitSnapping re-decides this on each hit.
		partScript.midSnap = true;
		partScript.selected = true;
        // While the colour wheel is expanded, the new part takes the wheel's current colour.
        if (colorWheel.expand) { partScript.gameObject.GetComponent<PartsMaterial>().selectColor = colorWheel.finalColor; }
	}

    /// <summary>
    /// Drags a scale handle by the change in hit point since the last frame. It then keeps only the
    /// handle's local coordinate on its own axis, chosen by name: "Right" and "Left" keep x, "Up"
    /// and "Down" keep y, "Front" keeps z. Nothing moves while the ray misses the handle itself.
    /// </summary>
    void Scaling() {
		
		Ray scaleRay = Camera.main.ScreenPointToRay(Input.mousePosition);
		RaycastHit scaleHit;

        if (Physics.Raycast(scaleRay, out scaleHit)) {
			
            if(scaleHit.transform == selecedScale){
            Vector3 relocater = scaleHit.point - scaleHitPos;

            selecedScale.position += relocater;
            if(scaleHit.transform.name.Contains("Right")){
                selecedScale.localPosition = new Vector3(selecedScale.localPosition.x,0,0);
            }
            else if(scaleHit.transform.name.Contains("Left")){
               selecedScale.localPosition = new Vector3(selecedScale.localPosition.x,0,0);
            }
            else if (scaleHit.transform.name.Contains("Up")){
                selecedScale.localPosition = new Vector3(0,selecedScale.localPosition.y,0);
            }
            else if(scaleHit.transform.name.Contains("Down")){
                selecedScale.localPosition = new Vector3(0,selecedScale.localPosition.y,0);
            }
            else if(scaleHit.transform.name.Contains("Front")){
                selecedScale.localPosition = new Vector3(0,0,selecedScale.localPosition.z);
            }

            // Updated only on a hit, so the next delta is measured from the last point that was on
            // the handle.
            scaleHitPos = scaleHit.point;
           }
		    
        }
    }
	
	/// <summary>
	/// Converts the cursor's hit on the rotation handle into an angle in degrees within the
	/// handle's local XY plane, and gives rotator the difference from the press angle. Acos covers
	/// 0..180 degrees, so points with positive y are mapped to 360 minus that value. For example,
	/// local (0,1) gives acos(0)=90 and then 270, while (0,-1) gives 90.
	/// </summary>
	void Rotating(){
		
		Ray rotateRay = Camera.main.ScreenPointToRay(Input.mousePosition);
		RaycastHit rotateHit;
		
        if(Physics.Raycast(rotateRay, out rotateHit) && rotateHit.transform == selectedRotate){
			
		   rotateSnap.position = rotateHit.point;
		   // Distance in the handle's XY plane only; local z is ignored.
		   float dist = Mathf.Sqrt(rotateSnap.localPosition.x*rotateSnap.localPosition.x+rotateSnap.localPosition.y*rotateSnap.localPosition.y);
		   if(rotateSnap.localPosition.y > 0){
				rotateCal = Mathf.Acos(rotateSnap.localPosition.x/dist);
		   		rotateCal = 360 - rotateCal * 360f / (Mathf.PI * 2f);
			}else{
				rotateCal = Mathf.Acos(rotateSnap.localPosition.x/dist);
		   		rotateCal = rotateCal * 360f / (Mathf.PI * 2f);
			}
		    // Example: pressed at 270 and now at 300 gives rot = -30.
		    rotateCal = initalRotateCal - rotateCal;
		    rotator.rot = rotateCal;
        }
	}
	
	/// <summary>
	/// Orbits the camera by half the mouse delta since the last frame, with screen y inverted. For
	/// example, the mouse moving 10 px right and 4 px up gives move (5,-2).
	/// </summary>
	void CameraMove(){
		move = new Vector2(Input.mousePosition.x - moveInitial.x, moveInitial.y - Input.mousePosition.y)/2;
		
		// Pitch only changes inside the allowed range or when moving back toward it; otherwise
		// only yaw changes, and the clamp below enforces -30..50.
		if(rotation.y > -30 && rotation.y < 50){
			rotation += move;
		}
		else if(rotation.y <= -30 && move.y > 0){
			rotation += move;
		}else if(rotation.y >= 50 && move.y < 0){
			rotation += move;
		}else{
			rotation += new Vector2(move.x, 0);
		}

		if(rotation.y<-30){
			rotation = new Vector2(rotation.x, -30);
		}else if(rotation.y>50){
			rotation = new Vector2(rotation.x, 50);
		}
		
		if(rotation.y < -180){
			rotation += new Vector2(0, 360);
		}
		if(rotation.y > 180){
			rotation -= new Vector2(0, 360);
		}
		if(rotation.x > 360){
			rotation -= new Vector2(360, 0);
		}
		if(rotation.x < 0){
			rotation += new Vector2(360, 0);
		}
		
		// Hides one scaffold holder for each half of the yaw circle, so the holder on the camera's
		// side does not block the view.
		if(rotation.x < 360 && rotation.x > 180){
			holder2.gameObject.SetActive(false);
		}else{
			holder2.gameObject.SetActive(true);
		}

		if(rotation.x < 180 && rotation.x > 0){
			holder1.gameObject.SetActive(false);
		}else{
			holder1.gameObject.SetActive(true);
		}
		
		// The arm's renderer is hidden when looking down from more than 30 degrees of pitch.
		if(rotation.y > 30){
			arm2.GetComponent<Renderer>().enabled = false;
		}else{
			arm2.GetComponent<Renderer>().enabled = true;
		}
        moveInitial = Input.mousePosition;
        // Once the drag passes 5 px from the press point, the release is treated as a drag rather
        // than a click, so the selection is kept.
        if(Vector2.Distance(moveInitial, newMoveInitial) >= 5){moveMin = true;}
	}

    /// <summary>
    /// Places the dragged part on a valid attach point. It sets the position (locked to x=0 when
    /// centre-snapped), reparents the part to the hit collider's parent, keeps the mirror copy in
    /// step, and orients the part along the surface normal. For guns it also decides gunAttachFail
    /// from which way the face points.
    /// </summary>
    void HitSnapping(RaycastHit ht) {
		
		// Mirror sync uses the parent from the previous frame: in another group the mirror copies
		// the local position; in the same group x is negated. For example, (0.3,0.1,0) becomes
		// (-0.3,0.1,0).
		if(partScript.mirror != null){
			
			if(snapPart.parent != partScript.mirror.parent){
				partScript.mirror.localPosition = snapPart.localPosition;
			}else{
				partScript.mirror.localPosition = new Vector3(-snapPart.localPosition.x, snapPart.localPosition.y, snapPart.localPosition.z);
			}
		}
		
		if(snapPart.parent){
			
			// Centre snapping needs a hit within 0.02 of x=0, a parent part that is itself
			// centre-snapped, and a part that allows it.
			if(Mathf.Abs(ht.point.x) <= 0.02 && snapPart.parent.parent.gameObject.GetComponent<PartScript>().midSnap && partScript.midSnapable){
				partScript.midSnap = true;
			}else{
				partScript.midSnap = false;
			}
		}
		
		if(partScript.midSnap){
			
			snapPart.position = new Vector3(0f,ht.point.y,ht.point.z);
		}else{
			
        snapPart.position = ht.point;
		}
		
        snapPart.parent = ht.transform.parent;
        snapParent = snapPart.parent;
		
		
        // On a centre-line parent, the mirror joins the same group and gets the opposite mirrored
        // flag. Otherwise it goes into the group of the parent's mirror and shares the part's
        // flag, so the two copies stay symmetric.
        if (partScript.mirror != null && snapPart.parent) {
			
			if(snapPart.parent.parent.gameObject.GetComponent<PartScript>().midSnap){
				
				partScript.mirror.parent = snapPart.parent;
			if(partScript.mirrored)
			{partScript.mirrorScript.mirrored = false;
			}else{partScript.mirrorScript.mirrored = true;}
			}else
			{
			
			partScript.mirror.parent = snapPart.parent.parent.GetComponent<PartScript>().mirror.gameObject.GetComponent<PartScript>().partsGroup;
			partScript.mirrorScript.mirrored = partScript.mirrored;
			}
		}
        polarity = 1;
        PolarityTest(snapPart.parent);
        // polarity is never zero unless a scale is zero; any negative product makes the snap
        // reversed.
        if (polarity > 0) {
            snapReverse = false;
        } else {
            snapReverse = true;
        }
        if (!snapPart.name.Contains("Gun")) {
            if (snapReverse) {
                // Mirrored parts point their back axis along the normal. On a reversed chain the
                // quaternion's y and z are negated, which reflects the rotation through the plane
                // x = 0.
                if (partScript.mirrored) { snapPart.rotation = Quaternion.FromToRotation(Vector3.back, ht.normal); } else { snapPart.rotation = Quaternion.FromToRotation(Vector3.forward, ht.normal); }
                snapPart.rotation = new Quaternion(snapPart.rotation.x, -snapPart.rotation.y, -snapPart.rotation.z, snapPart.rotation.w);
            } else {
                if (partScript.mirrored) {
                    snapPart.rotation = Quaternion.FromToRotation(Vector3.back, ht.normal);
                }
                else { snapPart.rotation = Quaternion.FromToRotation(Vector3.forward, ht.normal); }
            }
        } else {

            // Ultimate guns accept any face whose normal z is above -0.5, meaning every face
            // except rear-facing ones.
            if (snapPart.name.Contains("Ultimate") && ht.normal.z >= 0.5 || snapPart.name.Contains("Ultimate") && ht.normal.z < 0.5 && ht.normal.z > -0.5)
            {
                snapPart.eulerAngles = Vector3.zero;
                gunAttachFail = false;
                if (partScript.mirrored)
                {snapPart.rotation = Quaternion.FromToRotation(Vector3.back, ht.normal);}
                else{snapPart.rotation = Quaternion.FromToRotation(Vector3.forward, ht.normal);}
            }
            else
            {
                gunAttachFail = true;
            }

            // Basic, Beam and Bomb guns need a face whose normal z is 0.5 or more, and are reset
            // to zero rotation. These checks are separate ifs, so a name matching several keywords
            // keeps the last verdict.
            if (snapPart.name.Contains("Basic") && ht.normal.z >= 0.5)
            {
                snapPart.eulerAngles = Vector3.zero;
                gunAttachFail = false;
            }
            else if (snapPart.name.Contains("Basic") && ht.normal.z < 0.5)
            {
                gunAttachFail = true;
            }

            if (snapPart.name.Contains("Beam") && ht.normal.z >= 0.5)
            {
                snapPart.eulerAngles = Vector3.zero;
                gunAttachFail = false;
            }
            else if (snapPart.name.Contains("Beam") && ht.normal.z < 0.5)
            {
                gunAttachFail = true;
            }

            if (snapPart.name.Contains("Bomb") && ht.normal.z >= 0.5)
            {
                snapPart.eulerAngles = Vector3.zero;
                gunAttachFail = false;
            }
            else if (snapPart.name.Contains("Bomb") && ht.normal.z < 0.5)
            {
                gunAttachFail = true;
            }

            // Gat and Missile guns need a side face with |normal z| under 0.5. They are turned to
            // face +z with the normal as up, then pitched -90 degrees.
            if (snapPart.name.Contains("Gat") && ht.normal.z < 0.5 && ht.normal.z > -0.5)
            {
                if (partScript.mirrored) { snapPart.rotation = Quaternion.FromToRotation(Vector3.back, ht.normal); }
                else { snapPart.rotation = Quaternion.FromToRotation(Vector3.forward, ht.normal); }
                snapPart.LookAt(snapPart.position + new Vector3(0, 0, 10), ht.normal);
                snapPart.Rotate(-90, 0, 0);
                gunAttachFail = false;
            }
            else if (snapPart.name.Contains("Gat"))
            {
                gunAttachFail = true;
            }

            if (snapPart.name.Contains("Missile") && ht.normal.z < 0.5 && ht.normal.z > -0.5)
            {
                if (partScript.mirrored) { snapPart.rotation = Quaternion.FromToRotation(Vector3.back, ht.normal); }
                else { snapPart.rotation = Quaternion.FromToRotation(Vector3.forward, ht.normal); }
                snapPart.LookAt(snapPart.position + new Vector3(0, 0, 10), ht.normal);
                snapPart.Rotate(-90, 0, 0);
                gunAttachFail = false;
            }
            else if (snapPart.name.Contains("Missile"))
            {
                gunAttachFail = true;
            }
        }
    }

    /// <summary>
    /// Multiplies polarity by localScale.z of a group, then repeats two levels up, once per
    /// ancestor group, until no grandparent is left. For example, scales 1, -1 and 1 give -1, which
    /// means reversed. chk must have a parent.
    /// </summary>
    void PolarityTest(Transform chk) {
        polarity *= chk.localScale.z;
        if (chk.parent.parent) {
            PolarityTest(chk.parent.parent);
        }
    }
    /// <summary>
    /// Colours the part under the cursor and its mirror, if it has one; the collider hit must sit
    /// two levels below a PartScript.
    /// </summary>
    void ColorApply(Color ap) {
        RaycastHit hit;

        Ray ray = Camera.main.ScreenPointToRay(mousePos);
        
        if (Physics.Raycast(ray, out hit) && hit.transform.parent && hit.transform.parent.parent && hit.transform.parent.parent.gameObject.GetComponent<PartScript>()) {

            PartScript script = hit.transform.parent.parent.gameObject.GetComponent<PartScript>();
            script.gameObject.GetComponent<PartsMaterial>().selectColor = ap;
            if (script.mirror) {
                script.mirror.gameObject.GetComponent<PartsMaterial>().selectColor = ap;
            }
        }
    }

    /// <summary>
    /// Colours the root, then passes the root's colour down the tree; the walk only continues
    /// through children that carry a PartScript.
    /// </summary>
    void ColorApplyAll(Color col) {
        root.gameObject.GetComponent<PartsMaterial>().selectColor = col;
        foreach (Transform child in root.gameObject.GetComponent<PartScript>().partsGroup) {

            ColorApplyAllPart(child);
        }
    }
    void ColorApplyAllPart(Transform ch) {
        if (ch.gameObject.GetComponent<PartScript>()) {
            ch.gameObject.GetComponent<PartsMaterial>().selectColor = root.gameObject.GetComponent<PartsMaterial>().selectColor;
            foreach (Transform child in ch.gameObject.GetComponent<PartScript>().partsGroup) {
                ColorApplyAllPart(child);
            }
        }
    }
	/// <summary>
	/// Runs every frame while a part is dragged. Until moveMin is set it only watches the 15 px
	/// threshold. After that it checks the hit against the limits in order: chain depth, size,
	/// total parts, weight, then group size. Only then does it try type-matched attach points. Any
	/// failure leaves the part floating on the cursor ray and sets deleteSelect, so releasing
	/// destroys it.
	/// </summary>
	void SnappingPart(){

        snapPart.gameObject.GetComponent<PartScript>().snapping = true;
		Ray ray = Camera.main.ScreenPointToRay(mousePos);
		if(moveMin){
			RaycastHit snapHit;
			if (Physics.Raycast(ray, out snapHit)) {
				
				// Counts the children of the hit part's group whose names contain "Part", which
				// feeds the group-size limit below.
				int countChildren = 0;
				PartScript hitPart = null;
				if(snapHit.transform.parent && snapHit.transform.parent.parent && snapHit.transform.parent.parent.gameObject.GetComponent<PartScript>()){
					hitPart = snapHit.transform.parent.parent.gameObject.GetComponent<PartScript>();
					foreach(Transform child in hitPart.partsGroup){
					if(child.name.Contains("Part")){countChildren +=1;
						
					}
					}
				}
				
				if(hitPart != null && hitPart.chainInt > 2){
					// Floats the part along the cursor ray at the camera's distance from the world
					// origin, roughly the depth of the ship's centre. The parent from the previous
					// frame is kept.
					snapPart.position = ray.GetPoint(Vector3.Distance(transform.position, Vector3.zero));
						deleteSelect = true;
					print("Overflow Stack");
					message.update = true;
					message.text = "WARNING: PART SNAP FAILED - STACK OVERFLOW";
				}else
				if(hitPart != null && boundsBox.localScale.x >= 1 && snapHit.point.x > 1 || (hitPart != null && boundsBox.localScale.x >= 1 && snapHit.point.x < -1 ||  (hitPart != null && boundsBox.localScale.y >= 1 && snapHit.point.y > boundsBox.position.y + 0.5) ||  (hitPart != null && boundsBox.localScale.y >= 1 && snapHit.point.y < boundsBox.position.y - 0.5) ||  (hitPart != null && boundsBox.localScale.z >= 1 && snapHit.point.z > boundsBox.position.z + 0.5) ||  (hitPart != null && boundsBox.localScale.z >= 1 && snapHit.point.z < boundsBox.position.z - 0.5))){
					snapPart.position = ray.GetPoint(Vector3.Distance(transform.position, Vector3.zero));
						deleteSelect = true;
					print("Overflow Size");
					message.update = true;
					message.text = "WARNING: PART SNAP FAILED - SIZE OVERFLOW";
				}else
				if(hitPart != null && totalParts > 20){
					snapPart.position = ray.GetPoint(Vector3.Distance(transform.position, Vector3.zero));
						deleteSelect = true;
					print("Overflow Total");
					message.update = true;
					message.text = "WARNING: PART SNAP FAILED - TOO MANY PARTS";
				}else
				if(hitPart != null && totalWeight > 1){
					snapPart.position = ray.GetPoint(Vector3.Distance(transform.position, Vector3.zero));
						deleteSelect = true;
					print("Overflow Weight");
					message.update = true;
					message.text = "WARNING: PART SNAP FAILED - WEIGHT OVERFLOW";
				}else
				if(hitPart != null && hitPart.root && countChildren > 8f  && hitPart.midSnap || (hitPart != null && !hitPart.root && countChildren > 6f  && hitPart.midSnap || hitPart != null && !hitPart.root && countChildren > 3f  && !hitPart.midSnap)){
					snapPart.position = ray.GetPoint(Vector3.Distance(transform.position, Vector3.zero));
						deleteSelect = true;
					print("Overflow Children");
					message.update = true;
					message.text = "WARNING: PART SNAP FAILED - GROUP OVERFLOW";
				}else if (snapPart.name.Contains("Wing") && snapHit.transform.name.Contains("W")){
					HitSnapping(snapHit);
					deleteSelect = false;
				}else if (snapPart.name.Contains("Gun") && snapHit.transform.name.Contains("G")){
					HitSnapping(snapHit);
					deleteSelect = false;
				}else if (snapPart.name.Contains("Cockpit") && snapHit.transform.name.Contains("C")){
					HitSnapping(snapHit);
					deleteSelect = false;
				}else if (snapPart.name.Contains("Body") && snapHit.transform.name.Contains("B")){
					HitSnapping(snapHit);
					deleteSelect = false;
				}else if (snapPart.name.Contains("Engine") && snapHit.transform.name.Contains("E")){
					HitSnapping(snapHit);
					deleteSelect = false;
				}else if (snapPart.name.Contains("Tank") && snapHit.transform.name.Contains("T")){
					HitSnapping(snapHit);
					deleteSelect = false;
				}else if (snapPart.name.Contains("Radar") && snapHit.transform.name.Contains("B")){
					HitSnapping(snapHit);
					deleteSelect = false;
				}
                else if(snapPart.name.Contains("Shield") && snapHit.transform.name.Contains("B"))
                {
                    HitSnapping(snapHit);
                    deleteSelect = false;
                }
				else {
					
					snapPart.position = ray.GetPoint(Vector3.Distance(transform.position, Vector3.zero));
					deleteSelect = true;
				}
				partScript.selected = false;

            } else {
                // The ray hit nothing: the part is detached, floats on the ray, is marked for
                // deletion, and the whole tree is deselected.
                snapPart.parent = null;
                deleteSelect = true;
                snapPart.position = ray.GetPoint(Vector3.Distance(transform.position, Vector3.zero));
				partScript.selected = false;
				DeselectAll(root.gameObject.GetComponent<PartScript>());
            }
        }else{
			moveInitial = Input.mousePosition;
			if(Vector2.Distance(moveInitial, newMoveInitial) >= 15){moveMin = true;}
        }
    }
    /// <summary>
    /// Turns off every collider strictly below ob, so cursor rays pass through a part while it is
    /// dragged; EnableCollider undoes this on release.
    /// </summary>
    void DisableCollider(Transform ob) {
        foreach (Transform child in ob) {
            if (child.GetComponent<Collider>()) {
                child.GetComponent<Collider>().enabled = false;
            }
            if (child.childCount > 0) {
                DisableCollider(child);
            }
        }
    }
    void EnableCollider(Transform ob) {
        foreach (Transform child in ob) {
            if (child.GetComponent<Collider>()) {
                child.GetComponent<Collider>().enabled = true;
            }
            if (child.childCount > 0) {
                EnableCollider(child);
            }
        }
    }
    /// <summary>
    /// Destroys any part whose world position reaches ±1 on any axis, along with its mirror. It
    /// also grows bounds by every collider except Rotation-tagged handles and fits boundsBox to the
    /// result. bounds starts empty at the origin, so the box always contains the origin. Destroy is
    /// deferred, so a removed part still counts toward this pass.
    /// </summary>
    void CheckBounds(Transform ck) {
        if (ck.gameObject.GetComponent<PartScript>()) {
            if (ck.position.x >= 1 || ck.position.x <= -1 || ck.position.y >= 1 || ck.position.y <= -1 || ck.position.z >= 1 || ck.position.z <= -1) {
                if (ck.gameObject.GetComponent<PartScript>().mirror) {
                    Destroy(ck.gameObject.GetComponent<PartScript>().mirror.gameObject);
                }
                Destroy(ck.gameObject);
                print("Size Overflow");
                message.update = true;
                message.text = "WARNING: PART SNAP FAILED - SIZE OVERFLOW";
            }
        }
        foreach (Transform child in ck) {
            if (child.GetComponent<Collider>() && child.tag !="Rotation")
            {
                bounds.Encapsulate(child.GetComponent<Collider>().bounds);
            }
            if (child.childCount > 0) {
                CheckBounds(child);
            }
        }
        boundsBox.position = bounds.center;
        boundsBox.localScale = bounds.extents * 2;
    }
    /// <summary>
    /// Adds one for ps and every part below it through partsGroup; the caller resets totalParts
    /// beforehand.
    /// </summary>
    void CheckParts(PartScript ps) {
        totalParts += 1;
        foreach (Transform child in ps.partsGroup) {
            if (child.gameObject.GetComponent<PartScript>()) {
                CheckParts(child.gameObject.GetComponent<PartScript>());
            }
        }
    }
    /// <summary>
    /// Strips a subtree down to visuals: it removes MeshColliders, PartScripts and "Rotation"
    /// handles, and adds each part's mass times scale volume to shipMass, which is not reset here.
    /// </summary>
    void Partfreeze(Transform ob) {
        foreach (Transform child in ob) {
            if (child.GetComponent<Collider>()) {
                Destroy(child.gameObject.GetComponent<MeshCollider>());
            }
            if (child.gameObject.GetComponent<PartScript>()) {
                PartScript ps = child.gameObject.GetComponent<PartScript>();
                shipMass += ps.mass * ps.scale.x * ps.scale.y * ps.scale.z;
                Destroy(ps);
            }
            if (child.name == "Rotation") {
                Destroy(child.gameObject);
            }
            if (child.childCount > 0) {
                Partfreeze(child);
            }
        }
    }
	/// <summary>
	/// Walks every transform below chk, parts or not, and tallies ship functions into the arrays
	/// that Update has just emptied. Weapon, shield and tank arrays are replaced by new arrays one
	/// element longer, so their lengths count matching names.
	/// </summary>
	void checkFunctions(Transform chk){
		if(chk.gameObject.GetComponent<PartScript>()){
			PartScript partSc = chk.gameObject.GetComponent<PartScript>();
			totalWeight += partSc.mass*partSc.scale.x*partSc.scale.y*partSc.scale.z;
		}
		if(chk.name.Contains("Gat")){
			Transform[] newchk = new Transform[function.Gats.Length + 1];
			function.Gats = newchk;
		}
		if(chk.name.Contains("Missile")){
			Transform[] newchk = new Transform[function.Missiles.Length + 1];
			function.Missiles = newchk;
		}
		if(chk.name.Contains("Basic")){
			Transform[] newchk = new Transform[function.BasicLasers.Length + 1];
			function.BasicLasers = newchk;
		}
		if(chk.name.Contains("Bomb")){
			Transform[] newchk = new Transform[function.Bombs.Length + 1];
			function.Bombs = newchk;
		}
		if(chk.name.Contains("Beam")){
			Transform[] newchk = new Transform[function.Beams.Length + 1];
			function.Beams = newchk;
		}
        if (chk.name.Contains("Ultimate")) {
            Transform[] newchk = new Transform[function.Ultimates.Length + 1];
            function.Ultimates = newchk;
        }
        if (chk.name.Contains("Shield")) {
            Transform[] newchk = new Transform[function.Shields.Length + 1];
            function.Shields = newchk;
        }
		if(chk.name.Contains("Tank")){
			// Each tank adds 200 times its Fuel to a base of 3000 set in Update; for example, Fuel
			// 2 gives 3400.
			function.maxFuel = function.maxFuel + 200f*chk.gameObject.GetComponent<TankFuel>().Fuel;
			print(chk.gameObject.GetComponent<PartScript>().mass);
			
			Transform[] newchk = new Transform[function.Tanks.Length + 1];
			function.Tanks = newchk;
		}
		if(chk.name.Contains("Engine")){

			// Engines are copied into the longer array, so function.Engines keeps every engine
			// found so far.
			Transform[] newchk = new Transform[function.Engines.Length + 1];
			for(int i=0; i<function.Engines.Length; i+=1){
			  newchk.SetValue(function.Engines[i],i);
			}
			newchk.SetValue(chk,function.Engines.Length);
			function.Engines = newchk;
			
			thrustersChecker.rotation = chk.gameObject.GetComponent<PartScript>().partsGroup.rotation;
			Vector3 thrustDirection = Vector3.zero;
                bool mirrored = false;
                // A negative z in the group's world scale means the engine sits on a mirrored
                // branch, so forward and back thrust are swapped.
                if (chk.gameObject.GetComponent<PartScript>().partsGroup.lossyScale.z < 0)
                {
                    mirrored = true;
                }

			
            EngineScript engines = chk.gameObject.GetComponent<EngineScript>();
			if(mirrored){
                if (engines.forewards)
                {
                    thrustDirection = thrustersChecker.TransformDirection(Vector3.back);
                }
                else if (engines.backwards)
                {
                    thrustDirection = thrustersChecker.TransformDirection(Vector3.forward);
                }
                else if (engines.downwards)
                {
                    thrustDirection = thrustersChecker.TransformDirection(Vector3.down);
                }
			}else{
                if (engines.forewards)
                {
                    thrustDirection = thrustersChecker.TransformDirection(Vector3.forward);
                }
                else if (engines.backwards)
                {
                    thrustDirection = thrustersChecker.TransformDirection(Vector3.back);
                }
                else if (engines.downwards)
                {
                    thrustDirection = thrustersChecker.TransformDirection(Vector3.down);
                }
			}
            // Codes 1 to 6 name the dominant world direction with a 0.2 threshold, tested in order
            // -z, +z, +x, -x, -y, else. For example, (0,0,-1) sends 1 and (0,-1,0) sends 5.
            if (thrustDirection.z < -0.2)
            {
                chk.SendMessage("Direction", 1);
            } else if (thrustDirection.z > 0.2)
            {
                chk.SendMessage("Direction", 2);
            }
            else if (thrustDirection.x > 0.2)
            {
                chk.SendMessage("Direction", 3);
            }
            else if (thrustDirection.x < -0.2)
            {
                chk.SendMessage("Direction", 4);
            }
            else if (thrustDirection.y < -0.2)
            {
                chk.SendMessage("Direction", 5);
            }
            else
            {
                chk.SendMessage("Direction", 6);
            }

            // Packs the thrust as x = half of |x|, y = downward part, z = backward part, w =
            // forward part. For example, (0,-1,0) gives (0,1,0,0).
            Vector4 storageF = Vector4.zero;
            storageF += new Vector4(Mathf.Abs(thrustDirection.x) / 2, 0, 0, 0);
            if (thrustDirection.y < 0)
            {
                storageF += new Vector4(0, -thrustDirection.y, 0, 0);
            }
            if (thrustDirection.z < 0)
            {
                storageF += new Vector4(0, 0, -thrustDirection.z, 0);
            }
            else
            {
                storageF += new Vector4(0, 0, 0, thrustDirection.z);
            }
            chk.SendMessage("ThrustDir", storageF);

			// Recomputed from scratch each time an engine is found, so the value after the last
			// engine covers them all, each component capped at 1.
			thrusters = Vector4.zero;
			for(int i=0; i<function.Engines.Length; i+=1){
				EngineScript engineScript = function.Engines[i].gameObject.GetComponent<EngineScript>();
				thrusters += engineScript.thrusters * engineScript.thrustersMult;
			}
			if (thrusters.x > 1)
			{
				thrusters.x = 1;
			}
			if (thrusters.y > 1)
			{
				thrusters.y = 1;
			}
			if (thrusters.z > 1)
			{
				thrusters.z = 1;
			}
			if (thrusters.w > 1)
			{
				thrusters.w = 1;
			}
		}

		// Half the ship's scale, with each speed multiplier equal to the product of the other two
		// half-dimensions over 10. For example, scale (2,4,6) gives shipDim (1,2,3) and speedMults
		// (0.6,0.3,0.2).
		function.shipDim = function.transform.localScale / 2;
        function.speedMults = new Vector3(function.shipDim.y * function.shipDim.z, function.shipDim.x * function.shipDim.z, + function.shipDim.y * function.shipDim.x) / 10;
		if(chk.childCount > 0){
		foreach (Transform child in chk) {
			checkFunctions(child);
		}
		}

	}
    /// <summary>
    /// Handles one frame of input. It places the camera from rotation and zoom and refreshes root
    /// from the saver. On a press it starts scaling, rotating, a part drag, or a camera orbit. On a
    /// release it settles the drag. Finally it shows or hides the rotator handles.
    /// </summary>
    void Main(){

        transform.parent.localEulerAngles = new Vector3(rotation.y, rotation.x, 0);
        transform.localPosition = new Vector3(0,0 ,-zoom);
        
        root = saver.root.transform;
        mousePos = Input.mousePosition;
		
		// Ignored while a part is already being dragged. Untagged colliders count as a miss, so
		// pressing on them can start a camera orbit.
		if(Input.GetMouseButtonDown(0) && !partSelect){
			
        Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
        RaycastHit hit;

            if (Physics.Raycast(ray, out hit) && hit.collider.tag != "Untagged") {
                if(hit.transform.name.Contains("scale")){
                    scaler = true;
				selecedScale = hit.transform;
				scaleHitPos = hit.point;
			}else if(hit.transform.name.Contains("rotation")){

					rotate = true;
				selectedRotate = hit.transform;
				// Parents the snap marker to the handle, so its local position gives the press
				// angle with the same formula Rotating uses.
				rotateSnap.parent = hit.transform;
				rotateSnap.position = hit.point;
				float dist = Mathf.Sqrt(rotateSnap.localPosition.x*rotateSnap.localPosition.x+rotateSnap.localPosition.y*rotateSnap.localPosition.y);
				if(rotateSnap.localPosition.y > 0){
					initalRotateCal = Mathf.Acos(rotateSnap.localPosition.x/dist);
		   			initalRotateCal = 360 - initalRotateCal * 360f / (Mathf.PI * 2f);
				}else{
					initalRotateCal = Mathf.Acos(rotateSnap.localPosition.x/dist);
		   			initalRotateCal = initalRotateCal * 360f / (Mathf.PI * 2f);
				}
					
          		
			}else if (hit.collider.tag == "Part") {
				print(hit.transform.name);
                // Clears the previous selection and its children's update flags before taking the
                // new one.
                if (partScript) {
                    partScript.selected = false;
                    foreach (Transform child in partScript.partsGroup)
                    {
                        if (child.gameObject.GetComponent<PartScript>()) { child.gameObject.GetComponent<PartScript>().update = false; }
                    }
					partScript = null;
					DeselectAll(root.gameObject.GetComponent<PartScript>());
					print("deselcted");
				}
				// The clicked part is two levels above its collider. Its colliders are disabled so
				// drag rays reach the ship, and moveMin stays false until the pointer moves 15 px.
				partScript = hit.transform.parent.parent.GetComponent<PartScript>();
				partScript.update = true;
				partScript.selected = true;
				partScript.enabled = true;
                snapPart = hit.transform.parent.parent;
				DisableCollider(snapPart);
					
					moveInitial = Input.mousePosition;
					newMoveInitial = Input.mousePosition;
					partSelect = true;
			}


            } else {
				
				// Starts an orbit only from the central screen area, away from the top 200 px, the
				// left 50 px, the bottom 100 px and the colour picker's inset, so clicks on the
				// interface do not turn the camera.
				if(Input.mousePosition.y < Screen.height - 200){
				       if(Input.mousePosition.x > 50){
                            if(Input.mousePosition.y > 100){
									if(Input.mousePosition.x > colorPicker.pixelInset.x + colorPicker.pixelInset.width || (Input.mousePosition.x < colorPicker.pixelInset.x + colorPicker.pixelInset.width && Input.mousePosition.y < colorPicker.pixelInset.y + Screen.height)){
					
                                camRotate = true;
                                moveInitial = Input.mousePosition;
                                newMoveInitial = Input.mousePosition;
					
								nullSelect = true;
					DeselectAll(root.gameObject.GetComponent<PartScript>());
            }
					}
				}
			}
            }
        }
		
		if (camRotate) {
            CameraMove();
        }
		if(scaler && selecedScale){
			Scaling();
		}
        // A release ends every drag mode, then settles the dragged part.
        if (Input.GetMouseButtonUp(0)) {
			rotate = false;
			rotateSnap.parent = null;
			if(partScript){
				partScript.rotating = false;
			}
            selectedRotate = null;
            scaler = false;
            selecedScale = null;
			camRotate = false;
			partSelect = false;
			
			
			// A failed drop destroys the mirror and the part (never the root). Each one gets a
			// destruction effect and a zap launched from the nearer of the two zap points.
			// checkBounds then triggers a rescan.
			if(deleteSelect || gunAttachFail){
				if(partScript.mirror){
				Instantiate(partdestroy, partScript.mirror.position, Quaternion.identity);
					if(Vector3.Distance(partScript.mirror.position, zapPoints[0].position) < Vector3.Distance(partScript.mirror.position, zapPoints[1].position)){
                        GameObject zapper = Instantiate(zap, zapPoints[0].position, Quaternion.identity) as GameObject;
                        zapper.GetComponent<BuilderStrike>().aimPos = partScript.mirror.position;
                    }
                    else
                    {
                        GameObject zapper = Instantiate(zap, zapPoints[1].position, Quaternion.identity) as GameObject;
                        zapper.GetComponent<BuilderStrike>().aimPos = partScript.mirror.position;
                    }
				Destroy(partScript.mirror.gameObject);
				}if(!partScript.root){
				Instantiate(partdestroy, snapPart.position, Quaternion.identity);
					if(Vector3.Distance(snapPart.position, zapPoints[0].position) < Vector3.Distance(snapPart.position, zapPoints[1].position)){
                        GameObject zapper = Instantiate(zap, zapPoints[0].position, Quaternion.identity) as GameObject;
                        zapper.GetComponent<BuilderStrike>().aimPos = snapPart.position;
                    }
                    else
                    {
                        GameObject zapper = Instantiate(zap, zapPoints[1].position, Quaternion.identity) as GameObject;
                        zapper.GetComponent<BuilderStrike>().aimPos = snapPart.position;
                    }
				Destroy(snapPart.gameObject);
				}
				checkBounds = true;
                deleteSelect = false;
                gunAttachFail = false;
			}
			
			// Destroy is deferred, so a part destroyed just above still passes this check in the
			// same frame.
			if(snapPart){
				
				if(snapPart.parent){
					PartScript parentPart = snapPart.parent.parent.gameObject.GetComponent<PartScript>();
					// Stores the position relative to the parent part's scale. For example, local
					// (0.5,0,1) under scale (2,1,4) gives (0.25,0,0.25).
					partScript.relativePosition = new Vector3(snapPart.localPosition.x/parentPart.scale.x,snapPart.localPosition.y/parentPart.scale.y,snapPart.localPosition.z/parentPart.scale.z);
				if(partScript.mirror && snapPart.parent != partScript.mirror.parent){partScript.mirror.localPosition = snapPart.localPosition;
					partScript.mirrorScript.relativePosition = partScript.relativePosition;
				}
				}else if(snapPart != root){
				Instantiate(partdestroy, snapPart.position, Quaternion.identity);
					if(Vector3.Distance(snapPart.position, zapPoints[0].position) < Vector3.Distance(snapPart.position, zapPoints[1].position)){
                        GameObject zapper = Instantiate(zap, zapPoints[0].position, Quaternion.identity) as GameObject;
                        zapper.GetComponent<BuilderStrike>().aimPos = snapPart.position;
                    }
                    else
                    {
                        GameObject zapper = Instantiate(zap, zapPoints[1].position, Quaternion.identity) as GameObject;
                        zapper.GetComponent<BuilderStrike>().aimPos = snapPart.position;
                    }
                    Destroy(snapPart.gameObject);
				}
				partScript.snapping = false;
                EnableCollider(snapPart);
                snapPart = null;
            }
			// A click on empty space with no real drag (moveMin still false) clears the selection.
			if(!moveMin & nullSelect && partScript){
				partScript.selected = false;
                partScript = null;
				DeselectAll(root.gameObject.GetComponent<PartScript>());
				print("deselcted2");
			}
            moveMin = false;
            nullSelect = false;
        }
		// Handles show only for a selected part that is not being dragged, and scaling handles
		// only when the part allows it.
		if(snapPart){
            SnappingPart();
            rotator.activate = false;
        }else if(partScript && partScript.scalable){
            rotator.activate = true;
            rotator.scalable = true;
        }else if(partScript && !partScript.scalable){
            rotator.activate = true;
            rotator.scalable = false;
        }else{
            rotator.activate = false;
            rotator.scalable = false;
        } 
		if (rotate) {
            Rotating();
        }
    }
	/// <summary>
	/// Clears the selected and update flags for ps, its whole subtree, and the update flag of each
	/// mirror.
	/// </summary>
	void DeselectAll(PartScript ps){
		ps.update = false;
		ps.selected = false;
		if(ps.mirror){ps.mirrorScript.update = false;}
		foreach(Transform child in ps.partsGroup){
			if(child.gameObject.GetComponent<PartScript>()){DeselectAll(child.gameObject.GetComponent<PartScript>());}
		}
	}

	// Update is called once per frame
	void Update () 
	{
		// After a reset the counter goes 0, 1, 2, and the rescan runs on the third Update after
		// the trigger, when objects destroyed on release are already gone. All ShipFunctions
		// arrays and totals are cleared first because checkFunctions only adds to them.
		if(checker <= 2){
            if (checker == 2) {
                bounds = new Bounds();
                CheckBounds(root);

				function.BasicLasers = new Transform[0];
				function.Gats = new Transform[0];
				function.Beams = new Transform[0];
				function.Engines = new Transform[0];
				function.Bombs = new Transform[0];
				function.Missiles = new Transform[0];
				function.Radars = new Transform[0];
                function.Tanks = new Transform[0];
                function.Shields = new Transform[0];
                function.Ultimates = new Transform[0];
				
				function.mass = 0;
				function.health = 0;
                totalWeight = 0;
                function.maxFuel = 3000;
				thrusters = Vector4.zero;
				
				checkFunctions(root);
                // For example, a raw sum of 64 gives 0.8, and snaps are refused once the raw sum
                // passes 100.
                totalWeight = Mathf.Sqrt(totalWeight) / 10;
                totalParts = 0;
                CheckParts(root.gameObject.GetComponent<PartScript>());
                stats.updateStats = true;
                checkBounds = false;
            }
        checker +=1;
        }
		// Editing is paused while the menu is open or a screenshot is being taken. A release or a
		// bounds request schedules the next rescan before Main runs.
		if (!menu.Open && menu.closed && !takePhoto) {
            if (checkBounds || Input.GetMouseButtonUp(0)) {
                checker = 0;
                checkBounds = false; 
            }
            Main();
        }
	}
}
