/*
 * Holds a ship's mass, health, fuel, size and speed values along with its mounted parts grouped by
 * kind. On start it reorders the Gats array and copies the two shield flags into the Shield
 * component on the scene's ShieldCircle object.
 */
using UnityEngine;

public class ShipFunctions : MonoBehaviour 
{
	public float mass;
	public float health;
	public Transform[] BasicLasers;
	public Transform[] Gats;
	public Transform[] Beams;
	public Transform[] Engines;
	public Transform[] Bombs;
	public Transform[] Missiles;
	public Transform[] Radars;
	public Transform[] Tanks;
	public Transform[] Shields;
	public Transform[] Ultimates;
	public bool shieldH;
	public bool shieldF;
	public Vector3 shipDim;
	public Vector3 speedMults;
	public float maxFuel;
	
	// Use this for initialization
	void Start () 
	{
		if (Gats.Length > 3)
		{
			// With more than three guns, each is renamed by its original position and the first
			// and second halves are interleaved. Four guns s0,s1,s2,s3 become s0,s2,s1,s3, and
			// with five the last gun stays at the end.
			int type = Gats.Length%2;
				
			Transform[] savedGuns = new Transform[Gats.Length];
			
			for (int i = 0; i < Gats.Length; i ++)
			{
				savedGuns[i] = Gats[i];
			}
			
			if (type == 0)
			{
				for (int i = 0; i < Gats.Length; i ++)
				{
					Gats[i].name = "Gat" + i;
				}
				
				for (int i = 0; i < Gats.Length/2; i ++)
				{
					Gats[i*2] = savedGuns[i];
					Gats[i*2+1] = savedGuns[Gats.Length/2+i];
				}
			}
			else
			{
				for (int i = 0; i < Gats.Length; i ++)
				{
					Gats[i].name = "Gat" + i;
				}
				
				for (int i = 0; i < Gats.Length/2; i ++)
				{
					Gats[i*2] = savedGuns[i];
					Gats[i*2+1] = savedGuns[Gats.Length/2+i];
				}
			}
		}
		
		
		
		if (GameObject.Find("ShieldCircle"))
		{
			GameObject.Find("ShieldCircle").GetComponent<Shield>().health = shieldH;
			GameObject.Find("ShieldCircle").GetComponent<Shield>().fuel = shieldF;
		}
	}
	
	// Update is called once per frame
	void Update () 
	{
	
	}
}
