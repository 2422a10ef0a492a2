/*
 * Once explode is set (OotholusMove sets it when its phase2 starts), the six small shells burst
 * one after another, then the main shell bursts, the OotHealth is refilled for its phase 2 and the
 * six arms turn.
 */
using UnityEngine;

public class OotShellExplode : MonoBehaviour {
	public bool explode;
	public float shellExplodeTimer;
	public Transform[] shells;
	public GameObject mainShell;
	public GameObject smallShellEx;
	public GameObject shellEx;
	public bool shellsExplode;
	public int shellsExInt;
	public Material shellM;
	public OotHealth health;
	public Transform[] arms;
	// Use this for initialization
	void Start () {
		shellM.color = new Color(1,1,1,1);
	
	}
	
	// Update is called once per frame
	void Update () {
	if(explode)
			{
			// The timer grows 5 per second, so shell sh bursts at sh/5 s (shell 0 at once, shell 5
			// after 1 s), and the main shell bursts at 8, about 1.6 s in.
			shellExplodeTimer+= Time.deltaTime*5;
			for (int sh = 0; sh<6; sh++)
				{
				// The shells[sh] check skips shells already destroyed, so each one spawns its
				// burst only once.
				if ((int)shellExplodeTimer>=sh && shells[sh])
							{
						Instantiate(smallShellEx, shells[sh].position, shells[sh].rotation);
						Destroy (shells[sh].gameObject);
						}
		}
			if (shellExplodeTimer>=8)
					{
				Instantiate(shellEx, mainShell.transform.position, mainShell.transform.rotation);
				Destroy (mainShell);
				// Clearing explode stops this block, so the main burst and the arm turn happen
				// once.
				explode = false;
				health.phase2 = true;
				health.health = health.maxHealth;
				for (int ar = 0; ar<6; ar++)
							{
						arms[ar].Rotate(0,0,20);
						}
				}
			}
}
}
