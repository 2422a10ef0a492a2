/*
 * Shows a slide-out panel of stars earned for each completed level. Start reads "CompleteLevel"
 * and builds five star holders per completed level from a template. Update runs Check once, after
 * stars is enabled, to count stars and fill in the level text. While titles is active and at least
 * one level is complete, Update calls Openable every frame; otherwise it hides everything and
 * resets the panel to closed. Openable eases openLerp between 1 (closed) and 0 (open), shows the
 * holders only once fully open, and toggles on clicks near the arrow tab.
 */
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
		levelCompleted = PlayerPrefs.GetInt("CompleteLevel");
		starHolders = new GUITexture[levelCompleted * 5];
		for (int i = 0; i < levelCompleted; i++)
		{
			for (int j = 0; j < 5; j++)
			{
				GUITexture holder = (GUITexture)Instantiate(starHolderTemp);
				holder.transform.parent = transform;
				holder.transform.position = new Vector3(0f, 1f, 10f);
				// Star j of row i is offset by j template widths right and 3*i widths down, e.g.
				// with inset x 10, y -50 and width 20, star 2 of row 1 lands at x 50, y -110.
				holder.pixelInset = new Rect(starHolderTemp.pixelInset.x + starHolderTemp.pixelInset.width * j, starHolderTemp.pixelInset.y - starHolderTemp.pixelInset.width * 3f * i, starHolderTemp.pixelInset.width, starHolderTemp.pixelInset.height);
				starHolders[i * 5 + j] = holder;
				// Indexes allStars at i*5+j, so it needs five entries per completed level; an
				// entry counts as earned when its string form is "A".
				if (stars.allStars[i * 5 + j].ToString() == "A")
				{
					starHolders[i * 5 + j].color = starColors[i];
				}
			}
		}
	}

	private void Check()
	{
		// Adds the "A" entries among the first 20 of allStars to whatever starVals[0] already
		// holds.
		for (int i = 0; i < 20; i++)
		{
			if (stars.allStars[i].ToString() == "A")
			{
				starVals[0]++;
			}
		}
		starCountText.text = " = " + starVals[0];
		// The height is -75 per completed level, e.g. -225 for three levels, so the panel extends
		// downward from its inset y.
		GetComponent<GUITexture>().pixelInset = new Rect(GetComponent<GUITexture>().pixelInset.x, GetComponent<GUITexture>().pixelInset.y, GetComponent<GUITexture>().pixelInset.width, -75f * levelCompleted);
		// Level text is appended only for 1 to 4 completed levels, each entry followed by three
		// line breaks to line up with its row of stars.
		if (levelCompleted > 0 && levelCompleted <= 4)
		{
			int i = 0;
			while (i < levelCompleted)
			{
				starsText.text = starsText.text + levelsText[i] + "\r\n\r\n\r\n";
				i++;
			}
		}
	}

	private void Openable()
	{
		if (open && !opened)
		{
			// Each frame openLerp moves toward 0 by a share scaled by deltaTime*20, and is snapped
			// to exactly 0 once it drops to 0.01.
			openLerp = Mathf.Lerp(openLerp, 0f, Time.deltaTime * 20f);
			if (openLerp <= 0.01)
			{
				for (int i = 0; i < starHolders.Length; i++)
				{
					starHolders[i].enabled = true;
				}
				starsText.enabled = true;
				opened = true;
				openLerp = 0f;
			}
			if (!audioPlayed)
			{
				GetComponent<AudioSource>().Play();
				GetComponent<AudioSource>().pitch = 0.8f;
				audioPlayed = true;
			}
		}
		if (!open && opened)
		{
			openLerp = Mathf.Lerp(openLerp, 1f, Time.deltaTime * 20f);
			if (openLerp >= 0.99)
			{
				opened = false;
				openLerp = 1f;
			}
			for (int i = 0; i < starHolders.Length; i++)
			{
				starHolders[i].enabled = false;
			}
			starsText.enabled = false;
			if (!audioPlayed)
			{
				GetComponent<AudioSource>().Play();
				GetComponent<AudioSource>().pitch = 0.6f;
				audioPlayed = true;
			}
		}
		// Clicks are only read while the panel is settled, not mid-slide, and audioPlayed is reset
		// here so the next slide plays its sound once.
		if ((open && opened) || (!open && !opened))
		{
			if (Input.GetMouseButtonDown(0))
			{
				// The tab's hit box spans the 50 pixels right of the panel and 30 pixels above and
				// below the panel's vertical middle, shifted by the screen height less 15% of it.
				if (Input.mousePosition.x > GetComponent<GUITexture>().pixelInset.x + GetComponent<GUITexture>().pixelInset.width && Input.mousePosition.x < GetComponent<GUITexture>().pixelInset.x + GetComponent<GUITexture>().pixelInset.width + 50f && Input.mousePosition.y > Screen.height + GetComponent<GUITexture>().pixelInset.y + GetComponent<GUITexture>().pixelInset.height / 2f - 30f - Screen.height * 0.15f && Input.mousePosition.y < Screen.height + GetComponent<GUITexture>().pixelInset.y + GetComponent<GUITexture>().pixelInset.height / 2f + 30f - Screen.height * 0.15f)
				{
					if (open)
					{
						open = false;
					}
					else
					{
						open = true;
					}
				}
			}
			if (Input.GetMouseButtonDown(0) && open && opened && Input.mousePosition.x < GetComponent<GUITexture>().pixelInset.x + GetComponent<GUITexture>().pixelInset.width && Input.mousePosition.y > GetComponent<GUITexture>().pixelInset.y + GetComponent<GUITexture>().pixelInset.height + transform.position.y * Screen.height && Input.mousePosition.y < GetComponent<GUITexture>().pixelInset.y + transform.position.y * Screen.height)
			{
				open = false;
			}
			audioPlayed = false;
		}
		if (!open)
		{
			openArrow.pixelInset = new Rect(GetComponent<GUITexture>().pixelInset.x + GetComponent<GUITexture>().pixelInset.width + 5f, GetComponent<GUITexture>().pixelInset.y + GetComponent<GUITexture>().pixelInset.height / 2f - 50f, 50f, 100f);
			openArrowStar.pixelInset = new Rect(openArrow.pixelInset.x, openArrow.pixelInset.y + 30f, 40f, 40f);
		}
		else
		{
			// The negative width draws the arrow mirrored while the panel is open.
			openArrow.pixelInset = new Rect(GetComponent<GUITexture>().pixelInset.x + GetComponent<GUITexture>().pixelInset.width + 50f, GetComponent<GUITexture>().pixelInset.y + GetComponent<GUITexture>().pixelInset.height / 2f - 50f, -50f, 100f);
			openArrowStar.pixelInset = new Rect(openArrow.pixelInset.x - 40f, openArrow.pixelInset.y + 30f, 40f, 40f);
		}
		// The x inset runs from -400 when closed (openLerp 1) to -230 when fully open (openLerp
		// 0).
		GetComponent<GUITexture>().pixelInset = new Rect(-230f - 170f * openLerp, GetComponent<GUITexture>().pixelInset.y, GetComponent<GUITexture>().pixelInset.width, GetComponent<GUITexture>().pixelInset.height);
	}

	private void Update()
	{
		if (stars.enabled && !checkedStars)
		{
			Check();
			checkedStars = true;
		}
		if (titles.activeSelf)
		{
			if (levelCompleted > 0)
			{
				Openable();
				GetComponent<GUITexture>().enabled = true;
				openArrow.enabled = true;
				openArrowStar.enabled = true;
				starsText.gameObject.SetActive(true);
				starCountText.gameObject.SetActive(true);
			}
			else
			{
				GetComponent<GUITexture>().enabled = false;
				openArrow.enabled = false;
				openArrowStar.enabled = false;
				starsText.gameObject.SetActive(false);
				starCountText.gameObject.SetActive(false);
			}
		}
		else
		{
			// Without titles, every frame forces the closed, hidden state, so the panel starts
			// closed when titles returns.
			for (int i = 0; i < starHolders.Length; i++)
			{
				starHolders[i].enabled = false;
			}
			GetComponent<GUITexture>().enabled = false;
			starsText.enabled = false;
			starsText.gameObject.SetActive(false);
			starCountText.gameObject.SetActive(false);
			openLerp = 1f;
			open = false;
			opened = false;
			openArrow.enabled = false;
			openArrowStar.enabled = false;
			GetComponent<GUITexture>().pixelInset = new Rect(-230f - 170f * openLerp, GetComponent<GUITexture>().pixelInset.y, GetComponent<GUITexture>().pixelInset.width, GetComponent<GUITexture>().pixelInset.height);
			audioPlayed = false;
		}
	}
}
