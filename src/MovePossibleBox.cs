/*
 * A box that a layer-9 collider can push. On entry, and on each step the collider stays while
 * CharacterManager reports the player walking, the box moves along the player's forward direction
 * snapped to the X or Z axis. The push sound plays at most once per 0.8 seconds of pushing. When
 * the collider leaves, the box's Y is set back to 0.
 */
using UnityEngine;

public class MovePossibleBox : MonoBehaviour 
{
	Transform myTransform;
	public float moveSpeed = 1;
	
	private float moveBoxSoundCheckTime = 0;
	private float moveBoxSoundPlaytime = 0.8f;
	
	private bool stopWalkSound = false;

	void Start () 
	{
		myTransform = transform;
		
		// The huge drag cancels almost all rigidbody velocity, so the box moves only through the
		// position writes in MoveProcess.
		rigidbody.drag = 1e12f;
		// Starting above moveBoxSoundPlaytime makes the first push play its sound at once.
		moveBoxSoundCheckTime = 100;
	}
	
	void OnTriggerEnter(Collider other)
	{
		if( other.gameObject.layer == 9 ) 
		{
			if( moveBoxSoundPlaytime < 0.3f )
			{
				moveBoxSoundCheckTime = 100;
			}
			
			MoveProcess();
		}
	}
	
	void OnTriggerStay(Collider other)
	{	
		if( other.gameObject.layer == 9 )
		{
			if( CharacterManager.Instance().IsPlayerWalk() ) {
				MoveProcess();	
			}
		}
	}
	
	void OnTriggerExit(Collider other)
	{
		if( other.gameObject.layer == 9 ) 
		{
			Vector3 p = myTransform.position;
			p.y = 0;
			myTransform.position = p;
		}
	}
	
	void MoveProcess()
	{
		Vector3 move = CharacterManager.Instance().myTransform.forward;
		
		float v1 = move.x * move.x;
		float v2 = move.z * move.z;
		
		// The dominant axis is kept and the vector is not renormalized. For example, forward
		// (0.8,0,0.6) gives 0.64 > 0.36, so the box moves along X at 0.8 × moveSpeed.
		if(v1 > v2) 
		{
			move.z = 0;
		}else{
			move.x = 0;
		}
	
		move.y = 0;
		
		myTransform.position += move * (moveSpeed * Time.deltaTime);
		
		moveBoxSoundCheckTime += Time.deltaTime;
		
		if(moveBoxSoundCheckTime > moveBoxSoundPlaytime)
		{
			moveBoxSoundCheckTime = 0;
			SoundManager.Instance().EffectSound().PlayMoveableBoxSound();
		}
		
	}
}
