using UnityEngine;

public class PartCreator : MonoBehaviour {

	public GameObject[] parts; // List of parts to spawn
	public int selected; // Selected part number
	public GUIText partName; // Part name text to know what you've selected
	public string[] names; // Names of the parts

	void Start () {
	
	}

	void CreatePart (int nm) { // Create part in builder
		PartSelect(nm);
	}
	
	void PartSelect(int num) { // Receive a message, and create a part in the builder
		print ("CREATE: " + num);
		// Out-of-range numbers and empty slots are ignored.
		if (num < parts.Length && parts[num]) {
			transform.SendMessage("Create", parts[num]);
		}
	}
	
	/// <summary>
	/// selected is 1-based, from 1 to parts.Length. Past the end it wraps to 1, e.g. with 3 parts,
	/// 3 goes to 1.
	/// </summary>
	void Right() { // Right cursor GUI
		if (selected < parts.Length) {
			selected += 1;
		} else {
			selected = 1;
		}
	}
	
	/// <summary>
	/// Below 1 it wraps to parts.Length.
	/// </summary>
	void Left() { // Left cursor GUI
		if (selected > 1) {
			selected -= 1;
		} else {
			selected = parts.Length;
		}
	}
	
	void Update () {
		// The 1-based selection is turned into a 0-based index, so names needs at least
		// parts.Length entries.
		partName.text = names[selected - 1]; // Name of the part
	}
}
