/*
 * Drives one spike's two attacks from its fire and fireLaser flags. fire charges for 2 seconds,
 * then shows a beam that tracks the player for 2 more, while fireLaser charges for half a second
 * and then spawns laserShot. Each physics step takes the first matching branch, putting the beam
 * before the laser shot, and an idle step lets charge, laserCharge and the beam fade. After the
 * branch, light, colour, glow size, beam scale and both audio sources are set from charge,
 * laserCharge and fireLerp.
 */
using UnityEngine;

public class SpikesFire : MonoBehaviour {

	public float charge;
	public bool fire;
	public float glowSize;
	public Transform laserPos;
	public Transform laser;
	public Transform player;
	public Vector3 playerFollow;
	public Renderer laserCenter1;
	public Renderer laserCenter2;
	public Transform fireGlow;
	public Transform fireGlow2;
	public Vector2 laserTexOffest;
	public float laserTexSpeed;
	public Vector2 laserSize;
	public float fireLerp;
	public bool initialFire;
	public float chargePeriod;
	public bool fireLaser;
	public float laserCharge;
	public GameObject laserShot;
	void Start () {
	
	}
	void Firing () {
		// Aim snaps to the player on the first beam step, then lags behind by lerping at 5 times
		// deltaTime.
		if(!initialFire){
			playerFollow = player.position;
			initialFire = true;
		}
		fireLerp = Mathf.MoveTowards(fireLerp, 1, Time.deltaTime*2);
		playerFollow = Vector3.Lerp(playerFollow, player.position, Time.deltaTime*5);
		laser.position = laserPos.position;
		laser.LookAt(playerFollow);
		// The texture scrolls along y at laserTexSpeed per second, with its tiling matched to the
		// beam length.
		laserTexOffest = new Vector2(1, laserTexOffest.y + laserTexSpeed*Time.deltaTime);
		laserCenter1.material.SetTextureScale("_MainTex", new Vector2(1, laserSize.y));
		laserCenter2.material.SetTextureScale("_MainTex", new Vector2(1, laserSize.y));
		laserCenter1.material.SetTextureOffset("_MainTex", laserTexOffest);
		laserCenter2.material.SetTextureOffset("_MainTex", laserTexOffest);
	}
	void FireLaser () {
		Instantiate(laserShot, transform.position, Quaternion.identity);
	}
	void FixedUpdate(){
		// Inside FixedUpdate, Time.deltaTime is the fixed timestep, so all rates here are per
		// second. Charging at 0.5 per second takes 2 seconds, and any laser request is dropped
		// while charging or beaming.
		if(fire && charge < 1){
			charge+= Time.deltaTime/2;
			initialFire = false;
			fireGlow.GetComponent<Renderer>().material.color = new Color(1,0.5f,0.5f,0.5f);
			fireGlow2.GetComponent<Renderer>().material.color = new Color(1,1,1,0.8f);
			chargePeriod = 0;
			fireLaser = false;
		}else if(fire){
			charge = 1;
			Firing();
			chargePeriod += Time.deltaTime;
			// The beam holds for 2 seconds of chargePeriod, then fire is cleared and the idle
			// branch fades it.
			if(chargePeriod >=2){
				chargePeriod = 0;
				fire = false;
			}
			fireLaser = false;
		}else if(fireLaser && laserCharge < 1){
			// laserCharge reaches 1 in half a second. Spawning the shot does not reset it; it
			// decays at 3 per second only in the idle branch.
			laserCharge+= Time.deltaTime*2;
			fireGlow.GetComponent<Renderer>().material.color = new Color(0.5f,1,1,0.5f);
			fireGlow2.GetComponent<Renderer>().material.color = new Color(1,1,1,0.8f);
		}else if(fireLaser){
			FireLaser();
			fireLaser = false;
		}else{
			// The beam shrinks to nothing over half a second and keeps tracking the player while
			// it does.
			fireLerp = Mathf.MoveTowards(fireLerp, 0, Time.deltaTime*2);
			if(fireLerp > 0){
				playerFollow = Vector3.Lerp(playerFollow, player.position, Time.deltaTime*5);
				laser.position = laserPos.position;
				laser.LookAt(playerFollow);
			}
			initialFire = false;
			if(charge > 0){
				charge-= Time.deltaTime/2;
			}
			if(laserCharge > 0){
				laserCharge-= Time.deltaTime*3;
			}
		}
		
		laser.position = laserPos.position;
		GetComponent<Light>().intensity = charge*8;
		// Spike colour starts at grey 0.5 and shifts toward red with charge and laserCharge, so
		// charge 1 gives (1, 0, 0).
		GetComponent<Renderer>().material.color = Color.white/2 + new Color(charge/2,-charge/2,-charge/2) + new Color(laserCharge/2,-laserCharge/2,-laserCharge/2);
		GetComponent<Renderer>().material.SetColor("_Emission", Color.white*charge + Color.white*laserCharge);
		fireGlow.LookAt(player);
		fireGlow.Rotate(0,180,0);
		fireGlow.localScale = Vector3.one*glowSize*charge + Vector3.one*glowSize*laserCharge;
		// At full size the beam is 0.3 units wide and 5 long, scaled down by fireLerp.
		laserSize = new Vector2(0.3f,5)*fireLerp;
		laser.localScale = new Vector3(laserSize.x, laserSize.x, laserSize.y);
		GetComponent<AudioSource>().pitch = fireLerp*0.8f;
		GetComponent<AudioSource>().volume = fireLerp;
		// Beam audio is switched off once the beam has fully shrunk.
		if(fireLerp > 0){
			GetComponent<AudioSource>().enabled = true;
		}else{
			GetComponent<AudioSource>().enabled = false;
		}
		
		// The charge hum rises in pitch with both charges, with laser charge counting double.
		laserPos.GetComponent<AudioSource>().pitch = charge*3 + laserCharge*6;
		laserPos.GetComponent<AudioSource>().volume = charge/2 + laserCharge/2;
		if(charge > 0 || laserCharge > 0){
			laserPos.GetComponent<AudioSource>().enabled = true;
		}else{
			laserPos.GetComponent<AudioSource>().enabled = false;
		}
	}
}
