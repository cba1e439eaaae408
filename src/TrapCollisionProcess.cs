/*
 * Sits on a trap's child collider and calls HitByTrap on every enter or stay contact. This happens
 * only while the parent TrapProcess is rising or raised, the contact is on layer 9 and the
 * character has not been discovered by an enemy.
 */
using UnityEngine;

public class TrapCollisionProcess : MonoBehaviour {

	private TrapProcess		trapProcess;

	// Use this for initialization
	void Start ()
	{
		trapProcess = transform.parent.GetComponent<TrapProcess>();
	}

	public void OnTriggerEnter(Collider collision)
	{
		CollisionProcess(collision);
	}

	public void OnTriggerStay(Collider collision)
	{
		CollisionProcess(collision);
	}

	public void OnTriggerExit(Collider collision)
	{
	}

	private void CollisionProcess(Collider collision)
	{
		// TrapActionState order is Idle, DownAction, UpAction, UpIdle, so only the rising and
		// raised states hurt.
		if(trapProcess.GetTrapActionState() >= TrapProcess.TrapActionState.UpAction)
		{
			if(collision.gameObject.layer == 9)
			{
				if(CharacterManager.Instance().IsDiscoveredByEnemy() == false)
				{
					CharacterManager.Instance().HitByTrap();
				}
			}
		}
	}
}
