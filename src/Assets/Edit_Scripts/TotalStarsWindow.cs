using System;
using UnityEngine;

public class TotalStarsWindow : MonoBehaviour
{
	public MapStars stars;

	public GUIText totalStarText;

	public GUIText starsText;

	public bool checkedStars;

	public int[] starVals;

	public int levelCompleted;

	public GUITexture starHolderTemp;

	public GUITexture[] starHolders;

	public Color[] starColors;

	public bool open;

	public bool opened;

	public float openLerp;

	public GUITexture openArrow;

	public GUITexture openArrowStar;

	public string[] levelsText;

	public GameObject titles;

	public bool audioPlayed;

	public GUIText starCountText;

	private void Start()
	{
		this.levelCompleted = PlayerPrefs.GetInt("CompleteLevel");
		this.starHolders = new GUITexture[this.levelCompleted * 5];
		for (int i = 0; i < this.levelCompleted; i++)
		{
			for (int j = 0; j < 5; j++)
			{
				GUITexture gUITexture = (GUITexture)UnityEngine.Object.Instantiate(this.starHolderTemp);
				gUITexture.transform.parent = base.transform;
				gUITexture.transform.position = new Vector3(0f, 1f, 10f);
				gUITexture.pixelInset = new Rect(this.starHolderTemp.pixelInset.x + this.starHolderTemp.pixelInset.width * (float)j, this.starHolderTemp.pixelInset.y - this.starHolderTemp.pixelInset.width * 3f * (float)i, this.starHolderTemp.pixelInset.width, this.starHolderTemp.pixelInset.height);
				this.starHolders[i * 5 + j] = gUITexture;
				if (this.stars.allStars[i * 5 + j].ToString() == "A")
				{
					this.starHolders[i * 5 + j].color = this.starColors[i];
				}
			}
		}
	}

	private void Check()
	{
		for (int i = 0; i < 20; i++)
		{
			if (this.stars.allStars[i].ToString() == "A")
			{
				this.starVals[0]++;
			}
		}
		this.starCountText.text = " = " + this.starVals[0];
		base.GetComponent<GUITexture>().pixelInset = new Rect(base.GetComponent<GUITexture>().pixelInset.x, base.GetComponent<GUITexture>().pixelInset.y, base.GetComponent<GUITexture>().pixelInset.width, -75f * (float)this.levelCompleted);
		if (this.levelCompleted > 0 && this.levelCompleted <= 4)
		{
			int i = 0;
			while (i < this.levelCompleted)
			{
				this.starsText.text = this.starsText.text + this.levelsText[i] + "\r\n\r\n\r\n";
				i++;
			}
		}
	}

