using UnityEngine;

public class RadarSpin : MonoBehaviour {
    public Transform dish;
    public Color partColor;
    public Renderer dome;
    public PartsMaterial materialScript;
    // Use this for initialization
    void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
        // Turns 150 degrees per second about the local Y axis.
        dish.Rotate(0,Time.deltaTime*-150,0);
        // Half the part colour plus 0.2, so white gives 0.7 per channel, with alpha fixed at 0.3.
        partColor = materialScript.selectColor/2+Color.white*0.2f;
        partColor = new Color(partColor.r, partColor.g, partColor.b, 0.3f);
        dome.material.color = partColor;
	}
}
