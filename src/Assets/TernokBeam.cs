using UnityEngine;

/// <summary>
/// Scrolls a shared beam texture and runs the beam's sound and tentacles during a level intro. Once
/// the level script is enabled, the sound fades in for 6 seconds, then fades out. At silence the
/// tentacles and the beam object are destroyed; a skip goes straight to the fade-out.
/// </summary>
public class TernokBeam : MonoBehaviour 
{
	public Renderer[] beams;
	public Material mat;
	public float offset;
	public float speed;
	public float beamTimer;
	public levelS start;
	public AudioSource beamA;
	public GameObject[] tentacles;
	// Use this for initialization
	void Start () 
	{
		// Both beam renderers share one copy of the material, so one offset change scrolls both
		// and the source material is left untouched.
		mat = (Material)Instantiate(beams[0].material);
		beams[0].material = mat;
		beams[1].material = mat;
	}
	
	// Update is called once per frame
	void Update () 
	{
		if (start.skip == true)
		{
			beamA.volume = Mathf.MoveTowards(beamA.volume,0,Time.deltaTime);
			if (beamA.volume == 0)
			{
				Destroy(tentacles[0]);
				Destroy(tentacles[1]);
				Destroy(gameObject);
			}
		}
		else if (start.enabled == true)
		{
			beamTimer += Time.deltaTime;
			if (beamTimer >= 6)
			{
				beamA.volume = Mathf.MoveTowards(beamA.volume,0,Time.deltaTime);
				if (beamA.volume == 0)
				{
					Destroy(tentacles[0]);
					Destroy(tentacles[1]);
					Destroy(gameObject);
				}
			}
			else
			{
				beamA.volume = Mathf.MoveTowards(beamA.volume,1,Time.deltaTime);
			}
			// Tentacles are reactivated on every frame that the intro branch runs.
			tentacles[0].SetActive(true);
			tentacles[1].SetActive(true);
		}
		offset += Time.deltaTime * speed;
		if (offset >= 1)
		{
			// Wrapping into 0–1 looks the same, since offsets repeat every 1, and keeps the value
			// from growing without bound.
			offset--;
		}
		mat.mainTextureOffset = new Vector2(0,offset);
	}
}
