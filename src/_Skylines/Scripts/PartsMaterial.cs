using UnityEngine;

public class PartsMaterial : MonoBehaviour {

    //The part script, for its selection state
    public PartScript ps;
    //The Material to be applied to the parts
    public Material baseM;
    public Texture partTexture,partIllum;

    public Color illumination;
    //What is it's selected state
    public bool selected;
    //The group holding the parts that use this material
    public Transform partsGroup;
    /// <summary>
    /// appliedSel is only ever assigned here. Nothing reads it or appliedBase in this class.
    /// </summary>
    bool appliedBase, appliedSel;

    public Color selectColor;

    public float fading;

    bool glowPlayed;

    public PartsMaterial mirrorScript;

    public bool mirrorSet;

    public Renderer[] extraParts;

    // Use this for initialization
    void Start () {
        //Get the part script, for its selection state
        ps = gameObject.GetComponent<PartScript>();
        //Create an instance of the selected material
        baseM = Instantiate(baseM) as Material;
        //Get all parts
        partsGroup = gameObject.transform.GetChild(0);
        //Loop through all parts
        foreach(Transform part in partsGroup)
        {
                //If there is a renderer
                if(part.GetComponent<Renderer>())
                {
                        //Apply the material
                        part.GetComponent<Renderer>().material = baseM;
                }
        }
        for(int i =0;i<extraParts.Length;i++)
        {
            extraParts[i].material = baseM;
        }
        baseM.SetTexture("_MainTex", partTexture);
            baseM.SetTexture("_EmissionMap", partIllum);
            // The emission map and colour have no effect in the Standard shader unless this
            // keyword is enabled.
            baseM.EnableKeyword("_EMISSION");
        baseM.SetColor("_EmissionColor", illumination);
    }

    void Update()
    {
            if(!ps)
            {
                // Destroy is deferred to the end of the frame, so the rest of this Update still
                // runs.
                Destroy(this);
            }
        //if the part becomes selected
        if (selected)
        {
            // The mirror is looked up once per selection. Deselecting resets mirrorSet, so a new
            // mirror is found next time.
            if(!mirrorSet && ps.mirror)
            {
                mirrorScript = ps.mirror.gameObject.GetComponent<PartsMaterial>();
                mirrorSet = true;
            }
            if(mirrorScript)
            {
                mirrorScript.selectColor = selectColor;
            }
                    //If we are not active
                    }
                    else
                    {

            mirrorSet = false;
            mirrorScript = null;
            
        }
        //If we are deselected, and we dont have the base material yet
        if (selected == false && appliedBase == false)
        {
            //No longer activated
            appliedSel = false;
            appliedBase = true;
        }



        if(ps)
        {
            // Copied after the checks above, so they act on last frame's selection state.
            selected = ps.selected;
        }
        // Applied every frame, so a colour set from a mirror shows at once.
        baseM.color = selectColor;
    }
}
