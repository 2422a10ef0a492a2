using UnityEngine;

public class OotShellDisappear : MonoBehaviour
{
	public Material shellM;
	public float alpha;

	// Use this for initialization
	void Start ()
	{
		shellM.color = new Color(1.0f, 1.0f, 1.0f, 1.0f);
		// Alpha starts at 2 and drops 0.5 per second, so the shell stays opaque for 2 seconds and
		// then fades out over 2 more.
		alpha = 2.0f;
	}
	
	// Update is called once per frame
	void Update ()
	{
		alpha = Mathf.MoveTowards(alpha, 0.0f, Time.deltaTime / 2.0f);
		if(alpha <= 1.0f)
		{ shellM.color = new Color(1.0f, 1.0f, 1.0f, alpha); }
	}
}
