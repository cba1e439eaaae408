/*
 * A trap that turns the steam effect on only when the character manager accepts a hit from a
 * layer-9 collider.
 */
using UnityEngine;

public class KnifeTrapProcess : MonoBehaviour {
	void OnTriggerEnter (Collider other) {
		if(other.gameObject.layer != 9) return;
		
		if(CharacterManager.Instance().HitByTrap()){
			CharacterManager.Instance().SteamOn();
		}
	}
}
