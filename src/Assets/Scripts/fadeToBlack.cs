using UnityEngine;

public class fadeToBlack : MonoBehaviour {

	public bool fade;
	public float alpha;
	public float fadeSpeed = 1f;
	public bool death;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
		//alpha set below 0 waits that long before the screen darkens
		if(fade)
		{
			alpha = Mathf.MoveTowards(alpha, 1f, Time.deltaTime*fadeSpeed);
		}
		else
		{
			alpha = Mathf.MoveTowards(alpha, 0f, Time.deltaTime*fadeSpeed);
		}
		GetComponent<GUITexture>().color = new Color(0f, 0f, 0f, Mathf.Max(alpha, 0f)/2f);
	}
}
