/*
 * Each frame, turns on the children of areaGroup1 and the optional areaGroup2 that are closer to
 * the player than maxDist, and turns the rest off. If a Planetoid exists at start, group 1 uses 3D
 * distance. Otherwise, and always for group 2, only x/z distance counts.
 */
using UnityEngine;

public class AreaSegments : MonoBehaviour {
	public float maxDist;
	public Transform player;
	public Transform areaGroup1;
	public Transform areaGroup2;
	public bool ternok;
	void Start () {
	if(GameObject.Find("Planetoid"))
		{ternok = true;}
	}
	void Update () {
		foreach (Transform segment in areaGroup1) 
		{
		float dist = 0;
		if(ternok)
			{
				dist = Vector3.Distance(player.position,segment.position);
			}
		else
			{
				dist = Vector2.Distance (new Vector2(player.position.x,player.position.z), new Vector2(segment.position.x,segment.position.z));
			}
			// A distance equal to maxDist counts as out of range.
			if(dist>=maxDist)
			{segment.gameObject.SetActive(false);}
			else
			{segment.gameObject.SetActive(true);}


		}		
		if (areaGroup2) { 
			foreach (Transform segment in areaGroup2) 
			{
				float dist = Vector2.Distance (new Vector2(player.position.x,player.position.z), new Vector2(segment.position.x,segment.position.z));
				if(dist>=maxDist)
					{segment.gameObject.SetActive(false);}
				else
					{segment.gameObject.SetActive(true);}
			}
		}
	}
}
