/*
 * Runs a staged lightning strike for master. Once master is unshelled, Auto charges autoTimer
 * while the player is inside a box in playerFollow's parent space and starts a strike at 10.
 * Update then advances strikeTimer: four glows charge until 3, then the bolt is aimed and sounded
 * once, grows, briefly collides and fades out by 6. master.eyeBeam cancels any strike, and between
 * strikes the glows are re-enabled and the bolt's sound fades out.
 */
using UnityEngine;

public class ternokaShooter : MonoBehaviour {

	public Ternoka master;

	public float offset;

	public float lAlpha;

	private bool audioPlayed;

	private bool strikeAudioPlayed;

	public bool auto;

	public Transform[] glows;

	public float[] sizes;

	public bool strike;

	public float strikeTimer;

	public float lightningLength;

	public Transform playerFollow;

	public Transform player;

	public Transform lightningStrike;

	public Vector2 lightningSize;

	public Transform[] lightnings;

	public Material lightningM;


	public Collider lightningCollide;

	public float autoTimer;


	// Use this for initialization
	void Start () {
	
		glows[0].localScale = Vector3.zero;
		glows[1].localScale = Vector3.zero;
		glows[2].localScale = Vector3.zero;
		glows[3].localScale = Vector3.zero;
		// One cloned material is shared by both bolt pieces, so tint and tiling changes affect
		// both and leave the original asset unchanged.
		lightningM = Instantiate(lightnings[0].GetComponent<Renderer>().material) as Material;
		lightnings[0].GetComponent<Renderer>().material = lightningM;
		lightnings[1].GetComponent<Renderer>().material = lightningM;
		
		lAlpha = 1;
		
		lightningM.SetColor("_TintColor", new Color(1,1,1,1));
		player = GameObject.Find("ShipControl").transform;
	}

	void Auto()
	{		
		
		// playerFollow is moved onto the player so its local position can be read: x and z within
		// ±20 and y above 1 count as in range.
		playerFollow.position = player.position;
		if(playerFollow.localPosition.x > -20 && playerFollow.localPosition.x < 20
			&& playerFollow.localPosition.z > -20 && playerFollow.localPosition.z < 20
			&& playerFollow.localPosition.y > 1 && !strike)
		{
			// Charges at a random rate, doubled; leaving the box resets it, so all 10 units must
			// build up within one stay.
			autoTimer += Time.deltaTime * Random.value/Random.value *2;
		}
		else 
		{
			autoTimer = 0;
		}
		if(autoTimer >= 10)
		{
			// LookAt points Z at the target, and the 90° X turn swings local Y onto it, which is
			// the axis the bolt is stretched along.
			lightningStrike.LookAt(playerFollow.position);
			lightningStrike.Rotate(90,0,0);
			autoTimer = 0;
			strike = true;
		}
		
	}