	private void Openable()
	{
		if (this.open && !this.opened)
		{
			this.openLerp = Mathf.Lerp(this.openLerp, 0f, Time.deltaTime * 20f);
			if ((double)this.openLerp <= 0.01)
			{
				for (int i = 0; i < this.starHolders.Length; i++)
				{
					this.starHolders[i].enabled = true;
				}
				this.starsText.enabled = true;
				this.opened = true;
				this.openLerp = 0f;
			}
			if (!this.audioPlayed)
			{
				base.GetComponent<AudioSource>().Play();
				base.GetComponent<AudioSource>().pitch = 0.8f;
				this.audioPlayed = true;
			}
		}
		if (!this.open && this.opened)
		{
			this.openLerp = Mathf.Lerp(this.openLerp, 1f, Time.deltaTime * 20f);
			if ((double)this.openLerp >= 0.99)
			{
				this.opened = false;
				this.openLerp = 1f;
			}
			for (int i = 0; i < this.starHolders.Length; i++)
			{
				this.starHolders[i].enabled = false;
			}
			this.starsText.enabled = false;
			if (!this.audioPlayed)
			{
				base.GetComponent<AudioSource>().Play();
				base.GetComponent<AudioSource>().pitch = 0.6f;
				this.audioPlayed = true;
			}
		}
		if ((this.open && this.opened) || (!this.open && !this.opened))
		{
			if (Input.GetMouseButtonDown(0))
			{
				if (Input.mousePosition.x > base.GetComponent<GUITexture>().pixelInset.x + base.GetComponent<GUITexture>().pixelInset.width && Input.mousePosition.x < base.GetComponent<GUITexture>().pixelInset.x + base.GetComponent<GUITexture>().pixelInset.width + 50f && Input.mousePosition.y > (float)Screen.height + base.GetComponent<GUITexture>().pixelInset.y + base.GetComponent<GUITexture>().pixelInset.height / 2f - 30f - (float)Screen.height * 0.15f && Input.mousePosition.y < (float)Screen.height + base.GetComponent<GUITexture>().pixelInset.y + base.GetComponent<GUITexture>().pixelInset.height / 2f + 30f - (float)Screen.height * 0.15f)
				{
					if (this.open)
					{
						this.open = false;
					}
					else
					{
						this.open = true;
					}
				}
			}
			if (Input.GetMouseButtonDown(0) && this.open && this.opened && Input.mousePosition.x < base.GetComponent<GUITexture>().pixelInset.x + base.GetComponent<GUITexture>().pixelInset.width && Input.mousePosition.y > base.GetComponent<GUITexture>().pixelInset.y + base.GetComponent<GUITexture>().pixelInset.height + base.transform.position.y * (float)Screen.height && Input.mousePosition.y < base.GetComponent<GUITexture>().pixelInset.y + base.transform.position.y * (float)Screen.height)
			{
				this.open = false;
			}
			this.audioPlayed = false;
		}
		if (!this.open)
		{
			this.openArrow.pixelInset = new Rect(base.GetComponent<GUITexture>().pixelInset.x + base.GetComponent<GUITexture>().pixelInset.width + 5f, base.GetComponent<GUITexture>().pixelInset.y + base.GetComponent<GUITexture>().pixelInset.height / 2f - 50f, 50f, 100f);
			this.openArrowStar.pixelInset = new Rect(this.openArrow.pixelInset.x, this.openArrow.pixelInset.y + 30f, 40f, 40f);
		}
		else
		{
			this.openArrow.pixelInset = new Rect(base.GetComponent<GUITexture>().pixelInset.x + base.GetComponent<GUITexture>().pixelInset.width + 50f, base.GetComponent<GUITexture>().pixelInset.y + base.GetComponent<GUITexture>().pixelInset.height / 2f - 50f, -50f, 100f);
			this.openArrowStar.pixelInset = new Rect(this.openArrow.pixelInset.x - 40f, this.openArrow.pixelInset.y + 30f, 40f, 40f);
		}
		base.GetComponent<GUITexture>().pixelInset = new Rect(-230f - 170f * this.openLerp, base.GetComponent<GUITexture>().pixelInset.y, base.GetComponent<GUITexture>().pixelInset.width, base.GetComponent<GUITexture>().pixelInset.height);
	}

	private void Update()
	{
		if (this.stars.enabled && !this.checkedStars)
		{
			this.Check();
			this.checkedStars = true;
		}
		if (this.titles.activeSelf)
		{
			if (this.levelCompleted > 0)
			{
				this.Openable();
				base.GetComponent<GUITexture>().enabled = true;
				this.openArrow.enabled = true;
				this.openArrowStar.enabled = true;
				this.starsText.gameObject.SetActive(true);
				this.starCountText.gameObject.SetActive(true);
			}
			else
			{
				base.GetComponent<GUITexture>().enabled = false;
				this.openArrow.enabled = false;
				this.openArrowStar.enabled = false;
				this.starsText.gameObject.SetActive(false);
				this.starCountText.gameObject.SetActive(false);
			}
		}
		else
		{
			for (int i = 0; i < this.starHolders.Length; i++)
			{
				this.starHolders[i].enabled = false;
			}
			base.GetComponent<GUITexture>().enabled = false;
			this.starsText.enabled = false;
			this.starsText.gameObject.SetActive(false);
			this.starCountText.gameObject.SetActive(false);
			this.openLerp = 1f;
			this.open = false;
			this.opened = false;
			this.openArrow.enabled = false;
			this.openArrowStar.enabled = false;
			base.GetComponent<GUITexture>().pixelInset = new Rect(-230f - 170f * this.openLerp, base.GetComponent<GUITexture>().pixelInset.y, base.GetComponent<GUITexture>().pixelInset.width, base.GetComponent<GUITexture>().pixelInset.height);
			this.audioPlayed = false;
		}
	}
}
