/*
 * Blends fog and ambient light by the player's distance to this object between 100 and 300 units.
 * At 300 the level's own fog colour and ambience apply with fog end 100; at 100 a purple tint
 * applies with fog end 150. At 200 each is an even mix and the fog end is 125. Outside that range
 * nothing is changed.
 */
using UnityEngine;

public class TernokFog : MonoBehaviour
{
	public levelS levelStart;
	public Transform player;
	public float dist;
	public Color aboveColor;
	public Color ambColor;
	// Use this for initialization
	void Start () 
	{
		// Level values are read once, so later changes on levelS are not picked up.
		aboveColor = levelStart.fogColor;
		ambColor = levelStart.ambience;
	}
	
	// Update is called once per frame
	void Update () 
	{
		dist = Vector3.Distance(player.position,transform.position);
		if (dist >= 100 && dist <= 300)
		{
			RenderSettings.fogColor = aboveColor * (dist - 100)/200 + new Color(0.02f,0,0.1f) * (300-dist)/200;
			RenderSettings.fogEndDistance = 100 * (dist - 100)/200 + 150 * (300-dist)/200 ;
			RenderSettings.ambientLight = ambColor * (dist - 100)/200 + new Color(0.75f,0.05f,1) * (300-dist)/200;
		}
	}
}
