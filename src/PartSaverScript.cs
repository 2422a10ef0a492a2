/*
 * Saves, loads and snapshots a ship built from PartScript parts by turning the part tree into
 * fixed-width text, one 37-character record per part. StateSave walks the tree depth-first from
 * root into newSave and wraps each child's record in A and X markers. FixedUpdate stores that
 * string either in a PlayerPrefs slot or in save1 as a snapshot, pushing the older snapshot into
 * save2. A load copies a slot into save1 and sets load; Checker then reads one token per fixed
 * step, with checker as the read index and toParent as the group that new parts attach to. Fifteen
 * steps after the last token, chain depths are refreshed and part updates stop.
 */
using UnityEngine;

public class PartSaverScript : MonoBehaviour {
	
	public BuilderCam master;
	public bool saveModel;
	public bool loadModel;
	public int shipSaveNum;
	public GUIText selectedNum;
	public string savedModel;
	public PartCreator partCreator;
	public PartScript root;
	public bool saveState;
	public string newSave;
	/// <summary>
	/// The latest snapshot, and also the string Checker reads during any load; save2 holds the
	/// snapshot taken before it.
	/// </summary>
	public string save1;
	public string save2;
	public bool load;
	public bool loaded;
	public float loadedTimer;
	/// <summary>
	/// Read index into save1; when it is 0, the next Checker call starts over from the root record.
	/// </summary>
	public int checker;
	/// <summary>
	/// Parent for the next loaded part. It moves down into each new part's partsGroup and moves
	/// back up on X.
	/// </summary>
	public Transform toParent;
	public GUITexture flash;
	public Transform beamer;
	public GUIText saveName;
	
	void Start () {
		print(PlayerPrefs.GetString("ShipSave0"));	
		print(PlayerPrefs.GetString("ShipSave1"));	
		print(PlayerPrefs.GetString("ShipSave2"));	
		print(PlayerPrefs.GetString("ShipSave3"));	
		print(PlayerPrefs.GetString("ShipSave4"));	
		print(PlayerPrefs.GetString("ShipSave5"));		
	}
	void New(){
		// Ignored while a snapshot or load is running, so the tree being walked or rebuilt is
		// never swapped out partway through.
		if (!saveState && !load){
			Destroy(root.gameObject);
			GameObject rootObj = Instantiate(partCreator.parts[0], Vector3.zero, Quaternion.identity) as GameObject;
			PartScript rootP = rootObj.GetComponent<PartScript>();
			root = rootP;
			rootP.root = true;
			GetComponent<AudioSource>().Play();
			GetComponent<AudioSource>().pitch = 2;
			flash.color = new Color(1,.5f, .55f, 1);
			}
	}
	void LeftSelect(){
		if (shipSaveNum > 0){shipSaveNum--;	}
	}
	void RightSelect(){
		if (shipSaveNum < 5){shipSaveNum++;	}
	}
	
