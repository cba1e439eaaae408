/*
 * Drives a path-patrolling enemy through a state table: Start maps each MonarchState to a handler,
 * and FixedUpdate calls the handler for the current state on every physics step. While in Idle or
 * Walk it also tests whether the player is inside the field of view, and a hit moves it through
 * Notice into Attack and then PlayStop. Idle waits a random time, then picks a run of consecutive
 * path nodes, forward or reversed, and starts the WalkToPath coroutine, which returns to Idle at
 * the end. Start leaves the object in PlayStop, so it stays still until SetIdleState is called.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class MonarchScript : MonoBehaviour {

	/// <summary>
	/// The order of these values matters: FixedUpdate looks for the player only below Attack (Idle,
	/// Walk), and IsAttackValid accepts Death and everything after it.
	/// </summary>
	public enum MonarchState
	{
		Idle,
		Walk,
		Attack,
		Notice,
		Death,
		PlayStop,
		NonAction
	};

	public enum DeathType
	{
		DEATH_PERMANENTLY,
		DEATH_TEMPORARY
	};

	private delegate void OnMonarchState();


	private HitedFadeEvent hitedFadeEvent;

	public Transform path; // instance of the Path object; an iTweenPath component

	public float speed; // how fast the GameObject moves along the path

	public float idleMinTime = 1.0f;
	public float idleMaxTime = 3.0f;
	public float rotationSpeed;
	public float noticeRotationSpeed = 7.0f;
	public float walkAnimationSpeed;
	public float noticeChangeTime1 = 0.93f;

	public Texture redTexture;


	public DeathType deathType;
	
	private CharacterController controller;
	private Transform myTransform;
	private Transform playerTransform;
	private CharacterManager characterManager;
	private FieldOfView fieldOfView;
	private string pathName;
	private bool isReverse;
	private Vector3[] pathData;
	private Vector3[] reversePathData;
	private Vector3 chasePosition;
	private NinjaAnimation ninjaAnimation;
	private TargetedByPlayer targetedByPlayer;

	/// <summary>
	/// Filled in Start with one entry per MonarchState value, so the lookup in FixedUpdate always
	/// finds a handler.
	/// </summary>
	private Dictionary<MonarchState, OnMonarchState> monarchStateAction;

	public MonarchState state;
	/// <summary>
	/// Seconds spent in Idle so far; OnMonarchIdle compares it against idleTime and resets it when
	/// a walk starts.
	/// </summary>
	public float waitTime;
	public float idleTime;
	/// <summary>
	/// Written by OnMonarchIdle as the node after the last one walked, but each idle search
	/// recomputes it from the nearest node before using it.
	/// </summary>
	private int lastPathIdx;
	
	
	private bool isPlayIdleAnimation;
	private float noticeTime;
	private int noticeStep;

	public float deathCheckTime;
	
	private bool isFindEnemy;

	public bool forceToSetFirstPathPosition;
	public bool forceToSetLastPathPosition;

	public float startYRotation;


	void Awake() {
		useGUILayout = false;

		myTransform = transform;
		playerTransform = CharacterManager.Instance().transform;
		characterManager = CharacterManager.Instance();
		targetedByPlayer = GetComponentInChildren<TargetedByPlayer>();

	}

	void Start() {
		ninjaAnimation = GetComponentInChildren<NinjaAnimation>();
		hitedFadeEvent = GetComponent<HitedFadeEvent>();

		monarchStateAction = new Dictionary<MonarchState, OnMonarchState>();
		monarchStateAction[MonarchState.Idle] = OnMonarchIdle;
		monarchStateAction[MonarchState.Walk] = OnMonarchWalk;
		monarchStateAction[MonarchState.Attack] = OnMonarchAttack;
		monarchStateAction[MonarchState.Notice] = OnMonarchNotice;
		monarchStateAction[MonarchState.Death] = OnMonarchDeath;
		monarchStateAction[MonarchState.PlayStop] = OnMonarchPlayStop;
		monarchStateAction[MonarchState.NonAction] = OnMonarchNonAction;
		
		fieldOfView = GetComponentInChildren<FieldOfView>();
		iTween.Init (this.gameObject);
		
		pathName = path.GetComponent<iTweenPath>().pathName;
		// Both node arrays come from the named iTweenPath, and the walker starts on the first
		// forward node.
		pathData = iTweenPath.GetPath(pathName);
		reversePathData = iTweenPath.GetPathReverse(pathName);
		
		Vector3 tempVec3 = (Vector3)pathData[0];
		myTransform.position = tempVec3;
		
		InitIdleState();
		controller = GetComponent<CharacterController>();

		// This overrides the Idle state that InitIdleState just set, so the call above only rolls
		// idleTime.
		StopEnemyAction();
	}

	void FixedUpdate() {

		// Casting to int means only Idle (0) and Walk (1) run the player check.
		if ((int)state < (int)MonarchState.Attack) {
			CheckPlayerInFOV();
		}
		monarchStateAction[state]();

	}

	/// <summary>
	/// Visits each node of pathData_ in order while holding the starting height, then returns to
	/// Idle with a fresh idle time.
	/// </summary>
	IEnumerator WalkToPath(Vector3[] pathData_)
	{
		state = MonarchState.Walk;
		ninjaAnimation.PlayAnimation("Walk0");
		Vector3 myTempPosition = myTransform.position;
		float baseHeight = myTransform.position.y;
		yield return new WaitForSeconds(0.01f);

		for (int i=0; i < pathData_.Length; i++)
		{
			Vector3 targetPosition = pathData_[i];
			// The walker stays at baseHeight, so a node is reached by its distance on the ground.
			targetPosition.y = baseHeight;
			// 5.29 is 2.3 squared, so a node counts as reached within 2.3 units on the ground
			// plane.
			while ((targetPosition - myTransform.position).sqrMagnitude > 5.29f)
			{
				ninjaAnimation.SetAnimationSpeed(walkAnimationSpeed);
				yield return new WaitForSeconds(0.01f);

				Vector3 direction = (targetPosition - myTransform.position).normalized;

				myTransform.rotation = Quaternion.Lerp(myTransform.rotation, Quaternion.LookRotation(direction), rotationSpeed * Time.deltaTime);
				myTransform.eulerAngles = new Vector3(0, myTransform.eulerAngles.y, 0);

				
				// The step follows the current facing, not the line to the node, so the walker
				// curves toward each node as the rotation catches up.
				Vector3 forward = myTransform.TransformDirection(Vector3.forward);
				direction = forward * speed;
				direction.y = 0;
				
				controller.enabled = true;
	
				controller.Move(direction * Time.deltaTime);
				// The CharacterController may shift the height; it is forced back to baseHeight
				// after every move.
				myTempPosition = myTransform.position;
				myTempPosition.y = baseHeight;
				myTransform.position = myTempPosition;
			}
		}
		InitIdleState();
	}

	void OnMonarchIdle() {
		controller.enabled = true;
		FovOn();
		
		if (!isPlayIdleAnimation)
		{
			ninjaAnimation.PlayAnimation("Idle0");
			isPlayIdleAnimation = true;
		}
		waitTime += Time.deltaTime;
		if (waitTime > idleTime)
		{
			isPlayIdleAnimation = false;
			waitTime = 0.0f;

			// The int overload of Random.Range excludes its upper bound, so this is 0 (forward
			// path) or 1 (reversed path).
			int rotationType = UnityEngine.Random.Range(0, 2);
			if (rotationType == 0)
			{
				int pathNum = pathData.Length;
				// A walk covers 1 to pathNum-1 nodes. Example: 5 nodes, nearest node 3, moveTile 4
				// gives indices 3, 4, 0, 1 and lastPathIdx 2.
				int moveTile = UnityEngine.Random.Range(1, pathNum);
				
				Vector3[] tempVec3 = new Vector3[moveTile];
				int endTile = 0;
				int nowLoc1 = -1;
				float nowMinNum1 = 100000.0f;
				// Picks the node nearest the current position by squared distance, starting from a
				// bound of 100000.
				for (int i=0; i < pathNum; i++)
				{
					if ((myTransform.position - pathData[i]).sqrMagnitude < nowMinNum1)
					{
						nowLoc1 = i;
						nowMinNum1 = (myTransform.position - pathData[i]).sqrMagnitude;
					}
				}
				lastPathIdx = nowLoc1;
				for (int i=0; i < moveTile; i++)
				{
					int nowPos = i + lastPathIdx;
					// Wraps past the end of the array, so a walk can pass from the last node to
					// the first.
					if (nowPos >= pathNum)
					{
						nowPos -= pathNum;
					}
					tempVec3[i] = pathData[nowPos];
					endTile = nowPos;
				}
				lastPathIdx = endTile + 1;
				if (lastPathIdx >= pathNum)
				{
					lastPathIdx -= pathNum;
				}
				StartCoroutine (WalkToPath(tempVec3));
			}
			else
			{
				int pathNum = pathData.Length;
				int moveTile = UnityEngine.Random.Range(1, pathNum);
				
				Vector3[] tempVec3 = new Vector3[moveTile];
				int endTile = 0;
				int nowLoc1 = -1;
				float nowMinNum1 = 100000.0f;
				for (int i=0; i < pathNum; i++)
				{
					if ((myTransform.position - reversePathData[i]).sqrMagnitude < nowMinNum1)
					{
						nowLoc1 = i;
						nowMinNum1 = (myTransform.position - reversePathData[i]).sqrMagnitude;
					}
				}
				lastPathIdx = nowLoc1;
				for (int i=0; i < moveTile; i++)
				{
					int nowPos = i + lastPathIdx;
					if (nowPos >= pathNum)
					{
						nowPos -= pathNum;
					}
					tempVec3[i] = reversePathData[nowPos];
					endTile = nowPos;
				}
				lastPathIdx = endTile + 1;
				if (lastPathIdx >= pathNum)
				{
					lastPathIdx -= pathNum;
				}
				StartCoroutine (WalkToPath(tempVec3));

			}
			// This flips on every walk; the direction chosen above comes from rotationType, not
			// from this flag.
			isReverse = !isReverse;
		}
	}

	void OnMonarchWalk() {
	}
	
	void OnMonarchAttack() {

		// Once Attack0 has finished, the discovery is reported and the enemy parks in PlayStop.
		if (!ninjaAnimation.IsPlaying("Attack0")) 
		{
			CharacterManager.Instance().DiscoveredByMonarch();
			state = MonarchState.PlayStop;
		}
	
	}

	void OnMonarchNotice() {
		noticeTime += Time.deltaTime;

		// Three steps over several frames: start Notice0, face the player until noticeChangeTime1
		// passes, then wait for Notice1 to end before attacking.
		if (noticeStep == 0)
		{
			if (ninjaAnimation.GetPlayAnimationName() != "Notice0")
			{
				// Call GC
				System.GC.Collect();
				Debug.Log("Call System.GC.Collect() in OnMonarchNotice");

				FovOff();
				SoundManager.Instance().EffectSound().PlayNoticeSound();
				ninjaAnimation.PlayAnimation("Notice0");
				noticeStep = 1;
				noticeTime = 0.0f;
			}
		}
		else if (noticeStep == 1)
		{
			// This calls the CharacterManager method, not this class's NpcLookAtPlayer.
			CharacterManager.Instance().NpcLookAtPlayer();

			if (noticeTime > noticeChangeTime1)
			{
				SoundManager.Instance().EffectSound().PlayNoticeMonarchSound();
				ninjaAnimation.PlayAnimation("Notice1");
				noticeStep = 2;
			}
		}
		else if (noticeStep == 2)
		{
			if (!ninjaAnimation.IsPlaying("Notice1")) 
			{
				state = MonarchState.Attack;
				ninjaAnimation.PlayAnimation("Attack0");
				// Resetting the step lets a later notice start again from step 0.
				noticeStep = 0;
			}
		}

	}

	public void NpcLookAtPlayer() 
	{
		// Turns toward the player on yaw only, by a lerp fraction of noticeRotationSpeed times
		// deltaTime each call.
		Vector3 lookingVec3 = playerTransform.position - myTransform.position;
        Vector3 direction = lookingVec3.normalized;
		myTransform.rotation = Quaternion.Lerp(myTransform.rotation, Quaternion.LookRotation(direction), noticeRotationSpeed * Time.deltaTime);
		myTransform.eulerAngles = new Vector3(0, myTransform.eulerAngles.y, 0);
	}

	void OnMonarchDeath() {
		// Waits for Receive0 to finish, then leaves a steam effect 3 units in front and destroys
		// the object; deathType is not read here.
		if (!ninjaAnimation.IsPlaying("Receive0")) {
			GameObject effect = Instantiate(Resources.Load("Enemy/Particle/EnemySteam")) as GameObject;
			effect.transform.position = myTransform.position + (myTransform.forward * 3.0f);
			Destroy(gameObject);
		}

	}

	void OnMonarchPlayStop() {
	}
	void OnMonarchNonAction() {
	}



	void CheckPlayerInFOV() {
		if (CharacterManager.Instance().IsTransparentPlayer())
		{
			return;
		}

		Vector3 targetPos = playerTransform.position;
		// Compares squared distances so no square root is needed; a player outside the radius
		// skips the cone test.
		if ((myTransform.position - targetPos).sqrMagnitude > fieldOfView.radius*fieldOfView.radius)
		{
			return;	
		}

		float checkHeight = 3.0f;
		if (CharacterManager.Instance().IsSitStatePlayer())
		{
			// A sitting player is tested at height 0.1 instead of 3.
			checkHeight = 0.1f;
		}
		
		
		targetPos.y = checkHeight;

		if (fieldOfView.IsPositionInFieldOfView(targetPos, checkHeight)) 
		{
			// Stopping tweens and coroutines halts any WalkToPath in progress before the state
			// changes.
			iTween.Stop(this.gameObject);
			StopAllCoroutines();
			state = MonarchState.Notice;
			isFindEnemy = true;
			characterManager.DiscoveredByEnemy(myTransform.position);
		}

	}

	public void SetFirstPositionForEnemy()
	{
		// forceToSetLastPathPosition wins over forceToSetFirstPathPosition; with neither flag set,
		// the end is a coin flip.
		if (forceToSetLastPathPosition)
		{
			myTransform.position = pathData[pathData.Length-1];
			isReverse = true;	
		}
		else if (UnityEngine.Random.Range(0, 2) == 0 || forceToSetFirstPathPosition)
		{
			myTransform.position = pathData[0];
			isReverse = false;	
		}
		else
		{
			myTransform.position = pathData[pathData.Length-1];
			isReverse = true;
		}
		Vector3 tempVec3 = new Vector3(0, startYRotation, 0);
		myTransform.eulerAngles = tempVec3;

		noticeStep = 0;
		isFindEnemy = false;
	}

	public void SetIdleState() {
		state = MonarchState.Idle;
		ninjaAnimation.PlayAnimation("Idle0");
	}

	public bool IsFindEnemy() {
		return isFindEnemy;
	}

	public void StopEnemyAction()
	{
		// A dead enemy ignores this, so the death sequence cannot be replaced by PlayStop.
		if (state == MonarchState.Death) {
		
			return;
		}
		isPlayIdleAnimation = false;
		
		state = MonarchState.PlayStop;

		// ninjaAnimation is assigned only in Start, so this guards calls made before Start.
		if (ninjaAnimation)
		{
			ninjaAnimation.PlayAnimation("Idle0");
		}
		
		iTween.Stop(this.gameObject);
		StopAllCoroutines();
	
	}

	public void Death() {
		SoundManager.Instance().EffectSound().PlayMonarchDieSound();
		// Stops any walk so it cannot move the body while Receive0 plays.
		iTween.Stop(this.gameObject);
		StopAllCoroutines();
		state = MonarchState.Death;
		
		FovOff();
		ninjaAnimation.PlayAnimation("Receive0");
		controller.enabled = false;
	}

	public bool IsAttackValid() {

		// True for Death, PlayStop and NonAction.
		return (int)state >= (int)MonarchState.Death;
	}
	
	void SetNewIdleTime()
	{
		// The float overload of Random.Range returns a value between idleMinTime and idleMaxTime.
		idleTime = UnityEngine.Random.Range(idleMinTime, idleMaxTime);
	}
	
	void InitIdleState()
	{
		SetNewIdleTime();
		state = MonarchState.Idle;
	}

	public void TargetedByPlayer()
	{
		targetedByPlayer.ColorToRed();
	}

	public void ReleaseTargeted()
	{
		targetedByPlayer.ColorToBlack();
	}

	void FovOff()
	{
		// Hides the cone's renderer as well as disabling the component.
		fieldOfView.renderer.enabled=false;
		fieldOfView.enabled = false;
	}
	
	void FovOn()
	{
		fieldOfView.renderer.enabled=true;
		fieldOfView.enabled = true;
	}

}
