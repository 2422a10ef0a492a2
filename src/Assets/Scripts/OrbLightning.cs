/*
 * Stretches the orb's lightning beam out to whatever the forward ray hits, up to 200 units, and
 * spins and scrolls it faster as FactoryHealth.hurtFloat rises. A burn effect shows only on a hit.
 */
using UnityEngine;

public class OrbLightning : MonoBehaviour {

	public Material lightningM ;

	public Transform[] lightnings ;

	public float wid ;

	public float size ;

	public float offset ;

	public GameObject burn ;

	public Vector3 rot ;

	public FactoryHealth health ;

	void Start () {
	
		// Both beam renderers share one cloned material.
		lightningM = Instantiate(lightnings[0].GetComponent<Renderer>().material) as Material ;

		lightnings[0].GetComponent<Renderer>().material = lightningM ;

		lightnings[1].GetComponent<Renderer>().material = lightningM ;

	}
	
	void Update () {


		RaycastHit hit ;

		if (Physics.Raycast(transform.position , transform.TransformDirection(Vector3.forward) , out hit , 200.0f)){

			size = hit.distance ;
			burn.SetActive(true) ;

			}else{

				size = 200 ;

				burn.SetActive(false) ;

			}

		// At full hurtFloat the beam spins five times and scrolls three times as fast.
		transform.Rotate(rot * Time.deltaTime * (1+(health.hurtFloat * 4))) ;

		offset -= Time.deltaTime * 2 * (1+(health.hurtFloat * 2)) ;

		// Wrapping keeps the offset within 0 to 1.
		if (offset < 0){

			offset ++ ;

			}

		transform.localScale = new Vector3(wid , wid , size ) ;


		// The texture repeats every 20 units, so a 100-unit beam tiles 5 times.
		lightningM.SetTextureScale("_MainTex" , new Vector2(1 , size / 20)) ;

		lightningM.SetTextureOffset("_MainTex" , new Vector2(0 , offset )) ;

		// The reciprocal scale cancels the beam's stretch, so the burn keeps its own size.
		burn.transform.localScale = new Vector3(1/wid , 1 / wid , 1 / size) ;

	}
}
