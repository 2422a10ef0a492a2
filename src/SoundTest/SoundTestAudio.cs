/*
 * Drives a music player scene: it plays one clip from an array with a matching title and mood
 * color, offers pause, fast forward, rewind and stepping between clips, and draws a mirrored
 * spectrum bar display. The button methods only set flags or change the clip index. Update applies
 * them each frame, and it notices a clip change by comparing clip with clipPlaying, then finishes
 * the change after a 0.2 second fade. A paused track keeps its position in musicTime so it resumes
 * where it stopped.
 */
using UnityEngine;

public class SoundTestAudio : MonoBehaviour {

	public GUIText title;
	public string[] titles;
	public Color[] colors;
	public bool play;
	public GUITexture playButton;
	public Texture playtex;
	public Texture pausetex;
	public float musicTime;
	public AudioSource music;
	public float holoOffset;
	public float holoOffsetSpeed;
	public Material holoM;
	public AudioClip[] clips;
	public int clip;
	public int clipPlaying;
	public float switchTimer;
	public bool ff;
	public bool rw;

	public GUITexture bar;
	public GUITexture[] bars;
	public float[] barWidths;
	public float[] vols;
	public float vol;

	public Light moodLight;
	public GUITexture box;
	public float boxGlow;
	public float threshold;

	public AudioReverbZone reverb;

	public AudioSource click;
	public AudioSource bgSound;
	public bool shutOff;
	public Transform stars;
	public Transform hyper;
	public Vector3 normalPos;
	public AudioSource ffSound;

	public GUITexture[] buttons;
	public GUITexture buttonGlow;
	public float buttonGlower;

	public fadeToBlack black;
	public bool exit;

	// Use this for initialization
	void Start () {
		music.Stop();
		music.enabled = false;
		music.clip = clips[clip];
		music.enabled = true;
		music.volume = 1f;
		music.time = 0f;
		switchTimer=0f;
		title.text = titles[clip];
		// The array holds thirty-three bars: the template at index 0, sixteen copies at 1 to 16
		// and sixteen at 17 to 32.
		bars = new GUITexture[33];
		bars[0] = bar;
		for(int i=0; i<16; i++)
		{
			GUITexture newBar = (GUITexture)Instantiate(bar);
			newBar.pixelInset = new Rect(bar.pixelInset.x+bar.pixelInset.width/2*(i+1), bar.pixelInset.y, bar.pixelInset.width, bar.pixelInset.height);
			newBar.name =("Bar_Right"+i);
			newBar.transform.position = bar.transform.position;
			bars[i+1]=newBar;
		}
		for(int i=0; i<16; i++)
		{
			GUITexture newBar = (GUITexture)Instantiate(bar);
			newBar.pixelInset = new Rect(bar.pixelInset.x-bar.pixelInset.width/2*(i+1), bar.pixelInset.y, bar.pixelInset.width, bar.pixelInset.height);
			newBar.name =("Bar_Left"+i);
			newBar.transform.position = bar.transform.position;
			bars[i+17]=newBar;
		}
		normalPos = transform.position;
	}

	void EXIT () {
		exit = true;
	}

	void Right () {
		// Clip changes are ignored during the 0.2 second switch fade, and the index wraps from the
		// last clip back to 0.
		if(switchTimer==0f)
		{
			if(clip<clips.Length-1)
			{
				clip++;
			}
			else
			{
				clip=0;
			}
			click.Play();
			click.pitch = 2f;
		}
	}

	void Left () {
		if(switchTimer==0f)
		{
			if(clip>0)
			{
				clip--;
			}
			else
			{
				clip = clips.Length-1;
			}
			click.Play();
			click.pitch = 1.6f;
		}
	}

	void FF () {
		if(play)
		{
			if(ff)
			{
				ff=false;
			}
			else
			{
				ff=true;
			}
			rw=false;
		}
	}

	void RW () {
		if(play)
		{
			if(rw)
			{
				rw=false;
			}
			else
			{
				rw=true;
			}
			ff=false;
		}
	}

