/*
 * Fixes this trigger at a set height, and when a collider on layer 10 or 16 enters, asks the
 * entering object's PathFollow, ZiScript, MonarchScript or BirdScript component whether an attack
 * is valid; each false answer has CharacterManager play an attack on that object.
 */
using UnityEngine;

public class AttackAreaCheckProcess : MonoBehaviour {
	public float slowMotionAngle = 45.0f;

	// Use this for initialization
	private void Start () {
		Vector3 temp = transform.position;
		temp.y = 1.5f;
		transform.position = temp;
	}
	
	public void OnTriggerEnter (Collider collision) {
		if (collision.gameObject.layer == 10) {
			GameObject other = collision.gameObject;

			// Each component is checked separately, so one object can cause several PlayAttack
			// calls.
			PathFollow scriptPF = other.GetComponentInChildren<PathFollow>() as PathFollow;
			if (scriptPF) {
				if (!scriptPF.IsAttackValid()) {
					CharacterManager.Instance().PlayAttack(ref other);
				}
			}

			ZiScript scriptZi = other.GetComponentInChildren<ZiScript>() as ZiScript;
			if (scriptZi) {
				if (!scriptZi.IsAttackValid()) {
					CharacterManager.Instance().PlayAttack(ref other);
				}
			}

			MonarchScript scriptM = other.GetComponentInChildren<MonarchScript>() as MonarchScript;
			if (scriptM) {
				if (!scriptM.IsAttackValid()) {
					CharacterManager.Instance().PlayAttack(ref other);
				}
			}
		}

		if (collision.gameObject.layer == 16) {
			GameObject other = collision.gameObject;
			BirdScript script = other.GetComponentInChildren<BirdScript>() as BirdScript;
			if (!script.IsAttackValid()) {
				CharacterManager.Instance().PlayAttack(ref other);
			}
		}
	}
}
