/*
 * While the ship mesh exists, animates a hover ring that drops, grows and fades on a repeating
 * cycle, with its speed and audio scaled by `accel`.
 */
using UnityEngine;

public class ShipHover : MonoBehaviour {

	public ShipControl shipControl;
	public float accel;
	public float hoverTimer, hoverSpeed;
	public Transform hoverCircle;
	public Renderer hovCirRender;
	public AudioSource audio;

	// Use this for initialization
	void Start () {
	
	}

	void Hover(){

		hoverTimer += Time.deltaTime * hoverSpeed * accel;
		if(hoverTimer >= 1){
			// The timer wraps into [0,1). At 0.5 the ring scale is 0.75 and its tint alpha is
			// 0.4·`accel`.
			hoverTimer--;
		}
		hoverCircle.localPosition = new Vector3 (0, -hoverTimer/ transform.localScale.x * 2, 0);
		hoverCircle.localScale = Vector3.one * hoverTimer/2 + Vector3.one/2;
		hovCirRender.material.SetColor("_TintColor",  new Color(1,1,1, (1-hoverTimer) * 0.8f * accel));
		audio.pitch = accel/2;
		audio.volume = accel/4;
	}

	// Update is called once per frame
	void Update () {
		if(shipControl.ShipMesh){
			Hover ();
		}
	}
}
