/*
 * Orbits a camera rig around a planet-select scene by mouse drag. The selected level's name is
 * shown, outlined and fading in, only while the camera is close enough to that level's transform.
 * The arrow handlers only step levelSelect; Update uses it to index levels and names and to choose
 * which side arrows are visible.
 */
using UnityEngine;

public class MapCamera : MonoBehaviour
{
    public Transform stars;

    public GUIText planetName;
    public GUIText planetNameShadow1;
    public GUIText planetNameShadow2;
    public GUIText planetNameShadow3;
    public GUIText planetNameShadow4;
    public float shadowOffset = 0;

    /// <summary>
    /// levels and names are indexed together by levelSelect, so names needs at least as many
    /// entries as levels.
    /// </summary>
    public Transform[] levels;
    public int levelSelect = 0;
    public string[] names;
    public GameObject leftArrow;
    public GameObject rightArrow;
    public Transform camlook;

    /// <summary>
    /// camMove is the previous frame's mouse position, and camMovement is the scaled drag delta.
    /// </summary>
    public Vector2 camMove;
    public Vector2 camMovement;
	// Use this for initialization
	void Start ()
    {

	}
    /// <summary>
    /// Nothing here bounds levelSelect; Update hides the arrow at whichever end of levels has been
    /// reached.
    /// </summary>
    void RightArrow()
    {
        levelSelect++;
    }
    void LeftArrow()
    {
        levelSelect--;
    }
	// Update is called once per frame
	void Update ()
    {
        // The stars are reset to no rotation every frame, whatever rotation the camera rig has.
        stars.rotation = Quaternion.identity;
        // GUIText positions are viewport coordinates, and z sets draw order, putting the name at 1
        // above its shadows at −1.
        planetName.transform.position = new Vector3(0.5f, 0.5f, 1);
        planetNameShadow1.transform.position = new Vector3(0.5f, 0.5f, -1);
        planetNameShadow2.transform.position = new Vector3(0.5f, 0.5f, -1);
        planetNameShadow3.transform.position = new Vector3(0.5f, 0.5f, -1);
        planetNameShadow4.transform.position = new Vector3(0.5f, 0.5f, -1);
        leftArrow.transform.position = new Vector3(0, 0.5f, 0);
        rightArrow.transform.position = new Vector3(1, 0.5f, 0);
        // Four black copies offset up, down, right and left by shadowOffset form an outline around
        // the name.
        planetNameShadow1.pixelOffset = planetName.pixelOffset+new Vector2(0, shadowOffset);
        planetNameShadow2.pixelOffset = planetName.pixelOffset + new Vector2(0, -shadowOffset);
        planetNameShadow3.pixelOffset = planetName.pixelOffset + new Vector2(shadowOffset, 0);
        planetNameShadow4.pixelOffset = planetName.pixelOffset + new Vector2(-shadowOffset, 0);
        transform.LookAt(camlook);
        // Arrival test: the camera must be within its local distance from its pivot plus 0.1 of
        // the selected level. For example, localPosition.z = −10 accepts any distance up to 10.1.
        if (Vector3.Distance(transform.position, levels[levelSelect].position) <= (-transform.localPosition.z)+0.1f)
        {
            planetName.text = names[levelSelect];
            // An interior index shows both arrows, the last index shows only the left one, and
            // anything else (index 0) shows only the right one.
            if (levelSelect < levels.Length - 1 && levelSelect > 0)
            {
                rightArrow.SetActive(true);
                leftArrow.SetActive(true);
            }
            else if(levelSelect == levels.Length - 1)
            {
                rightArrow.SetActive(false);
                leftArrow.SetActive(true);
            }
            else
            {
                rightArrow.SetActive(true);
                leftArrow.SetActive(false);
            }
           
            planetName.color = Color.Lerp(planetName.color, new Color(1, 1, 1, 1), Time.deltaTime * 2);
        }
        else
        {
            planetName.text = string.Empty;
            rightArrow.SetActive(false);
            leftArrow.SetActive(false);
            planetName.color = new Color(1, 1, 1, 0);
        }
        // The shadows copy the name's alpha and text, so the outline fades with it.
        planetNameShadow1.color = new Color(0,0,0,planetName.color.a);
        planetNameShadow2.color = new Color(0,0,0,planetName.color.a);
        planetNameShadow3.color = new Color(0,0,0,planetName.color.a);
        planetNameShadow4.color = new Color(0,0,0,planetName.color.a);
        planetNameShadow1.text = planetName.text;
        planetNameShadow2.text = planetName.text;
        planetNameShadow3.text = planetName.text;
        planetNameShadow4.text = planetName.text;
        // Active arrows ease toward a faint blue at 0.25 alpha. Inactive ones are made fully
        // transparent, so they fade in again once reactivated.
        if (rightArrow.activeInHierarchy)
        {
            rightArrow.GetComponent<GUITexture>().color = Color.Lerp(rightArrow.GetComponent<GUITexture>().color, new Color(0.7f, 0.7f, 1f, 0.25f), Time.deltaTime * 5);
        }
        else
        {
            rightArrow.GetComponent<GUITexture>().color = new Color(0.7f, 0.7f, 1f, 0);
        }
        if (leftArrow.activeInHierarchy)
        {
            leftArrow.GetComponent<GUITexture>().color = Color.Lerp(leftArrow.GetComponent<GUITexture>().color, new Color(0.7f, 0.7f, 1f, 0.25f), Time.deltaTime * 5);
        }
        else
        {
            leftArrow.GetComponent<GUITexture>().color = new Color(0.7f, 0.7f, 1f, 0);
        }

        // While dragging, the pixel delta since last frame divided by 10 becomes degrees. For
        // example, moving 50 pixels right gives −5, yawing the grandparent by 5 degrees, while
        // vertical movement pitches the parent.
        if (Input.GetMouseButton(0))
        {
            camMovement = camMove - new Vector2(Input.mousePosition.x, Input.mousePosition.y);
            camMovement = camMovement/10;
            transform.parent.parent.Rotate(0, -camMovement.x, 0);
            transform.parent.Rotate(camMovement.y, 0, 0);
            camMove = new Vector2(Input.mousePosition.x, Input.mousePosition.y);
        }
        else
        {
            // Tracking the mouse while the button is up means the first held frame measures only
            // movement since the previous frame.
            camMove = new Vector2(Input.mousePosition.x, Input.mousePosition.y);
        }
	}
}
