/*
 * Animates a claw-style shield generator: three claws spread or fold, their base spins, a glow
 * group scales and shifts, and shocker strips scroll while particles emit. The state follows open
 * and opened. While open and not yet opened, the claws swing to 0 degrees with a flash. Once
 * there, opened is set and the hold branch spins faster and widens the shockers. When not open,
 * the claws fold back to 70 degrees and the effects shrink. At the end of each frame, open is
 * copied from the Shield on "ShieldCircle", so a change acts on the next frame.
 */
using UnityEngine;

public class ShieldGen2 : MonoBehaviour {

    public Shield master;

	public bool activate;

	public bool open, opened;

	public Transform[] claws;
    public Transform clawBase;

	public float clawsRotate;

	public float rotateSpeed;

	public float clawsOpenLerp;

	public Light glow;

	public Renderer[] shockers;

	public Material shockerM;

	public  float shockerSpeed;

	public float shockerWidth;

	public Transform cam;

	public Transform glowGroup;

	public Transform glower;

	public Transform glowCircle;

	public ParticleSystem glowParts;

	public float glowSize;

	// Use this for initialization
	void Start () 
	{
		for(int i =0;i<shockers.Length;i++)
		{
            shockers[i].material.mainTextureOffset = new Vector2(0f, Random.value);
        }
		cam = Camera.main.transform;
		if(GameObject.Find("ShieldCircle"))
		{
			master = GameObject.Find("ShieldCircle").GetComponent<Shield>();
		}
	}

	// Update is called once per frame
	void Update () 
	{
        clawBase.Rotate(0f, 0f, rotateSpeed * Time.deltaTime);

        // Claws 1 and 2 mirror claw 0's tilt; the array needs at least three entries.
        claws [0].localEulerAngles = new Vector3 (clawsRotate, 0, 0);
		claws [1].localEulerAngles = claws [0].localEulerAngles;
		claws [2].localEulerAngles = claws [0].localEulerAngles;

		glowGroup.localScale = Vector3.one*glowSize;

        glow.range = 0.1f*glowSize;

		if(open && !opened)
		{
			// clawsOpenLerp of 0 marks the first opening frame and triggers a size-4 flash, which
			// then eases toward 3.
			if(clawsOpenLerp == 0)
			{
				glowSize = 4;
			}
			clawsOpenLerp = Mathf.MoveTowards(clawsOpenLerp,2,Time.deltaTime*10);
			// Claw speed scales with clawsOpenLerp. That value reaches 2 in 0.2 s, after which the
			// claws turn at up to 800 degrees per second.
			clawsRotate = Mathf.MoveTowards(clawsRotate,0,Time.deltaTime*clawsOpenLerp*400);
			rotateSpeed = Mathf.MoveTowards (rotateSpeed, 500, Time.deltaTime *600);
			glowGroup.localPosition = Vector3.MoveTowards(glowGroup.localPosition,new Vector3(0,0,0.02f),Time.deltaTime/10);
			glowParts.enableEmission = true;
			// The jitter of ±0.05 is added after easing, so glowSize keeps flickering around its
			// target.
			glowSize = Mathf.MoveTowards(glowSize,3,Time.deltaTime*3) + (Random.value/10 - 0.05f);
			// Exact comparison works because MoveTowards returns the target itself once it is
			// within one step.
			if(clawsRotate == 0)
			{
				opened = true;
				clawsOpenLerp = 0;
			}
		}
		else if(!open)
		{
			clawsOpenLerp = Mathf.MoveTowards(clawsOpenLerp,2,Time.deltaTime*2);
			clawsRotate = Mathf.MoveTowards(clawsRotate,70,Time.deltaTime*clawsOpenLerp*200);
			rotateSpeed = Mathf.MoveTowards (rotateSpeed, 100, Time.deltaTime *400);
			// Once fully closed, resetting clawsOpenLerp to 0 re-arms the flash for the next
			// opening.
			if(clawsRotate == 70 && rotateSpeed == 100)
			{
				opened =false;
				clawsOpenLerp = 0;
				shockerWidth = 0;
			}
			glowGroup.localPosition = Vector3.MoveTowards(glowGroup.localPosition,new Vector3(0,0,0.01f),Time.deltaTime/50);
			glowParts.enableEmission = false;
			shockerWidth = Mathf.MoveTowards(shockerWidth, 0, Time.deltaTime * 2);
			opened = false;
			glowSize = Mathf.MoveTowards(glowSize,1,Time.deltaTime*5) + (Random.value/10 - 0.05f);

		}
		// This check runs after the opening branch, so on the frame opening completes the hold
		// step also runs.
		if(open && opened)
		{
			glowGroup.localPosition = Vector3.MoveTowards(glowGroup.localPosition,new Vector3(0,0,0.02f),Time.deltaTime/50);
			rotateSpeed = Mathf.MoveTowards (rotateSpeed, 600, Time.deltaTime);
			shockerWidth = Mathf.MoveTowards (shockerWidth, 0.5f, Time.deltaTime * 3);
			glowGroup.localPosition = Vector3.MoveTowards(glowGroup.localPosition,new Vector3(0,0,0.02f),Time.deltaTime/50);
		}




		//Scroll the shockers
        for (int i = 0; i < shockers.Length; i++)
        {
            shockers[i].material.mainTextureOffset = new Vector2(0f, shockers[i].material.mainTextureOffset.y + shockerSpeed * Time.deltaTime);
            // Strip thickness is shockerWidth * 0.026, so it is 0.013 at the held width of 0.5.
            shockers[i].transform.localScale = new Vector3(shockerWidth, 1, 1)*0.026f;
        }


        if(master)
        open = master.active;
        // The glower faces the camera every frame.
        glower.LookAt(cam);
	}
}