	// Update is called once per frame
	void Update () {
	
		// auto is never cleared in this class, so unshelling switches to automatic strikes for
		// good.
		if(master.unshelled)
		{
			auto = true;
		}
		
		
		if(auto && !strike)
		{
			Auto ();
		}
	
		// strikeTimer counts half-seconds, so a full strike to 6 takes three seconds.
		if(strike && !master.eyeBeam) 
		{
			if(!audioPlayed)
			{
				GetComponent<AudioSource> ().Play ();
				audioPlayed = true;
			}
			
			strikeTimer +=Time.deltaTime * 2;
			if(strikeTimer < 3)
			{

				// Glow i grows linearly to sizes[i] over [0.5i, 0.5i+1), then jitters between 0.9
				// and 1.1 of that size.
				if (strikeTimer <= 1)
				{
					glows[0].localScale = Vector3.one * sizes[0] * strikeTimer;
				}
				else 
				{
					glows[0].localScale = Vector3.one * sizes[0] * (.9f + (Random.value / 5) );
					
				}
				
				if(strikeTimer >= .5 && strikeTimer < 1.5)
				{
					glows[1].localScale = Vector3.one * sizes[1] * (strikeTimer - .5f);
				}
				else if (strikeTimer >= 1.5)
				{
					glows[1].localScale = Vector3.one * sizes[1] * (.9f + (Random.value / 5) );
					
				}
				
				
				if(strikeTimer >= 1 && strikeTimer < 2)
				{
					glows[2].localScale = Vector3.one * sizes[2] * (strikeTimer - 1f);
				}
				else if (strikeTimer >= 2)
				{
					glows[2].localScale = Vector3.one * sizes[2] * (.9f + (Random.value / 5) );
					
				}
				
				
				if(strikeTimer >= 1.5 && strikeTimer < 2.5)
				{
					glows[3].localScale = Vector3.one * sizes[3] * (strikeTimer - 1.5f);
				}
				else if (strikeTimer >= 2.5)
				{
					glows[3].localScale = Vector3.one * sizes[3] * (.9f + (Random.value / 5) );
					lAlpha = 1;
				}
			}
			else 
			{
				// Aims once, on the first frame past 3. Auto strikes aim at playerFollow with up
				// to 5 units of random offset per axis; others recheck the box and otherwise reset
				// to zero local angles.
				if(!strikeAudioPlayed)
				{
					if(auto)
					{
						lightningStrike.LookAt(playerFollow.position + new Vector3(Random.value, Random.value, Random.value) * 5);
						lightningStrike.Rotate(90,0,0);
					}
					else 
					{
						playerFollow.position = player.position;
						if(playerFollow.localPosition.x > -20 && playerFollow.localPosition.x < 20
							&& playerFollow.localPosition.z > -20 && playerFollow.localPosition.z < 20
							 && playerFollow.localPosition.y > 1)
						{
							lightningStrike.LookAt(playerFollow.position + new Vector3(Random.value, Random.value, Random.value) * 5);
							lightningStrike.Rotate(90,0,0);
						}
						else 
						{
							lightningStrike.localEulerAngles = Vector3.zero;
						}
					}
					
					lightningStrike.GetComponent<AudioSource>().enabled = true;
					lightnings[0].GetComponent<AudioSource>().enabled = true;
					
					lightnings[0].GetComponent<AudioSource>().volume = 1;
					lightnings[0].GetComponent<AudioSource>().pitch = .7f + Random.value * .2f;
					lightningStrike.GetComponent<AudioSource>().pitch = 1.2f + Random.value * .3f;
					
					lightningStrike.GetComponent<AudioSource>().Play ();
					lightnings[0].GetComponent<AudioSource>().Play ();
					strikeAudioPlayed = true;
				}
			
				for(int i = 0;i < 4; i ++)
				{
					glows[i].localScale = Vector3.Lerp(glows[i].localScale,Vector3.zero, Time.deltaTime * 5);
				}
			}
		
		
			// Both blocks run in order, so the collider stays on only while 3 ≤ strikeTimer < 4;
			// alpha then falls from 2 at 4 to 0 at 6.
			if(strikeTimer >= 3 && strikeTimer < 5)
			{
				// The bolt eases toward width 4 and length 2 × lightningLength.
				lightningSize = Vector3.Lerp(lightningSize, new Vector2(4,lightningLength * 2), Time.deltaTime * 20);
				lightningCollide.enabled = true;
			}
		
			if(strikeTimer >= 4 && strikeTimer < 6)
			{
			
				lAlpha = 2 - (strikeTimer - 4);
				lightningCollide.enabled = false;
				for (int i = 0; i < 4; i ++)
				{
					glows[i].GetComponent<Renderer>().enabled = false;
					glows[i].localScale = Vector3.zero;
				}
			
			}
			else if(strikeTimer > 6)
			{
				// Past 6 the strike resets, letting Auto charge again.
				lAlpha = 0;
				lightningCollide.enabled = false;
				strike = false;
				strikeTimer = 0;
				lAlpha = 0;
				lightningSize = Vector2.zero;
			}
			
			lightningM.SetColor("_TintColor", new Color(1,1,1,lAlpha));
			
			lightningStrike.localScale = new Vector3(lightningSize.x, lightningSize.y, lightningSize.x);
		
			// The texture repeats once per 20 units of bolt length.
			lightningM.SetTextureScale("_MainTex", new Vector2(1,lightningSize.y/20));
			offset += Time.deltaTime * 5;
		}
		else if(master.eyeBeam)
		{
			strike = false;
			autoTimer = 0;
			if(glows[0].GetComponent<Renderer>().enabled)
			{
				for (int i = 0; i < 4; i ++)
				{
					glows[i].GetComponent<Renderer>().enabled = false;
				}
			}
			if(strikeTimer > 0)
			{
				for (int i = 0; i < 4; i ++)
				{
					glows[i].GetComponent<Renderer>().enabled = false;
				}
				lAlpha = 0;
				lightningCollide.enabled = false;
				strike = false;
				strikeTimer = 0;
				lAlpha = 0;
				lightningSize = Vector2.zero;
				
				lightningM.SetColor("_TintColor", new Color(1,1,1,lAlpha));
				
				lightningStrike.localScale = new Vector3(lightningSize.x, lightningSize.y, lightningSize.x);
				
				lightningM.SetTextureScale("_MainTex", new Vector2(1,lightningSize.y/20));
				autoTimer = 0;
				offset += Time.deltaTime * 5;
			}
		}
		else 
		{
			// Clearing both flags lets the next strike replay its sounds; the bolt's sound fades
			// at 1 volume per second and is disabled at zero.
			audioPlayed = false;
			strikeAudioPlayed = false;
			lightningStrike.GetComponent<AudioSource>().enabled = false;
			
			if(lightnings[0].GetComponent<AudioSource>().enabled)
			{
				lightnings[0].GetComponent<AudioSource>().volume = Mathf.MoveTowards(lightnings[0].GetComponent<AudioSource>().volume, 0, Time.deltaTime);
				if(lightnings[0].GetComponent<AudioSource>().volume == 0)
				{
					lightnings[0].GetComponent<AudioSource>().enabled = false;
				}
			}
			for (int i = 0; i < 4; i ++)
			{
				glows[i].GetComponent<Renderer>().enabled = true;
			}
		}
	}
}
