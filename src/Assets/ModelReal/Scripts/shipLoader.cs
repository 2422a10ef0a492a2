/*
 * Rebuilds a saved ship from a PlayerPrefs string, then turns it into a playable ship. FixedUpdate
 * drives the process: it reads the save, calls Checker every fourth step to parse one token, and
 * recomputes the bounding box each time. Each 37-character record instantiates a part under
 * toParent, and the "A" and "X" tokens change where later parts attach. After parsing ends, a
 * ten-step wait precedes StartLevel. StartLevel registers weapons, engines and other systems with
 * ShipFunctions, strips the editing components, sums the mass, and fits the ship inside boundsBox.
 */
using UnityEngine;

public class shipLoader : MonoBehaviour {

public int shipSaveNum;
public bool loadShip;
public int shipToLoad;
public string loaded;
public int checker;
public bool load;
public Transform toParent;
public PartScript root;
public GameObject[] partFabs;
public float shipMass;
public bool freezeTransforms;
public int freezerTimer;
public Bounds bounds;
public Transform boundsBox;
public ShipFunctions function;
public Transform thrustersChecker;
public bool loadLevel;


void Start () {

}

/// <summary>
/// Recursively strips colliders, PartScript and "Rotation" children from the hierarchy, adding each
/// part's mass times its scale volume to shipMass.
/// </summary>
void Partfreeze(Transform ob){
foreach(Transform go in ob){
if(go.GetComponent<Collider>())
Destroy(go.gameObject.GetComponent<MeshCollider>());

if(go.gameObject.GetComponent<PartScript>()){
PartScript partin = go.gameObject.GetComponent<PartScript>();
shipMass+=(partin.mass*partin.scale.x*partin.scale.y*partin.scale.z);
Destroy(partin);
}

if(go.name=="Rotation")
Destroy(go.gameObject);

if(go.childCount>0)
Partfreeze (go);
}
}

/// <summary>
/// Decodes the 37-character record at checker. Offsets 0–1 are a prefab index, 2–31 are ten
/// three-digit numbers, 32–33 are flags, and 34–36 are colour characters.
/// </summary>
void LoadSaveState (){

int numLoad = int.Parse(loaded[checker].ToString()+loaded[checker+1].ToString());

string strLoad = loaded[checker+2].ToString()+loaded[checker+3].ToString()+loaded[checker+4].ToString();
float xLoad = float.Parse(strLoad) /100f - 5f;

strLoad=loaded[checker+5].ToString()+loaded[checker+6].ToString()+loaded[checker+7].ToString();
float yLoad=float.Parse(strLoad) /100f - 5f;

strLoad=loaded[checker+8].ToString()+loaded[checker+9].ToString()+loaded[checker+10].ToString();
float zLoad=float.Parse(strLoad) /100f - 5f;

strLoad=loaded[checker+11].ToString()+loaded[checker+12].ToString()+loaded[checker+13].ToString();
float xScaleLoad=float.Parse(strLoad) /100f;
strLoad=loaded[checker+14].ToString()+loaded[checker+15].ToString()+loaded[checker+16].ToString();
float yScaleLoad=float.Parse(strLoad) /100f;
strLoad=loaded[checker+17].ToString()+loaded[checker+18].ToString()+loaded[checker+19].ToString();
float zScaleLoad=float.Parse(strLoad) /100f;


strLoad=loaded[checker+20].ToString()+loaded[checker+21].ToString()+loaded[checker+22].ToString();
// Angles are stored offset by 360, so "450" becomes 90 degrees.
float xAngleLoad=float.Parse(strLoad)-360f;
strLoad=loaded[checker+23].ToString()+loaded[checker+24].ToString()+loaded[checker+25].ToString();
float yAngleLoad=float.Parse(strLoad)-360f;
strLoad=loaded[checker+26].ToString()+loaded[checker+27].ToString()+loaded[checker+28].ToString();
float zAngleLoad=float.Parse(strLoad)-360f;

strLoad=loaded[checker+29].ToString()+loaded[checker+30].ToString()+loaded[checker+31].ToString();
float rotLoad=float.Parse(strLoad);

bool mirrorLoad;

if(loaded[checker+32].ToString()=="1")
mirrorLoad=true;
else
mirrorLoad=false;

bool midLoad;

if(loaded[checker+33].ToString()=="1")
midLoad=true;
else
midLoad=false;

// Each colour channel is taken from the character's code minus 161, divided by 256.
Color colorLoad = new Color((loaded[checker+34]-161)/256f,(loaded[checker+35]-161)/256f,(loaded[checker+36]-161)/256f);

GameObject ob = Instantiate(partFabs[numLoad],Vector3.zero,Quaternion.identity) as GameObject;
PartScript partParent = ob.GetComponent<PartScript>();

ob.transform.parent = toParent;
partParent.transform.localEulerAngles = new Vector3(xAngleLoad,yAngleLoad,zAngleLoad);
partParent.rotation=rotLoad;
partParent.relativePosition = new Vector3(xLoad,yLoad,zLoad)/100f;
partParent.transform.localPosition = new Vector3(xLoad,yLoad,zLoad)/100f;
partParent.scale = new Vector3(xScaleLoad,yScaleLoad,zScaleLoad);
partParent.mirrored=mirrorLoad;
partParent.midSnap=midLoad;

// Later records become children of this part's partsGroup, until an "X" token climbs back out.
toParent = partParent.partsGroup;
partParent.gameObject.GetComponent<PartsMaterial>().selectColor=colorLoad;



// The first part loaded becomes the root of the ship.
if(!root){
root=partParent;
root.root=true;
}

}

/// <summary>
/// Handles one token per call, and checker always points at the next unread character.
/// </summary>
void Checker (){
// At the start, the first record is loaded with no parent, so it becomes the root.
if(checker==0){
toParent=null;
LoadSaveState();
checker+=37;
}

if(checker>=loaded.Length)
load=false;

if(load && loaded[checker].ToString()=="A"){
checker++;
}
else if(load && loaded[checker].ToString()=="X"){
// Moves up two levels, from a partsGroup through its part to that part's parent group.
toParent=toParent.parent.parent;
checker++;
}
else if(load){
LoadSaveState();
checker+=37;
} 

// When the string is used up, the load ends and StartLevel is scheduled through the freeze timer.
if(checker>=loaded.Length){
load=false;
freezeTransforms=true;
}

}

/// <summary>
/// Grows the bounds to include every collider below ck, skipping those tagged "Rotation", and sizes
/// boundsBox to match. The bounds are never reset, so they only grow.
/// </summary>
void CheckBounds(Transform ck){

foreach(Transform go in ck){
if(go.GetComponent<Collider>() && go.tag!="Rotation")
bounds.Encapsulate(go.GetComponent<Collider>().bounds);//build a bounding box

if(go.childCount>0)
CheckBounds(go);
}


boundsBox.localScale = bounds.extents*2f;
boundsBox.position=bounds.center;

}

/// <summary>
/// Walks the whole part tree. Each part whose name or component matches a category gets a copy of
/// that ShipFunctions array one element longer, with the part appended at the end.
/// </summary>
void checkFunctions(Transform chk){

if(chk.name.Contains("Gat")){
Transform[] gats = new Transform[function.Gats.Length+1];
for(int i=0;i<function.Gats.Length;i++)
gats.SetValue(function.Gats[i],i);
gats.SetValue(chk,function.Gats.Length);
function.Gats=gats;
GatlingGun gunchk = chk.gameObject.GetComponent<GatlingGun>();
Transform gunhead = gunchk.head;
gunhead.parent=root.transform;
gunhead.localEulerAngles=Vector3.zero;
gunchk.enabled=true;
}

if(chk.name.Contains("Ultimate") && chk.gameObject.GetComponent<Ultimate>()){//i dont want ultimates to count so check if its a gun first
Transform[] ults = new Transform[function.Ultimates.Length+1];
for(int ink=0;ink<function.Ultimates.Length;ink++)
ults.SetValue(function.Ultimates[ink],ink);
ults.SetValue(chk,function.Ultimates.Length);
function.Ultimates=ults;
}

if(chk.name.Contains("Missile")){
Transform[] missiles = new Transform[function.Missiles.Length+1];
for(int ik=0;ik<function.Missiles.Length;ik++)
missiles.SetValue(function.Missiles[ik],ik);
missiles.SetValue(chk,function.Missiles.Length);
function.Missiles=missiles;
}

if(chk.name.Contains("Basic")){
Transform[] basics = new Transform[function.BasicLasers.Length+1];
for(int bas=0;bas<function.BasicLasers.Length;bas++)
basics.SetValue(function.BasicLasers[bas],bas);
basics.SetValue(chk,function.BasicLasers.Length);
function.BasicLasers=basics;
}

if(chk.name.Contains("Bomb")){
Transform[] bombs = new Transform[function.Bombs.Length+1];
for(int bm=0;bm<function.Bombs.Length;bm++)
bombs.SetValue(function.Bombs[bm],bm);
bombs.SetValue(chk,function.Bombs.Length);
function.Bombs=bombs;
BombPart bomb = chk.gameObject.GetComponent<BombPart>();
bomb.enabled=true;
// Moves the bomb claw assembly under the root so that it stays attached when parts are rearranged.
bomb.claw1.parent.parent=root.transform;
}

if(chk.name.Contains("Beam")){
Transform[] beams = new Transform[function.Beams.Length+1];
for(int b=0;b<function.Beams.Length;b++)
beams.SetValue(function.Beams[b],b);
beams.SetValue(chk,function.Beams.Length);
function.Beams=beams;
chk.gameObject.GetComponent<LaserBeamGun>().enabled=true;
chk.gameObject.GetComponent<LaserBeamGun>().root=root.transform;
chk.gameObject.GetComponent<PartScript>().partsGroup.parent=root.transform;
}

if(chk.name.Contains("Tank")){
Transform[] tanks = new Transform[function.Tanks.Length+1];
for(int i=0;i<function.Tanks.Length;i++)
tanks.SetValue(function.Tanks[i],i);
tanks.SetValue(chk,function.Tanks.Length);
function.Tanks=tanks;
}

if(chk.name.Contains("Radar")){
Transform[] radars = new Transform[function.Radars.Length+1];
for(int r=0;r<function.Radars.Length;r++)
radars.SetValue(function.Radars[r],r);
radars.SetValue(chk,function.Radars.Length);
function.Radars=radars;
}

if(chk.gameObject.GetComponent<ShiledGen>() || chk.gameObject.GetComponent<ShieldGen2>()){
Transform[] shields = new Transform[function.Shields.Length+1];
for(int s=0;s<function.Shields.Length;s++)
shields.SetValue(function.Shields[s],s);
shields.SetValue(chk,function.Shields.Length);
function.Shields=shields;
if(chk.gameObject.GetComponent<ShiledGen>())
function.shieldH=true;
else if(chk.gameObject.GetComponent<ShieldGen2>())
function.shieldF=true;
}

if(chk.name.Contains("Engine")){
Transform[] engines = new Transform[function.Engines.Length+1];
for(int eng=0;eng<function.Engines.Length;eng++)
engines.SetValue(function.Engines[eng],eng);
engines.SetValue(chk,function.Engines.Length);
function.Engines=engines;

thrustersChecker.rotation=chk.gameObject.GetComponent<PartScript>().partsGroup.rotation;
Vector3 normal = Vector3.zero;
bool mirror=false;
EngineScript eng1;
Vector4 thrustDir;

// A negative world z scale on partsGroup marks a mirrored part, so forward and backward thrust
// swap.
Vector3 mirrored = chk.gameObject.GetComponent<PartScript>().partsGroup.lossyScale;
if(mirrored.z<0)
mirror=true;

eng1 = chk.gameObject.GetComponent<EngineScript>();

if(mirror){
if(eng1.forewards)
normal=thrustersChecker.TransformDirection(Vector3.back);
else if(eng1.backwards)
normal=thrustersChecker.TransformDirection(Vector3.forward);
else if(eng1.downwards)
normal=thrustersChecker.TransformDirection(Vector3.down);
}
else {
if(eng1.forewards)
normal=thrustersChecker.TransformDirection(Vector3.forward);
else if(eng1.backwards)
normal=thrustersChecker.TransformDirection(Vector3.back);
else if(eng1.downwards)
normal=thrustersChecker.TransformDirection(Vector3.down);
}
print("Normal: "+normal);

// Maps the thrust normal to a code using ±0.2 thresholds, checked in the order z, then x, then y.
// For example, the normal (0,0,−1) gives 1, and anything that matches no earlier test gives 6.
if(normal.z<-0.2)
chk.SendMessage("Direction",1);
else if(normal.z>0.2)
chk.SendMessage("Direction",2);
else if(normal.x>0.2)
chk.SendMessage("Direction",3);
else if(normal.x<-0.2)
chk.SendMessage("Direction",4);
else if(normal.y<-0.2)
chk.SendMessage("Direction",5);
else
chk.SendMessage("Direction",6);

thrustDir=Vector4.zero;
// Sideways thrust is halved into x, downward thrust goes into y, and backward or forward thrust
// goes into z or w. For example, (0,0,−1) gives (0,0,1,0).
thrustDir+=new Vector4(Mathf.Abs(normal.x)/2f,0f,0f,0f);
if(normal.y<0)
thrustDir+=new Vector4(0f,-normal.y,0f,0f);

if(normal.z<0)
thrustDir+=new Vector4(0f,0f,-normal.z,0f);
else
thrustDir+=new Vector4(0f,0f,0f,normal.z);

chk.SendMessage("ThrustDir",thrustDir);

}

if(chk.childCount>0){
foreach(Transform go in chk){
checkFunctions(go);
}
}

}




/// <summary>
/// Has to run after loading and bounds building, because it reparents the root under boundsBox and
/// then removes the PartScript components that checkFunctions reads.
/// </summary>
void StartLevel(){
print("StartLevel");

checkFunctions(root.transform);

root.transform.parent=boundsBox;
root.transform.localEulerAngles=Vector3.zero;
if(root.transform.localEulerAngles.z>1)
root.transform.RotateAround(boundsBox.position,Vector3.forward,180f);
if(root.transform.localEulerAngles.y>1)
root.transform.RotateAround(boundsBox.position,Vector3.up,180f);

root.transform.localEulerAngles=Vector3.zero;
Partfreeze(root.transform);
Destroy(root.gameObject.GetComponent<PartScript>());

boundsBox.name="ShipControlMesh";
boundsBox.gameObject.GetComponent<ShipFunctions>().mass=shipMass;
// For example, a box scaled (2,1,4) with a mass of 10 gets 8 × (1.1 − 0.2) × 100 + 2 = 722 health.
boundsBox.gameObject.GetComponent<ShipFunctions>().health=(boundsBox.localScale.x*boundsBox.localScale.y*boundsBox.localScale.z)*(1.1f-(shipMass/50f))*100f+2f;
boundsBox.tag="Player";

// Counter-scales the root so that the ship keeps its size inside the resized box, then offsets it
// by the box's world position.
root.transform.localScale=new Vector3(10f/boundsBox.localScale.x,10f/boundsBox.localScale.y,10f/boundsBox.localScale.z);
root.transform.localPosition=new Vector3(0f,-boundsBox.position.y/boundsBox.localScale.y,-boundsBox.position.z/boundsBox.localScale.z);
function.enabled=true;

loadLevel=true;

}

float checkerTimer = 0;
void FixedUpdate () {

if(freezeTransforms){
// Waits ten physics steps after parsing ends before building the level.
if(freezerTimer>=10){
StartLevel();
freezeTransforms=false;
}
else
freezerTimer++;
}


if(loadShip){
// The save key is "ShipSave" followed by the selected model number. An empty save sends the player
// back to the Builder scene.
loaded=PlayerPrefs.GetString("ShipSave"+PlayerPrefs.GetInt("SelectedModel"));
if(loaded.Length==0){Application.LoadLevel("Builder");}
loadShip=false;
load=true;
}

if(load && loaded.Length>0){
checkerTimer+=1;
// Only one token is parsed every four physics steps, and the bounds are refreshed after each one.
if(checkerTimer>=4){
Checker();
checkerTimer=0;
CheckBounds(root.transform);
}
}
else{
// Whenever no load is running, the parse position resets, ready for the next load.
checker=0;
load=false;
}
}
}
