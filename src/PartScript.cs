/*
 * Keeps one building part's placement, child scales, rotation and mirror twin in step while its
 * update flag is set. UpdatePart reads the parent part two levels up and places this part at
 * relativePosition scaled by parentScale. It also turns partsGroup by rotation and manages the
 * twin: off-centre parts create one and midSnap parts destroy it. Original and twin link to each
 * other through mirror and mirrorScript. The original pushes position, rotation and update to the
 * twin, and selecting a part switches updates back on for its direct child parts.
 */
using UnityEngine;

public class PartScript : MonoBehaviour {
	
	public bool update;
	public int partNum;
	public Vector3 scaleMax;
	public Vector3 scaleMin;
	public bool rotatable;
	public bool scalable;
	public bool midSnapable;
	/// <summary>
	/// Depth in the part tree: 0 at the root, and the parent's value plus one below it.
	/// </summary>
	public int chainInt;
	public int childrenInt;
	public Vector3 normalSnap;
	
	public bool root;
	public bool selected;
	public bool rotating;
	public Vector3 scale;
	public Vector3 scaleFrame;
	public Vector3 previousScale;
	public Vector3 parentScale;
	/// <summary>
	/// Position measured in units of the parent's scale.
	/// </summary>
	public Vector3 relativePosition;
	public float rotation;
	public float newRotation;
	public float intialR;
	public float intialU;
	public float intialF;
	public Transform partsGroup;
	public Vector3 scaleFactor;
	public float rotatorScale;
	/// <summary>
	/// Number of snap steps per turn. It must be nonzero, because RotatingSnapping2 divides 360 by
	/// it.
	/// </summary>
	public int rotationSnap;
	public bool snapping;
	public Vector3 snapRotation;
	public bool deletedRotation;
	public bool rotationChecked;
	/// <summary>
	/// The twin part. The twin's own mirror points back here, which stops the twin from creating a
	/// twin of its own.
	/// </summary>
	public Transform mirror;
	public PartScript mirrorScript;
	public bool mirrored;
	public bool flip;
	bool mirrorSnapDisable;
	bool mirrorSnapReturn;
	public bool midSnap;
	public bool exMirror;
	public bool mirrorChange;
	public Transform rot;
	public float mass;
	public bool exitedCenter;
	public bool enteredCenter;
	public bool redoMirror;
	public bool checkMirror;
	public float scaleCheck;
	public bool rotationReverse;
	
	void Start () {
		exitedCenter = false;
		enteredCenter = false;
		ScaleChange(scale);
		transform.localPosition = relativePosition;
		update = true;
	}
	
	void ScaleChange (Vector3 sc){
	}
	
	void ScaleMove (Transform sc){
	}
	/// <summary>
	/// Copies scale to non-part visual children, except those tagged Rotation, and to each child
	/// part's parentScale. It then turns partsGroup about z, holding a midSnap part at zero.
	/// </summary>
	void RotatingSnapping (){
		foreach (Transform child in partsGroup){
			if (!child.name.Contains("Part") && child.tag != "Rotation"){
				child.localScale = scale;
			}
			if (child.name.Contains("Part")){
				child.gameObject.GetComponent<PartScript>().parentScale = scale;
			}
		}
		if (!midSnap){
		partsGroup.transform.localEulerAngles = new Vector3(0,0,rotation);
		}
		else {partsGroup.transform.localEulerAngles = Vector3.zero; rotation = 0;}
	}
	
	void RotatingSnapping2 (){
		// This uses integer maths. With rotationSnap 4, pos is 45 and the steps are 0, 90, 180 and
		// 270: rotation 100 falls in [45,135) and gives 90, and 330 is caught by the wrap check as
		// 0.
		float pos = 360/rotationSnap/2;
		for (int i = 0; i < rotationSnap; i++){
			if (rotation >= i*360/rotationSnap - pos && rotation < i *360/rotationSnap + pos){
				newRotation = i*360/rotationSnap;
			}
		}
		if (rotation >= 360 - pos){
			newRotation = 0;
		}
		foreach (Transform child in partsGroup){
			if (!child.name.Contains("Part") && child.tag != "Rotation"){
				child.localScale = scale;
			}
			if (child.name.Contains("Part")){
				child.gameObject.GetComponent<PartScript>().parentScale = scale;
			}
		}
		if (!midSnap){
		partsGroup.transform.localEulerAngles = new Vector3(0,0,rotation);
		}
		else partsGroup.transform.localEulerAngles = Vector3.zero;
	}
	void RotationScaler(){
		scaleFrame = previousScale;
		previousScale = scale;
	}
	void MirrorSnapping (){
		// A twin under the same parent is reflected across local x: its x position is negated, its
		// Euler x becomes 360-x and its y becomes 180-y, and its relativePosition is recovered by
		// dividing by parentScale. A twin under a different parent copies the pose unchanged.
		if (mirror.parent == transform.parent){
			mirror.localEulerAngles = new Vector3(360-transform.localEulerAngles.x, 180-transform.localEulerAngles.y, transform.localEulerAngles.z);
			mirror.localPosition = new Vector3(-transform.localPosition.x, transform.localPosition.y, transform.localPosition.z);
			mirrorScript.relativePosition = new Vector3(mirror.localPosition.x/mirrorScript.parentScale.x, mirror.localPosition.y/mirrorScript.parentScale.y, mirror.localPosition.z/mirrorScript.parentScale.z);
		}
		else {
			mirror.localEulerAngles = transform.localEulerAngles;
			mirror.localPosition = transform.localPosition;
			mirrorScript.relativePosition = relativePosition;
		}
	}
	void MirrorRotation () {
		mirrorScript.rotation = rotation;
	}
	void MirrorScale () {
	}
	
