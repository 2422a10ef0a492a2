/*
 * Runs the weapon selector dial in the screen's bottom-right corner. `Available` turns the weapon
 * flags into a list of weapon ids, and `assignCircle` colours three circles with the selected
 * weapon and its wrapped neighbours. Dragging a touch inside the corner square rotates `angle`. On
 * release, the angle snaps to the next weapon, back to centre, or to the previous weapon.
 * FixedUpdate waits one second before building the list, then calls `Activated` each step while
 * `master.activate` is set.
 */
using UnityEngine;

public class WeaponsCycle : MonoBehaviour {

	public ShipControl master;
	/// <summary>
	/// Weapon ids in fixed order, 1 for normal up to 6 for ultimate, holding only the enabled ones.
	/// For example, normal, beam and missile give [1,3,5].
	/// </summary>
	public int[] available;
	/// <summary>
	/// When set, the list is rebuilt and the circles are reassigned on the next `Activated` call.
	/// </summary>
	public bool checkAvail;

	public bool normal;
	public bool bomb;
	public bool beam;
	public bool gat;
	public bool missile;
	public bool ultimate;

	/// <summary>
	/// A 1-based position in `available`, not a weapon id.
	/// </summary>
	public int selected = 1;
	public Color assignColor;
	public Texture assignTex;

	public float baseSize;

	public GUITexture weaponCircle1;
	public GUITexture weaponCircle2;
	public GUITexture weaponCircle3;
	/// <summary>
	/// Angles are in quarter turns. A circle sits at (sin(angle·π/2), cos(angle·π/2)) from the
	/// corner, so -0.5 places it diagonally up-left and -1 places it directly left.
	/// </summary>
	public float angle, angle2, angle3;
	public Vector2 anglePoint, anglePoint2, anglePoint3;
	public float circleSizeMax, circle1Size, circle2Size, circle3Size;

	public float mouseAngle;
	private bool startAngle;
	/// <summary>
	/// The offset between the finger's angle and the dial at the start of a drag, which keeps the
	/// dial from jumping to the finger.
	/// </summary>
	private float initialAngle;
	private bool moving;
	private float startTimer;

	private bool activated;

	public Texture basicTex;
	public Texture bombTex;
	public Texture gatTex;
	public Texture beamTex;
	public Texture missileTex;
	public Texture UltimateTex;

	public bool audioPlayed;


	/// <summary>
	/// The id last resolved by `AssignColor`. Because `assignCircle` ends on the selected slot, it
	/// holds the selected weapon's id.
	/// </summary>
	public int selectedVar;

	// Use this for initialization
	void Start () {
		Available();
		if(available.Length > 0){
			assignCircle();
		}

	}

	/// <summary>
	/// Each enabled flag grows the array by one element and appends its id, so the order is always
	/// 1 to 6.
	/// </summary>
	void Available(){
		available = new int[0];

		if(normal){
			int[] tmp = available;
			available = new int[tmp.Length +1];
			for(int i = 0; i < tmp.Length; i++){
				available.SetValue(tmp[i], i);
			}
			available.SetValue(1, tmp.Length);
		}
		
		if(bomb){
			int[] tmp = available;
			available = new int[tmp.Length +1];
			for(int i = 0; i < tmp.Length; i++){
				available.SetValue(tmp[i], i);
			}
			available.SetValue(2, tmp.Length);
		}
		
		if(beam){
			int[] tmp = available;
			available = new int[tmp.Length +1];
			for(int i = 0; i < tmp.Length; i++){
				available.SetValue(tmp[i], i);
			}
			available.SetValue(3, tmp.Length);
		}
		
		if(gat){
			int[] tmp = available;
			available = new int[tmp.Length +1];
			for(int i = 0; i < tmp.Length; i++){
				available.SetValue(tmp[i], i);
			}
			available.SetValue(4, tmp.Length);
		}
		
		if(missile){
			int[] tmp = available;
			available = new int[tmp.Length +1];
			for(int i = 0; i < tmp.Length; i++){
				available.SetValue(tmp[i], i);
			}
			available.SetValue(5, tmp.Length);
		}
		
		if(ultimate){
			int[] tmp = available;
			available = new int[tmp.Length +1];
			for(int i = 0; i < tmp.Length; i++){
				available.SetValue(tmp[i], i);
			}
			available.SetValue(6, tmp.Length);
		}
	}

	/// <summary>
	/// Neighbours wrap around the list. With [1,3,5] and `selected` 1, circle1 shows 1, circle2
	/// shows 5 and circle3 shows 3. The final call leaves `assignColor`, `assignTex` and
	/// `selectedVar` on the selected weapon.
	/// </summary>
	void assignCircle(){

		AssignColor(selected-1);
		weaponCircle1.color = assignColor;
		weaponCircle1.texture = assignTex;

		if(selected == 1){
			AssignColor(available.Length-1);
		}
		else{
			AssignColor(selected-2);

		}
		weaponCircle2.color = assignColor;
		weaponCircle2.texture = assignTex;

		if(selected == available.Length){
			AssignColor(0);
		}
		else{
			AssignColor(selected);
		}
		
		weaponCircle3.color = assignColor;
		weaponCircle3.texture = assignTex;
		AssignColor(selected-1);
	}

