/*
 * Drives a fireball projectile that explodes on contact, billboards its glow toward the main
 * camera, and removes itself within 2 seconds in any case. Colliders named "DragonPartsHit" and
 * objects tagged Enemy only react while fall is set.
 */
using UnityEngine;

public class fireball : MonoBehaviour {
	public Transform glowcenter;
	public bool fall;
	public bool hit;
	float hitTimer;

	public GameObject fireExplode;

	float autoDes;

	// Use this for initialization
	void Start () {
		glowcenter.GetComponent<Renderer>().material.SetColor("_TintColor", new Color(1, 0.75f, 0.5f));
	}

	/// <summary>
	/// The hit flag keeps a terrain impact to one explosion. The fireball then lingers for half a
	/// second, handled in Update.
	/// </summary>
	void OnTriggerEnter (Collider en) {
		if (en.tag == "Terrain") {

			if (en.name != "DragonPartsHit") {
				if (!hit) {
					Explode();
					hit = true;
				}
			} else if (en.name == "DragonPartsHit") {
				if (fall && !hit) {
					Explode();
					hit = true;
				}
			}
		}

		// Destroy is deferred, so the messages below still reach the player. Both BeenHit and Hit
		// must have receivers, because no DontRequireReceiver option is passed.
		if (en.tag == "Player") {
			if (!hit) {
			Explode();
			Destroy(gameObject);
			
			en.SendMessage("BeenHit", transform.position);
			en.SendMessage("Hit", 10f);
			}
		}

		if (en.tag == "Enemy") {
			
			if (fall) {

				if (!hit) {
						Explode();
						Destroy(gameObject);
						en.SendMessage("hit", transform.position);
				}
				
			}
		}
	}

	/// <summary>
	/// A BeenHit message sent to the fireball itself makes it explode and vanish at once.
	/// </summary>
	void BeenHit (Vector3 pos) {
		Explode();
		Destroy(gameObject);
		print("Bomb Exploded");
	}

	void Explode () {
		Instantiate(fireExplode, transform.position, Quaternion.identity);
	}
	
	// Update is called once per frame
	void Update () {

		// After facing the camera, the -90 degree X turn orients the glow quad toward the viewer.
		glowcenter.LookAt(Camera.main.transform.position);
		glowcenter.Rotate(-90, 0, 0);

		GetComponent<ParticleSystem>().startRotation = Random.value * 360;

		// After a terrain hit its audio is disabled, and the object is destroyed 0.5 seconds
		// later.
		if (hit) {
			GetComponent<AudioSource>().enabled = false;
			hitTimer += Time.deltaTime;

			if (hitTimer >= 0.5f) {
				Destroy(gameObject);
			}
		}

		autoDes += Time.deltaTime;

		// This lifetime cap removes the fireball 2 seconds after spawn, whether or not it hit
		// anything.
		if (autoDes >= 2) {
			Destroy(gameObject);
		}
	}
}
