/*
 * Drives a trap's raise/lower animation as a state machine stepped once per physics update.
 * FixedUpdate picks a handler by trapStyle, and that handler dispatches on trapState through the
 * delegate tables built in Start. AUTO_ACTION cycles Idle, UpAction, UpIdle and DownAction on
 * timers. TRAP_ACTION rises when a layer 9 object enters or stays in the trigger and drops on
 * exit. TrapCollisionProcess reads trapState to decide whether a contact hurts.
 */
using UnityEngine;
using System.Collections.Generic;

public class TrapProcess : MonoBehaviour {

	#region delegate list for action

	public	enum	TRAPSTYLE
	{
		AUTO_ACTION,
		TRAP_ACTION,
	}
	public	TRAPSTYLE	trapStyle;
	/// <summary>
	/// Maps each style to its per-step handler, which then looks up trapState in its own table.
	/// </summary>
	Dictionary<TRAPSTYLE, OnTrapState>	trapStyleAction;

	public	enum	TrapActionState
	{
		Idle,
		DownAction,
		UpAction,
		UpIdle,
	}
	public TrapActionState	trapState;

	Dictionary<TrapActionState, OnTrapState>	autoTrapAction;
	Dictionary<TrapActionState, OnTrapState>	normalTrapAction;
	
	// animation
	private NinjaAnimation				trapAnimation;
	private TrapCollisionProcess 		trapCollisionProcess;

	// Action
	public	float		autoIdleCheckTime;
	public	float		autoUpIdleCheckTime;

	// Inspector
	public	float		autoIdleTime = 1.0f;
	public	float		animationSpeed = 5.0f;
	public	float		autoUpIdleTime = 1.0f; 
	
	
	private delegate void OnTrapState();

	#endregion
	
	// Use this for initialization
	void Start ()
	{
		trapAnimation		= GetComponent<NinjaAnimation>();
		trapCollisionProcess= GetComponentInChildren<TrapCollisionProcess>();
		
		trapStyleAction		= new Dictionary<TRAPSTYLE, OnTrapState>();
		trapStyleAction[TRAPSTYLE.AUTO_ACTION] = new OnTrapState(OnAutoAction);
		trapStyleAction[TRAPSTYLE.TRAP_ACTION] = new OnTrapState(OnTrapAction);

		trapState			= TrapActionState.Idle;
		
		autoTrapAction		= new Dictionary<TrapActionState, OnTrapState>();
		autoTrapAction[TrapActionState.Idle] = new OnTrapState(OnAutoIdle);
		autoTrapAction[TrapActionState.UpAction] = new OnTrapState(OnAutoUpAction);
		autoTrapAction[TrapActionState.UpIdle] = new OnTrapState(OnAutoUpIdle);
		autoTrapAction[TrapActionState.DownAction] = new OnTrapState(OnAutoDownAction);
		
		normalTrapAction	= new Dictionary<TrapActionState, OnTrapState>();
		normalTrapAction[TrapActionState.Idle] = new OnTrapState(OnNormalIdle);
		normalTrapAction[TrapActionState.UpAction] = new OnTrapState(OnNormalUpAction);
		normalTrapAction[TrapActionState.UpIdle] = new OnTrapState(OnNormalUpIdle);
		normalTrapAction[TrapActionState.DownAction] = new OnTrapState(OnNormalDownAction);

		trapAnimation.PlayAnimation("TrapOffIdle");
	}

	void FixedUpdate()
	{
		trapStyleAction[trapStyle]();
	}

	#region PUBLIC
	public TrapActionState GetTrapActionState()
	{
		return trapState;
	}
	#endregion

	#region AUTO
	private void OnAutoAction()
	{
		autoTrapAction[trapState]();
	}

