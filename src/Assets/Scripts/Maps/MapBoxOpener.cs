/*
 * Drives a map panel that slides up from the bottom of the screen, drawn with GUITextures. Each
 * frame Update lays out the panel, map and arrow from the shared rise and screenOff values. While
 * the titles object is active, Update then runs Normal, a small state machine over open and
 * opened. Clicking the band above the panel toggles open. Opening lowers rise to 0, calls StarsOn
 * to choose the map texture, star flags and icon positions, and plays a staged static fade;
 * closing collapses the map via screenOff and raises rise back to 1. Start has to run first so
 * icons[3..6] exist.
 */
using UnityEngine;

public class MapBoxOpener : MonoBehaviour
{
    public MapSelect mapSelect;
    public MapStars mapStars;

    public GameObject titles;
    public int level;
    /// <summary>
    /// open is the requested state, flipped by clicks in Normal, and opened says whether the move
    /// toward it has finished. So open without opened means opening, and opened without open means
    /// closing.
    /// </summary>
    public bool open = false;
    public bool opened = false;
    public GUITexture map;
    public GUITexture mapStatic;
    /// <summary>
    /// rise is 0 when the panel is fully up and 1 when it sits below the screen by its own height;
    /// Update turns it into a vertical pixel offset.
    /// </summary>
    public float rise;
    public Texture[] mapTexs;
    public AudioSource staticAud;
    /// <summary>
    /// Which mirror variant Static last applied to mapStatic.
    /// </summary>
    public int staticFlux = 0;
    /// <summary>
    /// Stage counter for the static fade once the map has opened: 0–1, 1–2 and 2–3 are timed
    /// stages, and 3 or above is the settled state.
    /// </summary>
    public float staticAlph = 0;

    public GUITexture shipStart;
    public GUITexture boss;
    /// <summary>
    /// screenOff is 0 for a full-height map and 1 for a fully collapsed one; only the closing
    /// branch raises it.
    /// </summary>
    public float screenOff = 0;
    /// <summary>
    /// Icon centres as percentages of the panel size, indexed like icons.
    /// </summary>
    public Vector2[] positions;
    public GUITexture[] icons;
    public GUITexture[] checks;
    /// <summary>
    /// One flag per planet icon (icons[2..6]); true draws that planet as a black icon with its
    /// check shown.
    /// </summary>
    public bool[] planetStars;
    /// <summary>
    /// Loops from 0 to 1 and drives the expanding, fading ring drawn with icons[7].
    /// </summary>
    public float bossRingA = 0;