	/// <summary>
	/// After the separators are stripped, each record is laid out as: 2-digit part number, three
	/// 3-digit positions, three 3-digit scales, three 3-digit Euler angles, a 3-digit rotation, the
	/// mirrored and midSnap flags, then 3 colour characters, for 37 in all.
	/// </summary>
	void StateSave (PartScript ps){ 
	//this will be saveChar + position	+ rotation
	string save = "";
	save += ps.partNum.ToString("00");
	// Positions are stored in hundredths, offset by 5 and clamped, so only offsets from -0.05 to
	// about 0.05 survive. For example, x = 0.012 gives 6.20, written as 620, which loads back as
	// 620/100 - 5 = 1.2 and then 1.2/100 = 0.012.
	save += Mathf.Clamp(5 +ps.relativePosition.x *100, 0, 9.99f).ToString("0.00");
	save += Mathf.Clamp(5 +ps.relativePosition.y *100, 0, 9.99f).ToString("0.00");
	save += Mathf.Clamp(5 +ps.relativePosition.z *100, 0, 9.99f).ToString("0.00");
	// Scale stays three digits only while it is below 10. Any minus sign is stripped further down.
	save += ps.scale.x.ToString("0.00");
	save += ps.scale.y.ToString("0.00");
	save += ps.scale.z.ToString("0.00");
	// Adding 360 keeps each 0 to 360 angle at three non-negative digits. For example, 45.4 is
	// written as 405 and loads back as 45, so angles round to whole degrees.
	save += (360 + ps.transform.localEulerAngles.x).ToString("000");
	save += (360 + ps.transform.localEulerAngles.y).ToString("000");
	save += (360 + ps.transform.localEulerAngles.z).ToString("000");
	save += ps.rotation.ToString("000");
	if (ps.mirrored){save += "1";}
	else {save += "0";}
	if (ps.midSnap){save += "1";}
	else {save += "0";}
	
	// Stripping the separators turns each n.nn field into exactly three digits; the comma covers
	// cultures that write decimals with one.
	save = save.Replace(".", "");
	save = save.Replace(",", "");
	save = save.Replace("-", "");
	
	//Color saving
	Color partColor = ps.gameObject.GetComponent<PartsMaterial>().selectColor;
	int t = 0;
	// Each colour channel becomes one character with code 161 + channel*256. For example, 0.5
	// becomes code 289, which decodes as (289-161)/256 = 0.5.
	t = (int)(partColor.r*256); save += (char)(t+161);
	t = (int)(partColor.g*256); save += (char)(t+161);
	t = (int)(partColor.b*256); save += (char)(t+161);
	
	newSave += save;
		// Only children that carry a PartScript are written. Each child's record gets an A before
		// it and an X after its whole subtree.
		foreach (Transform child in ps.partsGroup){
			if (child.gameObject.GetComponent<PartScript>()){	
				// On a midSnap part, children at negative local x are skipped. That is where
				// MirrorSnapping places a twin that shares its original's parent.
				if (ps.midSnap){
				if (child.transform.localPosition.x < 0){continue;}
				}
				newSave += "A";
				StateSave(child.gameObject.GetComponent<PartScript>());
				newSave += "X";
			}	
		}
	}
	/// <summary>
	/// Reads the record that starts at checker, builds that part under toParent, then makes its
	/// partsGroup the new toParent so the next record becomes its child. The caller advances
	/// checker.
	/// </summary>
	void LoadSaveState (){ 
	string digits;
	
	int num = int.Parse(save1[checker].ToString() + save1[checker+1].ToString());
	
		digits = save1[2+checker].ToString()+ save1[3+checker].ToString()+ save1[4+checker].ToString();
		float r = float.Parse(digits);r = r/100 - 5;
		digits = save1[5+checker].ToString()+ save1[6+checker].ToString()+ save1[7+checker].ToString();
		float u = float.Parse(digits);u = u/100 - 5;
		digits = save1[8+checker].ToString()+ save1[9+checker].ToString()+ save1[10+checker].ToString();
		float f = float.Parse(digits);f = f/100 - 5;
		digits = save1[11+checker].ToString()+ save1[12+checker].ToString()+ save1[13+checker].ToString();
		float scaleX = float.Parse(digits);scaleX = scaleX/100;
		digits = save1[14+checker].ToString()+ save1[15+checker].ToString()+ save1[16+checker].ToString();
		float scaleY = float.Parse(digits);scaleY = scaleY/100;
		digits = save1[17+checker].ToString()+ save1[18+checker].ToString()+ save1[19+checker].ToString();
		float scaleZ = float.Parse(digits);scaleZ = scaleZ/100;
		
		digits = save1[20+checker].ToString()+ save1[21+checker].ToString()+ save1[22+checker].ToString();
		float rotX = float.Parse(digits); rotX = rotX - 360;
		digits = save1[23+checker].ToString()+ save1[24+checker].ToString()+ save1[25+checker].ToString();
		float rotY = float.Parse(digits); rotY = rotY - 360;
		digits = save1[26+checker].ToString()+ save1[27+checker].ToString()+ save1[28+checker].ToString();
		float rotZ = float.Parse(digits); rotZ = rotZ - 360;
		float rot = float.Parse(save1[29+checker].ToString()+ save1[30+checker].ToString()+ save1[31+checker].ToString());
		bool mirror; 
		if (save1[32+checker].ToString() == "1"){ mirror  = true;}
		else{ mirror = false;}
		bool mid;
		if (save1[33+checker].ToString() == "1"){ mid = true;}
		else{ mid  = false;}
		Color partColor = new Color((save1[34+checker]- 161f)/256, (save1[35+checker]- 161)/256f, (save1[36+checker]-161)/256f);  
		GameObject partObj = Instantiate(partCreator.parts[num], Vector3.zero, Quaternion.identity) as GameObject;
		PartScript part = partObj.GetComponent<PartScript>();
		partObj.transform.parent = toParent;
		part.transform.localEulerAngles = new Vector3 (rotX, rotY, rotZ);
		part.rotation = rot;
		// The stored value is in hundredths, so dividing by 100 restores the offset that StateSave
		// wrote.
		part.relativePosition = new Vector3(r, u, f)  /100;
		part.transform.localPosition = new Vector3(r, u, f)  /100;
		part.scale = new Vector3(scaleX, scaleY, scaleZ);
		part.mirrored = mirror;
		part.midSnap = mid;
		toParent = part.partsGroup;
		part.gameObject.GetComponent<PartsMaterial>().selectColor = partColor;
		beamer.SendMessage("QuickFollow", partObj.transform.position);
		// Checker clears root first, so the first part built in a load becomes the new root.
		if (!root){root = part; part.root = true;}
	}
	void Save(int sel){
		// Slots 6 and above keep the current slot but still trigger a save to it.
		if (sel < 6){shipSaveNum = sel;}
		saveModel = true;
	}
	void Load(int sel){
		shipSaveNum = sel;
		// A new load request is dropped while a load is already running or pending.
		if (!load && !loadModel){loadModel = true;}
	}
	void Undo(){
		load = true;
	}
	/// <summary>
	/// Visits each parent before its children, so every CheckChain call reads a parent depth that
	/// has already been refreshed; then it stops that part's per-frame updates.
	/// </summary>
	void disablScripts(Transform a){
		if (a.gameObject.GetComponent<PartScript>()){
			a.gameObject.SendMessage("CheckChain");
			a.gameObject.GetComponent<PartScript>().update = false;}
		if (a.gameObject.transform.childCount > 0){
			foreach (Transform child in a){
				disablScripts(child);
			}
		}
	}
	/// <summary>
	/// On the first call, the current ship is destroyed and the root record is read. On each call
	/// after that, one token is handled: A is stepped over, X climbs one level, and anything else
	/// is read as a part record and skipped by its 37 characters.
	/// </summary>
	void Checker (){
		if (checker == 0){
			if (root){Destroy(root.gameObject);}
			toParent = null;
			root = null;
			LoadSaveState();
			checker = checker + 6 + 31;
		GetComponent<AudioSource>().Play();
		GetComponent<AudioSource>().pitch = 1;
		flash.color = new Color(.3f, 1, .7f, 1);
		}
		
		if (checker >= save1.Length){load = false;}//if checker goes over the length break loop
		if (load){
			if (save1[checker].ToString() == "A"){checker ++;
			}
			else if (save1[checker].ToString() == "X"){
				// Climbs two transform levels, from a partsGroup to its part and then to the group
				// that holds that part.
				toParent = toParent.parent.parent;
				checker ++;
			}
			else {LoadSaveState();
			checker = checker + 6 + 31;
			}
		}
		if (checker >= save1.Length){load = false; loaded = true;} //if we reach the end, stop loading
	}
	void FixedUpdate () {
		// Fades the full-screen flash toward transparent. New, Checker and saving each set a
		// different colour to start the fade.
		flash.transform.position = Vector3.zero;
		flash.pixelInset = new Rect(0,0,Screen.width,Screen.height);
		flash.color = Color.Lerp(flash.color, new Color(0,0,0,0), Time.deltaTime *2);
		if (saveState){
		// Snapshots wait while a load holds checker. An unchanged tree leaves save1 and save2
		// untouched, so repeating a snapshot keeps the earlier one.
		if (checker == 0){
			newSave = "";
			StateSave(root);
			if (save1 != newSave){
			save2 = save1;
			save1 = newSave;
			}
			saveState = false;
		}
		}
		// Whenever no load is running, checker resets so the next load starts at the root.
		if (load &&save1.Length > 0){ Checker(); } else {checker = 0; load = false;}
		// Counts fixed steps, giving the freshly loaded parts 15 steps of their own updates before
		// they are stopped and the camera checks bounds.
		if (loaded){loadedTimer++; if (loadedTimer >= 15){
		disablScripts(root.transform);
		loaded = false; loadedTimer = 0; master.checkBounds = true; loaded = false;}}
		if (saveModel){
			transform.SendMessage("CheckBounds", root.transform);
			newSave = "";
			StateSave(root);
			// The slot is stored under ShipSave plus the slot number; the ship name and the
			// selected slot are stored next to it.
			PlayerPrefs.SetString("ShipSave" + shipSaveNum, newSave);
			saveModel = false;
			flash.color = new Color(.3f, .7f, 1, 1);
			PlayerPrefs.SetInt("SelectedModel", shipSaveNum);
			PlayerPrefs.SetString("ShipName" + shipSaveNum, saveName.text);
		}	
		if (loadModel){
			// An empty slot cancels the request and leaves the current ship alone.
			if (PlayerPrefs.GetString("ShipSave" + shipSaveNum).Length > 0){
				load = true;
				save1 = PlayerPrefs.GetString("ShipSave" + shipSaveNum);
				loadModel = false;
				}
			else{load = false; loadModel = false;}
		}
		selectedNum.text = (shipSaveNum.ToString() +"/5");
	}
}