	private void OnAutoIdle()
	{
		if(trapAnimation.IsPlaying("TrapOffIdle") == false)
		{
			trapAnimation.PlayAnimation("TrapOffIdle");
		}
		
		// In FixedUpdate deltaTime is the fixed timestep, so with 0.02 and autoIdleTime 1 the rise
		// starts after about 50 steps.
		autoIdleCheckTime += Time.deltaTime;
		if(autoIdleCheckTime > autoIdleTime)
		{

			autoIdleCheckTime	= 0;
			trapState			= TrapActionState.UpAction;
			trapAnimation.PlayAnimation("TrapToOn");
			// The rise plays at animationSpeed, 5 by default, and speed returns to 1 once TrapToOn
			// stops playing.
			trapAnimation.SetAnimationSpeed(animationSpeed);

		}
	}
	private void OnAutoUpAction()
	{
		if(trapAnimation.IsPlaying("TrapToOn") == false)
		{
			trapState			= TrapActionState.UpIdle;
			trapAnimation.SetAnimationSpeed(1.0f);
		}
	}

	private void OnAutoUpIdle()
	{
		if(trapAnimation.IsPlaying("TrapOnIdle") == false)
		{
			trapAnimation.PlayAnimation("TrapOnIdle");
		}
		
		autoUpIdleCheckTime += Time.deltaTime;
		if(autoUpIdleCheckTime > autoUpIdleTime)
		{
			
			autoUpIdleCheckTime	= 0;
			// OnAutoDownAction moves to Idle on the first step in which TrapToOff is not playing.
			trapState			= TrapActionState.DownAction;

		}
	}
	private void OnAutoDownAction()
	{
		if(trapAnimation.IsPlaying("TrapToOff") == false) 
		{
			trapState			= TrapActionState.Idle;
			trapAnimation.SetAnimationSpeed(1.0f);
		}
	}
	#endregion AUTO

	#region TRAP
	private void OnTrapAction()
	{
		normalTrapAction[trapState]();
	}
	private void OnNormalIdle()
	{
		if(trapAnimation.IsPlaying("TrapOffIdle") == false)
		{
			trapAnimation.PlayAnimation("TrapOffIdle");
		}
	}
	/// <summary>
	/// In trap mode DownAction goes straight to Idle, where OnNormalIdle restarts the off idle
	/// clip.
	/// </summary>
	private void OnNormalUpAction()
	{
		if(trapAnimation.IsPlaying("TrapToOn") == false)
		{
			trapState			= TrapActionState.UpIdle;
		}
	}

	private void OnNormalUpIdle()
	{
		if(trapAnimation.IsPlaying("TrapOnIdle") == false)
		{
			trapAnimation.PlayAnimation("TrapOnIdle");
		}
	}
	private void OnNormalDownAction()
	{
		trapState			= TrapActionState.Idle;
	}

	/// <summary>
	/// Contacts with the trap's own collider feed the same raise logic as stay events.
	/// </summary>
	private void OnTriggerEnter(Collider collision)
	{
		TrapOn (collision.gameObject.layer);
	}
	
	void OnTriggerStay(Collider collision)
	{
		TrapOn (collision.gameObject.layer);
	}

	void OnTriggerExit(Collider collision)
	{
		if(trapStyle == TRAPSTYLE.TRAP_ACTION)
		{
			// Any object leaving the trigger lowers the trap, not only layer 9.
			trapState			= TrapActionState.DownAction;
		}
	}

	private void TrapOn(int layer)
	{
		if(trapStyle == TRAPSTYLE.TRAP_ACTION)
		{
			if(layer == 9)
			{
				if(CharacterManager.Instance().IsSitStatePlayer() == false)
				{
					// Does not restart the rise while it is playing or once the trap is up, since
					// stay events keep calling this.
					if(CharacterManager.Instance().IsDiscoveredByEnemy() == false && trapState != TrapActionState.UpIdle)
					{
						if(trapAnimation.GetPlayAnimationName() != "TrapToOn")
						{
							trapAnimation.PlayAnimation("TrapToOn");
						}
						trapState = TrapActionState.UpAction;
					}
				}
				else
				{
					// A sitting player resets the trap to Idle instead of raising it.
					trapState = TrapActionState.Idle;
				}
			}
		}
	}
	#endregion TRAP
}