    /// <summary>
    /// Lets each opening or closing play its sound only once; it is cleared when that transition
    /// ends.
    /// </summary>
    public bool staticAudPlayed = false;
    public GameObject arrow;
    public Texture[] arrawTexs;
    public Color starColor;
    /// <summary>
    /// Position within a 12-unit colour cycle used by StarsGlow.
    /// </summary>
    public float sSColor = 0;
    public float starGrow = 0;
    // Use this for initialization
	void Start ()
    {
        for(int i = 0; i < 4; i++)
        {
            // Four clones of icons[2] fill slots 3 to 6 under the same parent. The array needs at
            // least eight entries, because icons[7] is used later.
            GUITexture newIcon = Instantiate(icons[2]) as GUITexture;
            newIcon.transform.parent = icons[2].transform.parent;
            icons[3+i] = newIcon;
        }
        // All icons start hidden; StarsOn enables them once the map has finished opening.
        for(int i = 0; i < icons.Length; i++)
        {
            icons[i].enabled = false;
        }
        for (int i = 0; i < 5; i++)
        {
            checks[i].enabled = false;
        }
	}
    void StarsGlow()
    {
        // At 6 units per second the 12-unit cycle repeats every two seconds; subtracting 12
        // instead of zeroing keeps the leftover fraction.
        sSColor += Time.deltaTime*6;
        if (sSColor >= 12)
        {
            sSColor -= 12;
        }
        // Each unit of sSColor either ramps one channel or holds, walking from blue through cyan,
        // green, yellow, red and magenta back to blue. After the pastel step, pure red (1,0,0,1)
        // becomes about (0.83,0.33,0.33,0.83), since Color arithmetic also acts on alpha.
        Color glowColor = Color.white;
        // progress through color spectrum
        if (sSColor <= 1)
        {
            glowColor = new Color(0, sSColor, 1);
        }
        else if (sSColor <= 2)
        {
            glowColor = new Color(0, 1, 1);
        }
        else if (sSColor <= 3)
        {
            glowColor = new Color(0, 1, 3-sSColor);
        }
        else if (sSColor <= 4)
        {
            glowColor = new Color(0, 1, 0);
        }
        else if (sSColor <= 5)
        {
            glowColor = new Color(sSColor-4, 1, 0);
        }
        else if (sSColor <= 6)
        {
            glowColor = new Color(1, 1, 0);
        }
        else if (sSColor <= 7)
        {
            glowColor = new Color(1, 7-sSColor, 0);
        }
        else if (sSColor <= 8)
        {
            glowColor = new Color(1, 0, 0);
        }
        else if (sSColor <= 9)
        {
            glowColor = new Color(1, 0, sSColor-8);
        }
        else if (sSColor <= 10)
        {
            glowColor = new Color(1, 0, 1);
        }
        else if (sSColor <= 11)
        {
            glowColor = new Color(11-sSColor, 0, 1);
        }
        else if (sSColor <= 12)
        {
            glowColor = new Color(0, 0, 1);
        }

        // pastel it
        glowColor = (glowColor / 2) + (Color.white / 3);

        // One shared sine makes every uncollected star swell and shrink between 35 and 45 pixels.
        starGrow = Mathf.Sin(Time.time*5);
        for(int i = 0; i < 5; i++)
        {
            if (planetStars[i])
            {
                // A collected planet gets a black icon at a fixed 30×30 with its check enabled.
                icons[i + 2].color = new Color(0, 0, 0, 1);
                checks[i].enabled = true;
                // The percentage position times panel size / 100 gives pixels, less half the
                // icon's current width so the icon is centred. For example, a 960-pixel panel with
                // x = 55 gives 528 before centring.
                icons[i + 2].pixelInset = new Rect(((GetComponent<GUITexture>().pixelInset.width / 100) * positions[i + 2].x) - icons[i + 2].pixelInset.width / 2, ((GetComponent<GUITexture>().pixelInset.height / 100) * positions[i + 2].y) - icons[i + 2].pixelInset.height / 2, 30, 30);
                // The check mark sits 2 pixels right of and 8 pixels above the icon's corner.
                checks[i].pixelInset = new Rect(icons[i+2].pixelInset.x+2,icons[i+2].pixelInset.y+8,checks[i].pixelInset.width,checks[i].pixelInset.height);
            }
            else
            {
                icons[i+2].color = glowColor;
                icons[i + 2].pixelInset = new Rect(((GetComponent<GUITexture>().pixelInset.width / 100) * positions[i + 2].x) - icons[i + 2].pixelInset.width / 2, ((GetComponent<GUITexture>().pixelInset.height / 100) * positions[i + 2].y) - icons[i + 2].pixelInset.height / 2, 40 + (5 * starGrow), 40 + (5 * starGrow));
                checks[i].enabled = false;
            }
        }
        float pulse = Mathf.Sin(Time.time * 2);
        // sunShade swings between 0.25 and 0.75 while icon 0's size swings between 45 and 55
        // pixels.
        float sunShade = (pulse + 1) / 4 + 0.25f;
        icons[0].color = new Color(sunShade, sunShade, sunShade, 1);
        icons[0].pixelInset = new Rect((GetComponent<GUITexture>().pixelInset.width / 100) * positions[0].x - icons[0].pixelInset.width / 2, ((GetComponent<GUITexture>().pixelInset.height / 100) * positions[0].y) - icons[0].pixelInset.height / 2, 50 + (5 * pulse), 50 + (5 * pulse));
    }
    void Static()
    {
        // Picks a random variant and steps one on if it repeats the last, so the overlay changes
        // on every call; 5 wraps to 0.
        int oldFlux = staticFlux;
        staticFlux = (int)(Random.value * 5);
        if(staticFlux == oldFlux)
        {
            staticFlux++;
        }
        if(staticFlux >= 5)
        {
            staticFlux = 0;
        }
        // mapStatic starts each frame as a copy of map's inset from Update, and a negative width
        // or height mirrors it horizontally, vertically or both. A value of 4 matches no case and
        // leaves the unflipped copy.
        switch (staticFlux)
        {
            case 0:
                mapStatic.pixelInset = new Rect(map.pixelInset.x, map.pixelInset.y, map.pixelInset.width, map.pixelInset.height);
                break;
            case 1:
                mapStatic.pixelInset = new Rect(map.pixelInset.x + map.pixelInset.width, map.pixelInset.y, -map.pixelInset.width, map.pixelInset.height);
                break;
            case 2:
                mapStatic.pixelInset = new Rect(map.pixelInset.x, map.pixelInset.y + map.pixelInset.height, map.pixelInset.width, -map.pixelInset.height);
                break;
            case 3:
                mapStatic.pixelInset = new Rect(map.pixelInset.x + map.pixelInset.width, map.pixelInset.y + map.pixelInset.height, -map.pixelInset.width, -map.pixelInset.height);
                break;
        }
    }
    void StarsOn()
    {
        // mapTexs is indexed by the selected level, so it needs an entry for every level including
        // 4.
        level = mapSelect.levelSelected;
        map.texture = mapTexs[mapSelect.levelSelected];
        if(level < 4)
        {
            for(int i = 0; i < 5; i++)
            {
                // allStars holds five entries per level; for example level 2 with i = 3 reads
                // entry 13, and "A" marks that planet collected.
                if(mapStars.allStars[(level*5)+i].ToString() == "A")
                {
                    planetStars[i] = true;
                }
                else
                {
                    planetStars[i] = false;
                }
            }
            // Icons 0–6 are centred on their percentage positions at their current size; StarsGlow
            // resizes icons 0 and 2–6 later in the same frame.
            for (int i = 0; i < 7; i++)
            {
                icons[i].enabled = true;
                icons[i].pixelInset = new Rect(GetComponent<GUITexture>().pixelInset.width / 100 * positions[i].x - icons[i].pixelInset.width / 2, GetComponent<GUITexture>().pixelInset.height / 100 * positions[i].y - icons[i].pixelInset.height / 2, icons[i].pixelInset.width, icons[i].pixelInset.height);
            }
            icons[7].enabled = true;
        }
        else
        {
            // Level 4 and above show only icon 0, at a fixed point.
            positions[0] = new Vector2(11, 54);
            icons[0].enabled = true;
            icons[0].pixelInset = new Rect(GetComponent<GUITexture>().pixelInset.width / 100 * positions[0].x - icons[0].pixelInset.width / 2, GetComponent<GUITexture>().pixelInset.height / 100 * positions[0].y - icons[0].pixelInset.height / 2, icons[0].pixelInset.width, icons[0].pixelInset.height);
        }
        // These tables are written after the placement above, so this call places icons from the
        // values positions held on entry. Normal calls StarsOn on every open frame, so the new
        // values apply from the next call.
        if(level == 0)
        {
            positions[0] = new Vector2(9, 47);
            positions[1] = new Vector2(86, 38);
            positions[2] = new Vector2(55, 84);
            positions[3] = new Vector2(44, 16);
            positions[4] = new Vector2(46, 91);
            positions[5] = new Vector2(65, 56);
            positions[6] = new Vector2(94, 43);
        }
        if(level == 1)
        {
            positions[0] = new Vector2(9.98f, 34.7f);
            positions[1] = new Vector2(80.9f, 62.4f);
            positions[2] = new Vector2(17.3f, 45.7f);
            positions[3] = new Vector2(28.4f, 17.15f);
            positions[4] = new Vector2(32.5f, 62.5f);
            positions[5] = new Vector2(42.6f, 81.4f);
            positions[6] = new Vector2(94.5f, 71.5f);
        }
        if (level == 2)
        {
            positions[0] = new Vector2(16.7f, 31.2f);
            positions[1] = new Vector2(87.5f, 68.6f);
            positions[2] = new Vector2(25.1f, 64.9f);
            positions[3] = new Vector2(6.3f, 20f);
            positions[4] = new Vector2(63.3f, 27.9f);
            positions[5] = new Vector2(84.3f, 43.8f);
            positions[6] = new Vector2(95.5f, 80.8f);
        }
        if (level == 3)
        {
            positions[0] = new Vector2(6, 89);
            positions[1] = new Vector2(91.5f, 21.5f);
            positions[2] = new Vector2(10.3f, 79.7f);
            positions[3] = new Vector2(30, 74.6f);
            positions[4] = new Vector2(64.2f, 22.7f);
            positions[5] = new Vector2(61, 60.2f);
            positions[6] = new Vector2(65.6f, 47f);
        }

    }
    void Normal()
    {
        // Opening plays one sound, and the static audio grows louder (volume 1 − rise) as rise
        // falls from 1 to 0 at 3 per second, about a third of a second.
        if (open && !opened)
        {
            if (!staticAudPlayed)
            {
                GetComponent<AudioSource>().Play();
                staticAudPlayed = true;
            }

            staticAud.enabled = true;
            staticAud.volume = 1 - rise;
            rise = Mathf.MoveTowards(rise, 0f, Time.deltaTime * 3);
            // On arrival the icons are laid out, the arrow switches to its second texture, and the
            // sound guard is cleared ready for closing.
            if(rise <= 0.01)
            {
                StarsOn();
                rise = 0;
                opened = true;
                staticAudPlayed = false;
                arrow.GetComponent<GUITexture>().texture = arrawTexs[1];
            }
            Static();
        }
        if(open && opened)
        {
            // Static audio follows the overlay's alpha, tripled.
            staticAud.volume = mapStatic.color.a*3;
            // Stage one takes half a second at 2 per second. Overlay alpha falls from 0.5 to 0 on
            // ordinary levels, or from 0.6 on level 4.
            if(staticAlph < 1)
            {
                staticAlph += Time.deltaTime*2f;
                Static();
                if (level == 4)
                {
                    mapStatic.color = new Color(0.5f, 0.5f, 0.5f, (3f-staticAlph)/5);
                }
                else
                {
                    mapStatic.color = new Color(0.5f, 0.5f, 0.5f, (1f-staticAlph)/2);
                }
            }
            else if(staticAlph >= 1 && staticAlph < 2)
            {
                // Stage two lasts about 0.1 second at 10 per second; on ordinary levels the
                // overlay flashes back up from 0 to 0.2.
                if(level == 4)
                {
                    mapStatic.color = new Color(0.5f, 0.5f, 0.5f, (3f-staticAlph)/5);
                }
                else
                {
                    mapStatic.color = new Color(0.5f, 0.5f, 0.5f, ((staticAlph - 1)/5));
                }
                staticAlph += Time.deltaTime*10;
                Static();
            }
            else if(staticAlph >= 2 && staticAlph < 3)
            {
                // Stage three lasts about a third of a second at 3 per second; both level kinds
                // use (3 − staticAlph)/5 here, taking alpha from 0.2 down to 0.
                staticAlph += Time.deltaTime * 3;
                if(level == 4)
                {
                    mapStatic.color = new Color(0.5f, 0.5f, 0.5f, (3f-staticAlph)/5);
                }
                else
                {
                    mapStatic.color = new Color(0.5f, 0.5f, 0.5f, (3f - staticAlph) / 5);
                }
                Static();
            }
            else if (level == 4)
            {
                // Level 4 never settles: staticAlph takes irregular steps from the ratio of two
                // random values and drops back to 4 whenever it reaches 5. The purple-tinted
                // overlay's alpha therefore wanders between about 0.2 and 0.7.
                Static();
                staticAlph += (Random.value/Random.value)/10;
                if(staticAlph >= 5)
                {
                    staticAlph = 4;
                }
                staticAud.enabled = true;
                staticAud.volume = mapStatic.color.a;
                mapStatic.color = new Color(0.8f, 0.5f, 1, ((5f-staticAlph) / 4)+0.2f);
                staticAud.enabled = true;
            }
            else
            {
                // Settled state on other levels: the overlay is invisible and the static audio is
                // off.
                staticAlph = 3;
                mapStatic.color = new Color(0.5f, 0.5f, 0.5f, 0f);
                staticAud.enabled = false;
            }

            // Runs on every open frame, re-reading star flags and positions.
            StarsOn();

            if (mapSelect.levelSelected != 4)
            {
                StarsGlow();
            }

            // bossRingA climbs from 0 to 1 over two seconds and then wraps to 0; MoveTowards lands
            // exactly on 1, so the equality test is met.
            bossRingA = Mathf.MoveTowards(bossRingA, 1, Time.deltaTime/2);
            if (bossRingA == 1)
            {
                bossRingA = 0;
            }
            icons[7].color = new Color(1, 1, 1, 1 - bossRingA);
            // icons[1]'s green channel rises from 0.5 to 1 and back over the same two seconds.
            if (bossRingA < 0.5)
            {
                icons[1].color = new Color(1, 0.5f + bossRingA, 1, 1);
            }
            else
            {
                icons[1].color = new Color(1, 1.5f - bossRingA, 1, 1);
            }
            // The ring starts at half of icons[1]'s size, centred on it, and grows 50 pixels on
            // each side. For example, a 40-pixel icon gives a 20-pixel ring at 0 and a 120-pixel
            // ring at 1.
            icons[7].pixelInset = new Rect(icons[1].pixelInset.x+(icons[1].pixelInset.width/4)-(bossRingA*50), icons[1].pixelInset.y + (icons[1].pixelInset.height / 4) - (bossRingA * 50), (icons[1].pixelInset.width/2)+(bossRingA*50*2), (icons[1].pixelInset.height/2)+(bossRingA*50*2));
        }
        else
        {
            // Outside the open state staticAlph drains toward 0 at 10 per second, which raises the
            // overlay alpha from 0 (at 3) up to 1.5 (at 0).
            staticAlph = Mathf.MoveTowards(staticAlph, 0, Time.deltaTime * 10);
            mapStatic.color = new Color(0.5f, 0.5f, 0.5f, (3f - staticAlph) / 2);
        }
        if(!open && opened)
        {
            // Closing: screenOff eases toward 1, collapsing the map in Update, while the overlay
            // eases toward white. Only once screenOff passes 0.7 does rise climb to 1 at 1 per
            // second and slide the panel down.
            if (!staticAudPlayed)
            {
                map.gameObject.GetComponent<AudioSource>().Play();
                staticAudPlayed = true;
            }
            screenOff = Mathf.Lerp(screenOff, 1, Time.deltaTime * 10);
            mapStatic.color = Color.Lerp(mapStatic.color, new Color(1, 1, 1, 1), Time.deltaTime * 10);
            if (screenOff >= 0.7)
            {
                rise = Mathf.MoveTowards(rise, 1, Time.deltaTime);
            }
            // Closing ends here: the arrow returns to its first texture and the overlay goes back
            // to the opaque grey that opening starts from.
            if(rise >= 0.99)
            {
                rise = 1;
                opened = false;
                screenOff = 0;
                mapStatic.color = new Color(0.5f,0.5f,0.5f,1);
                staticAudPlayed = false;
                arrow.GetComponent<GUITexture>().texture = arrawTexs[0]; 
            }
            Static();
            // Icons and checks are hidden on every closing frame.
            for (int i = 0; i < icons.Length; i++)
            {
                icons[i].enabled = false;
            }
            for(int i = 0; i < 5; i++)
            {
                checks[i].enabled = false;
            }
        }

        // Clicks are taken only in the two settled states, so a click during a transition does
        // nothing.
        if((open && opened) || (!open && !opened))
        {
            if (Input.GetMouseButtonDown(0))
            {
                // The hit band runs up from the panel's top edge by the arrow's height, which is
                // where Update draws the arrow.
                if (Input.mousePosition.y > GetComponent<GUITexture>().pixelInset.y + GetComponent<GUITexture>().pixelInset.height)
                {
                    if (Input.mousePosition.y < GetComponent<GUITexture>().pixelInset.y + GetComponent<GUITexture>().pixelInset.height + arrow.GetComponent<GUITexture>().pixelInset.height)
                    {
                        if (open == true)
                        {
                            // Closing cuts the static audio at once; the opening branch enables it
                            // again.
                            open = false;
                            staticAud.enabled = false;
                        }
                        else
                        {
                            open = true;
                        }
                    }
                }
            }
        }
    }
    // Update is called once per frame
    void Update()
    {
        // The panel is the full screen width and half as tall, pushed down by rise times its
        // height. For example, width 960 gives 960×480, and rise 0.5 puts its bottom at −240;
        // Screen.width / 2 is integer division.
        GetComponent<GUITexture>().pixelInset = new Rect (0,-Screen.width / 2 * rise, Screen.width, Screen.width /2 );
        // The map's height is 93% of the panel's times (1 − screenOff), and raising y by half the
        // lost height makes it collapse toward its middle. At width 960 the full height is 446.4,
        // and screenOff 1 lifts y by 223.2 with zero height.
        map.pixelInset = new Rect(Screen.width / 48, Screen.width/47-(Screen.width / 2 * rise) + (((Screen.width / 2 * 0.93f) / 2) * screenOff), Screen.width * 0.97f, (Screen.width / 2 * 0.93f) - ((Screen.width / 2 * 0.93f) * screenOff));
        // The static overlay starts each frame on the map's inset; Static may mirror it inside
        // Normal.
        mapStatic.pixelInset = map.pixelInset;
        // The arrow sits on the panel's top edge, at (1 − rise) × panel height.
        arrow.GetComponent<GUITexture>().pixelInset = new Rect(10, (1 - rise)*(GetComponent<GUITexture>().pixelInset.height+0), 120, 80);
        // The label text begins at the arrow's right edge.
        arrow.GetComponent<GUIText>().pixelOffset = new Vector2(arrow.GetComponent<GUITexture>().pixelInset.x + arrow.GetComponent<GUITexture>().pixelInset.width, arrow.GetComponent<GUITexture>().pixelInset.y);
        if (titles.activeSelf)
        {
            arrow.SetActive(true);
            GetComponent<GUITexture>().enabled = true;
            Normal();
        }
        else
        {
            // With titles hidden, the panel is forced fully down and closed, its audio is switched
            // off, and icons 0–7 and every check are hidden.
            open = false;
            rise = 1;
            screenOff = 0;
            arrow.SetActive(false);
            GetComponent<GUITexture>().enabled = false;
            staticAud.enabled = false;
            staticAudPlayed = true;
            arrow.GetComponent<GUITexture>().texture = arrawTexs[0];
            for(int i = 0; i < 8; i++)
            {
                icons[i].enabled = false;
            }
            for(int i = 0; i < 5; i++)
            {
                checks[i].enabled = false;
            }
        }
    }
}
