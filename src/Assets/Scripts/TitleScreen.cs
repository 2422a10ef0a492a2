/*
 * Runs the title screen as a sequence timed by the music's playback position: a text credit fades
 * in and out, the logo and glows animate in, and then the screen idles with pulsing glows and a
 * tap prompt. Each frame, Update runs one branch in priority order: timeout fade, start-game fade,
 * logo build-up, opened idle, or the pre-opening volume rise. Both fades wait until volume, fog
 * end distance and the black overlay alpha reach their limits, then pick the next scene from
 * PlayerPrefs.
 */
using UnityEngine;

public class TitleScreen : MonoBehaviour {

	public bool StartGame;
	public bool openingScene;
	public fadeToBlack black;
	public bool logoOpen;
	public bool starsOpen;
	public Material glowM;
	public float glowAlpha;
	public Transform glows1;
	public Transform glows2;
	public Transform logo;
	public Light mainLight;
	public float logoActivate;
	public bool opening;
	public bool opened;
	bool appearAudPlayed;
	public GUIText me;
	public GUIText[] meGlows;
	public float textAlpha;
	public float glowPulse;
	public Transform shimmerLight;
	public Vector2 tilt;
	public bool skip;
	public GUIText tap;
	public float tapFader;
	public float tapFadeIn;

	// Use this for initialization
	void Start () {
		//SET RESOLUTION
		Vector2 res = new Vector2(Screen.width, Screen.height);
		// Tall screens are halved; for example 2048 x 1536 has y above 1400 and becomes 1024 x
		// 768.
		if(res.y>1400)
		{
			res/=2;
		}
		Screen.SetResolution((int)(res.x), (int)(res.y), true);

		logo.localScale = new Vector3(1.2f, 0f, 1.2f);
		logo.gameObject.SetActive(false);
		glows1.localScale = new Vector3(100f, 0f, 0f);
		glows2.localScale = new Vector3(283f, 0f, 0f);
		mainLight.intensity = 0f;

		// The track starts 8.5 seconds in and silent, and the later checks at 9.2, 14, 15 and 95
		// seconds all read this same playback time.
		GetComponent<AudioSource>().time = 8.5f;
		GetComponent<AudioSource>().volume = 0f;
		GetComponent<AudioSource>().Play();

		// Font size follows the possibly halved width, e.g. 1024 / 25 = 40.96, truncated to 40.
		me.fontSize = (int)(res.x/25);
	}
	
	/// <summary>
	/// Advances the logo animation by one frame while opening and not yet opened; logoActivate
	/// counts seconds: before 0.2 only the glows stretch, from 0.2 the logo shows and grows, after
	/// 2 the glows narrow, the logo slides and the light rises, and at 6 the sequence ends.
	/// </summary>
	void Logo () {

		if(!appearAudPlayed)
		{
			logo.GetComponent<AudioSource>().enabled = true;
			appearAudPlayed = true;
		}

		logoActivate+=Time.deltaTime;

		if(logoActivate<0.2)
		{
			glows2.localScale = Vector3.Lerp(glows2.localScale, new Vector3(283f, 10f, 1f), Time.deltaTime);
			glows1.localScale = Vector3.Lerp(glows1.localScale, new Vector3(100f, 5f, 1f), Time.deltaTime);
		}
		else
		{
			logo.gameObject.SetActive(true);

			if(logoActivate<=2)
			{
			glows2.localScale = Vector3.Lerp(glows2.localScale, new Vector3(195f, 50f, 1f), Time.deltaTime);
			glows1.localScale = Vector3.Lerp(glows1.localScale, new Vector3(70f, 20f, 1f), Time.deltaTime);
			logo.localScale = Vector3.Lerp(logo.localScale, Vector3.one*1.2f, Time.deltaTime);
			}
			else
			{
				glows2.localScale = Vector3.Lerp(glows2.localScale, new Vector3(195f, 10f, 1f), Time.deltaTime);
				glows1.localScale = Vector3.Lerp(glows1.localScale, new Vector3(100f, 30f, 1f), Time.deltaTime);
			}
		}

		if(logoActivate<=1f)
		{
			// Alpha climbs linearly to about 0.33 over the first second, e.g. 0.5 s gives 0.167,
			// then holds until 2 s.
			glowAlpha = logoActivate/3f;
		}
		else if(logoActivate<=2f)
		{
			glowAlpha = 0.33f;
		}
		else
		{
			glowAlpha = Mathf.Lerp (glowAlpha, 0.1f, Time.deltaTime);

			logo.localPosition = Vector3.Lerp (logo.localPosition, new Vector3(0.8f, 3f, -7f), Time.deltaTime);
			starsOpen= true;

			mainLight.intensity = Mathf.Lerp (mainLight.intensity, 0.8f, Time.deltaTime);
		}

		if(logoActivate>=6)
		{
			opened = true;
		}
	}
	
