/*
 * Grows this object toward unit scale. The glow band stays thin until its x reaches 120 and the
 * object is half-grown. Then it opens tall while the logo grows and particles emit. The logo
 * slides into place once half-grown.
 */
using UnityEngine;

public class CreditsLogo : MonoBehaviour {

	public Transform logo;
	public Transform glows;
	public ParticleSystem particles;

	void Start () {
		
	}
	
	void Update () {
	transform.localScale = Vector3.Lerp(transform.localScale,Vector3.one,Time.deltaTime);
		if(glows.localScale.x>=120 && transform.localScale.x >= 0.5)
			{glows.localScale = Vector3.Lerp(glows.localScale,new Vector3(125,27,0),Time.deltaTime*2);
			logo.localScale = Vector3.Lerp(logo.localScale,Vector3.one,Time.deltaTime);
			particles.emissionRate=50;}
		else
			{glows.localScale = Vector3.Lerp(glows.localScale,new Vector3(125,2,0),Time.deltaTime*10);}
		if(logo.localScale.y>=0.5)
		{logo.localPosition = Vector3.MoveTowards(logo.localPosition,new Vector3(0.8f,2.69f,-6.15f),Time.deltaTime*2);}
	}
}
