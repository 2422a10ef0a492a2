using UnityEngine;
//the stars collected on each planet, 'A' collected and '0' not, five a planet
public class MapStars : MonoBehaviour {

	public string[] levelCodes;
	public string[] stars;
	public string allStars;

	// Use this for initialization
	void Start () {
		stars = new string[levelCodes.Length];
		allStars = "";
		for(int i = 0; i < levelCodes.Length; i++)
		{
			stars[i] = PlayerPrefs.GetString(levelCodes[i]+"Stars");
			if(stars[i].Length == 0)
			{
				stars[i] = "00000";
			}
			if(i < 4)//the planets before Ternok
			{
				allStars += stars[i];
			}
		}
	}
}
