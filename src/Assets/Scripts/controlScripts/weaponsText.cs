/*
 * Displays the selected weapon's name as outlined text. `texts[0]` holds the name, and entries 1
 * to 4 copy it at one-pixel offsets in four directions, so the array needs at least five entries.
 * Visibility mirrors the WeaponsCycle dial's texture, and the name comes from its `selectedVar`.
 */
using UnityEngine;

public class weaponsText : MonoBehaviour {

	public WeaponsCycle weapons;
	public GUIText[] texts;

	// Use this for initialization
	void Start () {
		// Update overwrites these offsets every frame, so only Update's one-pixel offsets are ever
		// shown.
		texts[1].pixelOffset = texts[0].pixelOffset + new Vector2(2,0);
		texts[2].pixelOffset = texts[0].pixelOffset + new Vector2(2,2);
		texts[3].pixelOffset = texts[0].pixelOffset + new Vector2(0,0);
		texts[4].pixelOffset = texts[0].pixelOffset + new Vector2(0,2);

	}
	
	// Update is called once per frame
	void Update () {
		texts[0].enabled = weapons.GetComponent<GUITexture>().enabled;
		texts[1].enabled = weapons.GetComponent<GUITexture>().enabled;
		texts[2].enabled = weapons.GetComponent<GUITexture>().enabled;
		texts[3].enabled = weapons.GetComponent<GUITexture>().enabled;
		texts[4].enabled = weapons.GetComponent<GUITexture>().enabled;
		
		texts[1].pixelOffset = texts[0].pixelOffset + new Vector2(1,0);
		texts[2].pixelOffset = texts[0].pixelOffset + new Vector2(-1,0);
		texts[3].pixelOffset = texts[0].pixelOffset + new Vector2(0,1);
		texts[4].pixelOffset = texts[0].pixelOffset + new Vector2(0,-1);
		
		// Values outside 1 to 6, such as 0 before any weapon is assigned, leave the previous text
		// in place.
		if(weapons.selectedVar == 1){
			texts[0].text = "Basic Laser";
		}
		else if(weapons.selectedVar == 2){
				texts[0].text = "Bombs";
		}
		else if(weapons.selectedVar == 3){
			texts[0].text = "Laser Beam";
		}
		else if(weapons.selectedVar == 4){
			texts[0].text = "Gatling Gun";
		}
		else if(weapons.selectedVar == 5){
			texts[0].text = "Missiles";
		}
		else if(weapons.selectedVar == 6){
			texts[0].text = "Ultimate";
		}
		
		texts[1].text = texts[0].text;
		texts[2].text = texts[0].text;
		texts[3].text = texts[0].text;
		texts[4].text = texts[0].text;
	}
}
