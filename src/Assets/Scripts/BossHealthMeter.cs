/*
 * Draws a boss health bar from a middle piece and two end caps. Each frame, Update eases a
 * displayed fraction toward health and rebuilds the GUITexture pixel insets from it.
 */
using UnityEngine;

public class BossHealthMeter : MonoBehaviour {
	
	public float wid;
	
	public float health;
	public float healthLerp;
	
	public GUITexture mid;
	public GUITexture start;
	public GUITexture end;
	public GUITexture healthBar;
	
	void Start () {
	
	}
	
	void bars () {
		
		// Health is read as a 0 to 1 fraction. A value of 1 gives 343 pixels and 0.5 gives 171.5.
		wid = healthLerp * 343;
		
		start.enabled = mid.enabled;
		end.enabled = mid.enabled;
		
		// From 337 up, the middle is full width and only the end cap shrinks. From 16 to 337, the
		// middle is wid-16 wide and the end cap slides with it. Below 16, the middle vanishes and
		// both caps shrink by wid/16 and move down.
		if (wid >= 337) {
			mid.pixelInset = new Rect (-168, -100, 321, 35);
			end.pixelInset = new Rect (164-(1*(343-wid)), -100, -1*(wid - 337 + 5), 2 * 17.5f);
			start.pixelInset = new Rect (-179, -100, 11, 35);
		}
		else if (wid >= 16) {
			mid.pixelInset = new Rect (-168, -100, wid -16, 2 * 17.5f);
			end.pixelInset = new Rect (158.45f - (337-wid), -100, -5.45f, 2 * 17.5f);
			start.pixelInset = new Rect (-179, -100, 11, 2 * 17.5f);
		}
		else {
			mid.pixelInset = new Rect (0, 0, 0, 0);
			
			start.pixelInset = new Rect (-179, -100 + (1-(wid/16)) * 21.5f, 11 * (wid/16), 2 * 17.5f * (wid /16));
			end.pixelInset = new Rect (start.pixelInset.x + start.pixelInset.width - end.pixelInset.width, start.pixelInset.y, -5.45f * (wid / 16), 2 * 17.5f * (wid /16));
		}
	}
	
	void Update () {
		// Rate 5 makes the bar slide toward a new value instead of jumping.
		healthLerp = Mathf.Lerp (healthLerp, health, Time.deltaTime * 5);
		bars ();
	}
}