	/// <summary>
	/// `it` must be a valid index into `available`. Id 0 leaves all three fields unchanged.
	/// </summary>
	void AssignColor(int it){
		switch(available[it]){
			case 0:
		
				break;
			case 1:
				assignColor = new Color(0.5f,0.6f,1);
				assignTex = basicTex;
				selectedVar = 1;
				break;
			case 2:
				assignColor = new Color(1,1,0.45f);
				assignTex = bombTex;
				selectedVar = 2;
				break;
			case 3:
				assignColor = new Color(1,0.5f,0.5f);
				assignTex = beamTex;
				selectedVar = 3;
				break;
			case 4:
				assignColor = new Color(0.5f,1,0.75f);
				assignTex = gatTex;
				selectedVar = 4;
				break;
			case 5:
				assignColor = new Color(1,1,1);
				assignTex = missileTex;
				selectedVar = 5;
				break;
			case 6:
				assignColor = new Color(0.9f,0.5f,1);
				assignTex = UltimateTex;
				selectedVar = 6;
				break;
		}
	}
	
	void Activated () {


		if(Input.touchCount > 0){
			Touch[] myTouches = Input.touches;
			bool notshield = false;
			
			for (int i = 0; i < Input.touchCount; i++) {
				
				// Only touches in the square `baseSize` wide at the bottom-right corner count. The
				// arcsine gives quarter turns: a touch on the bottom edge left of the corner gives
				// -1, and one straight above it gives 0.
				if(myTouches[i].position.x >= Screen.width - baseSize && myTouches[i].position.y <= baseSize){
					mouseAngle = -Mathf.Asin((Screen.width - myTouches[i].position.x)/Vector2.Distance (myTouches[i].position , new Vector2(Screen.width,0)))/Mathf.PI*2;
					notshield = true;
				}
			}
			
			if(notshield){
				moving = true;
			}
			else{
				moving = false;
			}

		}
		else{

			moving = false;
		}
		GetComponent<GUITexture>().pixelInset = new Rect (-baseSize, 0, baseSize, baseSize);
		anglePoint = new Vector2(Mathf.Sin(angle * Mathf.PI/2), Mathf.Cos(angle * Mathf.PI/2));
		anglePoint2 = new Vector2(Mathf.Sin(angle2 * Mathf.PI/2), Mathf.Cos(angle2 * Mathf.PI/2));
		anglePoint3 = new Vector2(Mathf.Sin(angle3 * Mathf.PI/2), Mathf.Cos(angle3 * Mathf.PI/2));
		if(angle > -0.7f){
			// The neighbours sit half a quarter behind and ahead of `angle`, wrapping by a full
			// quarter near the ends. At -0.5 they sit at -1 and 0; at -0.8 they sit at 0.2 and
			// -0.3.
			angle2 = angle - 0.5f;
		}else{
			angle2 = angle + 1;
		}
		if(angle < -0.3f){
			angle3 = angle + 0.5f;
		}else{
			angle3 = angle - 1;
		}
		// A circle is largest at -0.5 and shrinks linearly away from it; at 0 or -1 it is half of
		// `circleSizeMax`.
		circle1Size = circleSizeMax * (1 - Mathf.Abs(angle + 0.5f));
		circle2Size = circleSizeMax * (1 - Mathf.Abs(angle2 + 0.5f));
		circle3Size= circleSizeMax * (1 - Mathf.Abs(angle3 + 0.5f));
		weaponCircle1.pixelInset = new Rect (baseSize * 0.85f * anglePoint.x - circle1Size/2, baseSize * 0.85f * anglePoint.y - circle1Size/2, circle1Size,circle1Size);
		weaponCircle2.pixelInset = new Rect (baseSize * 0.85f * anglePoint2.x - circle2Size/2, baseSize * 0.85f * anglePoint2.y - circle2Size/2, circle2Size,circle2Size);
		weaponCircle3.pixelInset = new Rect (baseSize * 0.85f * anglePoint3.x - circle3Size/2, baseSize * 0.85f * anglePoint3.y - circle3Size/2, circle3Size,circle3Size);

		if(moving){

			if(!startAngle){
				initialAngle = mouseAngle - angle;
				startAngle = true;
			}
			// The dial follows the finger, keeping the offset captured on the first frame of the
			// drag.
			angle = mouseAngle - initialAngle;
		}
		else{
			startAngle = false;
			// Past -0.8, the dial moves back by half a quarter and selects the next weapon,
			// wrapping from the last to the first.
			if(angle <= -0.8f){
				angle += 0.5f;
				if(selected < available.Length){
					selected++;

					GetComponent<AudioSource>().Play();
				}
				else{
					selected = 1;
				}
				assignCircle();
			}
			else if(angle > -0.8f && angle < -0.2f){
				// Between -0.8 and -0.2, the dial eases toward -0.5 with factor 10·deltaTime and
				// refreshes the circles every frame.
				angle = Mathf.Lerp (angle , -0.5f, Time.deltaTime * 10);
				assignCircle();
			}
			else{
				// At -0.2 or above, the previous weapon is selected, wrapping from the first to
				// the last.
				angle -= 0.5f;
				if(selected > 1){
					selected--;
					GetComponent<AudioSource>().Play();
				}
				else{
					selected = available.Length;
				}
				assignCircle();
			}
		}

		if(checkAvail){
			
			Available ();
			checkAvail = false;
			assignCircle();
		}
	}

	void FixedUpdate () {
		if(available.Length > 0){
			GetComponent<GUITexture>().enabled = master.activate;
			weaponCircle1.enabled = master.activate;
			weaponCircle2.enabled = master.activate;
			weaponCircle3.enabled = master.activate;
		}

		if(!activated){
			// In FixedUpdate, Time.deltaTime returns the fixed step, so this counts about one
			// second. After that the list is rebuilt every step until at least one weapon exists.
			if(startTimer >= 1){
				Available();
				if(available.Length > 0){
					assignCircle();
					activated = true;
				}
			}
			else{
				startTimer += Time.deltaTime;
			}
		}

		else if(master.activate){
				Activated();
		}	
}
}
