/*
 * A trigger that broadcasts Salto to the first Player-tagged collider found inside it, and to that
 * collider's children, then ignores every later contact.
 */
using UnityEngine;

[RequireComponent (typeof (CapsuleCollider))]
public class TriggerSalto : MonoBehaviour {
	
	protected bool _once;
	
	void Awake(){
		GetComponent<Collider>().isTrigger = true;
	}
	
	void Start(){
		
	}
	
	void OnTriggerStay(Collider other){
		if(other.tag != "Player"){
			return;
		}
		
		if(_once){
			return;
		}
		_once = true;
		
		other.BroadcastMessage("Salto");
	}
	
}