	void Play () {
		// While seeking, Play only cancels the seek. Otherwise it toggles pause, and pausing turns
		// on the reverb and plays the bar's sound.
		if(!rw&&!ff)
		{
			if(play)
			{
				play = false;
				reverb.enabled = true;
				bar.gameObject.GetComponent<AudioSource>().Play();
				ff=false;
				rw=false;
			}
			else
			{
				play = true;
			}
		}
		else
		{
			rw=false;
			ff=false;
		}
	}
	
	// Update is called once per frame
	void Update () {

		if(ff)
		{
			// Fast forward adds twice the frame time on top of normal playback and wraps to the
			// start when it would pass the end.
			if(music.time<music.clip.length-Time.deltaTime*2)
			{
				music.time+= Time.deltaTime*2;
			}
			else
			{
				music.time=0f;
			}
			music.pitch=2f;
			music.volume=0.4f;
			ffSound.enabled=true;
			buttonGlow.enabled=true;
		}
		else if(rw)
		{
			// Rewind steps back six times the frame time and wraps to 0.1 seconds before the end.
			if(music.time>Time.deltaTime*6)
			{
				music.time-= Time.deltaTime*6;
			}
			else
			{
				music.time=music.clip.length-0.1f;
			}
			music.pitch=2f;
			music.volume=0.4f;
			ffSound.enabled=true;
		}
		else if(switchTimer==0f)
		{
			ffSound.enabled=false;
			music.pitch=1f;
			music.volume=1f;
			if(!music.enabled&&play)
			{
				music.enabled = true;
				music.time = musicTime;
			}
			else if(music.enabled&&!play&&shutOff)
			{
				music.enabled = false;
			}
			if(music.enabled)
			{
				// Saving the position every frame lets a resumed track restart from musicTime.
				musicTime=music.time;
			}
		}
		else
		{
			music.pitch=1f;
			ffSound.enabled=false;
		}
		// A new index starts a 0.2 second switch: the title clears, the playback flags reset, and
		// the volume ramps down as switchTimer * 5, e.g. 0.1 s left gives 0.5.
		if(clipPlaying!=clip)
		{
			switchTimer=0.2f;
			clipPlaying=clip;
			title.text = string.Empty;
			musicTime=0f;
			ff=false;
			rw=false;
			play=false;
		}
		if(switchTimer>0f)
		{
			switchTimer-=Time.deltaTime;
			music.volume = switchTimer*5;
			if(switchTimer<=0f)
			{
				music.Stop();
				music.enabled = false;
				music.clip = clips[clip];
				music.enabled = true;
				music.volume = 1f;
				music.time = 0f;
				music.Play();
				switchTimer=0f;
				title.text = titles[clip];
				// Longer titles get smaller text, e.g. a 12-character title gets size 34.
				title.fontSize = 46-title.text.Length;
				play = true;
				reverb.enabled=false;
			}
		}

		holoOffset+= Time.deltaTime * holoOffsetSpeed/10;
		if(holoOffset>1)
		{
			holoOffset=holoOffset-1;
		}
		holoM.SetTextureOffset("_BumpMap", new Vector2(holoOffset, -holoOffset));
		holoM.SetFloat("_BumpAmt", holoOffsetSpeed*128f);

		if(play)
		{
			playButton.texture = playtex;
			shutOff = false;
		}
		else
		{
			playButton.texture = pausetex;
			shutOff = true;
		}

		// Each bar height is the square root of its spectrum bin, capped at 1; e.g. 0.04 gives
		// 0.2, which makes a 40 pixel bar centred at y = -102.
		barWidths = music.GetSpectrumData(64, 1, FFTWindow.Triangle);
		for(int i=0; i<32; i++)
		{
			float height = Mathf.Sqrt(barWidths[i]);
			if(switchTimer>0f){height*=switchTimer*5f;}
			if(height>1f){height = 1f;}
			bars[i].pixelInset = new Rect(-6+12*i, -102-height*100, 12, height*200);
			bars[i].color = bar.color;
		}
		// This loop overwrites bars 17 to 31 from the first loop, mirroring the heights of bars 0
		// to 15 at negative x offsets.
		for(int i=0; i<16; i++)
		{
			bars[i+17].pixelInset = new Rect(-6-12*i, bars[i].pixelInset.y, 12, bars[i].pixelInset.height);
			bars[i+17].color = bar.color;
		}
		
		vols = music.GetSpectrumData(32, 1, FFTWindow.Triangle);
		for(int i=0; i<16; i++)
		{
			// vol rises to the largest (bin + 1) / 2 of the first 16 bins, e.g. 0.2 gives 0.6, and
			// it decays by a tenth per second further down.
			if((vols[i]+1f)/2f>vol)
			{vol = (vols[i]+1f)/2f;}
		}
		if(switchTimer>0f){vol*=switchTimer*5f;}
		if(vol>1f){vol = 1f;}
		if(vol<0f){vol = 0f;}

		float colorMult = vol*vol;
		bar.color = new Color (moodLight.color.r, moodLight.color.g, moodLight.color.b,colorMult)/3f + Color.white/4f;
		// Light intensity targets vol to the fourth power times 20, e.g. vol 0.6 gives about 2.6,
		// and moves at most 2 per second.
		moodLight.intensity = Mathf.MoveTowards(moodLight.intensity, colorMult*colorMult*20f, Time.deltaTime*2f);
		if(play)
		{
			moodLight.color = Color.Lerp(moodLight.color, colors[clip], Time.deltaTime);
			if(ff||rw)
			{
				holoOffsetSpeed = Mathf.MoveTowards(holoOffsetSpeed, 2f, Time.deltaTime);
			}
			else
			{
				holoOffsetSpeed = Mathf.MoveTowards(holoOffsetSpeed, 1f, Time.deltaTime);
			}
			reverb.enabled = false;
			bgSound.enabled = false;
			buttonGlow.enabled = true;
			buttonGlower = (Mathf.Sin (Time.time*10f)+1)/2;
			buttonGlow.color = new Color(0.5f,1f,1f,buttonGlower/2+0.5f);
			if(rw)
			{
				buttons[0].color = new Color(0.4f,1f,1f,0.5f);
				buttons[1].color = Color.white/2;
				buttons[2].color = Color.white/2;
				buttonGlow.pixelInset = new Rect(buttons[0].pixelInset.x-30, buttons[0].pixelInset.y-30, 140, 140);
			}
			else if(ff)
			{
				buttons[0].color = Color.white/2;
				buttons[1].color = Color.white/2;
				buttons[2].color = new Color(0.4f,1f,1f,0.5f);
				buttonGlow.pixelInset = new Rect(buttons[2].pixelInset.x-30, buttons[2].pixelInset.y-30, 140, 140);
			}
			else
			{
				buttons[0].color = Color.white/2;
				buttons[1].color = new Color(0.4f,1f,1f,0.5f);
				buttons[2].color = Color.white/2;
				buttonGlow.pixelInset = new Rect(buttons[1].pixelInset.x-30, buttons[1].pixelInset.y-30, 140, 140);
			}
		}
		else
		{
			moodLight.color = Color.Lerp(moodLight.color, Color.black, Time.deltaTime);
			holoOffsetSpeed = Mathf.MoveTowards(holoOffsetSpeed, 0f, Time.deltaTime*3);
			bgSound.enabled = true;
			buttons[0].color = Color.white/2;
			buttons[1].color = Color.white/2;
			buttons[2].color = Color.white/2;
			buttonGlow.enabled = false;
		}
		if(vol>0f)
		{
			vol-= Time.deltaTime/10;
		}
		
		box.color = Color.Lerp(box.color, new Color(0.5f, 0.5f, 0.5f, 0.2f), Time.deltaTime*2);

		stars.Rotate(0f, 0f, Time.deltaTime*5);
		hyper.Rotate(0f, -Time.deltaTime*400, 0f);
		// A tiny random offset, under 0.001 on each axis, jitters the object around its start
		// position every frame.
		transform.position = normalPos+new Vector3((Random.value-0.5f)/500f,(Random.value-0.5f)/500f,(Random.value-0.5f)/500f);

		if(exit)
		{
			play = false;
			bgSound.enabled = false;
			black.fade = true;
			// The map scene loads once the black fade reaches 0.9 alpha.
			if(black.alpha>=0.9)
			{
				Application.LoadLevel ("MapSystem2");
			}
		}


	}
}
