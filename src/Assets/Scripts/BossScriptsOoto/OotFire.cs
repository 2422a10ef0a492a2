/*
 * Runs a charged beam attack in stages, started by setting the public preFire flag. Four rings
 * grow in turn while a timer charges, and then the beam fires for ten seconds. After that it
 * retracts and every flag resets. Each frame the beam's length comes from a forward raycast. That
 * length sets the beam's scale, texture tiling and light intensity. The cycle ends only when the
 * beam has fully retracted, and the code then clears preFire itself.
 */
using UnityEngine;

public class OotFire : MonoBehaviour
{
	public Material lightningM;
	public Transform[] lightnings;
	public bool preFire;
	public bool fire;
	public float wid;
	public float size;
	public Transform follower;
	public float fireDist;
	public float offset;
	public bool fireEnd;
	public float preTimer;
	public Transform[] rings;
	bool ringAudioPlayed, ringChargeAudioPlayed;
	public Light bigLight;
	public Transform extraRing;
	public float fireTimer;

	// Use this for initialization
	void Start ()
	{
		// Both beam parts share one material copy, so scrolling and tiling it here leave the
		// original material untouched.
		lightningM = Instantiate(lightnings[0].GetComponent<Renderer>().material) as Material;
		lightnings[0].GetComponent<Renderer>().material = lightningM;
		lightnings[1].GetComponent<Renderer>().material = lightningM;
	}
	
	// Update is called once per frame
	void Update ()
	{
		if(preFire)
		{
			// preTimer rises 4 per second, so ring i starts growing after i/4 seconds (ring 3
			// after 0.75 s). The beam fires at 10, after 2.5 seconds.
			preTimer += Time.deltaTime * 4.0f;

			if(!ringChargeAudioPlayed)
			{ rings[1].GetComponent<AudioSource>().Play(); ringChargeAudioPlayed = true; }

			for(int i = 0; i < 4; i ++)
			{
				if(preTimer >= i)
				{ rings[i].localScale = Vector3.MoveTowards(rings[i].localScale, Vector3.one * 12.0f + Vector3.one * Random.value, Time.deltaTime * 20.0f); }
			}

			if(preTimer >= 10.0f)
			{ 
				fire = true;
				// ringAudioPlayed plays the fire sound and sends Strike only once per charge. It
				// is cleared while the timer is below 10.
				if(!ringAudioPlayed) { rings[0].GetComponent<AudioSource>().Play(); 
										GameObject.Find("MainLight").SendMessage("Strike");
										ringAudioPlayed = true; }
			}
			else
			{ ringAudioPlayed = false; }
		}
		else if(rings[0].localScale.x > 0.0f)
		{
			for(int i = 0; i < 4; i ++)
			{
				rings[i].localScale = Vector3.MoveTowards(rings[i].localScale, Vector3.zero, Time.deltaTime * 10.0f); 
				// When any ring reaches zero, all four are snapped to zero, so no ring is left
				// partly shrunk.
				if(rings[i].localScale.x == 0.0f) 
				{ rings[0].localScale = Vector3.zero;
				 rings[1].localScale = Vector3.zero;
				 rings[2].localScale = Vector3.zero;
				 rings[3].localScale = Vector3.zero; }
			}
		}

		if(fire)
		{ 
			fireTimer += Time.deltaTime;
			if(fireTimer >= 10.0f)
			{ fireEnd = true; }

			GetComponent<AudioSource>().enabled = true;
			GetComponent<AudioSource>().pitch = Mathf.MoveTowards(GetComponent<AudioSource>().pitch, 0.5f, Time.deltaTime); 
			GetComponent<AudioSource>().volume = GetComponent<AudioSource>().pitch * 2.0f;

			extraRing.localScale = Vector3.MoveTowards(extraRing.localScale, Vector3.one * (41.0f + Random.value * 2.0f), Time.deltaTime * 42.0f);
			extraRing.Rotate(0.0f, 0.0f, 400.0f *Time.deltaTime);

			RaycastHit hit;
			// The beam stops at terrain. Any other hit, or no hit, leaves it at the full fireDist.
			if (Physics.Raycast (transform.position, transform.TransformDirection (Vector3.forward), out hit, fireDist)) 
			{ 
				if(hit.collider.tag == "Terrain")
				{ size = hit.distance; }
				else if(hit.collider.tag == "Terrain")
				{ size = hit.distance; }
				else
				{ size = fireDist; }
			} 
			else 
			{ size = fireDist; } 
			// The offset scrolls by 3 per second and is wrapped back above zero by adding 1.
			offset -= Time.deltaTime * 3.0f;
			if(offset < 0.0f)
			{ offset++; }
			transform.localScale = new Vector3(wid, wid, size);
			// Tiling once per 20 units keeps the texture from stretching: a 200-unit beam repeats
			// it 10 times.
			lightningM.SetTextureScale("_MainTex", new Vector2(1.0f, size / 20.0f));
			lightningM.SetTextureOffset("_MainTex", new Vector2(0.0f, offset));

			if(fireEnd)
			{
				fireDist = Mathf.MoveTowards(fireDist, 0.0f, Time.deltaTime * 200.0f);
				wid = Mathf.MoveTowards(wid, 0.0f, Time.deltaTime * 30.0f);
				if(fireDist == 0.0f)
				{ ringChargeAudioPlayed = false; fire = false; fireEnd = false; preFire = false; preTimer = 0.0f; }
			}
			else
			{
				lightnings[1].GetComponent<Collider>().enabled = true;
				GetComponent<Light>().enabled = true;
				// At 200 per second the beam reaches full length in one second. Width reaches 15
				// in half a second.
				fireDist = Mathf.MoveTowards(fireDist, 200.0f, Time.deltaTime * 200.0f);
				wid = Mathf.MoveTowards(wid, 15.0f, Time.deltaTime * 30.0f);
			}

			bigLight.intensity = Random.value + 7.0f;
			bigLight.range = bigLight.intensity * 50.0f;
		}
		else
		{
			fireTimer = 0.0f;
			fireDist = 0.1f;
			transform.localScale = Vector3.zero;
			lightnings[1].GetComponent<Collider>().enabled = false;
			GetComponent<Light>().enabled = false;
			extraRing.localScale = Vector3.MoveTowards(extraRing.localScale, Vector3.one * 0.0f, Time.deltaTime * 100.0f);
			GetComponent<AudioSource>().pitch = Mathf.MoveTowards(GetComponent<AudioSource>().pitch, 0.0f, Time.deltaTime); 
			GetComponent<AudioSource>().volume = GetComponent<AudioSource>().pitch * 2.0f;
			// Pitch winds down 1 per second and volume stays at twice the pitch. The source is
			// switched off once pitch reaches zero.
			if(GetComponent<AudioSource>().pitch == 0.0f)
			{ GetComponent<AudioSource>().enabled = false; }
		}

		// Light brightness follows beam length: 200 gives 4, and the idle 0.1 gives 0.002.
		GetComponent<Light>().intensity = (fireDist) / 50.0f;
	}
}
