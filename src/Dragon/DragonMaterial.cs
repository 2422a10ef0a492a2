/*
 * Each frame, sets the dragon material's colors and texture offsets and its steam particles from a
 * DargonMove reference. While dragon.pos is zero the look stays molten. Leaving that state starts
 * a timed cooling that scrolls the textures, plays the steam sound once and blends toward rock.
 * Values computed in Update reach the material on the next frame.
 */
using UnityEngine;

public class DragonMaterial : MonoBehaviour
{
    /// <summary>
    /// Recomputed each frame from dragon.pos. DraonParts reads it to restore part health.
    /// </summary>
    public bool underLava = false;
    public Material dragonM;
    public Vector2 dragonRockTex;
    public Vector2 dragonLavaTex;
    public float lavaFlow;
    public float rockFlow;

    /// <summary>
    /// True while the cooling sequence runs. DraonParts ignores hits while it is set.
    /// </summary>
    public bool LavaHarden = false;
    public float hardenTimer;
    public float hardenSlow;
    bool hardenInit = false;

    public Color RockC;
    public Color LavaC;

    public bool harden = false;
    /// <summary>
    /// Starts true, so no cooling runs until the dragon has been under lava once. It is cleared
    /// under lava and set again on the first frame out, which starts LavaHarden.
    /// </summary>
    bool hardened = true;
    public float toRock;

    //STEAM
    public bool steamInital;
    public DargonMove dragon;
    public ParticleSystem steam;
    public bool steamEnd;
    public float steamTimer;

    bool CooledPlayed = false;
    // Use this for initialization
    void Start()
    {

    }

    void Update()
    {
        dragonM.SetTextureOffset("_RepeatTex", dragonLavaTex);

        dragonM.SetTextureOffset("_MainTex", dragonRockTex);

        dragonM.SetColor("_Color", RockC);
        dragonM.SetColor("_Color3", LavaC);


        if (dragon.pos == 0)
        {
            underLava = true;
        }
        else
        {
            underLava = false;
        }

        if (LavaHarden)
        {
            // hardenTimer starts at 0.6 and falls by deltaTime/5. The molten phase therefore lasts
            // about 2 seconds before the timer reaches 0.2 and the color blend begins.
            if (hardenTimer > 0)
            {
                if (hardenTimer > 0.2)
                {
                    LavaC = Color.white;
                    RockC = Color.red;



                    toRock = 0;
                    hardenTimer -= Time.deltaTime / 5;
                    harden = false;
                }
                else
                {
                    harden = true;
                    // Below 0.2 the countdown is scaled by hardenSlow, which itself shrinks by 0.5
                    // per second, so the texture scroll eases off.
                    hardenTimer -= (Time.deltaTime / 5) * hardenSlow;
                    hardenSlow -= Time.deltaTime * 0.5f;
                }

            }
            else
            {
                hardenTimer = 0;
                LavaHarden = false;
            }

            // CooledPlayed limits the steam sound to one play per cooling. It is re-armed when
            // LavaHarden clears.
            if (!CooledPlayed)
            {
                steam.GetComponent<AudioSource>().Play();

                CooledPlayed = true;
            }

            dragonLavaTex = new Vector2(0, -hardenTimer);
            dragonRockTex = new Vector2(0, -hardenTimer / 15);
        }
        //return to normal
        else
        {
            hardenTimer = 0.6f;
            hardenSlow = 1;
            CooledPlayed = false;
        }

        if (harden)
        {
            // toRock climbs from 0 to 1 in about one second. At toRock 0.5 the rock color is (1,
            // 0.5, 0.5) and the lava color is (0.625, 0.575, 0.55).
            if (toRock < 1)
            {
                toRock += Time.deltaTime;
            }
            else
            {
                toRock = 1;
                harden = false;
            }

            RockC = new Color(1, toRock, toRock);
            LavaC = new Color(1 - (toRock * 0.75f), 1 - (toRock * 0.85f), 1 - (toRock * 0.9f));
        }



        // Being under lava overrides everything above in the same frame and resets the timer to
        // 0.6 for the next cooling.
        if (underLava)
        {
            LavaC = Color.white;
            RockC = Color.red;
            toRock = 0;
            harden = false;
            hardened = false;
            LavaHarden = false;
            hardenTimer = 0.6f;
            dragonLavaTex = new Vector2(0, -hardenTimer);
            dragonRockTex = new Vector2(0, -hardenTimer / 15);
        }
        else
        {
            if (!hardened)
            {
                LavaHarden = true;
                hardened = true;
            }

        }

        if (dragon.toPos > 0)
        {
            // While dragon.toPos is positive, steam is orange-red for 2 seconds, then blends
            // toward dark until red drops to 0.2, then fades to transparent black, with emission
            // off at 0.05.
            if (steamEnd)
            {
                steam.startColor = Color.Lerp(steam.startColor, new Color(0, 0, 0, 0), Time.deltaTime * 10);
                if (steam.startColor.r <= 0.05)
                {
                    steam.enableEmission = false;
                    steamEnd = true;
                }
            }
            else
            {
                steamTimer += Time.deltaTime;
                if (steamTimer > 2)
                {
                    steam.startColor = Color.Lerp(steam.startColor, new Color(0.1f, 0.05f, 0.05f, 1), Time.deltaTime * 2);
                    steam.enableEmission = true;
                    if (steam.startColor.r <= 0.2)
                    {
                        steamEnd = true;
                    }
                }
                else
                {
                    steam.startColor = new Color(1, 0.2f, 0.1f);
                    steam.enableEmission = true;
                }
            }

        }
        else if (dragon.lavaJump)
        {
            steam.startColor = new Color(1, 0.2f, 0.1f);
            steam.enableEmission = true;
        }
        else
        {
            steamInital = false;
            steam.enableEmission = false;
            steamInital = false;
            steamEnd = false;
            steamTimer = 0;

        }

    }
}
