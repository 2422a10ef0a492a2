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
		float angle = 0;

		angle = Vector2.Distance(distance, Vector2.zero);

		float dir = 0;
		
		if (distance.x > 0) {
			dir = Mathf.Acos(distance.y / angle) / Mathf.PI * 360 / 2;
		} else {
			dir = 360 - Mathf.Acos(distance.y / angle) / Mathf.PI * 360 / 2;
		}
		
		float stuff = dir + 180 - player.localEulerAngles.y;
		
		if (stuff >= 360) {stuff -= 360;}
		if (stuff < 0) {stuff += 360;}
		
		int log = (int)(stuff / 15);
		
		Vector2 sizer = Vector2.zero;
		Vector2 offset = Vector2.zero;
		
		//calculo dir
		if (log < 7) {
			pointers[s].texture = texs[log];
			sizer = new Vector2 (1, 1);
			offset = new Vector2 (0, 0);
		} else if (log >= 7 && log < 12) {
			pointers[s].texture = texs[12 - log];
			sizer = new Vector2 (1, -1);
			offset = new Vector2 (0, 1);
		} else if (log >= 12 && log <= 17) {
			pointers[s].texture = texs[log - 12];
			sizer = new Vector2 (-1, -1);
			offset = new Vector2 (1, 1);
		} else if (log < 24) {
			pointers[s].texture = texs[24 - log];
			sizer = new Vector2 (-1, 1);
			offset = new Vector2 (1, 0);
		}

		float degrees = log / 57.29578f * 15;


		
		GUITexture radar = transform.parent.GetComponent<GUITexture>();

		
		Vector2 newPos = new Vector2(Mathf.Sin(degrees), Mathf.Cos(degrees)) * (transform.parent.GetComponent<GUITexture>().pixelInset.width / 3 - 25) + offset * 35;

		if (angle < master.radarDist) {
			pointers[s].enabled = false;
			pointers[s].color = new Color(0.1f, 0.4f, 1, 0);
		} else if (angle > master.radarDist && angle < master.radarDist * 2) {
			pointers[s].enabled = true;
			pointers[s].pixelInset = new Rect (radar.pixelInset.x + radar.pixelInset.width / 2 - (35 / 2) + newPos.x, radar.pixelInset.y + radar.pixelInset.height / 2 - (35 / 2) + newPos.y, 35 * sizer.x, 35 * sizer.y);
			pointers[s].color = new Color(0.1f, 0.4f, 1, 1);

		} else if (angle < master.radarDist * 10) {
			pointers[s].enabled = true;
			pointers[s].pixelInset = new Rect (radar.pixelInset.x + radar.pixelInset.width / 2 - (35 / 2) + newPos.x, radar.pixelInset.y + radar.pixelInset.height / 2 - (35 / 2) + newPos.y, 35 * sizer.x, 35 * sizer.y);
			pointers[s].color = new Color(0.1f, 0.4f, 1, ((10 - angle / master.radarDist) / 8));
		} else {
			pointers[s].color = new Color(0.1f, 0.4f, 1, 0);
			pointers[s].enabled = false;
		}
	}

	void Update () {

		if (master.activated && master.radarUltamate) {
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
