/*
 * Drives a shield generator part's effects each frame: a camera-facing scrolling glow cylinder,
 * scrolling shocker strips, a pulsing light and sprite, particles and the base material's
 * emission. Start gives the cylinder its own material, staggers the shockers' texture phase and
 * looks up a Shield on the object named "ShieldCircle". Update eases every effect value toward
 * either an active or an idle target set, chosen by activate. At the end of the frame it copies
 * activate from that Shield, so a change shows on the next frame.
 */
using UnityEngine;

public class ShiledGen : MonoBehaviour {



    public Shield master;

	public bool activate;
	public bool activated;

	public Renderer baseObj;


	public Material baseM;

	public Transform glowRotate;
	public Transform cam;

	public Renderer glowCylender;

	public Material glowCM;

	public float glowCoffset;

	public float glowCSpeed;
	public  float glowCAlph;

	public Renderer[] shockers;

	public Material shockerM;

	public  float shockerSpeed;

	public float shockerWidth;

	public Light glowLight;

	public Renderer glower;

	public float glow;

	public ParticleSystem glowParts;
	public PartsMaterial partsM;

	public AudioSource audio;

	// Use this for initialization
	void Start () 
	{
		cam = Camera.main.transform;
		// A private copy of the material lets the offset and tint writes below affect only this
		// generator.
		glowCM = Instantiate(glowCylender.material) as Material;
		glowCylender.material = glowCM;
		for(int i = 0;i<shockers.Length;i++)
		{
            // A random start offset keeps the strips from scrolling in step.
            shockers[i].material.mainTextureOffset = new Vector2(0f, Random.value);
        }
		baseM = baseObj.material;
		// If no such object exists, master stays as assigned and activate is never overwritten in
		// Update.
		if(GameObject.Find("ShieldCircle"))
		{
			master = GameObject.Find("ShieldCircle").GetComponent<Shield>();
		}
	}
	



	// Update is called once per frame
	void Update () 
	{
		glowRotate.LookAt(cam);
        glowCoffset += glowCSpeed * Time.deltaTime;
        glowCM.mainTextureOffset = new Vector2(glowCoffset, 0);

        glowCM.SetColor("_TintColor", new Color(0.25f, 0.5f, 0.5f, glowCAlph));

        //Scroll the shockers
        for (int i = 0; i < shockers.Length; i++)
        {
            shockers[i].material.mainTextureOffset = new Vector2(0f, shockers[i].material.mainTextureOffset.y + shockerSpeed * Time.deltaTime);
            shockers[i].transform.localScale = new Vector3(shockerWidth, 1, 1)*0.015f;
            }

		glowLight.intensity = glow;
		glowLight.range = 0.15f * glow;
		glower.material.SetColor ("_TintColor", new Color (0, 1, 1, glow / 4));
		glower.transform.localScale = Vector3.one *(0.02f + Random.value/1000) * glow;
		glower.transform.localEulerAngles += new Vector3 (0, 0, glow * Time.deltaTime * 500);
        if (activate)
        {
			// One-shot burst on the first active frame. Glow 2, width 2 and alpha 1 then ease down
			// at 3 units per second; for example, alpha goes from 1 to 0.2 in about 0.27 s.
			if(!activated)
			{
				glow = 2f;
				shockerWidth = 2;
                glowCAlph = 1;
                activated = true;
            }
            glowCSpeed = Mathf.MoveTowards(glowCSpeed, 1, Time.deltaTime * 3);
            glowCAlph = Mathf.MoveTowards(glowCAlph, 0.2f, Time.deltaTime * 3);
            shockerSpeed = Mathf.MoveTowards(shockerSpeed, 5, Time.deltaTime*3);
            shockerWidth = Mathf.MoveTowards(shockerWidth, 1.77f, Time.deltaTime * 3);
			// The active glow target swings between 1.2 and 1.4, so the light range (0.15 * glow)
			// stays near 0.2.
			glow = Mathf.MoveTowards(glow,Mathf.Sin(Time.time*10)*0.1f + 1.3f,Time.deltaTime*3);
			glowParts.enableEmission = true; 
        }
        else
        {
            glowCSpeed = Mathf.MoveTowards(glowCSpeed, 0.6f, Time.deltaTime);
            glowCAlph = Mathf.MoveTowards(glowCAlph, 0.05f, Time.deltaTime);
            shockerSpeed = Mathf.MoveTowards(shockerSpeed, 1, Time.deltaTime);
            shockerWidth = Mathf.MoveTowards(shockerWidth, 0.2f, Time.deltaTime);
			glow = Mathf.MoveTowards(glow,Mathf.Sin(Time.time)*0.1f + 0.5f,Time.deltaTime);
			// Clearing this re-arms the burst for the next activation.
			activated = false;
			glowParts.enableEmission = false;
		}
		// Emission is (0.5, 1, 1) * glow / 2; glow 1.3 gives about (0.33, 0.65, 0.65).
		baseM.SetColor("_EmissionColor",new Color(0.5f,1,1)*glow/2);
		if(partsM)
		{
			baseM.color = partsM.selectColor;
		}
        if(master)
        activate = master.active;

    }
}