	// Update is called once per frame
	void Update () {

		// Starting needs the logo to have run at least four seconds and no fade already under way.
		if(Input.GetMouseButtonDown(0)&&!openingScene&&!black.fade&&logoActivate>=4)
		{
			StartGame=true;
			glows1.GetComponent<AudioSource>().Play();
		}

		if(Input.GetMouseButtonDown(0)&&!opened&&!skip)
		{
			skip=true;
		}

		if(GetComponent<AudioSource>().time>=95f&&!StartGame)
		{
			openingScene=true;
		}

		if(openingScene)
		{

			RenderSettings.fogEndDistance = Mathf.MoveTowards(RenderSettings.fogEndDistance, 0f, Time.deltaTime*100f);
			GetComponent<AudioSource>().volume = Mathf.MoveTowards(GetComponent<AudioSource>().volume, 0f, Time.deltaTime*2);
			black.fade = true;
			// MoveTowards lands exactly on 0, so these equality checks end the fade.
			if(GetComponent<AudioSource>().volume==0&&RenderSettings.fogEndDistance==0&&black.alpha==1)
			{
				if(PlayerPrefs.GetInt ("CompleteLevel")==0)
				{
					Application.LoadLevel(Application.loadedLevelName);
				}
				else
				{
					Application.LoadLevel("Opening");
				}
			}
		}
		else if (StartGame)
		{
			RenderSettings.fogEndDistance = Mathf.MoveTowards(RenderSettings.fogEndDistance, 0f, Time.deltaTime*100f);
			// Volume falls half a unit per second here, so a full-volume track takes two seconds
			// to fade.
			GetComponent<AudioSource>().volume = Mathf.MoveTowards(GetComponent<AudioSource>().volume, 0f, Time.deltaTime/2);
			black.fade = true;
			if(GetComponent<AudioSource>().volume==0&&RenderSettings.fogEndDistance==0&&black.alpha==1)
			{
				// The next level is stored as one past the completed count; with none completed, a
				// new game is flagged and the opening scene loads.
				PlayerPrefs.SetInt ("SelectedLevel", PlayerPrefs.GetInt ("CompleteLevel")+1);
				if(PlayerPrefs.GetInt ("CompleteLevel")==0)
				{
					PlayerPrefs.SetInt ("NewGame", 1);
				}
				if(PlayerPrefs.GetInt ("CompleteLevel")==0)
				{
					Application.LoadLevel("Opening");
				}
				else
				{
					Application.LoadLevel("MapSystem2");
				}
			}
		}
		else if(opening&&!opened)
		{
			Logo ();
			if(starsOpen)
			{
				RenderSettings.fogEndDistance = Mathf.MoveTowards(RenderSettings.fogEndDistance, 300f, Time.deltaTime*100f);
			}
			else if(logoOpen)
			{
				RenderSettings.fogEndDistance = Mathf.MoveTowards(RenderSettings.fogEndDistance, 100f, Time.deltaTime*50f);
			}
			GetComponent<AudioSource>().volume = Mathf.Lerp(GetComponent<AudioSource>().volume, 1f, Time.deltaTime);
		}
		else if(opened)
		{
			// The pulse factor swings between 0.8 and 1.2, so the glows breathe around their final
			// size.
			glowPulse = (Mathf.Sin (Time.time/2f)+1f)/5f+0.8f;
			glows2.localScale = Vector3.Lerp(glows2.localScale, (new Vector3(195f, 10f, 1f))*glowPulse, Time.deltaTime);
			glows1.localScale = Vector3.Lerp(glows1.localScale, (new Vector3(100f, 30f, 1f))*glowPulse, Time.deltaTime);
		}
		else
		{
			GetComponent<AudioSource>().volume = Mathf.MoveTowards(GetComponent<AudioSource>().volume, 1f, Time.deltaTime/2f);
		}

		// Opening begins once the track reaches 15 seconds or the player has tapped to skip.
		if((GetComponent<AudioSource>().time>=15f&&!opening&&!opened)||(skip&&!opening&&!opened))
		{
			opening=true;
		}

		if(GetComponent<AudioSource>().time>=14f||skip)
		{
			textAlpha = Mathf.MoveTowards(textAlpha, 0f, Time.deltaTime/2f);
		}
		else if(GetComponent<AudioSource>().time>=9.2)
		{
			textAlpha = Mathf.Lerp(textAlpha, 1f, Time.deltaTime/2f);
 		}

		me.color = new Color(1,1,1, textAlpha);

		shimmerLight.Rotate(Time.deltaTime*20f, Time.deltaTime*90f, 0f);

		tilt = Vector2.Lerp (tilt, new Vector2(Input.acceleration.y, -Input.acceleration.x), Time.deltaTime);

		glowM.SetColor("_TintColor", new Color(0.2f, 0.5f, 1f, glowAlpha));

		// Smoothed accelerometer tilt rotates the parent up to 45 degrees each way around a 315
		// degree base pitch.
		transform.parent.eulerAngles = new Vector3(315f+(tilt.x*45f), tilt.y*45, 0);

		if(opened&&!StartGame&&!openingScene)
		{
			tapFadeIn = Mathf.MoveTowards(tapFadeIn, 1f, Time.deltaTime);
		}
		else
		{
			tapFadeIn = Mathf.MoveTowards(tapFadeIn, 0f, Time.deltaTime);
		}
		// The prompt alpha pulses between 0 and 1, scaled by tapFadeIn, which takes one second to
		// rise fully once opened.
		tapFader=((Mathf.Sin (Time.time)+1f)/2*tapFadeIn);
		tap.color = new Color(1,1,1, tapFader);

	}
}
