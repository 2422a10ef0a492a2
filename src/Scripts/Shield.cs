/*
 * Ship shield bubble. While the GUI flag is on, the ship is active and alive, and fuel remains,
 * alpha climbs from 0 to 1, fading in the shell and glow and enabling the collider. Otherwise
 * alpha climbs on to 2, the visible amount becomes 2 minus alpha, and the collider is disabled.
 * Spin speed follows alpha, and scale runs from half of maxSize at 0 to 1.5 times it at 2, so the
 * shield swells as it fades.
 */
using UnityEngine;

public class Shield : MonoBehaviour {
	public ShipControl control;
	public bool health;
	public bool fuel;
	public Color shieldColor;
	public Transform shieldGlowaim;
	public Renderer shieldGlow;
	
	public Transform maincam;
	public bool active;
	private bool audioPlayed;
	public float alpha;
	public float maxSize;
	public float acSpeed;
	
	private bool startShield;
	
	public bool alwaysShieling;
	
	public ShieldGUI gui;
	
	public AudioSource cycleAudio;

	// Use this for initialization
	void Start () {
		maincam = GameObject.Find("Main Camera").transform;
		
		// The largest ship dimension sets the size; a dimension of 0.01 gives a maxSize of 1.4.
		float highestStat = Mathf.Max(Mathf.Max(control.shipDim.x,control.shipDim.y),control.shipDim.z);
		
		maxSize = highestStat * 140;
	}
	
	void OnTriggerEnter(Collider en) {
		print (en.transform.name);
	}
	
	// Update is called once per frame
	void Update () {
		active = gui.shielding;
		
		transform.Rotate(0,-1800 * Time.deltaTime * alpha,0);
		
		shieldGlow.transform.localEulerAngles += new Vector3(0,-1800 * Time.deltaTime * alpha,0);
		shieldGlowaim.LookAt(maincam);
		shieldGlowaim.Rotate(90,0,0);
		if (active && control.activate && !control.death && control.fuelMeter > 0) {
			// startShield resets alpha to 0 once per activation, so a shield that is still fading
			// out restarts its fade-in from empty.
			if (!startShield) {
				alpha = 0;
				startShield = true;
				
				cycleAudio.enabled = true;
				cycleAudio.volume = 1;
				cycleAudio.pitch = 3;
			}
			
			if (alpha < 1) {
				alpha += Time.deltaTime * acSpeed;
			} else {
				alpha = 1;
			}
			
			if (!audioPlayed) {
				GetComponent<AudioSource>().Play();
				audioPlayed = true;
			}
			
			// The shell uses 30% of alpha, and dividing the whole colour by 2 halves its rgb as
			// well.
			GetComponent<Renderer>().material.SetColor("_TintColor", new Color(shieldColor.r, shieldColor.g, shieldColor.b, alpha * 0.3f)/2);
			shieldGlow.material.SetColor("_TintColor",new Color(shieldColor.r, shieldColor.g, shieldColor.b, alpha));
			
			GetComponent<Collider>().enabled = true;
			
			cycleAudio.volume = Mathf.MoveTowards(cycleAudio.volume, 1, Time.deltaTime * 2);
			cycleAudio.pitch = Mathf.Lerp(cycleAudio.pitch, 0.6f, Time.deltaTime * 10);
		} else {
			audioPlayed = false;
			
			if (alpha < 2) {
				alpha += Time.deltaTime * acSpeed;
			} else {
				alpha = 2;
			}
			
			startShield = false;
				
			GetComponent<Renderer>().material.SetColor("_TintColor", new Color(shieldColor.r, shieldColor.g, shieldColor.b, (2-alpha) * 0.3f)/2);
			shieldGlow.material.SetColor("_TintColor",new Color(shieldColor.r, shieldColor.g, shieldColor.b, (2-alpha)));
			
			GetComponent<Collider>().enabled = false;
			
			cycleAudio.pitch = Mathf.Lerp(cycleAudio.pitch, 0, Time.deltaTime * 6);
			cycleAudio.volume = Mathf.MoveTowards(cycleAudio.volume, 0, Time.deltaTime * 3);

			if (cycleAudio.pitch == 0) {
				cycleAudio.enabled = false;
			}
		}
		
		// With neither flag set, the colour is left as it was.
		if (health && !fuel) {
			shieldColor = new Color(0.4f, 1,1);
		} else if (fuel && !health) {
			shieldColor = new Color(1, 0.2f, 0.2f);
		} else if (health && fuel) {
			shieldColor = new Color(0.8f, 0.2f, 1);
		}
		
		
		transform.localScale = Vector3.one * ((alpha/2) + 0.5f) * maxSize;
		
	}
}
