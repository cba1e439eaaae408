/*
 * Runs a stationary lookout enemy with a state table: FixedUpdate calls the handler for the
 * current ParrotState, and in Idle, Left or Right it first checks for the player unless
 * CharacterManager reports a discovery by the monarch. Idle waits idleTime, then turns left, right
 * or alternately according to parrotLookState, and each turn returns to Idle. A sighting leads
 * through NoticeThrow to Throw, which tweens throwWeapon to the player; the tween's callback
 * CompleteWeaponThrow hits the player. Start leaves it in PlayStop facing the player until
 * SetIdleState restores its starting yaw.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class ParrotScript : MonoBehaviour {

	/// <summary>
	/// Values below NoticeThrow (Idle, Left, Right) are the ones that look for the player.
	/// </summary>
	public enum ParrotState
	{
		Idle,
		Left,
		Right,
		NoticeThrow,
		Throw,
		PlayStop,
		NonAction
	};

	public enum ParrotLook
	{
		FORWARD_LEFT,
		FORWARD_RIGHT,
		LEFT_AND_RIGHT
	};

	private delegate void OnParrotState();


	private HitedFadeEvent hitedFadeEvent;


	private Transform myTransform;
	private Transform playerTransform;
	private CharacterManager characterManager;
	private FieldOfView fieldOfView;

	private NinjaAnimation ninjaAnimation;
	public GameObject throwWeapon;
	public float throwSpeed = 40.0f;

	
	private Dictionary<ParrotState, OnParrotState> parrotStateAction;

	public ParrotState state;
	public ParrotLook parrotLookState;
	private float startYRotation;
	/// <summary>
	/// Seeds beforeParrotState; with LEFT_AND_RIGHT it must be Left or Right, or Idle never chooses
	/// a turn.
	/// </summary>
	public ParrotState firstParrotStateForLeftRight;
	/// <summary>
	/// Inside this distance the player is never detected; 2 means a squared distance below 4.
	/// </summary>
	public float noCheckRange = 2;
	private float waitTime;
	public float idleTime;
	private bool isPlayIdleAnimation;
	private int lastPathIdx;
	private ParrotState beforeParrotState;
	/// <summary>
	/// Seconds each turn holds its side-looking pose before turning back.
	/// </summary>
	public float rotationLookLimitTime = 1.0f;
	private bool isPlayRightAnimation;
	private float rotationCheckTime;
	private int rotationStep;
	private int noticeStep;
	private float noticeTime;

	private float noticeRotationSpeed = 7.0f;
	private float noticeChangeTime1 = 0.93f;
	/// <summary>
	/// Delay between starting Notice1 and throwing.
	/// </summary>
	private float noticeChangeTime2 = 0.05f;

	private bool isFindEnemy;

	



	void Awake() {
		useGUILayout = false;

		myTransform = transform;
		playerTransform = CharacterManager.Instance().transform;
		characterManager = CharacterManager.Instance();

	}

	void Start() {
		ninjaAnimation = GetComponentInChildren<NinjaAnimation>();
		hitedFadeEvent = GetComponent<HitedFadeEvent>();

		parrotStateAction = new Dictionary<ParrotState, OnParrotState>();
		parrotStateAction[ParrotState.Idle] = OnParrotIdle;
		parrotStateAction[ParrotState.Left] = OnParrotLeft;
		parrotStateAction[ParrotState.Right] = OnParrotRight;
		parrotStateAction[ParrotState.NoticeThrow] = OnParrotNoticeThrow;
		parrotStateAction[ParrotState.Throw] = OnParrotThrow;
		parrotStateAction[ParrotState.PlayStop] = OnParrotPlayStop;
		parrotStateAction[ParrotState.NonAction] = OnParrotNonAction;

		fieldOfView = GetComponentInChildren<FieldOfView>();
		iTween.Init (this.gameObject);
		
		InitIdleState();


		StopEnemyAction();
		// Read after Start has run, so SetIdleState can restore this yaw after the bird has turned
		// toward the player.
		startYRotation = myTransform.eulerAngles.y;

		beforeParrotState = firstParrotStateForLeftRight;
	}

	void FixedUpdate() {

		// Once the monarch has discovered the player, this bird stops looking.
		if ((int)state < (int)ParrotState.NoticeThrow && !(CharacterManager.Instance().IsDiscoveredByMonarch() == true)) {
			CheckPlayerInFOV();
		}
		parrotStateAction[state]();
		
	}

	void OnParrotIdle() {
		// The weapon is hidden while idle so it only appears during a throw.
		throwWeapon.active = false;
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
			if (parrotLookState == ParrotLook.FORWARD_RIGHT)
			{
				state = ParrotState.Right;
			}
			else if (parrotLookState == ParrotLook.FORWARD_LEFT)
			{
				state = ParrotState.Left;
			}
			else if (parrotLookState == ParrotLook.LEFT_AND_RIGHT)
			{
				// Alternates sides: a last turn of Left gives Right, and the choice is stored for
				// next time.
				if (beforeParrotState == ParrotState.Left)
				{
					state = ParrotState.Right;
				}
				else if (beforeParrotState == ParrotState.Right)
				{
					state = ParrotState.Left;
				}
				beforeParrotState = state;
			}
		}
	}
	
	void InitIdleState()
	{
		state = ParrotState.Idle;
	}

	public void SetIdleState() {
		
		Vector3 tempVec3 = new Vector3(0, startYRotation, 0);
		myTransform.eulerAngles = tempVec3;

		state = ParrotState.Idle;
		ninjaAnimation.PlayAnimation("Idle0");
		isFindEnemy = false;
		noticeTime = 0.0f;
		waitTime = 0.0f;
		rotationStep = 0;
		rotationCheckTime = 0.0f;
	}

	public bool IsFindEnemy() {
		return isFindEnemy;
	}

	void OnParrotLeft() {
		// Step 0 starts Left0 at half speed, step 1 loops LeftIdle for rotationLookLimitTime, step
		// 2 plays Left1, and step 3 returns to Idle when Left1 ends.
		if (rotationStep == 0)
		{
			ninjaAnimation.PlayAnimation("Left0");
			ninjaAnimation.SetAnimationSpeed(0.5f);
			isPlayRightAnimation = true;
			rotationStep = 1;
			rotationCheckTime = 0.0f;
		}
		else if (rotationStep == 1)
		{
			if (!ninjaAnimation.IsPlaying("LeftIdle")) 
			{
				ninjaAnimation.PlayAnimation("LeftIdle");
			}

			rotationCheckTime += Time.deltaTime;
			if (rotationCheckTime > rotationLookLimitTime)
			{
				rotationStep = 2;
			}
			
		}
		else if (rotationStep == 2)
		{
			ninjaAnimation.PlayAnimation("Left1");
			ninjaAnimation.SetAnimationSpeed(0.5f);
			isPlayRightAnimation = true;
			rotationStep = 3;
		}
		else if (rotationStep == 3)
		{
			if (!ninjaAnimation.IsPlaying("Left1")) 
			{
				state = ParrotState.Idle;
				rotationStep = 0;
			}
		}
	}

	void OnParrotRight() {
		// Mirror of OnParrotLeft with the Right animations.
		if (rotationStep == 0)
		{
			ninjaAnimation.PlayAnimation("Right0");
			ninjaAnimation.SetAnimationSpeed(0.5f);
			isPlayRightAnimation = true;
			rotationStep = 1;
			rotationCheckTime = 0.0f;
		}
		else if (rotationStep == 1)
		{
			if (!ninjaAnimation.IsPlaying("RightIdle")) 
			{
				ninjaAnimation.PlayAnimation("RightIdle");
			}

			rotationCheckTime += Time.deltaTime;
			if (rotationCheckTime > rotationLookLimitTime)
			{
				rotationStep = 2;
			}
			
		}
		else if (rotationStep == 2)
		{
			ninjaAnimation.PlayAnimation("Right1");
			ninjaAnimation.SetAnimationSpeed(0.5f);
			isPlayRightAnimation = true;
			rotationStep = 3;
		}
		else if (rotationStep == 3)
		{
			if (!ninjaAnimation.IsPlaying("Right1")) 
			{
				state = ParrotState.Idle;
				rotationStep = 0;
			}
		}
	}

	void OnParrotNoticeThrow() {
		noticeTime += Time.deltaTime;

		if (noticeStep == 0)
		{
			if (ninjaAnimation.GetPlayAnimationName() != "Notice0")
			{
				// Call GC
				System.GC.Collect();
				Debug.Log("Call System.GC.Collect() in OnParrotNotice");

				FovOff();
				SoundManager.Instance().EffectSound().PlayBirdNoticeSound();
				ninjaAnimation.PlayAnimation("Notice0");
				// Notice0 is started at 0.95 on its timeline rather than from the start.
				ninjaAnimation.SetPlayAnimationTime("Notice0", 0.95f);
				noticeStep = 1;
				noticeTime = 0.0f;
			}
		}
		else if (noticeStep == 1)
		{
			// Faces the player for noticeChangeTime1 seconds, 0.93 by default, before Notice1.
			NpcLookAtPlayer();

			if (noticeTime > noticeChangeTime1)
			{
				ninjaAnimation.PlayAnimation("Notice1");
				noticeStep = 2;
				noticeTime = 0.0f;
			}
		}
		else if (noticeStep == 2)
		{
			if (noticeTime > noticeChangeTime2)
			{
				state = ParrotState.Throw;
				ninjaAnimation.PlayAnimation("Throw0");
				// Throw0 plays at 1.5 times speed once the 0.05 s default of noticeChangeTime2 has
				// passed.
				ninjaAnimation.SetAnimationSpeed(1.5f);
				noticeStep = 0;
				noticeTime = 0.0f;
			}
		}

	}

	public void NpcLookAtPlayer() 
	{
		Vector3 lookingVec3 = playerTransform.position - myTransform.position;
        Vector3 direction = lookingVec3.normalized;
		myTransform.rotation = Quaternion.Lerp(myTransform.rotation, Quaternion.LookRotation(direction), noticeRotationSpeed * Time.deltaTime);
		myTransform.eulerAngles = new Vector3(0, myTransform.eulerAngles.y, 0);
	}

	void OnParrotThrow() {
		
		throwWeapon.active = true;
		Vector3 weaponVec3 = myTransform.position;
		// The weapon starts above the bird at height 3 and travels at that height.
		weaponVec3.y = 3.0f;
		throwWeapon.transform.position = weaponVec3;

		// The target is sampled once, so the weapon flies to where the player stood at the moment
		// of the throw.
		Vector3 targetVec3 = CharacterManager.Instance().myTransform.position;

		iTween.Stop(this.gameObject);
		Hashtable iTweenHash = new Hashtable ();
		iTweenHash.Add ("x", targetVec3.x);
		iTweenHash.Add ("y", 3.0f);
		iTweenHash.Add ("z", targetVec3.z);
		iTweenHash.Add ("speed", throwSpeed);
		iTweenHash.Add ("easetype", iTween.EaseType.linear);
		// When the tween ends, iTween calls CompleteWeaponThrow on this object.
		iTweenHash.Add ("oncomplete", "CompleteWeaponThrow");
		iTweenHash.Add ("oncompletetarget", this.gameObject);
		
		
		iTween.MoveTo(throwWeapon, iTweenHash);
		// Thrown once: the bird waits in NonAction while the weapon flies to the player.
		state = ParrotState.NonAction;
	}

	void CompleteWeaponThrow() {
		// Hides the weapon, plays the hit sound and damages the player; the bird stays in
		// NonAction.
		throwWeapon.active = false;
		SoundManager.Instance().EffectSound().PlayHitedByEnemy();
		CharacterManager.Instance().HitedPlayerByEnemy();
		state = ParrotState.NonAction;
	}

	void OnParrotPlayStop() {
		// In PlayStop the bird keeps turning toward the player each step.
		NpcLookAtPlayer();
	}
	void OnParrotNonAction() {
	}

	void FovOff()
	{
		fieldOfView.renderer.enabled=false;
		fieldOfView.enabled = false;
	}

	void FovOn()
	{
		fieldOfView.renderer.enabled=true;
		fieldOfView.enabled = true;
	}

	public void StopEnemyAction()
	{
		// Clears the timers and rotation step so the next turn or idle wait starts from zero.
		isPlayIdleAnimation = false;

		state = ParrotState.PlayStop;
		noticeTime = 0.0f;
		waitTime = 0.0f;
		rotationStep = 0;
		rotationCheckTime = 0.0f;

		if (ninjaAnimation)
		{
			ninjaAnimation.PlayAnimation("Idle0");
		}
	}

	void CheckPlayerInFOV() {

		
		// The close-range check runs first, so a player next to the bird is never spotted.
		if ((myTransform.position - CharacterManager.Instance().myTransform.position).sqrMagnitude < noCheckRange*noCheckRange)
		{
			return;	
		}

		if (CharacterManager.Instance().IsTransparentPlayer())
		{
			return;
		}
			

		Vector3 targetPos = playerTransform.position;
		if ((myTransform.position - targetPos).sqrMagnitude > fieldOfView.radius*fieldOfView.radius)
		{
			return;	
		}

		float checkHeight = 3.0f;
		// A sitting player is tested at height 0.1 instead of 3.
		if (CharacterManager.Instance().IsSitStatePlayer())
		{
			checkHeight = 0.1f;
		}


		targetPos.y = checkHeight;
		if (fieldOfView.IsPositionInFieldOfView(targetPos, checkHeight)) 
		{
			iTween.Stop(this.gameObject);
			StopAllCoroutines();

			if (fieldOfView.IsPositionInFieldOfView(targetPos, 0.1f))
			{
				state = ParrotState.NoticeThrow;
			}
			else
			{
				state = ParrotState.NoticeThrow;
			}
			isFindEnemy = true;
			characterManager.DiscoveredByEnemy(myTransform.position);
		}

	}

}
