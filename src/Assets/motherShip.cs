/*
 * Plays a landing approach onto a mothership. Start places the ship mesh, camera target and
 * camera. Each physics step eases the camera toward camFollow, aims it at camAim and applies
 * turbulence and pitch to the mesh. While landing, landingTimer rises by one every 3 seconds and
 * selects the phase. camFollow slides along two fixed legs during timer 0–2; after that the mesh's
 * resting point motherPos eases down and settles at zero.
 */
using UnityEngine;

public class motherShip : MonoBehaviour
{
	
	public bool landing;
	public bool land;
	public Transform shipMesh;
	public Transform mainCam;
	public Transform camFollow;
	public Transform camAim;
	public Transform ship;
	public Transform lift;
	public Transform door1;
	public Transform door2;
	public Transform door3;
	public Transform door4;
	public Transform bgStars;
	public float shipTurb;
	public float turbFactor;
	public float landingTimer;
	public float motherRot;
	public Vector3 motherPos;
	// Use this for initialization
	void  Start () 
	{
		motherPos = new Vector3(0,0.06f,-0.04f);
		shipMesh.localPosition = motherPos;
		shipMesh.localEulerAngles = new Vector3(15,0,0);
		camAim.localPosition = new Vector3(0,0.067f,-0.030f);
		camFollow.localPosition = new Vector3(-0.04f,0.068f,-0.003f);
		RenderSettings.fogColor = Color.black;
		RenderSettings.fogEndDistance = 500;
		mainCam.GetComponent<Camera>().farClipPlane = 200;
		mainCam.position = camFollow.position;
		landing = true;
	}

	void  FixedUpdate () 
	{
		mainCam.position = Vector3.Lerp(mainCam.position,camFollow.position,Time.deltaTime / 2);
		mainCam.LookAt(camAim);
		shipMesh.localEulerAngles = new Vector3(motherRot,shipTurb / 10,shipTurb);
		// The mesh chases motherPos instead of jumping to it, so phase changes to motherPos appear
		// as smooth motion.
		shipMesh.localPosition = Vector3.Lerp(shipMesh.localPosition,motherPos ,Time.deltaTime);
		camAim.position = shipMesh.position + new Vector3(0,10,0.01f);
		if (landing == true)
		{
			// turbFactor, set by the phase, scales the random roll target: up to ±20 at 1, none at
			// 0.
			shipTurb = Mathf.Lerp(shipTurb,(Random.value * 40 - 20) * turbFactor,Time.deltaTime);
			landingTimer += Time.deltaTime / 3;
			if (landingTimer <= 1)
			{
				// The two legs meet: at timer 1 this gives (0.0134, 0.06, 0.016), which is where
				// the second leg starts.
				camFollow.localPosition = new Vector3(-0.04f,0.068f,-0.003f) + new Vector3(0.0534f,-0.008f,0.019f) * landingTimer;
				turbFactor = 1;
			}
			else if (landingTimer < 2)
			{
				camFollow.localPosition = new Vector3(0.0134f,0.06f,0.016f) + new Vector3(0.0166f,-0.03f,-0.016f) * (landingTimer - 1);
				turbFactor = 0.8f;
			}
			else if (landingTimer < 3)
			{
				motherPos = Vector3.Lerp(motherPos,new Vector3(0,0.012f,-0.014f) ,Time.deltaTime / 10);
				turbFactor = 0;
				camFollow.localPosition = Vector3.MoveTowards(camFollow.localPosition,new Vector3(0.04f,0.006f,0.006f) ,Time.deltaTime);
			}
			else
			{
				motherPos = Vector3.MoveTowards(motherPos,Vector3.zero ,Time.deltaTime / 10);
				camFollow.localPosition = Vector3.MoveTowards(camFollow.localPosition,new Vector3(0,0.015f,-0.002f) ,Time.deltaTime);
			}
			// Pitch holds at 15 until timer 1.5, eases toward −15, then toward −5, and finally
			// steps to 0 at 1 degree per second.
			if (landingTimer < 1.5)
			{
				motherRot = 15; 
			}
			else if (landingTimer >= 1.5 && landingTimer <= 2.5)
			{
				motherRot = Mathf.Lerp(motherRot,-15 ,Time.deltaTime);
			}
			else if (landingTimer <= 3)
			{
				motherRot = Mathf.Lerp(motherRot,-5 ,Time.deltaTime);
			}
			else
			{
				motherRot = Mathf.MoveTowards(motherRot,0 ,Time.deltaTime);
			}
		}
		// The star backdrop's world rotation is reset every step so it stays fixed while the ship
		// turns.
		bgStars.rotation = Quaternion.identity;
	}
}
