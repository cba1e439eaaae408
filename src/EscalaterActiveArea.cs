/*
 * Trigger zone that notifies CharacterManager when a layer-9 collider enters or exits, and passes
 * it targetMove and speed on each physics step while inside.
 */
using UnityEngine;

public class EscalaterActiveArea : MonoBehaviour {


	public Vector3 targetMove ;
	public float speed = 1f ;

	void OnTriggerEnter(Collider other) {
		if (other.gameObject.layer == 9) {
			CharacterManager.Instance().SetInEscalater() ;
		}
	}

	void OnTriggerStay(Collider other) {
		if (other.gameObject.layer == 9) {
			// Runs once per overlapping layer-9 collider, so two such colliders inside mean two
			// calls per step.
			CharacterManager.Instance().AddToPosition(targetMove,speed) ;
		}
	}

	void OnTriggerExit(Collider other) {
		if (other.gameObject.layer == 9) {
			CharacterManager.Instance().ExitEscalater() ;
		}
	}


}
