/*
 * Shows direction pointers for up to five stars on the radar while the master radar is active and
 * in ultimate mode. Update calls UpdateDir for each star that still exists. UpdateDir snaps the
 * star's bearing relative to the player's heading into 15° sectors and picks one of seven arrow
 * textures, mirrored through a negative inset size. It then fades the pointer by distance in units
 * of master.radarDist.
 */
using UnityEngine;

public class StarsRadar : MonoBehaviour {

	public RadarScript master;

	public GUITexture[] pointers;
	public Texture[] texs;

	public Transform player;

	public Transform[] stars;

	void Start () {
	
	}

	void UpdateDir (int s) {

		Vector2 distance = new Vector2(player.position.x, player.position.z) - new Vector2(stars[s].position.x, stars[s].position.z);
		float dist = Vector2.Distance(distance, Vector2.zero);

		float dir = 0;
		
		if (distance.x > 0) {
			dir = Mathf.Acos(distance.y / dist) / Mathf.PI * 360 / 2;
		} else {
			dir = 360 - Mathf.Acos(distance.y / dist) / Mathf.PI * 360 / 2;
		}
		
		float bearing = dir + 180 - player.localEulerAngles.y;
		
		if (bearing >= 360) {bearing -= 360;}
		if (bearing < 0) {bearing += 360;}
		
		// 24 sectors of 15°; e.g. a bearing of 100° gives sector 6.
		int sector = (int)(bearing / 15);
		
		Vector2 sizer = Vector2.zero;
		Vector2 offset = Vector2.zero;
		
		//calculo dir
		if (sector < 7) {
			pointers[s].texture = texs[sector];
			sizer = new Vector2 (1, 1);
			offset = new Vector2 (0, 0);
		} else if (sector >= 7 && sector < 12) {
			pointers[s].texture = texs[12 - sector];
			sizer = new Vector2 (1, -1);
			offset = new Vector2 (0, 1);
		} else if (sector >= 12 && sector <= 17) {
			pointers[s].texture = texs[sector - 12];
			sizer = new Vector2 (-1, -1);
			offset = new Vector2 (1, 1);
		} else if (sector < 24) {
			pointers[s].texture = texs[24 - sector];
			sizer = new Vector2 (-1, 1);
			offset = new Vector2 (1, 0);
		}

		// sector·15° in radians, so pointers snap to the start of their sector.
		float radians = sector / Mathf.Rad2Deg * 15;


		
		GUITexture radar = transform.parent.GetComponent<GUITexture>();

		
		Vector2 newPos = new Vector2(Mathf.Sin(radians), Mathf.Cos(radians)) * (radar.pixelInset.width / 3 - 25) + offset * 35;

		if (dist < master.radarDist) {
			pointers[s].enabled = false;
			pointers[s].color = new Color(0.1f, 0.4f, 1, 0);
		} else if (dist > master.radarDist && dist < master.radarDist * 2) {
			pointers[s].enabled = true;
			pointers[s].pixelInset = new Rect (radar.pixelInset.x + radar.pixelInset.width / 2 - (35 / 2) + newPos.x, radar.pixelInset.y + radar.pixelInset.height / 2 - (35 / 2) + newPos.y, 35 * sizer.x, 35 * sizer.y);
			pointers[s].color = new Color(0.1f, 0.4f, 1, 1);

		} else if (dist < master.radarDist * 10) {
			pointers[s].enabled = true;
			pointers[s].pixelInset = new Rect (radar.pixelInset.x + radar.pixelInset.width / 2 - (35 / 2) + newPos.x, radar.pixelInset.y + radar.pixelInset.height / 2 - (35 / 2) + newPos.y, 35 * sizer.x, 35 * sizer.y);
			// Alpha falls from 1 at twice radarDist to 0 at ten times it; at four times it is (10
			// − 4)/8 = 0.75.
			pointers[s].color = new Color(0.1f, 0.4f, 1, ((10 - dist / master.radarDist) / 8));
		} else {
			pointers[s].color = new Color(0.1f, 0.4f, 1, 0);
			pointers[s].enabled = false;
		}
	}

	void Update () {

		if (master.activated && master.radarUltamate) {
			// Both stars and pointers need at least five entries; a destroyed star hides its
			// pointer.
			for (int s = 0; s < 5; s++) {
				if (stars[s]) {
					UpdateDir (s);
				} else {
					pointers[s].enabled = false;
				}
			}
		} else {
			for (int s = 0; s < 5; s++) {
				pointers[s].enabled = false;
			}
		}
	}
}
