/*
 * Animates one short-lived lightning bolt. A timer that advances by a random amount each frame
 * steps it through phases, with its tint flickering by a random factor every frame.
 */
using UnityEngine;

public class TechnoLightningStrike : MonoBehaviour {
	
	public Renderer lightning;
	
	public float timer;
	
	public Color lightningColor;
	
	// Use this for initialization
	void Start () {
	
		// The strike sound gets a random pitch between 0.2 and 0.6.
		GetComponent<AudioSource>().pitch = Random.value*0.4f+0.2f;
	}
	
	// Update is called once per frame
	void Update () {
		
		// The timer advances at 25 units per second on average but jumps unevenly. The bolt is
		// shown up to 2, hidden from 2 to 5, shown fading out from 5 to 10, and destroyed after
		// 10.
		timer += Time.deltaTime*50*Random.value;
		
		transform.localScale += Vector3.one*0.02f*Time.deltaTime;
		
		lightning.material.SetColor("_TintColor", lightningColor*Random.value);
		
		if(timer <= 2)
		{
			lightning.enabled = true; 
			lightningColor = new Color(1,1,1,0.3f);
		}
		else if(timer > 2 && timer <= 5)
		{
			lightning.enabled = false;
		}
		else if(timer > 2 && timer <= 10)
		{
			lightning.enabled = true;
			lightningColor = Color.Lerp(lightningColor, new Color(0,0,0,0), Time.deltaTime*40f);
		}
		else if(timer > 10)
		{
			Destroy(gameObject);
		}
	}
}
