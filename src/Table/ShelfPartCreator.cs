/*
 * Works out which ship parts are unlocked. It counts stars saved in PlayerPrefs and uses that
 * count to decide how many entries of unlocks apply, then sets the matching per-category flags. It
 * then tallies unlocked parts per category into availNumbers, which Shelf reads to fill its slots
 * and size its pages.
 */
using UnityEngine;

public class ShelfPartCreator : MonoBehaviour {
	public string[] starNames;
	public int stars;
	public int[] unlockNums;
	public int unlockNumber;
	public int[] unlocks;
	
	public bool[] weapons;
	public bool[] bases;
	public bool[] details;
	public bool[] cockpits;
	public bool[] wings;
	public bool[] thrusters;
	public bool[] utility;
	
	public int[] availNumbers;
	
	
	// Use this for initialization
	void Start () 
	{
		stars = 0;
		
		for (int i = 0; i < starNames.Length; i ++)
		{
			// Each A in the saved string counts as one star; a missing key gives an empty string
			// and adds none.
			string starString = PlayerPrefs.GetString(starNames[i]+"Stars");
			if (starString.Length > 0)
			{
				for (int j = 0; j < starString.Length; j ++)
				{
					if (starString[j].ToString() == "A")
					{
						stars += 1;
					}
				}
			}
		}
		
		// The bound is inclusive: with 2 stars, unlockNums[0], [1] and [2] are added, so
		// unlockNums needs at least stars + 1 entries.
		for (int i = 0; i <= stars; i ++)
		{
			unlockNumber += unlockNums[i];
		}
		
		// Each entry of unlocks is a global part number sorted by range: 0-5 weapons, 6-14 bases,
		// 15-32 details, 33-45 cockpits, 46-55 wings, 56-63 thrusters, and 64 and up utility. For
		// example, 40 sets cockpits[7].
		for (int i = 0; i < unlockNumber; i ++)
		{
			int j = unlocks[i];
			if (j < 6)
			{
				weapons[j] = true;
			}
			else if (j < 15)
			{
				bases[j-6] = true;
			}
			else if (j < 33)
			{
				details[j-15] = true;
			}
			else if (j < 46)
			{
				cockpits[j-33] = true;
			}
			else if (j < 56)
			{
				wings[j-46] = true;
			}
			else if (j < 64)
			{
				thrusters[j-56] = true;
			}
			else
			{
				utility[j-64] = true;
			}
		}
		
		// Only the first 20 flags of each category are counted, the same limit Shelf searches.
		for (int i = 0; i < 20; i ++)
		{
			if (i < weapons.Length)
			{
				if (weapons[i])
				{
					availNumbers[0] += 1;
				}
			}
			if (i < bases.Length)
			{
				if (bases[i])
				{
					availNumbers[1] += 1;
				}
			}
			if (i < details.Length)
			{
				if (details[i])
				{
					availNumbers[2] += 1;
				}
			}
			if (i < cockpits.Length)
			{
				if (cockpits[i])
				{
					availNumbers[3] += 1;
				}
			}
			if (i < wings.Length)
			{
				if (wings[i])
				{
					availNumbers[4] += 1;
				}
			}
			if (i < thrusters.Length)
			{
				if (thrusters[i])
				{
					availNumbers[5] += 1;
				}
			}
			if (i < utility.Length)
			{
				if (utility[i])
				{
					availNumbers[6] += 1;
				}
			}
		}
	}
	
	// Update is called once per frame
	void Update () 
	{
	
	}
}
