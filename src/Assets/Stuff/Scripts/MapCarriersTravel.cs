/*
 * Moves a carrier along its local -x axis at 2 units/s and destroys it after `dist` seconds. Its
 * scale and thrust light grow toward 2.4 and 0.25, then shrink to zero during the final second.
 * For example, with `dist` = 5 it grows for 4 s, shrinks from 4 s to 5 s, then is destroyed.
 */
using UnityEngine;

public class MapCarriersTravel : MonoBehaviour {

	public float timer;
	public float dist;
	public Light thrustLight;
	
	void Start () {
	
	}
	
	void Update () {
		
		transform.Translate(-Time.deltaTime*2,0,0);
		timer += Time.deltaTime;
		if (timer >= dist) {
			Destroy(this.gameObject);
		}
		
		if (timer >= dist - 1) {
			thrustLight.range = Mathf.MoveTowards(thrustLight.range, 0,Time.deltaTime);
			transform.localScale = Vector3.MoveTowards(transform.localScale, Vector3.zero, Time.deltaTime*10);
		} else {
			thrustLight.range = Mathf.MoveTowards(thrustLight.range, .25f, Time.deltaTime);
			transform.localScale = Vector3.MoveTowards(transform.localScale, Vector3.one * 2.4f, Time.deltaTime*10);
		}
		
		
	}
}
