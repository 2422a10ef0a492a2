using UnityEngine;
//each level has a star that it tracks and updates onto playerPrefs when it needs to
//does this through Retry script, where starstring is added after death and needs to be taken
//over when new level loads in -> retry activates on the load of a new level when it hasnt been destroyed (app quit)
public class StarCollects : MonoBehaviour {
	public string starsString;
	public bool[] starsCollect;
	public GameObject[] stars;
	public string LevelCode;

	public bool save;
	public bool reset;
	// Use this for initialization
	void Start () {
		// During a boss retry the string carried over by RetrySave is used instead of the saved
		// one.
		if(GameObject.Find("RetrySave") && GameObject.Find("RetrySave").GetComponent<RetryScript>().bossRetry)
		{starsString = GameObject.Find("RetrySave").GetComponent<RetryScript>().starsString;}
		else
		{starsString = PlayerPrefs.GetString(LevelCode+"Stars");}
		// An empty string means nothing collected. Otherwise it must be at least as long as
		// starsCollect; "A" marks a collected star, any other character an uncollected one.
		if(starsString.Length==0)
		{for(int i=0;i<starsCollect.Length;i++)
			{starsCollect[i]=false;}}
		else{
		for(int i=0;i<starsCollect.Length;i++)
		{
			if(starsString[i].ToString()=="A")
			{starsCollect[i]=true;}
			else
			{starsCollect[i]=false;}
		}
		}
		
		// Stars already collected are removed at load and their slots cleared.
		for(int i=0;i<starsCollect.Length;i++)
			{if(starsCollect[i])
				{
				stars[i].SendMessage("Destruct");
				Destroy(stars[i]);
				stars[i]=null;}
			}
	}
	 void SaveStars()
	{//save stars to new string
	string activeStars = "";
	for(int i=0;i<starsCollect.Length;i++)
	{
	if(starsCollect[i])
	 {activeStars = activeStars +"A";}
	else
	 {activeStars = activeStars +"0";}
	}//stars is active in the meantime until the boss level starts and retry is stopped
	// Written to the "StarsNEW" key, not the "Stars" key read in Start.
	PlayerPrefs.SetString(LevelCode+"StarsNEW",activeStars);
	}
	 void Collected(int num)
	{//star parent told what star has been collected
	// num is 1-based: star 1 is slot 0.
	starsCollect[num-1]=true;
	stars[num-1] = null;
	}
// Update is called once per frame
	void Update () {
	if(save)//manual save
		{SaveStars();
		save=false;}
	if(reset)//manual reset
		{PlayerPrefs.SetString(LevelCode+"Stars","");
		reset=false;}
	}
}
