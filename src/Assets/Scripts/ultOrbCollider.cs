/*
 * Damage trigger for an orb. Its collider is enabled only while master fires or charges. Enemies
 * inside it receive Hit scaled by frame time on each stay callback, entering Laser objects are
 * destroyed, and sucking reports contact since the last Update.
 */
using UnityEngine;

public class ultOrbCollider : MonoBehaviour {

	public	Transform player;
	public	UltOrb master;
	public	Collider colide;
	
	public	GameObject ghostFab;
	public	GameObject destruct;

	public	bool	sucked;
	public	bool	sucking;

	void Start(){
		player = GameObject.Find("ShipControl").transform;
	}

	void OnTriggerStay(Collider en){
		if(en.tag == "Enemy"){
			en.transform.SendMessage("Hit" , Time.deltaTime * 100);
			
			sucking = true;
			sucked = true;
		}
	}

	void OnTriggerEnter(Collider en){
		if(en.tag == "Laser"){
			Destroy(en.gameObject);
		}
	}
	
	void Update(){
		
		if(!this.sucked){
			sucking = false;
		}

		if(master.fire || master.chargeStarted){
			colide.enabled = true;
		}else{
			colide.enabled = false;
		}
		sucked = false;
	}
}
