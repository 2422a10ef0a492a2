/*
 * Plays one lightning strike. It flashes the main light, stretches toward length dist, then
 * disables the first bolt's collider and fades both bolts before destroying itself.
 */
using UnityEngine;

public class LightningStriker : MonoBehaviour
{
	public Material lightningM;
	public Transform[] lightnings;
	public float dist;
	public float fader;

	// Use this for initialization
	void Start ()
	{
		GameObject.Find("MainLight").SendMessage("Strike");
		// Both bolts share one copy of the material, so this strike fades without changing the
		// original material.
		lightningM = Instantiate(lightnings[0].GetComponent<Renderer>().material) as Material;
		lightnings[0].GetComponent<Renderer>().material = lightningM;
		lightnings[1].GetComponent<Renderer>().material = lightningM;
		lightningM.color = new Color(1.0f, 1.0f, 1.0f, fader);
	}
	
	// Update is called once per frame
	void Update ()
	{
		transform.localScale = Vector3.Lerp(transform.localScale, new Vector3(25.0f, 25.0f, dist), Time.deltaTime * 30.0f);
		if(transform.localScale.z >= dist - 0.5f)
		{
			lightnings[0].GetComponent<Collider>().enabled = false;
			// fader falls 0.5 per second, so an alpha of 1 takes two seconds to reach zero.
			fader = (Mathf.MoveTowards(fader, 0.0f, Time.deltaTime / 2.0f));
			if(fader == 0.0f)
			{ Destroy(gameObject); }
		}
		lightningM.SetColor("_TintColor", new Color(1.0f, 1.0f, 1.0f, fader));
	}
}
