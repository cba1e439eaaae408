/*
 * Runs a patrolling enemy as a state machine: Start maps each NinjaState to a handler, and
 * FixedUpdate calls the current state's handler every physics step. While idle or walking, the
 * enemy walks the iTweenPath forward and backward in turn. A player check can switch it into a
 * notice sequence that ends in a dash-and-attack or a dagger throw. Multi-step states advance
 * through step counters and animation completion, and iTween oncomplete callbacks move the machine
 * on when a tween ends. Start leaves the enemy in PlayStop, so it does not patrol until
 * SetIdleState is called.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class PathFollow : MonoBehaviour
{	
	private HitedFadeEvent hitedFadeEvent;
	
	public Transform path;
	public float speed;
	public float rotationSpeed;
	public float walkAnimationSpeed = 1.0f;
	public float idleMinTime = 1.0f;
	public float idleMaxTime = 3.0f;
	public float noticeRotationSpeed = 7.0f;
	public float chasingSpeed = 1.0f;
	public float frontOfPlayerDistance = 1.0f;
	public float throwSpeed = 40.0f;
	/// <summary>
	/// Height added per FixedUpdate while reviving. From the sink height of -6, a value of 0.02
	/// takes about 300 steps to reach the ground.
	/// </summary>
	public float deathHeightOffset = 0.02f;
	public float deathMaxTime = 1.0f;
	/// <summary>
	/// Y the enemy is dropped to after a temporary death; OnNinjaRevival raises it from here until
	/// y reaches 0.
	/// </summary>
	private float baseDisapeearHeight = -6.0f;
	public float revivalWaitTime = 2.0f;
	public Texture greenTexture;
	public Texture redTexture;

	public enum DeathType
	{
		DEATH_PERMANENTLY = 0,
		DEATH_TEMPORARY
	}

	public DeathType deathType;

	private CharacterController controller;
	private Transform myTransform;
	private Transform playerTransform;
	private CharacterManager characterManager;
	
	private FieldOfView fieldOfView;
	private string pathName;
	/// <summary>
	/// Which direction the next walk takes. OnNinjaIdle flips it each time a walk starts, and
	/// SetFirstPositionForEnemy sets it to match the end the enemy was placed at.
	/// </summary>
	private bool isReverse;
	private Vector3[] pathData;
	private Vector3[] reversePathData;
	
	private Vector3 chasePosition;
	
	private NinjaAnimation ninjaAnimation;
	private ScaleEventForExclamationMark scaleEventForExclamationMark;
	private TargetedByPlayer targetedByPlayer;
	
	public GameObject throwWeapon;

	private delegate void OnNinjaState();
	/// <summary>
	/// Filled in Start with a handler for every NinjaState, so the lookup in FixedUpdate always
	/// finds an entry.
	/// </summary>
	private Dictionary<NinjaState, OnNinjaState> ninjaStateAction;
	private NinjaState state = NinjaState.Idle;
	
	/// <summary>
	/// The order of these values matters: FixedUpdate checks `state &lt; Attack` (Idle and Walk
	/// only), and IsAttackValid checks `state &gt;= Death`.
	/// </summary>
	public enum NinjaState
	{
		Idle = 0,
		Walk,
		Attack,
		Notice,
		NoticeThrow,
		Dash,
		Throw,
		PlayStop,
		Death,
		Revival,
		RevivalWait,
		NonAction,
	};

	public float waitTime;
	public float idleTime;
	private bool isPlayIdleAnimation;

	private bool isHitedPlayer;
	/// <summary>
	/// Step counters for the multi-frame states; each returns to 0 when its sequence finishes or
	/// when SetFirstPositionForEnemy resets them.
	/// </summary>
	private int noticeStep;
	private int noticeThrowStep;
	private int dashLevel;
	private int throwStep;

	public float deathCheckTime;
	
	private float revivalWaitCalcTime;

	private bool isFindEnemy;
	public bool forceToSetFirstPathPosition;
	public bool forceToSetLastPathPosition;

	public float startYRotation;
	
	//--------------------------
	// Unity Callback functions
	//--------------------------
	private void Awake()
	{
		useGUILayout = false;
		myTransform = transform;
		playerTransform = CharacterManager.Instance().transform;
		characterManager = CharacterManager.Instance();

		scaleEventForExclamationMark = GetComponentInChildren<ScaleEventForExclamationMark>();
		
		targetedByPlayer = GetComponentInChildren<TargetedByPlayer>();
	}

	private void Start()
	{
		ninjaAnimation = GetComponentInChildren<NinjaAnimation>();
		hitedFadeEvent = GetComponent<HitedFadeEvent>();
		ninjaStateAction = new Dictionary<NinjaState, OnNinjaState>();
		ninjaStateAction[NinjaState.Idle] = OnNinjaIdle;
		ninjaStateAction[NinjaState.Walk] = OnNinjaWalk;
		ninjaStateAction[NinjaState.Attack] = OnNinjaAttack;
		ninjaStateAction[NinjaState.Notice] = OnNinjaNotice;
		ninjaStateAction[NinjaState.NoticeThrow] = OnNinjaNoticeThrow;
		ninjaStateAction[NinjaState.Dash] = OnNinjaDash;
		ninjaStateAction[NinjaState.Throw] = OnNinjaThrow;
		ninjaStateAction[NinjaState.PlayStop] = OnNinjaPlayStop;
		ninjaStateAction[NinjaState.Death] = OnNinjaDeath;
		ninjaStateAction[NinjaState.Revival] = OnNinjaRevival;
		ninjaStateAction[NinjaState.RevivalWait] = OnNinjaRevivalWait;
		ninjaStateAction[NinjaState.NonAction] = OnNinjaNonAction;
	
		fieldOfView = GetComponentInChildren<FieldOfView>();
		
		iTween.Init(gameObject);
		
		pathName = path.GetComponent<iTweenPath>().pathName;
		pathData = iTweenPath.GetPath(pathName);
		reversePathData = iTweenPath.GetPathReverse(pathName);

		// An empty path makes this index throw, so the path needs at least one point.
		Vector3 firstPathPosition = pathData[0];
		myTransform.position = firstPathPosition;

		InitIdleState();

		controller = GetComponent<CharacterController>();

		// Puts the enemy in PlayStop; it stays there until SetIdleState is called.
		StopEnemyAction();
	}
	
	private void FixedUpdate()
	{
		// The player is only looked for while idle or walking, and not when CharacterManager
		// reports IsDiscoveredByMonarch.
		if (state <	NinjaState.Attack && !CharacterManager.Instance().IsDiscoveredByMonarch())
		{
			CheckPlayerInFOV();
		}
		
		ninjaStateAction[state]();
	}

	/// <summary>
	/// Coroutine that drives Walk state; OnNinjaWalk does nothing. About every 0.01 s it turns
	/// toward the current waypoint and moves forward at speed, holding y at the starting height. A
	/// waypoint counts as reached within 2.3 units. After the last one it returns to Idle with a
	/// new idle time.
	/// </summary>
	IEnumerator WalkToPath(Vector3[] pathData_)
	{
		state = NinjaState.Walk;

		ninjaAnimation.PlayAnimation("Walk0");

		Vector3 myTempPosition = myTransform.position;
		float baseHeight = myTransform.position.y;

		yield return new WaitForSeconds(0.01f);
	  
		for(int i = 0; i < pathData_.Length; ++i)
		{
			Vector3 targetPosition = pathData_[i];
			// The walker stays at baseHeight, so a point is reached by its distance on the ground.
			targetPosition.y = baseHeight;

			while ((targetPosition - myTransform.position).sqrMagnitude > 2.3f * 2.3f)
			{
				ninjaAnimation.SetAnimationSpeed(walkAnimationSpeed);

				yield return new WaitForSeconds(0.01f);
				Vector3 direction = (targetPosition - myTransform.position).normalized;
				myTransform.rotation = Quaternion.Lerp(myTransform.rotation, Quaternion.LookRotation(direction), rotationSpeed * Time.deltaTime);
				
				// Keeps only the yaw, so the enemy never tilts toward a waypoint above or below
				// it.
				myTransform.eulerAngles = new Vector3(0, myTransform.eulerAngles.y, 0);
				
				Vector3 forward = myTransform.TransformDirection(Vector3.forward);
			
				// Movement follows the current facing, not the line to the target, so the path
				// curves while the rotation catches up.
				direction = forward * speed;
				direction.y = 0.0f;

				controller.enabled = true;
				controller.Move(direction * Time.deltaTime);

				// Resets y after Move, so collisions cannot lift or sink the walker away from
				// baseHeight.
				myTempPosition = myTransform.position;
				myTempPosition.y = baseHeight;
				myTransform.position = myTempPosition;
			}
		}

		InitIdleState();
	}
	
	/// <summary>
	/// Picks Idle0 or Idle1 once per idle period. FixedUpdate's deltaTime is then summed until
	/// idleTime passes; for example, 2.4 s at a 0.02 s step is about 120 steps. Then it starts the
	/// next walk.
	/// </summary>
	private void OnNinjaIdle()
	{
		throwWeapon.active = false;
		controller.enabled = true;
		FovOn();

		if (!isPlayIdleAnimation)
		{
			int randValue = Random.Range(0, 2);

			ninjaAnimation.PlayAnimation("Idle" + randValue);

			isPlayIdleAnimation = true;
		}
		
		waitTime += Time.deltaTime;
		
		if (waitTime > idleTime)
		{
			isPlayIdleAnimation = false;
			waitTime = 0.0f;
			if (!isReverse)
			{
				StartCoroutine(WalkToPath(pathData));
			}
			else
			{
				StartCoroutine(WalkToPath(reversePathData));
			}
			isReverse 	= !isReverse;
		}
	}
	
	private void OnNinjaWalk()
	{
		//	nothing
	}
	
	/// <summary>
	/// Runs in three phases. First it starts Attack0 with its sound. When Attack0 ends, it plays
	/// Attack1 and hits the player once, with isHitedPlayer blocking repeats. When Attack1 ends, it
	/// goes to NonAction.
	/// </summary>
	private void OnNinjaAttack()
	{
		if (!isHitedPlayer)
		{
			if (ninjaAnimation.GetPlayAnimationName() != "Attack0")
			{
				if (name.Contains("Cheon"))
				{
					SoundManager.Instance().EffectSound().PlayCheonAttackSound();
				}
				else
				{
					SoundManager.Instance().EffectSound().PlayAttackSound();
				}

				ninjaAnimation.PlayAnimation("Attack0");
			}
			else if (!ninjaAnimation.IsPlaying("Attack0"))
			{
				SoundManager.Instance().EffectSound().PlayHitedByEnemy();
				
				ninjaAnimation.PlayAnimation("Attack1");

				CharacterManager.Instance().HitedPlayerByEnemy();
	
				isHitedPlayer = true;
				
			}
		}
		else if (!ninjaAnimation.IsPlaying("Attack1"))
		{
			state = NinjaState.NonAction;
			isHitedPlayer = false;
		}
	}
	
	/// <summary>
	/// Step 0 starts Notice0 (unless it is already the current animation) and hides the field of
	/// view. Step 1 turns toward the player until Notice0 ends, then plays Notice1. Step 2 waits
	/// for Notice1 and hands over to Dash.
	/// </summary>
	private void OnNinjaNotice()
	{
		if (noticeStep == 0)
		{
			if (ninjaAnimation.GetPlayAnimationName() != "Notice0")
			{
				System.GC.Collect();
				
				Debug.Log("Call System.GC.Collect() in OnNinjaNotice");
				
				FovOff();
				
				SoundManager.Instance().EffectSound().PlayNoticeSound();

				ninjaAnimation.PlayAnimation("Notice0");

				noticeStep = 1;
			}
		}
		else if (noticeStep == 1)
		{
			NpcLookAtPlayer();

			if (!ninjaAnimation.IsPlaying("Notice0"))
			{
				SoundManager.Instance().EffectSound().PlayMonsterNoticeSound();

				ninjaAnimation.PlayAnimation("Notice1");
				noticeStep = 2;
			}
		}
		else if (noticeStep == 2)
		{
			if (!ninjaAnimation.IsPlaying("Notice1"))
			{
				state = NinjaState.Dash;
				noticeStep = 0;
			}
		}
		
		
	}
	
	/// <summary>
	/// Follows the same three steps as OnNinjaNotice with the NoticeThrow animations, but ends in
	/// Throw instead of Dash.
	/// </summary>
	void OnNinjaNoticeThrow() 
	{
		if (noticeThrowStep == 0)
		{
			if (ninjaAnimation.GetPlayAnimationName() != "NoticeThrow0")
			{
				
				System.GC.Collect();
				Debug.Log("Call System.GC.Collect() in OnNinjaNoticeThrow");
				
				FovOff();
				
				SoundManager.Instance().EffectSound().PlayNoticeSound();
				
				ninjaAnimation.PlayAnimation("NoticeThrow0");

				noticeThrowStep = 1;
			}
		}
		else if (noticeThrowStep == 1)
		{
			NpcLookAtPlayer();

			if (!ninjaAnimation.IsPlaying("NoticeThrow0"))
			{
				SoundManager.Instance().EffectSound().PlayMonsterNoticeSound();

				ninjaAnimation.PlayAnimation("NoticeThrow1");
				noticeThrowStep = 2;
			}
		}
		else if (noticeThrowStep == 2)
		{
			if (!ninjaAnimation.IsPlaying("NoticeThrow1"))
			{
				state = NinjaState.Throw;
				noticeThrowStep = 0;
			}
		}
	}
	
	public void NpcLookAtPlayer()
	{
		Vector3 towardPlayer = playerTransform.position - myTransform.position;
		Vector3 direction = towardPlayer.normalized;
	
		// Lerps toward the player each call, so the turn spreads over the notice steps instead of
		// snapping.
		myTransform.rotation = Quaternion.Lerp(myTransform.rotation, Quaternion.LookRotation(direction), noticeRotationSpeed * Time.deltaTime);
		
		myTransform.eulerAngles = new Vector3(0, myTransform.eulerAngles.y, 0);
	}

	/// <summary>
	/// At dashLevel 0 it tweens toward enemyAttackPosition, whose position is read once here. Level
	/// 1 waits with no action until CompletedMoveToPlayer sets level 2. Level 2 waits for Dash1 to
	/// end and then switches to Attack.
	/// </summary>
	void OnNinjaDash() 
	{
		if (dashLevel == 0)
		{
			ninjaAnimation.PlayAnimation("Dash0");

			Vector3 curPosition = CharacterManager.Instance().enemyAttackPosition.position;
			// Clears any running tween on this object, so only the dash MoveTo moves it.
			iTween.Stop(gameObject);
			iTween.MoveTo(gameObject, iTween.Hash("x", curPosition.x, "y", curPosition.y, "z", curPosition.z, "speed", chasingSpeed
														, "easetype", iTween.EaseType.linear
														, "oncomplete", "CompletedMoveToPlayer", "oncompletetarget", gameObject));
			dashLevel = 1;
		}
		else if (dashLevel == 2)
		{
			if (!ninjaAnimation.IsPlaying("Dash1"))
			{
				state = NinjaState.Attack;
				dashLevel = 0;
			}
		}
	}

	/// <summary>
	/// Step 0 starts the throw animation and sound. Step 1, on the next FixedUpdate, puts the
	/// dagger at the enemy's x/z at height 3 and tweens it to where the player stands then. Step 2
	/// waits for CompleteWeaponThrow.
	/// </summary>
	void OnNinjaThrow()
	{
		if (throwStep == 0)
		{
			ninjaAnimation.PlayAnimation("Throw0");

			SoundManager.Instance().EffectSound().PlayEnemyThrowDagger();

			throwStep = 1;
		}
		else if (throwStep == 1)
		{
			throwWeapon.active = true;
			Vector3 curPosition = myTransform.position;
			curPosition.y = 3.0f;
			throwWeapon.transform.position = curPosition;

			Vector3 targetPosition = CharacterManager.Instance().myTransform.position;
			// This stops tweens on the enemy itself, not on the dagger being launched.
			iTween.Stop(gameObject);
			iTween.MoveTo(throwWeapon, iTween.Hash("x", targetPosition.x, "y", 3.0f, "z", targetPosition.z, "speed", throwSpeed
														, "easetype", iTween.EaseType.linear
														, "oncomplete", "CompleteWeaponThrow", "oncompletetarget", gameObject));

			throwStep = 2;
		}
		
	}

	/// <summary>
	/// iTween calls this when the dagger tween ends; the hit is applied on arrival with no further
	/// check. The enemy then stays in NonAction until its state is set again.
	/// </summary>
	private void CompleteWeaponThrow()
	{
		throwStep = 0;
		throwWeapon.active = false;

		SoundManager.Instance().EffectSound().PlayHitedByEnemy();

		CharacterManager.Instance().HitedPlayerByEnemy();
		state = NinjaState.NonAction;
	}
	
	/// <summary>
	/// Runs every step while stopped, cancelling tweens and the walk coroutine each time so no
	/// movement can resume. Idle0 is started once, through the isPlayIdleAnimation flag.
	/// </summary>
	private void OnNinjaPlayStop()
	{
		if (!isPlayIdleAnimation && ninjaAnimation.IsPlayAnimation())
		{
			isPlayIdleAnimation = true;
			ninjaAnimation.PlayAnimation("Idle0");
		}
		iTween.Stop(gameObject);
		StopAllCoroutines();
	}
	
	/// <summary>
	/// Waits for Receive0 to end, then spawns steam 6 units in front. A permanent death destroys
	/// the object. A temporary one moves the enemy back to a path end, sinks it to
	/// baseDisapeearHeight and starts RevivalWait.
	/// </summary>
	private void OnNinjaDeath()
	{
		if (!ninjaAnimation.IsPlaying("Receive0"))
		{
			if (deathType == DeathType.DEATH_PERMANENTLY)
			{
				GameObject steamParticle = Instantiate(Resources.Load("Enemy/Particle/EnemySteam")) as GameObject;
				steamParticle.transform.position = myTransform.position + (myTransform.forward * 6);

				Destroy(this.gameObject);
			}
			else
			{
				GameObject steamParticle = Instantiate(Resources.Load("Enemy/Particle/EnemySteam")) as GameObject;
				steamParticle.transform.position = myTransform.position + (myTransform.forward * 6);

				state = NinjaState.RevivalWait;
				revivalWaitCalcTime = 0.0f;
				// Also resets the step counters and isFindEnemy, so the revived enemy starts with
				// a clean sequence.
				SetFirstPositionForEnemy();
				ninjaAnimation.PlayAnimation("Idle0");
	
				Vector3 curPosition = myTransform.position;
				curPosition.y = baseDisapeearHeight;
				myTransform.position = curPosition;
			}
		}
	}

	private void OnNinjaRevivalWait()
	{
		// Counts up to revivalWaitTime seconds, for example 2.0 s, before rising begins.
		revivalWaitCalcTime += Time.deltaTime;

		if (revivalWaitCalcTime > revivalWaitTime)
		{
			controller.enabled = true;
			state = NinjaState.Revival;
		}
	}
	
	/// <summary>
	/// Raises the enemy with the field of view off while y is below 0. Once y reaches 0, it snaps
	/// to the ground, turns the field of view back on and returns to Idle.
	/// </summary>
	private void OnNinjaRevival()
	{
		Vector3 curPosition  = myTransform.position;
	
		if (curPosition.y < 0)
		{
			curPosition.y += deathHeightOffset;
			FovOff();
		}
		else
		{
			curPosition.y = 0;
			FovOn();
			controller.enabled = true;
			state = NinjaState.Idle;
		}

		myTransform.position = curPosition;
	}

	private void OnNinjaNonAction()
	{
		//	nothing
	}
	
	//--------------------------
	// OnCompleteBasedCallback functions
	//--------------------------
	void CompletedMoveToPlayer()
	{
		// iTween oncomplete for the dash MoveTo. Setting dashLevel 2 lets OnNinjaDash wait for
		// Dash1 before attacking.
		hitedFadeEvent.OnFadeEvent();

		ninjaAnimation.PlayAnimation("Dash1");
		state = NinjaState.Dash;
		dashLevel = 2;
	}
	
	//--------------------------
	// Class functions
	//--------------------------
	
	private void SetNewIdleTime()
	{
		// The float Range is inclusive, so with the defaults the idle time falls between 1 and 3
		// seconds.
		idleTime = UnityEngine.Random.Range(idleMinTime, idleMaxTime);
	}

	private void InitIdleState()
	{
		SetNewIdleTime();
		state = NinjaState.Idle;
	}

	
	/// <summary>
	/// Skips a transparent player. The distance is compared squared against the squared radius,
	/// using full positions with height included. The visibility test is done at height 3, or at
	/// 0.1 when the player is sitting. On a sighting, it stops movement, picks the notice state,
	/// reports the discovery and marks this enemy as having found the player.
	/// </summary>
	private void CheckPlayerInFOV()
	{
		if (CharacterManager.Instance().IsTransparentPlayer())
			return;
		
		Vector3 opponentPosition = playerTransform.position;

		Vector3 positionDiff = myTransform.position - opponentPosition;
		
		float distSq = positionDiff.sqrMagnitude;
		if (distSq > fieldOfView.radius * fieldOfView.radius) return;
		
		float opponentY = 3.0f;
		if (CharacterManager.Instance().IsSitStatePlayer())
		{
			opponentY = 0.1f;
		}
		opponentPosition.y = opponentY;
		if (fieldOfView.IsPositionInFieldOfView(opponentPosition, opponentY))
		{	
			iTween.Stop(gameObject);
			StopAllCoroutines();

			// A player seen at ground height 0.1, always the case when sitting, gets a random
			// choice of dash or throw. One seen only at height 3 always gets the throw.
			if (fieldOfView.IsPositionInFieldOfView(opponentPosition, 0.1f))
			{
				int result = Random.Range(0, 2);

				if (result == 0)
					state = NinjaState.Notice;
				else
					state = NinjaState.NoticeThrow;
			}
			else
			{
				state = NinjaState.NoticeThrow;
			}

			isFindEnemy = true;

			characterManager.DiscoveredByEnemy(myTransform.position);

			chasePosition = opponentPosition;
		}
	}

	/// <summary>
	/// forceToSetLastPathPosition wins over forceToSetFirstPathPosition; with neither set, a coin
	/// flip picks the end. isReverse is set so the next walk heads back toward the other end.
	/// </summary>
	public void SetFirstPositionForEnemy()
	{
		if (forceToSetLastPathPosition)
		{
			myTransform.position = pathData[pathData.Length - 1];
			isReverse = true;
		}
		else if (Random.Range(0, 2) == 0 ||  forceToSetFirstPathPosition)
		{
			myTransform.position = pathData[0];
			isReverse = false;
		}
		else
		{
			myTransform.position = pathData[pathData.Length - 1];
			isReverse = true;
		}

		Vector3 eularRotation = new Vector3(0, startYRotation, 0);

		myTransform.eulerAngles = eularRotation;

		noticeStep = 0;
		noticeThrowStep = 0;
		dashLevel = 0;
		throwStep = 0;
		
		isFindEnemy = false;
	}

	public void SetIdleState()
	{
		state = NinjaState.Idle;
		ninjaAnimation.PlayAnimation("Idle0");
	}

	public bool IsFindEnemy()
	{
		return isFindEnemy;
	}

	public void StopEnemyAction()
	{
		// A dying enemy is not stopped, so OnNinjaDeath can still finish.
		if (state == NinjaState.Death) return;

		isPlayIdleAnimation = false;
		state = NinjaState.PlayStop;
	}

	/// <summary>
	/// Stops the enemy's tweens and coroutines and disables the controller. OnNinjaDeath then waits
	/// for Receive0 to finish.
	/// </summary>
	public void Death()
	{
		SoundManager.Instance().EffectSound().PlayDieSound();
		iTween.Stop(gameObject);
		StopAllCoroutines();
		// A dagger still in flight is dropped, so its hit cannot land after the guard is dead.
		iTween.Stop(throwWeapon);
		throwWeapon.active = false;
		deathCheckTime = 0;
		state = NinjaState.Death;
		FovOff();
		ninjaAnimation.PlayAnimation("Receive0");
		controller.enabled = false;
	}
	
	public bool IsAttackValid()
	{
		// Given the enum order, this is true for Death, Revival, RevivalWait and NonAction.
		return state >= NinjaState.Death;
	}

	public Vector3 GetForward()
	{
		return myTransform.forward;
	}

	public void TargetedByPlayer()
	{
		targetedByPlayer.ColorToRed();
	}
	
	public void ReleaseTargeted()
	{
		targetedByPlayer.ColorToBlack();
	}

	public DeathType GetDeathType()
	{
		return deathType;
	}

	private void FovOff()
	{
		// Hides the cone's renderer and disables its component together; FovOn restores both.
		fieldOfView.renderer.enabled = false;
		fieldOfView.enabled = false;
	}

	private void FovOn()
	{
		fieldOfView.renderer.enabled = true;
		fieldOfView.enabled = true;
	}
}