	void SetScale (Vector3 set){
	}
	
	void DisableCollider(Transform ob){
	
		foreach (Transform child in ob){
			if (child.GetComponent<Collider>()){
				child.GetComponent<Collider>().enabled = false;
			
			}
			if (child.childCount > 0){
				DisableCollider(child);
			}
		}
	}
	void EnableCollider (Transform ob){
	
		foreach (Transform child in ob){
			if (child.GetComponent<Collider>()){
				child.GetComponent<Collider>().enabled = true;
			}
			if (child.childCount > 0){
				EnableCollider(child);
			}
		}
	}
	/// <summary>
	/// Clones this part and links the two scripts both ways. The twin's parent is the parent part's
	/// own group if that part is midSnap, otherwise the parent's twin's group if it has one,
	/// otherwise this part's parent.
	/// </summary>
	void CreateMirror (){
		GameObject mirrorObj = Instantiate(transform.gameObject, transform.position, transform.rotation) as GameObject;
		mirrorScript = mirrorObj.GetComponent<PartScript>();
		mirror = mirrorObj.transform;
		mirrorObj.name = transform.name;
		mirrorScript.snapping = false;
		mirrorScript.selected = false;
		mirrorScript.mirror = transform;
		mirrorScript.mirrorScript = this;
		PartScript parentPart = transform.parent.parent.GetComponent<PartScript>();
		if (parentPart.midSnap){
			mirror.parent = parentPart.partsGroup;
		}
		else if (parentPart.mirror){
			mirror.parent = parentPart.mirror.gameObject.GetComponent<PartScript>().partsGroup;
		}
		else {
			mirror.parent = transform.parent;
		}
		mirrorScript.relativePosition = relativePosition;
		if (parentPart.midSnap){
			mirrorScript.mirrored = !mirrored;
		}
	}
	void MirrorMidUpdate (){
		foreach (Transform child in partsGroup){
			if (child.name.Contains("Part")){
				PartScript childPart = child.gameObject.GetComponent<PartScript>();
				if (childPart.mirror){
				Destroy(childPart.mirror.gameObject); childPart.mirror = null;}
				childPart.redoMirror = true;
			}
		}
	}
	void DestroyChildren (){
		foreach (Transform child in partsGroup){
			if (child.name.Contains("Part")){
			Destroy(child.gameObject);}
		}
		if (mirrorScript){
			foreach (Transform child in mirrorScript.partsGroup){
				if (child.name.Contains("Part")){
				Destroy(child.gameObject);}
		}
		}
	}
	/// <summary>
	/// Destroy only takes effect at the end of the frame, so the fresh clone still copies the old
	/// child parts, and the second loop removes those copies.
	/// </summary>
	void MirrorSplitUpdate (){
		print ("Split- Destroyed " + mirror.name);
		Destroy(mirror.gameObject);
		mirror = null;
		mirrorScript = null;
		foreach (Transform child in partsGroup){
			if (child.name.Contains("Part")){
			Destroy(child.gameObject);}
		}
		CreateMirror();
		
		foreach (Transform child in mirrorScript.partsGroup){
				if (child.name.Contains("Part")){
				Destroy(child.gameObject);}
		}
	
	}
	/// <summary>
	/// Sets only the twin's relativePosition, negating x when both parts share a parent.
	/// </summary>
	void CheckMirror (){
		if (mirror.parent == transform.parent){
			mirrorScript.relativePosition = new Vector3(-relativePosition.x, relativePosition.y, relativePosition.z);
		}
		else{
			mirrorScript.relativePosition = relativePosition;
		}
	}
	/// <summary>
	/// Skipped while snapping, so a part being dragged keeps its old depth.
	/// </summary>
	void CheckChain(){
		if (root){
			chainInt = 0;
		}
		else if(!snapping){
			PartScript parentPart = transform.parent.parent.gameObject.GetComponent<PartScript>();
			chainInt = parentPart.chainInt + 1;
		}
	}
	void UpdatePart(){
	//Check For parent part
	
	
	if (transform.parent && transform.parent.parent){
	PartScript parentPart = transform.parent.parent.gameObject.GetComponent<PartScript>();
	parentScale = parentPart.scale;
	}
	CheckChain();
		
	// Wraps one turn only, so values from -360 to 720 end up in 0 to 360.
	if (rotation >= 360){rotation -= 360;}
	if (rotation < 0){rotation += 360;}
	
	if (selected){
		foreach (Transform child in partsGroup){
			if (child.gameObject.GetComponent<PartScript>()){
				child.gameObject.GetComponent<PartScript>().enabled = true;
			}
		}
		if (mirror){MirrorScale();mirrorScript.update = true;}
	}
	if (!rotating){
		RotatingSnapping();
	}
	else{
		RotatingSnapping2();
		if (mirror){
			MirrorRotation();
		}
	}
	// The two flags disable the twin's colliders once when snapping starts and enable them once
	// when it ends.
	if (!snapping){
		transform.localPosition = Vector3.Scale(relativePosition, parentScale);
		if (mirrorSnapReturn && mirror){EnableCollider(mirror); mirrorSnapReturn = false;}
		mirrorSnapDisable = true;
	}
	else {
		if (mirror){
		if (mirrorSnapDisable){ DisableCollider(mirror); mirrorSnapDisable = false;}
			MirrorSnapping(); mirrorSnapReturn = true;
			}
	}
	
	// A part on the centre line has no twin, so any existing twin is destroyed along with the
	// child parts on both sides.
	if (midSnap){
		if (mirror){
			Destroy(mirror.gameObject); mirror = null; mirrorScript = null; DestroyChildren();
			}
		}
	else if (mirror && selected){
		CheckMirror();
		mirrorScript.enabled = true;
	}
	if (checkMirror){
		CheckMirror();
		MirrorSnapping();
		checkMirror = false;
	}
	if (mirror){
		midSnap = false;
	}
	
		if (mirrored){partsGroup.localScale = new Vector3(1,1,-1);}
		else partsGroup.localScale = new Vector3(1,1,1);
	if (transform.parent == null){
		transform.localScale = new Vector3(10, 10, 10);
	}
	else{	
	if (flip){transform.localScale = new Vector3(1,1,1);}
	else {transform.localScale = Vector3.one;}
	}
	
	if (mirror){
	exMirror = true;
	}
	else {exMirror = false;}
	
	if (transform.parent == null){
		root = true;
	}
	else root = false;
	
	if (midSnap){
		mirrored = false;
	}
	
	// Every off-centre part without a twin gets one on this update.
	if (!midSnap && !mirror){
	CreateMirror();
	MirrorSnapping();
	}
	if (redoMirror && mirror){CheckMirror();redoMirror = false;}
	// These flags make MirrorMidUpdate run once per entry onto the centre line, not every frame.
	if (!midSnap && !exitedCenter && mirror && !root && selected){
	 exitedCenter = true; enteredCenter = false;
	 }
	if (midSnap && !enteredCenter){
	MirrorMidUpdate();
	enteredCenter = true; exitedCenter = false;}
	
	RotationScaler();
	
	// On the first frame of a snap, the world angles are recorded. If they change later, child
	// parts are destroyed once, and both flags reset when snapping ends.
	if (snapping && !deletedRotation){
		if (!rotationChecked){
		snapRotation = transform.eulerAngles;
		rotationChecked = true;
		}
		else if (snapRotation != transform.eulerAngles){
			DestroyChildren(); deletedRotation = true;}
	}
	else if (!snapping){
	deletedRotation = false;
	rotationChecked = false;
	}
		
	}
	void Update () {
		// A negative product of the world scale axes means an odd number of the axes are flipped.
		if (update){scaleCheck = partsGroup.lossyScale.x *partsGroup.lossyScale.y * partsGroup.lossyScale.z;
			if (scaleCheck < 0){rotationReverse = true;}
			else {rotationReverse = false;}
		UpdatePart();}
		if (update && mirror){mirrorScript.update = true;}
		if (selected){update = true;
			foreach (Transform child in partsGroup){
				if (child.gameObject.GetComponent<PartScript>()){
				child.gameObject.GetComponent<PartScript>().update = true;}	
			}
		}
	}
	
}
