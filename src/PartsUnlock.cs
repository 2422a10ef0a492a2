/*
 * At start, sums unlockNums from index 0 through stars inclusive into unlockNumber, so stars must
 * be below the array's length.
 */
using UnityEngine;

public class PartsUnlock : MonoBehaviour {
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
	
	void Start () {
		for (int i = 0; i <= stars; i++){
			unlockNumber += unlockNums[i];	
		}
	}
	void Update () {
	
	}
}
