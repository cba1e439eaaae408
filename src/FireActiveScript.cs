/*
 * Turns the linked fire on when a collider on layer 9 enters this trigger and off when it leaves.
 */
using UnityEngine;

public class FireActiveScript : MonoBehaviour {
	public FireScript fireScript;
	
	void OnTriggerEnter(Collider other){
		if(other.gameObject.layer == 9){
			fireScript.FireOn();
		}
	}

	void OnTriggerExit(Collider other){
		if(other.gameObject.layer == 9){
			fireScript.FireOff();
		}
	}
}
