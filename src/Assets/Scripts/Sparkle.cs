/*
 * Keeps a particle effect on the player while its alpha falls from 1 to 0 over one second and its
 * scale grows as alpha drops.
 */
using UnityEngine;
//littlpe particle script: increases size and decreased alpha, then destroys itself
public class Sparkle : MonoBehaviour {
	
	public Transform player;
	public float alpha;
	public float timer;
	void Start () {
	player = GameObject.Find("ShipControl").transform;
		timer = 1;
		alpha =1;
	}
	
	void Update () {
	GetComponent<ParticleSystem>().startColor = new Color(GetComponent<ParticleSystem>().startColor.r,GetComponent<ParticleSystem>().startColor.g,GetComponent<ParticleSystem>().startColor.b,alpha);
	transform.localScale = Vector3.one*(1-alpha);
	alpha = Mathf.MoveTowards(alpha, 0, Time.deltaTime);
		// Once alpha reaches zero, emission stops, and the object is destroyed when no live
		// particles remain.
		if(alpha==0)
		{
			GetComponent<ParticleSystem>().emissionRate=0;
			if(GetComponent<ParticleSystem>().particleCount==0) 
				{Destroy(gameObject);}}
		transform.position = player.position;
	}
}
