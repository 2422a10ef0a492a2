using UnityEngine;
//stars spin and collected
//resetStars sets all stars to the stars they have collected for the Star Select and Level Select menus
public class StarCollect : MonoBehaviour {
	
	public bool away;
	public int StarNum=0;
	public bool alreadyCollected;
	public bool collected;
	public bool collectAPlayed;
	public bool ended;
	public Transform starCenter;
	public Transform circeCenter;
	public Transform player;
	
	public float colorCycle;
	public Color glowColor;
	public float glowAlpha;

	public GameObject starMiddle;

	void Start () {
	
	player = GameObject.Find("ShipControl").transform;
	}
	
	//spins and changes color
	void StarShine()
	{
		starCenter.GetComponent<Renderer>().enabled = true;
		circeCenter.GetComponent<Renderer>().enabled = true;
		GetComponent<Light>().enabled = true;
		// Fades the glow in over five seconds.
		glowAlpha = Mathf.MoveTowards(glowAlpha,1,Time.deltaTime/5);
		//spin the stars
		starCenter.Rotate(0,Time.deltaTime*100,0);
		circeCenter.Rotate(0,Time.deltaTime*(-100),0);
		//change the colours
		colorCycle = colorCycle + Time.deltaTime*3;
		// The hue runs red, yellow, green, cyan, blue, magenta at three units per second, so one
		// loop takes two seconds. On the wrapping frame glowColor keeps its previous value.
		if(colorCycle<1)
		{glowColor = new Color(1,colorCycle,0,glowAlpha);}
		else if(colorCycle<2)
		{glowColor = new Color(2-colorCycle,1,0,glowAlpha);}
		else if(colorCycle<3)
		{glowColor = new Color(0,1,colorCycle-2,glowAlpha);}
		else if(colorCycle<4)
		{glowColor = new Color(0,4-colorCycle,1,glowAlpha);}
		else if(colorCycle<5)
		{glowColor = new Color(colorCycle-4,0,1,glowAlpha);}
		else if(colorCycle<6)
		{glowColor = new Color(1,0,6-colorCycle,glowAlpha);}
		else
		{colorCycle-=6;}
		GetComponent<Light>().color = glowColor;
		//apply colour
		starCenter.GetComponent<Renderer>().material.SetColor("_TintColor", glowColor*0.8f+Color.white*0.1f);
	}
	//fades out colour, turns off
	void StarFade()
	{
	glowAlpha = Mathf.MoveTowards(glowAlpha,0,Time.deltaTime);
	glowColor = new Color(glowColor.r,glowColor.g,glowColor.b,glowAlpha);
	starCenter.GetComponent<Renderer>().material.SetColor("_TintColor",glowColor);
	GetComponent<Light>().color = glowColor;
	if(glowAlpha==0)
	{starCenter.GetComponent<Renderer>().enabled = false;
		circeCenter.GetComponent<Renderer>().enabled = false;
		GetComponent<Light>().enabled = false;}
	}
	//painm stars touch player
	void OnTriggerEnter(Collider en)
	{
		// Only colliders tagged "Player" collect the star.
		if(en.tag == "Player")
		{
			collected = true;
		}
	}
	void Update () {
		//star is spinning and waiting to be collected
		if((!collected))
			{if(!away)
				{StarShine();}
			else
				{StarFade();}
	
		// Distance is checked after choosing shine or fade, so the change shows on the next frame;
		// at 200 units or more the star fades and its renderers switch off.
		if(Vector3.Distance(transform.position,player.position)>=200)
			{away = true;}
		else
			{away =false;}}
		//star was just colleced
		else if(!collectAPlayed) //play sound
			{GetComponent<AudioSource>().Play();
		collectAPlayed=true;}
			//star spins rapidly inwards and shines brightly
		else if(!ended)
			{
			//get whiter
			glowColor = Color.Lerp(glowColor,Color.white,Time.deltaTime);
			// Called every frame of the animation; the starMiddle check below keeps later frames
			// from using it after it is gone.
			Destroy(starMiddle);
			//spin faster
			starCenter.Rotate(0,Time.deltaTime*500,0);
			circeCenter.Rotate((Time.deltaTime*(-500)),Time.deltaTime*(-500),0);
			//flunge towards player
			transform.localScale = Vector3.MoveTowards(transform.localScale,Vector3.one*20,Time.deltaTime*20);
			//get lighter
			GetComponent<Light>().color = glowColor;
			//get whiter
			Color meshColor = new Color(glowColor.r/3+0.5f,glowColor.g/3+0.5f,glowColor.b/3+0.5f,2-transform.localScale.x/5);
			starCenter.GetComponent<Renderer>().material.SetColor("_TintColor",meshColor);
			GetComponent<Light>().intensity = Mathf.MoveTowards(GetComponent<Light>().intensity,0,Time.deltaTime*16);
			// Scale grows 20 per second toward 20, but the animation ends once it reaches 10.
			if(transform.localScale.x>=10)
				{ended = true;}
			transform.position = Vector3.MoveTowards(transform.position,player.position,Time.deltaTime*5);
		
		}
		else
		{
			starCenter.GetComponent<Renderer>().enabled = false;
			circeCenter.GetComponent<Renderer>().enabled = false;
			GetComponent<Light>().enabled = false;
			// Sent every frame while the collect sound is still playing.
			transform.SendMessage("Destruct");
		}
		// The circle always shows half the star's tint, alpha included.
		circeCenter.GetComponent<Renderer>().material.SetColor("_TintColor",starCenter.GetComponent<Renderer>().material.GetColor("_TintColor")/2);
		if(starMiddle)
			{starMiddle.GetComponent<Renderer>().material.SetColor("_TintColor",new Color(1,1,1,glowAlpha));}
		//star has faded away and missed the sound cue - thank the parent to update parent's bool array
		//destroy child
		if((ended) && !GetComponent<AudioSource>().isPlaying)
		{
			// StarNum is 1-based; the parent uses it as num-1 into its arrays.
			transform.parent.SendMessage("Collected",StarNum);
			transform.SendMessage("Destruct");
			Destroy(this.gameObject);
		}
	}
}
