/*
 * Drives a touch-controlled player character as a state machine: FixedUpdate runs the handler
 * mapped to the current NinjaState each physics step, and the handlers advance animations and
 * switch states. Touches come in through TouchBegan, TouchMoved and TouchEnded, which collect map
 * points into posList; TouchEnded then either toggles sitting on a short tap or starts the
 * WalkToPath coroutine, which steers the CharacterController through those points. Attacks, trap
 * hits and discovery by enemies stop the walk, freeze the enemies found by tag in Start and block
 * touches. Trap hits and discoveries then return the player to playerStartPos through the Respawn
 * state. Timed shop items set flags such as iron body and fast shoes, which the hit, steam and
 * speed code reads.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class CharacterManager : MonoBehaviour
{
	// Camera
	public Camera ActionCamera;
	public Camera AttackCamera;

	/// <summary>
	/// Respawn point used by SetStartPosAndRotation after a hit, a trap or a monarch discovery;
	/// SetNewStartPos can replace it during play.
	/// </summary>
	public Transform playerStartPos; 
	public GameObject moveTargetPositionObject;
	public Transform myTransform;
	public Transform ninjaMesh;
	public Transform enemyAttackPosition;
	public GameObject steam; 	
	public Texture2D deathFlash;


	/// <summary>
	/// Units per second handed to WalkToPath for a standing walk; addSpeed is added on top while
	/// fast shoes are on.
	/// </summary>
	public float moveSpeed = 20.0f;
	/// <summary>
	/// Used instead of moveSpeed whenever state is SitBegin or later in the enum order.
	/// </summary>
	public float sitMoveSpeed = 3.5f;
	private float rotationSpeed = 25.0f;
	public float walkAnimationSpeed = 2.0f;
	public float sitWalkAnimationSpeed = 1.5f;

	public float collisionSideGap = 1.0f;
	public float collisionRayRadius = 1.5f;
	public float collisionRadius = 10.0f;
	/// <summary>
	/// TouchEnded uses this two ways: as is, against a squared distance for the tap test, and
	/// squared for the walk test. With 1.5, a release within about 1.22 units of the first touch
	/// can be a tap, and a walk starts only when the release point is more than 1.5 units (2.25
	/// squared) from the player.
	/// </summary>
	public float touchNoActionRange = 1.5f;	// idle -> sitidle, situp
	/// <summary>
	/// TouchBegan resets this to zero and TouchMoved adds each call's delta time, so it holds how
	/// long the drag has run; TouchEnded compares it with sitLimitTime to tell a tap from a drag.
	/// </summary>
	public float sitTime = 0.2923177f;
	/// <summary>
	/// In degrees; PlayAttack turns the attack camera on only when the player's and the target's
	/// forward vectors are closer than this.
	/// </summary>
	public float criticalAngle = 30.0f;
	private float sitLimitTime = 0.2f;
	/// <summary>
	/// Height added to the ray origin in IsCollision so the rays run above the ground plane.
	/// </summary>
	public float collisionRayOffset = 0.5f;

	/// <summary>
	/// Set by PlayAttack and read by OnNinjaAttack for the range check against attackValidLength.
	/// </summary>
	private GameObject targetObject;
	
	private MoveTargetPosition moveTargetPosition;
	private NinjaAnimation ninjaAnimation;
	private SelectedCharacter selectedCharacter;
	private FollowCharacter followCharacter;
	private ChangePlayerShader changePlayerShader;
	
	private CharacterController controller;

	public bool useActionCamera = false;
	public bool dontNeedToSteamOn = false;

	public Renderer swordLine;
	
	private ScaleEventForExclamationMark scaleEventForExclamationMark;
	private ScaleEventForMiss scaleEventForMiss;
			
	private Camera GameCamera;
	
	private GameObject[] staticCollisionObjects;
	private GameObject[] dynamicCollisionObjects;
	private GameObject[] mapCollisionObjects;
	private GameObject[] enemyObjects;
	private GameObject[] birdObjects;
	private GameObject[] parrotObjects;
	private GameObject[] stoneObjects;
	
	
	/// <summary>
	/// The point WalkToPath currently steers toward; IsCollision also reads it to aim its rays.
	/// </summary>
	private Vector3 targetPosition;
	/// <summary>
	/// Map point under the finger when the touch began; TouchEnded compares the release point with
	/// it to detect a tap.
	/// </summary>
	private Vector3 firstTouchPosition;
	/// <summary>
	/// Set by OnStartForMoveToCharacter and cleared by MoveStopCharacter,
	/// OnCompleteForMoveToCharacter and InitCharacterState; MoveStopCharacter does nothing while it
	/// is false.
	/// </summary>
	private bool isMoving = false;	// 현재 움직이고 있는거.
	/// <summary>
	/// Splits OnNinjaAttack into two phases: false while the opening animation plays and the hit is
	/// still to be resolved, true while the follow-up animation plays out.
	/// </summary>
	private bool attackFinished = false;

	/// <summary>
	/// Idle timer; OnNinjaIdle picks a new idle animation once it passes 2 s, so setting it to 10
	/// or 3.5 makes the change happen on the next step.
	/// </summary>
	private float time;

	/// <summary>
	/// Filled in Start with one handler for each of the 13 NinjaState values; FixedUpdate indexes
	/// it with state, so a new state needs an entry here or the lookup throws.
	/// </summary>
	private Dictionary<NinjaState, OnNinjaState> ninjaStateAction;
	
	private NinjaState state = NinjaState.Idle;

	/// <summary>
	/// Counts finished respawns since Start; the 5th and the 10th unlock achievements in
	/// OnNinjaRespawn.
	/// </summary>
	private int outCnt = 0;
	
	/// <summary>
	/// Seconds since the last footstep sound; WalkToPath sets it to 100 so the first step sounds at
	/// once.
	/// </summary>
	private float walkCheckTime = 0.0f;
	private float walkSoundPlaytime = 0.35f;
	private float sitWalkSoundPlayTime = 0.33f;
	
	private int walkSoundIndex = 0;

	private bool stopWalkSound = false;
	/// <summary>
	/// True until GameStart; meanwhile TouchBegan ignores touches and OnNinjaIdle leaves the steam
	/// on.
	/// </summary>
	private bool waitGameStart = true;

	/// <summary>
	/// Either 0 or 2; OnNinjaAttack plays "Attack" + attackIdx and then "Attack" + (attackIdx + 1),
	/// so the pairs are Attack0/Attack1 and Attack2/Attack3.
	/// </summary>
	private int attackIdx;

	/// <summary>
	/// While true, TouchBegan and PlayAttack return early; discovery, traps and respawn set it, and
	/// OnNinjaIdle clears it when its 2 s timer fires.
	/// </summary>
	private bool noActionModeOn = false;
	/// <summary>
	/// TouchBegan clears this when a touch interrupts a standing walk, so the tap that halts the
	/// walk does not also make the ninja sit.
	/// </summary>
	private bool canSitBegin = true;

	/// <summary>
	/// Last point added to posList; TouchMoved measures the spacing of new points from it.
	/// </summary>
	private Vector3 lastInsertPos = new Vector3();
	/// <summary>
	/// While true, all three touch handlers clear posList and return at once.
	/// </summary>
	private bool ignoreAllTouchEvent = false;

	/// <summary>
	/// Largest distance from player to target at which a strike lands; beyond it the miss marker is
	/// shown instead.
	/// </summary>
	public float attackValidLength = 4.5f;
	
	private float discoveredCheckTime = 0.0f;
	/// <summary>
	/// Seconds the DiscoveredByMonarch state lasts before the respawn, compared against
	/// discoveredCheckTime.
	/// </summary>
	private float discoveredLimitTime;
	
	/// <summary>
	/// Gate for adding points in TouchMoved and TouchEnded; InitTrail sets it back to true.
	/// </summary>
	private bool canMakePosList = true;
	
	/// <summary>
	/// The finger's trail of map points; WalkToPath walks a copy of it and skips its first two
	/// points.
	/// </summary>
	private List<Vector3> posList = new List<Vector3>();

	/// <summary>
	/// While set, HitByTrap does nothing; a trap hit or a monarch discovery sets it and
	/// OnNinjaRespawn clears it.
	/// </summary>
	private bool isHitedByTrap = false;
	
	/// <summary>
	/// The sword line's alpha drops by fadeInOutSpeed × 0.01 each frame: with 4 that is 0.04, so it
	/// fades from 1 to 0 in 25 frames.
	/// </summary>
	private float fadeInOutSpeed = 4.0f;
	
	/// <summary>
	/// PlayAttack looks these up in the order PathFollow, ZiScript, BirdScript, MonarchScript and
	/// stops at the first one found; OnNinjaAttack checks them in the same order.
	/// </summary>
	private PathFollow attackTargetPathFollow;
	private ZiScript attackTargetZiScript;
	private BirdScript attackTargetBirdScript;
	private MonarchScript attackTargetMonarchScript;
	private ObjectType objectType;
	
	/// <summary>
	/// While set, TouchEnded trims posList with FindBestStartPos before starting the walk.
	/// </summary>
	private bool isInEscalater = false;
	
	private bool isTransparentPlayer = false;
	/// <summary>
	/// Makes HitByTrap return false and SteamOn do nothing; set by iron body and unbeatable items.
	/// </summary>
	private bool isIronBody = false;
	/// <summary>
	/// Read by MoveToTarget, which adds 10 to the standing speed or 3.5 to the sitting speed while
	/// it is set.
	/// </summary>
	private bool isFastShoes = false;
	
	/// <summary>
	/// Added to the speed on every WalkToPath step, so a change here takes effect mid-walk;
	/// StopFastShoes zeroes it.
	/// </summary>
	public float addSpeed = 0.0f;
	
	/// <summary>
	/// Squared distance at which an intermediate waypoint counts as reached: 5.29 is 2.3 squared,
	/// so points are passed within 2.3 units.
	/// </summary>
	public float walkGap = 5.29f;

	/// <summary>
	/// Effect parented to the player for the current power-up.
	/// </summary>
	private GameObject itemParticle;	
	
	/// <summary>
	/// Timed shop item that FixedUpdate counts down; null when none is active.
	/// </summary>
	private ParentItem useItem = null;
	
	private static CharacterManager s_Instance = null;	// Singleton

	/// <summary>
	/// Finds the scene's component or, failing that, creates a GameObject carrying one, and calls
	/// Start directly so the tagged object lists and the state map exist before first use. Unity
	/// still calls Start itself later, so Start's body may run more than once and must stay safe to
	/// repeat.
	/// </summary>
	public static CharacterManager Instance()
	{
		if(s_Instance == null)
		{
			s_Instance = FindObjectOfType(typeof(CharacterManager)) as CharacterManager;
			if(s_Instance)
				s_Instance.Start();
		}

		if(s_Instance == null)
		{
			GameObject go = new GameObject("CharacterManager");
			s_Instance = go.AddComponent(typeof(CharacterManager)) as CharacterManager;
			s_Instance.Start();
		}

		return s_Instance;
	}

	/// <summary>
	/// Drops the cached instance at quit so the next Instance call searches the scene again.
	/// </summary>
	void OnApplicationQuit()
	{
		s_Instance = null;
	}

	/// <summary>
	/// Caches the components this class drives, from its children, the move-target object and the
	/// main camera; followCharacter expects the main camera to carry a FollowCharacter.
	/// </summary>
	void Awake()
	{
		useGUILayout = false;		// 1 draw call let down

		myTransform = transform;
		
		moveTargetPosition = moveTargetPositionObject.GetComponent<MoveTargetPosition>();
		selectedCharacter = GetComponentInChildren<SelectedCharacter>();
		followCharacter = Camera.mainCamera.gameObject.GetComponent<FollowCharacter>();
		scaleEventForExclamationMark = GetComponentInChildren<ScaleEventForExclamationMark>();
		scaleEventForMiss = GetComponentInChildren<ScaleEventForMiss>();
		controller = GetComponent<CharacterController>();
		changePlayerShader = GetComponentInChildren<ChangePlayerShader>();
		
		InitExitSet();
		
	}

	/// <summary>
	/// Collects the tagged scene objects once, so objects spawned later with these tags are not
	/// seen here.
	/// </summary>
	void Start()
	{
		outCnt = 0;
		
		ninjaAnimation = GetComponentInChildren<NinjaAnimation>();
		ninjaMesh = ninjaAnimation.transform;

		GameCamera = Camera.main;
		
		// Objects destroyed later stay in these arrays as destroyed Unity objects, which is why
		// the loops over them skip entries where !obj holds.
		staticCollisionObjects = GameObject.FindGameObjectsWithTag("StaticCollisionObject");
		dynamicCollisionObjects = GameObject.FindGameObjectsWithTag("DynamicCollisionObject");
		mapCollisionObjects = GameObject.FindGameObjectsWithTag("MapCollisionObject");
		enemyObjects = GameObject.FindGameObjectsWithTag("EnemyObject");
		stoneObjects = GameObject.FindGameObjectsWithTag("StoneObject");
		birdObjects = GameObject.FindGameObjectsWithTag("BirdEnemyObject");
		parrotObjects = GameObject.FindGameObjectsWithTag("ParrotEnemyObject");
		
		iTween.Init(gameObject);

		ninjaStateAction = new Dictionary<NinjaState, OnNinjaState>();
		ninjaStateAction[NinjaState.Idle] = OnNinjaIdle;
		ninjaStateAction[NinjaState.Walk] = OnNinjaWalk;
		ninjaStateAction[NinjaState.SitBegin] = OnNinjaSitBegin;
		ninjaStateAction[NinjaState.SitIdle] = OnNinjaSitIdle;
		ninjaStateAction[NinjaState.SitWalk] = OnNinjaSitWalk;
		ninjaStateAction[NinjaState.SitUp] = OnNinjaSitUp;
		ninjaStateAction[NinjaState.Attack] = OnNinjaAttack;
		ninjaStateAction[NinjaState.Hited] = OnNinjaHited;
		ninjaStateAction[NinjaState.Discovered] = OnNinjaDiscovered;
		ninjaStateAction[NinjaState.FinishIdle] = OnNinjaFinishIdle;
		ninjaStateAction[NinjaState.Respawn] = OnNinjaRespawn;
		ninjaStateAction[NinjaState.HitByTrap] = OnNinjaHitByTrap;
		ninjaStateAction[NinjaState.DiscoveredByMonarch] = OnNinjaDiscoveredByMonarch;

		// The stage starts frozen: enemies stopped and touches ignored until GameStart lifts both.
		StopAllEnemys();
		SetIgnoreAllTouchEvent(true);
		// The cast requires the player's collider to be a CapsuleCollider; its 3.5 radius is also
		// what IsTouchedCharacter's ray must hit.
		CapsuleCollider capsuleCollider = (CapsuleCollider)collider;
		capsuleCollider.radius = 3.5f;
		
		if(!dontNeedToSteamOn)
		{
			SteamOn();	
		}
		
	}
	
	public void SetPlayerStartPos()
	{
		myTransform.position = playerStartPos.position;
	}

	/// <summary>
	/// Inside FixedUpdate, Time.deltaTime returns the fixed timestep, so the timers in every state
	/// handler advance by that amount per call.
	/// </summary>
	void FixedUpdate()
	{
		ninjaStateAction[state]();
		
		// The item's time runs here, not in a coroutine, since a catch or a hit stops them all.
		if(useItem != null)
		{
			// When the remaining time reaches zero or below, EndUseItem runs once and the slot is
			// freed; a 5 s item ends after 5 s of scaled game time.
			useItem.SetTime(useItem.GetTime() - Time.deltaTime);
			if(useItem.GetTime() <= 0.0f)
			{
				useItem.EndUseItem();
				useItem = null;
			}
		}
		
		// Keeps only the yaw, zeroing pitch and roll every step so moves and LookAt leave the
		// ninja upright.
		Vector3 eulerAngle = new Vector3(0.0f, myTransform.eulerAngles.y, 0.0f);
		myTransform.eulerAngles = eulerAngle;
	}
	
	private void CheckForCollision()
	{
	}
	
	/// <summary>
	/// Reports whether short rays cast toward targetPosition hit a nearby object from the static,
	/// dynamic or map collision lists, checked in that order.
	/// </summary>
	private bool IsCollision()
	{
		Vector3[] originCapsulePosition = { 
																myTransform.position,
																myTransform.position + myTransform.right * collisionSideGap,
																myTransform.position + -myTransform.right * collisionSideGap
															};

		Vector3 originRayPosition =myTransform.position;
		Vector3 originPosition = originRayPosition;
		originPosition.y += collisionRayOffset;
		// The ray origin starts one gap to the left; IsCollisionWithPlayer steps it right by 0, 1
		// and 2 gaps, so with a gap of 1 the rays start at offsets −1, 0 and +1.
		originPosition += -myTransform.right * collisionSideGap;

		Vector3 dir = (targetPosition - originRayPosition).normalized;
		dir.y = 0.0f;

		if(IsCollisionWithPlayer(ref staticCollisionObjects, originRayPosition, originPosition, dir, true))
			return true;
		
		if(IsCollisionWithPlayer(ref dynamicCollisionObjects, originRayPosition, originPosition, dir, true))
			return true;		

		if(IsCollisionWithPlayer(ref mapCollisionObjects, originRayPosition, originPosition, dir, false))
			return true;
		
		return false;
	}

	/// <summary>
	/// Skips objects farther than collisionRadius (compared squared: 10 gives 100), casts three
	/// parallel rays of length collisionRayRadius at each remaining one and returns true on the
	/// first hit.
	/// </summary>
	private bool IsCollisionWithPlayer(ref GameObject[] collisionObjects, Vector3 myPosition, Vector3 originPosition, Vector3 dir, bool needRadiusCheck)
	{
		Vector3 dirVec = myTransform.right;
		float collisionRadiusPow = collisionRadius * collisionRadius;
				
		foreach(GameObject obj in collisionObjects)
		{
			if((obj.transform.position - myPosition).sqrMagnitude > collisionRadiusPow)
				continue;

			for(int i = 0; i < 3; i++)
			{
				Vector3 putOriginPosition = originPosition + dirVec * collisionSideGap * i;
				Ray ray = new Ray(putOriginPosition, dir);
				Debug.DrawLine(putOriginPosition, putOriginPosition + ray.direction * collisionRayRadius);
				
				RaycastHit info;

				if(obj.collider.Raycast(ray, out info, collisionRayRadius))
				{
					return true;
				}
			}
		}
		
		return false;
	}
	
	/// <summary>
	/// Halts a walk by stopping iTween and every coroutine on this component, including WalkToPath
	/// and a running sword-line fade, then sets time to 10 so the idle animation changes on the
	/// next step.
	/// </summary>
	public void MoveStopCharacter()
	{
		if(!isMoving)
			return;

		isMoving = false;
		iTween.Stop(gameObject);
		StopAllCoroutines();
		time = 10.0f;
		
		// Enum order decides the fallback: Idle, Walk and Attack come before SitBegin and return
		// to Idle; SitBegin and every later state go to SitIdle.
		if((int)state < (int)NinjaState.SitBegin)
		{
			SetNinjaState(NinjaState.Idle);
		}
		else if((int)state >= (int)NinjaState.SitBegin)
		{
			SetNinjaState(NinjaState.SitIdle);
		}
	}

	/// <summary>
	/// Respawn sequence: flash the screen, move to pos, reset scale and markers, play Respawn0 and
	/// enter Respawn, then reset enemies and stones; OnNinjaRespawn finishes once the animation
	/// ends.
	/// </summary>
	void SetStartPosAndRotation(Vector3 pos, Quaternion rotation)
	{		
		iTween.CameraFadeAdd(deathFlash, 1);
		// Fades to 0.6 in 0.05 s, then back to 0 over 1.6 s starting after a 0.05 s delay, so the
		// flash peaks just as the fade-out begins.
		iTween.CameraFadeTo(iTween.Hash("amount", 0.6, "time", 0.05f));
		iTween.CameraFadeTo(iTween.Hash("amount", 0, "time", 1.6f, "delay", 0.05f, "easetype", "linear"));
		
		iTween.Stop(gameObject);
		
		myTransform.position = pos;
		myTransform.rotation = rotation;
		
		myTransform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
		
		scaleEventForExclamationMark.InitScale();
		followCharacter.CompleteZoomModeProcess();
		
		SoundManager.Instance().EffectSound().PlaySmogSound();
		
		HideSwordLine();
		
		ninjaAnimation.PlayAnimation("Respawn0");
		SetNinjaState(NinjaState.Respawn);
		SteamOn();
		
		PlayAllEnemys();
		PlayAllStones();
		
	}

	/// <summary>
	/// Every state change also recolors the selection marker, so state should be set through here.
	/// </summary>
	public void SetNinjaState(NinjaState ninjaState)
	{
		state = ninjaState;
		selectedCharacter.ChangeColor();
	}
	
	private NinjaState GetNinjaState()
	{
		return state;
	}
	
	/// <summary>
	/// Shows the selection marker when the ray hits the player's collider within 1000 units and
	/// hides it otherwise, then returns SelectedCharacter's own selected flag.
	/// </summary>
	public bool IsTouchedCharacter(Ray ray)
	{
		RaycastHit hit;
		if(collider.Raycast(ray, out hit, 1000.0f))
		{
			selectedCharacter.Show();
		}
		else
		{
			selectedCharacter.Hide();
		}
		
		return selectedCharacter.IsSelected();
	}

	/// <summary>
	/// Ignored unless the character is selected; starts WalkToPath along posList at a speed chosen
	/// by posture. Standing with fast shoes gives 20 + 10 = 30 units/s, sitting with them 3.5 + 3.5
	/// = 7.
	/// </summary>
	public void MoveToTarget(Vector3 targetPosition_)
	{
		if(!IsSelectedCharacter())
			return;

		iTween.Stop(gameObject);

		Vector3[] path = new Vector3[2];
		path[0] = myTransform.position;
		path[1] = targetPosition;

		float speed = moveSpeed;
		
		if(isFastShoes)
		{
			addSpeed = 10.0f;
		}
		else
		{
			addSpeed = 0.0f;
		}
		
		if((int)state >= (int)NinjaState.SitBegin)
		{
			speed = sitMoveSpeed;		
			if(isFastShoes)addSpeed = 3.5f;
		}

		// Started by name with the speed as its one argument; it ends on its own or through
		// StopAllCoroutines.
		StartCoroutine("WalkToPath", speed);	
	}

	/// <summary>
	/// Copies posList once, so later touches do not change the route. It walks indices 2 to length
	/// − 2 as waypoints, then chases the last point; each step turns toward the target, moves
	/// forward and pins the height.
	/// </summary>
	IEnumerator WalkToPath(float speed_)
	{
		stopWalkSound = false;
		walkCheckTime = 100;

		Vector3[] path = posList.ToArray();
		
		OnStartForMoveToCharacter();
		// One short wait after switching to Walk or SitWalk, before the first move.
		yield return new WaitForSeconds(0.01f);
		 
		// With 10 points, length is 9, so the loop visits indices 2 to 8 and index 9 is handled
		// after it; fewer than four points skip the loop entirely.
		int length = path.Length - 1;
		
		float gapForNextPosition = 1.0f;
		
		// Smallest drop in squared distance per step that still counts as progress; sitting moves
		// slower, so its threshold is lower.
		if(state == NinjaState.SitWalk)
		{
			gapForNextPosition = 0.29f;
		}

		for(int i = 2; i < length; i++)
		{	
			// A standing walk silences footsteps for the last two waypoints: with length 9, that
			// is i = 7 and 8.
			if(state != NinjaState.SitWalk && i > length - 3)
			{
				stopWalkSound = true;
			}
			
			
			targetPosition = path[i];
			
			float beforeSqrMagnitude = 0.0f;
			float sqrMagnitude = (targetPosition - myTransform.position).sqrMagnitude;
			
			int exceptionCnt = 0;;
			while(sqrMagnitude > walkGap)
			{
				OnUpdateForMoveToCharacter();
				yield return new WaitForSeconds(0.01f);

				Vector3 dir = targetPosition - myTransform.position;

				// With a 0.02 s frame, 25 × 0.02 = 0.5, so each step turns halfway toward the
				// target.
				myTransform.rotation = Quaternion.Lerp(
				                                       myTransform.rotation, Quaternion.LookRotation(dir), rotationSpeed * Time.deltaTime);

				myTransform.eulerAngles = new Vector3(0.0f, myTransform.eulerAngles.y ,0.0f);

				Vector3 forward = myTransform.TransformDirection(Vector3.forward);
				
				// Moves along the current facing, not straight at the target, so the path curves
				// while the ninja turns.
				dir = forward * (speed_ + addSpeed);

				controller.Move(dir * Time.deltaTime);

				// Pins the height to 0.1 after every Move, so the controller neither climbs nor
				// falls.
				Vector3 beforePosition = myTransform.position;
				beforePosition.y = 0.1f;
				myTransform.position = beforePosition;


				beforeSqrMagnitude = sqrMagnitude;
				sqrMagnitude = (targetPosition - myTransform.position).sqrMagnitude;
				
				// A step that gains too little counts as stuck; on the sixth such step
				// (exceptionCnt > 5) the waypoint is abandoned for the next one.
				if(beforeSqrMagnitude - sqrMagnitude < gapForNextPosition)
				{
					exceptionCnt++;

					if(exceptionCnt > 5)
					{
						break;

					}				
				}
			}
		}

		stopWalkSound = true;

		// With an empty posList, the walk goes straight to completion.
		if(path.Length != 0)
		{
			targetPosition = path[path.Length - 1];
			// The final point is chased until within 2 units (squared 4.0), or given up after six
			// stuck steps as the waypoints are.
			float beforeSqrMagnitude = 0.0f;
			float sqrMagnitude = (targetPosition - myTransform.position).sqrMagnitude;
			int exceptionCnt = 0;
			while(sqrMagnitude > 4.0f)
			{
				OnUpdateForMoveToCharacter();
				yield return new WaitForSeconds(0.01f);
				
				Vector3 dir = targetPosition - myTransform.position;

				myTransform.rotation = Quaternion.Lerp(
				                                       myTransform.rotation, Quaternion.LookRotation(dir), rotationSpeed * Time.deltaTime);

				myTransform.eulerAngles = new Vector3(0.0f, myTransform.eulerAngles.y ,0.0f);

				Vector3 forward = myTransform.TransformDirection(Vector3.forward);
				
				dir = forward * (speed_ + addSpeed);

				controller.Move(dir * Time.deltaTime);

				Vector3 beforePosition = myTransform.position;
				beforePosition.y = 0.1f;
				myTransform.position = beforePosition;

				beforeSqrMagnitude = sqrMagnitude;
				sqrMagnitude = (targetPosition - myTransform.position).sqrMagnitude;
				if(beforeSqrMagnitude - sqrMagnitude < gapForNextPosition)
				{
					exceptionCnt++;

					if(exceptionCnt > 5)
						break;
				}
			}
		}

		OnCompleteForMoveToCharacter();
	}
	
	/// <summary>
	/// Runs every step in Idle: touches are re-enabled and, once the game has started, the steam is
	/// turned off, so reaching Idle ends any touch block.
	/// </summary>
	void OnNinjaIdle()
	{		
		SetIgnoreAllTouchEvent(false);
		
		if(!waitGameStart)
			SteamOff();
		
		{
			time += Time.deltaTime;

			if(time > 2.0f)
			{
				// Random.Range with ints excludes the upper bound, so this picks Idle0 or Idle1.
				int idx = Random.Range(0, 2);
	
				ninjaAnimation.PlayAnimation("Idle" + idx);
				ninjaAnimation.SetAnimationSpeed(1.0f);
				
				time = 0.0f;
				noActionModeOn = false;
			}
		}
	}
	
	/// <summary>
	/// Footsteps play every walkSoundPlaytime seconds (0.35) until WalkToPath sets stopWalkSound.
	/// </summary>
	void OnNinjaWalk()
	{

		ninjaAnimation.PlayAnimation("Walk0");
		ninjaAnimation.SetAnimationSpeed(walkAnimationSpeed);
		
		if(!stopWalkSound)
		{
			walkCheckTime += Time.deltaTime;
			
			if(walkCheckTime > walkSoundPlaytime)
			{
				walkCheckTime = 0.0f;
				
				SoundManager.Instance().EffectSound().PlayWalkSound(0);
				
			}
		}
	}
	
	/// <summary>
	/// The first step starts the SitBegin animation and zooms out; once that animation has stopped,
	/// the state moves to SitIdle.
	/// </summary>
	void OnNinjaSitBegin()
	{
		if(ninjaAnimation.GetPlayAnimationName() != "SitBegin")
		{
			followCharacter.CameraZoomOutEvent();
			ninjaAnimation.PlayAnimation("SitBegin");
			ninjaAnimation.SetAnimationSpeed(1.0f);
		}
		else if(!ninjaAnimation.IsPlaying("SitBegin") && state != NinjaState.SitWalk)
		{
			SetNinjaState(NinjaState.SitIdle);
		}
	}

	void OnNinjaSitIdle()
	{
		ninjaAnimation.PlayAnimation("SitIdle");
		ninjaAnimation.SetAnimationSpeed(1.0f);
	}
	
	void OnNinjaSitWalk()
	{
		ninjaAnimation.PlayAnimation("SitWalk");
		ninjaAnimation.SetAnimationSpeed(sitWalkAnimationSpeed);
		
		if(!stopWalkSound)
		{
			walkCheckTime += Time.deltaTime;
			
			if(walkCheckTime > sitWalkSoundPlayTime)
			{
				walkCheckTime = 0.0f;
				
				SoundManager.Instance().EffectSound().PlaySitWalkSound();
			}
		}
		
	}

	/// <summary>
	/// Standing up is immediate: zoom back in, return to Idle and set time to 10 so a fresh idle
	/// animation starts.
	/// </summary>
	void OnNinjaSitUp()
	{
		{			
			followCharacter.CameraZoomInEvent();
			SetNinjaState(NinjaState.Idle);
			time = 10.0f;
		}	
	}
	
	/// <summary>
	/// Phase one waits for the opening animation to stop, then plays the follow-up and resolves the
	/// hit within attackValidLength. Any target type in range is reported to MissionInfoProcess,
	/// but Death is called only for NPC or ASSASSINATION_TARGET. Phase two waits for the follow-up
	/// to end, then restores the cameras, releases targets and returns to Idle.
	/// </summary>
	void OnNinjaAttack()
	{
		if(!attackFinished)
		{
			if(!ninjaAnimation.IsPlaying("Attack" + attackIdx))
			{
				SoundManager.Instance().EffectSound().PlayAttackSound();
				
				ninjaAnimation.PlayAnimation("Attack" + (attackIdx + 1));		
				
				RenderSwordLine();
				
				// Uses the plain distance, not its square, so 4.5 means 4.5 units.
				if((myTransform.position - targetObject.transform.position).magnitude < attackValidLength)
				{
					ObjectType.OBJECT_TYPE mType = objectType.GetObjectType();

					MissionInfoProcess.Instance().AttackProcess(mType);
					
					if(objectType.GetObjectType() == ObjectType.OBJECT_TYPE.NPC ||
					   objectType.GetObjectType() == ObjectType.OBJECT_TYPE.ASSASSINATION_TARGET)
					{
						int curCharIndex = InAppData.Instance().GetCurrentCharacter();
						SoundManager.Instance().EffectSound().PlayHitSound(curCharIndex);
						
						if(attackTargetPathFollow)
						{
							attackTargetPathFollow.Death();
						}
						else if(attackTargetZiScript)
						{
							attackTargetZiScript.Death();
						}
						else if(attackTargetBirdScript)
						{
							attackTargetBirdScript.Death();
						}
						else if(attackTargetMonarchScript)
						{
							attackTargetMonarchScript.Death();
						}
						
					}
				}
				else
				{
					scaleEventForMiss.ScaleAction();
				}
				attackFinished = true;
			}
		}
		else
		{			
			if(!ninjaAnimation.IsPlaying("Attack" + (attackIdx + 1)))
			{
				followCharacter.AttackCameraOff();
				followCharacter.CompleteZoomModeProcess();
				
				ReleaseTargetAllEnemys();
				
				SetNinjaState(NinjaState.Idle);
				// Reset so the next attack begins in its opening phase.
				attackFinished = false;
				
				SetActionCamera(false);
			}
		}
	}
	
	/// <summary>
	/// The first step, while Receive0 is not yet the current animation, plays it with a sound and
	/// steam; once it stops playing, the player is released back to the start position.
	/// </summary>
	void OnNinjaHited()
	{
		if(ninjaAnimation.GetPlayAnimationName() != "Receive0")
		{
			SoundManager.Instance().EffectSound().PlayHitedByTrap();
			ninjaAnimation.PlayAnimation("Receive0");
			SteamOn();
		}
		else if(!ninjaAnimation.IsPlaying("Receive0"))
		{
			// to respawn position;
			ReleaseTargetAllEnemys();
			SetStartPosAndRotation(playerStartPos.position, playerStartPos.rotation);
			
			ninjaMesh.rotation = new Quaternion(0.0f, 0.0f, 0.0f, 0.0f);
		}
	}
	
	/// <summary>
	/// No per-step work; the state is left through a call such as HitedPlayerByEnemy.
	/// </summary>
	void OnNinjaDiscovered()
	{
		
	}
	
	/// <summary>
	/// Each step re-freezes enemies and blocks touches; no handler here leaves this state.
	/// </summary>
	void OnNinjaFinishIdle()
	{
		StopAllEnemys();
		SetIgnoreAllTouchEvent(true);
		ninjaAnimation.PlayAnimation("Idle0");
	}
	
	/// <summary>
	/// Completes the respawn once Respawn0 stops. It re-enables the controller that
	/// DiscoveredByEnemy disables, clears the trap lock and touch block, and enters Idle with time
	/// 3.5. OnNinjaIdle's first step (3.5 &gt; 2) then plays an idle animation and clears
	/// noActionModeOn.
	/// </summary>
	void OnNinjaRespawn()
	{
		if(!ninjaAnimation.IsPlaying("Respawn0"))
		{
			outCnt++;
			
			if(outCnt == 10)
			{
				OpenFeintManager.UnlockAchievement(ACHIEVEMENT.NO_FRUSTATE);
			}
			else if(outCnt == 5)
			{
				OpenFeintManager.UnlockAchievement(ACHIEVEMENT.NEED_TO_PRACTICE);
			}			
			
			controller.enabled = true;
			PlayData.Instance().AddNoticeCnt();
			
			isHitedByTrap = false;
			SetActionCamera(false);
			SetNinjaState(NinjaState.Idle);
			
			noActionModeOn = true;
			time = 3.5f;
			
			SteamOff();
			
			SetIgnoreAllTouchEvent(false);
			
			followCharacter.AttackCameraSafeInit();
		}
	}

	/// <summary>
	/// Standing states, including Attack, switch to Walk; SitBegin through SitUp switch to SitWalk;
	/// later states keep their value.
	/// </summary>
	void OnStartForMoveToCharacter()
	{
		if((int)state < (int)NinjaState.SitBegin)
		{
			SetNinjaState(NinjaState.Walk);
		}
		else if((int)state >= (int)NinjaState.SitBegin && (int)state <= (int)NinjaState.SitUp)
		{
			SetNinjaState(NinjaState.SitWalk);
		}

		isMoving = true;
	}

	void OnUpdateForMoveToCharacter()
	{
		CheckForCollision();
	}

	/// <summary>
	/// Ends a walk: releases targeted enemies, clears the trail and falls back from Walk to Idle or
	/// from SitWalk to SitIdle.
	/// </summary>
	void OnCompleteForMoveToCharacter()
	{
		ReleaseTargetAllEnemys();

		moveTargetPosition.HideKnifeObject();
		posList.Clear();
		
		if(state == NinjaState.Walk)
		{
			SetNinjaState(NinjaState.Idle);
		}
		else if(state == NinjaState.SitWalk)
		{
			SetNinjaState(NinjaState.SitIdle);
		}

		time = 10;
		isMoving = false;
	}

	/// <summary>
	/// Starts a fresh trail for a new drag.
	/// </summary>
	public void InitTrail()
	{
		posList.Clear();
		canMakePosList = true;
		moveTargetPosition.ResetTrail();
	}

	/// <summary>
	/// Records the first touch point, restarts the tap timer and halts any walk in progress;
	/// returns whether the character counts as selected.
	/// </summary>
	public bool TouchBegan(Ray ray)
	{
		if(waitGameStart)
			return false;
			
		if(ignoreAllTouchEvent)
		{
			posList.Clear();
			return false;
		}
		
		if(noActionModeOn)
			return false;
			
		sitTime = 0.0f;
		bool isTouchedCharacter = IsTouchedCharacter(ray);
		
		MapManager.Instance().IsTouchedMapPosition(ray, ref firstTouchPosition);
		
		canSitBegin = true;
		
		if(isMoving)
		{
			MoveStopCharacter();
			
			if((int)state <= (int)NinjaState.SitBegin)
			{
				canSitBegin = false;
			}
		}
		
		InitTrail();
		
		return isTouchedCharacter;
	}

	/// <summary>
	/// Highlights the first enemy under the finger, then the first bird, then, if the character is
	/// selected, appends the touched map point to the trail.
	/// </summary>
	public void TouchMoved(Ray ray)
	{
		if(ignoreAllTouchEvent)
		{
			posList.Clear();
			return;
		}
		
		if(!canMakePosList)
			return;
		
		
		foreach(GameObject obj in enemyObjects)
		{
			if(!obj)
				continue;
			
			RaycastHit info;
			if(obj.collider.Raycast(ray, out info, 1000.0f))
			{
				PathFollow pathFollow = obj.GetComponent<PathFollow>();
				if(pathFollow)
				{
					pathFollow.TargetedByPlayer();
				}
				else
				{
					ZiScript ziScript = obj.GetComponent<ZiScript>();
					if(ziScript)
					{
						ziScript.TargetedByPlayer();
					}
					else
					{
						MonarchScript monarchScript = obj.GetComponent<MonarchScript>();
						if(monarchScript)
						{
							monarchScript.TargetedByPlayer();
						}
						
					}
				}
				
				break;
			}
		}
		
		foreach(GameObject obj in birdObjects)
		{
			if(!obj)
				continue;
			
			RaycastHit info;
			if(obj.collider.Raycast(ray, out info, 1000.0f))
			{
				BirdScript birdScript = obj.GetComponent<BirdScript>();
				// Every object tagged as a bird enemy is expected to carry a BirdScript.
				birdScript.TargetedByPlayer();
				
				break;
			}
		}
		
		
		
		if(IsSelectedCharacter())
		{
			Vector3 position;
			position = new Vector3();
			
			if(MapManager.Instance().IsTouchedMapPosition(ray, ref position))
			{					
				position.y += 0.1f;
				moveTargetPosition.Show(position);
				
				// The first four points are always added (Count 0 to 3); after that a point is
				// added only when it lies more than √0.5 ≈ 0.71 units from the last one.
				if(posList.Count <= 3)
				{
					posList.Add(position);
					lastInsertPos = position;
				}
				else if((lastInsertPos - position).sqrMagnitude > 0.5f)
				{
					posList.Add(position);
					lastInsertPos = position;
				}
			}
		}
		
		sitTime += Time.deltaTime;	
	}

	/// <summary>
	/// Adds the release point, trims the trail on an escalator, then treats the touch as a tap that
	/// toggles sitting or as a drag that starts a walk.
	/// </summary>
	public void TouchEnded(Ray ray)
	{
		if(ignoreAllTouchEvent)
		{
			posList.Clear();
			return;
		}
		
		Vector3 position;
		position = new Vector3();
		
		if(canMakePosList)
		{
			if(MapManager.Instance().IsTouchedMapPosition(ray, ref position))
			{
				position.y += 0.1f;
				moveTargetPosition.Show(position);
				posList.Add(position);
				lastInsertPos = position;
			}
		}
		
		if(IsInEscalater())
		{
			FindBestStartPos();
		}
		
		bool action = true;
		// A tap means the release lies within touchNoActionRange of the first touch (compared
		// squared) and the drag lasted under sitLimitTime (0.2 s).
		if((firstTouchPosition - position).sqrMagnitude < touchNoActionRange && sitTime < sitLimitTime)
		{
			action = false;
			
			if(isMoving)
			{
				MoveStopCharacter();
				return;
			}
	
			// A tap toggles posture: standing states sit down unless TouchBegan cleared
			// canSitBegin, and sitting states stand up.
			if((int)state < (int)NinjaState.SitBegin)
			{
				if(canSitBegin)
				{
					SetNinjaState(NinjaState.SitBegin);
				}
			}
			else if((int)state >= (int)NinjaState.SitBegin)
			{
				SetNinjaState(NinjaState.SitUp);
			}
		}
		
		// The walk starts only when the release point is more than touchNoActionRange from the
		// player; otherwise the marker is hidden and the trail dropped.
		if(action && (myTransform.position - position).sqrMagnitude > touchNoActionRange * touchNoActionRange)
		{
			MoveStopCharacter();
			Instance().MoveToTarget(position);
			moveTargetPosition.HideWithKnife();
		}
		else
		{
			moveTargetPosition.Hide();
			moveTargetPosition.HideKnifeObject();
		
			posList.Clear();
		}
	}
	
	public void HitedPlayerByEnemy()
	{
		SetNinjaState(NinjaState.Hited);
	}
	
	/// <summary>
	/// Freezes the player where it stands: disables the controller until OnNinjaRespawn, stops
	/// enemies, cameras, coroutines and touches, and turns to face pos.
	/// </summary>
	public void DiscoveredByEnemy(Vector3 pos)
	{
		controller.enabled = false;
		
		SetActionCamera(false);
		
		StopAllEnemys();
		ScrollCamera.Instance().OffScrollCamera();
		followCharacter.AttackCameraOff();
		SetIgnoreAllTouchEvent(true);
		
		iTween.Stop(gameObject);
		StopAllCoroutines();
		InitCharacterState();
		
		SetNinjaState(NinjaState.Discovered);
		ninjaAnimation.PlayAnimation("Idle0");
		scaleEventForExclamationMark.ScaleAction();
		
		noActionModeOn = true;
		
		followCharacter.CameraZoomInEvent();

		// LookAt changes only the rotation; FixedUpdate later zeroes any pitch it adds when pos is
		// higher or lower.
		Vector3 curPos = myTransform.position;
		myTransform.LookAt(pos);
		myTransform.position = curPos;
	}
	
	/// <summary>
	/// Each enemy is checked for all three component types, not just the first found; every bird
	/// object is expected to carry a BirdScript.
	/// </summary>
	private void ReleaseTargetAllEnemys()
	{
		foreach(GameObject obj in enemyObjects)
		{
			if(!obj)
				continue;
				
			PathFollow pathFollow = obj.GetComponent<PathFollow>();
			
			if(pathFollow)
			{
				pathFollow.ReleaseTargeted();
			}
			
			ZiScript ziScript = obj.GetComponent<ZiScript>();
			
			if(ziScript)
			{
				ziScript.ReleaseTargeted();
			}
			
			MonarchScript monarchScript = obj.GetComponent<MonarchScript>();
			if(monarchScript)
			{
				monarchScript.ReleaseTargeted();
			}
		}
		
		foreach(GameObject obj in birdObjects)
		{
			if(!obj)
				continue;
				
			BirdScript pathFollow = obj.GetComponent<BirdScript>();
			pathFollow.ReleaseTargeted();
		}

	}
	
	/// <summary>
	/// Enemies whose IsFindEnemy is true are left running; every other enemy, bird and parrot is
	/// stopped.
	/// </summary>
	private void StopAllEnemys()
	{
		foreach(GameObject obj in enemyObjects)
		{
			if(!obj)
				continue;

			PathFollow pathFollow = obj.GetComponent<PathFollow>();
			
			if(pathFollow && !pathFollow.IsFindEnemy())
			{
				pathFollow.StopEnemyAction();
			}
			
			ZiScript ziScript = obj.GetComponent<ZiScript>();
			if(ziScript && !ziScript.IsFindEnemy())
			{
				ziScript.StopEnemyAction();
			}
			
			MonarchScript monarchScript = obj.GetComponent<MonarchScript>();
			if(monarchScript && !monarchScript.IsFindEnemy())
			{
				monarchScript.StopEnemyAction();
			}
		}
		
		foreach(GameObject obj in birdObjects)
		{
			if(!obj)
				continue;
				
			BirdScript birdScript = obj.GetComponent<BirdScript>();
			if(!birdScript.IsFindEnemy())
			{
				birdScript.StopEnemyAction();
			}
				
		}
		
		foreach(GameObject obj in parrotObjects)
		{
			if(!obj)
				continue;
			
			ParrotScript parrotScript = obj.GetComponent<ParrotScript>();
			if(!parrotScript.IsFindEnemy())
			{
				parrotScript.StopEnemyAction();
			}
		}	
	}

	private void InitCharacterState()
	{
		moveTargetPosition.HideKnifeObject();	
		// The walk's coroutine was stopped before it could finish, so the walk ends here.
		isMoving = false;
	}

	/// <summary>
	/// Relies on SitBegin through SitUp being contiguous in the enum.
	/// </summary>
	public bool IsSitStatePlayer()
	{
		if((int)state >= (int)NinjaState.SitBegin && (int)state <= (int)NinjaState.SitUp)
		{
			return true;
		}
		
		return false;
	}
	
	/// <summary>
	/// Once the limit passes, SetStartPosAndRotation switches the state to Respawn, so this
	/// triggers only once.
	/// </summary>
	void OnNinjaDiscoveredByMonarch()
	{
		discoveredCheckTime += Time.deltaTime;
		
		if(discoveredCheckTime > discoveredLimitTime)
		{
			SetStartPosAndRotation(playerStartPos.position, playerStartPos.rotation);	
		}
	}
	
	/// <summary>
	/// Like a trap hit but with no hit animation: the player waits discoveredLimitTime in
	/// DiscoveredByMonarch before respawning, and isHitedByTrap blocks traps until then.
	/// </summary>
	public void DiscoveredByMonarch()
	{
		discoveredCheckTime = 0.0f;
		
		ScrollCamera.Instance().OffScrollCamera();
		followCharacter.CameraZoomInEvent();
		
		isHitedByTrap = true;
		
		SetActionCamera(false);

		StopAllEnemys();
		followCharacter.AttackCameraOff();
		SetIgnoreAllTouchEvent(true);
		
		iTween.Stop(gameObject);
		StopAllCoroutines();
		InitCharacterState();
		
		SetNinjaState(NinjaState.DiscoveredByMonarch);
		noActionModeOn = true;
		scaleEventForExclamationMark.ScaleAction();
		
		SteamOn();
	}

	/// <summary>
	/// Returns false and does nothing under iron body or while an earlier trap or monarch discovery
	/// is still pending; otherwise freezes the stage, plays Receive0 and returns true.
	/// </summary>
	public bool HitByTrap()
	{	
		if(IsIronBody())
			return false;	

		if(isHitedByTrap)
			return false;

		SoundManager.Instance().EffectSound().PlayHitedByTrap();
		
		ScrollCamera.Instance().OffScrollCamera();
		followCharacter.CameraZoomInEvent();
		
		isHitedByTrap = true;
		
		SetActionCamera(false);

		StopAllEnemys();
		followCharacter.AttackCameraOff();
		SetIgnoreAllTouchEvent(true);
		
		iTween.Stop(gameObject);
		StopAllCoroutines();
		
		InitCharacterState();
		
		SetNinjaState(NinjaState.HitByTrap);
		ninjaAnimation.PlayAnimation("Receive0");
		noActionModeOn = true;
		
		scaleEventForExclamationMark.ScaleAction();

		return true;
	}
	
	/// <summary>
	/// Waits for Receive0, started by HitByTrap, to finish before respawning.
	/// </summary>
	void OnNinjaHitByTrap()
	{
		if(!ninjaAnimation.IsPlaying("Receive0"))
		{
			// to respawn position;
			SetStartPosAndRotation(playerStartPos.position, playerStartPos.rotation);
		}
	}

	
	
	/// <summary>
	/// Order matters: comparisons against SitBegin and the SitBegin to SitUp range sort states into
	/// standing and sitting, so inserting a value changes that split.
	/// </summary>
	public enum NinjaState
	{
		Idle,
		Walk,
		Attack,
		SitBegin,
		SitIdle,
		SitWalk,
		SitUp,
		Hited,
		Discovered,
		FinishIdle,
		Respawn,
		HitByTrap,
		DiscoveredByMonarch
	};

	/// <summary>
	/// Ignored while noActionModeOn is set. Picks one of two animation pairs at random, stops
	/// movement, enters Attack and blocks touches until OnNinjaIdle runs after the attack ends.
	/// </summary>
	public void PlayAttack(ref GameObject targetObject_)
	{
		if(noActionModeOn)
			return;
		
		int idx = Random.Range(0, 2);
		
		if(idx == 0)
		{
			attackIdx = 0;
		}
		else
		{
			attackIdx = 2;
		}
		
		InitTrail();
		
		MoveStopCharacter();
		
		SetNinjaState(NinjaState.Attack);
		// Each attack starts at its opening phase, even if a trap or discovery cut the last one off.
		attackFinished = false;
		ninjaAnimation.PlayAnimation("Attack" + attackIdx);		 
		
		SetIgnoreAllTouchEvent(true);
				
		SetActionCamera(true);
		
		targetObject = targetObject_;
		
		objectType = targetObject.GetComponentInChildren<ObjectType>();
		// Only NPC or assassination-target objects get marked as targeted and get the camera
		// handling below.
		if(objectType.GetObjectType() == ObjectType.OBJECT_TYPE.NPC ||
		   objectType.GetObjectType() == ObjectType.OBJECT_TYPE.ASSASSINATION_TARGET)
		{
			attackTargetPathFollow = targetObject.GetComponentInChildren<PathFollow>();
			if(attackTargetPathFollow)
			{
				attackTargetPathFollow.TargetedByPlayer();
			}
			else
			{
				attackTargetZiScript = targetObject.GetComponentInChildren<ZiScript>();
				
				if(attackTargetZiScript)
				{
					attackTargetZiScript.TargetedByPlayer();
				}
				else
				{
					attackTargetBirdScript = targetObject.GetComponentInChildren<BirdScript>();
					if(attackTargetBirdScript)
					{
						attackTargetBirdScript.TargetedByPlayer();
					}
					else
					{
						attackTargetMonarchScript = targetObject.GetComponentInChildren<MonarchScript>();
						if(attackTargetMonarchScript)
						{
							attackTargetMonarchScript.TargetedByPlayer();
						}
						
					}
				}
			}
			
			
			Vector3 myForward = myTransform.forward;
			Vector3 enemyForward = targetObject.transform.forward;
			
			// A positive dot product means both face the same way; then an angle under
			// criticalAngle also turns on the attack camera. At 20° both calls run, at 50° only
			// the zoom, and when they face each other nothing changes.
			float dotResult = Vector3.Dot(myForward, enemyForward);
			
			if(dotResult > 0.0f)
			{
				float angle = Vector3.Angle(myForward, enemyForward);
				
				if(angle < criticalAngle)
				{
					followCharacter.CameraZoomInEvent();
					followCharacter.AttackCameraOn();
				}
				else
				{
					followCharacter.CameraZoomInEvent();	
				}
				
			}
			
		}
		
	}
	
	/// <summary>
	/// Does nothing unless useActionCamera is set; otherwise turns the game camera off while the
	/// action camera is on, and back.
	/// </summary>
	private void SetActionCamera(bool isOn)
	{
		if(!useActionCamera)
			return;

		followCharacter.SetGameCamera(!isOn);
		ActionCamera.enabled = isOn;
	}

	public Vector3 GetForward()
	{
		return myTransform.forward;
	}
	
	/// <summary>
	/// Returns every enemy to its first position and idle state; parrots only get the idle state.
	/// </summary>
	private void PlayAllEnemys()
	{
		foreach(GameObject obj in enemyObjects)
		{
			if(!obj)
				continue;
				
			PathFollow pathFollow = obj.GetComponent<PathFollow>();

			if(pathFollow)
			{
				pathFollow.SetFirstPositionForEnemy();
				pathFollow.SetIdleState();
			}
			
			ZiScript ziScript = obj.GetComponent<ZiScript>();
			
			if(ziScript)
			{
				ziScript.SetFirstPositionForEnemy();
				ziScript.SetIdleState();
			}
			
			MonarchScript monarchScript = obj.GetComponent<MonarchScript>();
			if(monarchScript)
			{
				monarchScript.SetFirstPositionForEnemy();
				monarchScript.SetIdleState();
			}
		}
		
		foreach(GameObject obj in birdObjects)
		{
			if(!obj)
				continue;
				
			BirdScript birdScript = obj.GetComponent<BirdScript>();

			birdScript.SetFirstPositionForEnemy();
			birdScript.SetIdleState();
				
		}
		foreach(GameObject obj in parrotObjects)
		{
			if(!obj)
				continue;
				
			ParrotScript parrotScript = obj.GetComponent<ParrotScript>();

			parrotScript.SetIdleState();
				
		}
	}
	
	private void PlayAllStones()
	{
		foreach(GameObject obj in stoneObjects)
		{
			if(!obj)
				continue;
				
			StoneMove scriptPointer = obj.GetComponent<StoneMove>();
			scriptPointer.InitPosition();
		}
	}
	
	/// <summary>
	/// Lifts the freeze set up in Start, resets enemies and stones, and spends the shop item.
	/// </summary>
	public void GameStart()
	{
		waitGameStart = false;
		SetIgnoreAllTouchEvent(false);
		
		PlayAllEnemys();
		PlayAllStones();
		
		UseShopItem();
	}
	
	// The item bought in the shop is spent at the stage start and lasts the seconds of its shop name.
	private void UseShopItem()
	{
		if(!BagData.Instance().HaveUseableItem())
			return;
		
		// The two arrays run in parallel, with a long and a short version of each item; an index
		// of 5, for example, gives FastShoes for 7 s.
		ParentItem[] items = { new Invincible(), new Invincible(), new IronBody(), new IronBody(), new FastShoes(), new FastShoes(), new Mantle(), new Mantle() };
		float[] itemTimes = { 10.0f, 5.0f, 10.0f, 5.0f, 12.0f, 7.0f, 10.0f, 5.0f };
		
		int itemIdx = BagData.Instance().GetUseableItem();
		// The item is consumed and the bag saved before its effect starts.
		BagData.Instance().UsedItem();
		BagData.Instance().SaveBagData();
		
		useItem = items[itemIdx];
		useItem.SetTime(itemTimes[itemIdx]);
		useItem.StartUseItem();
	}
	
	public bool IsSelectedCharacter()
	{
		return selectedCharacter.IsSelected();
	}
	
	/// <summary>
	/// True once the trail holds more than the four points TouchMoved always adds.
	/// </summary>
	public bool HaveMovePosition()
	{
		return posList.Count > 4;
	}
	
	public void SteamOff()
	{
		steam.active = false;
	}
	
	/// <summary>
	/// Under iron body the steam stays off.
	/// </summary>
	public void SteamOn()
	{
		if(IsIronBody())
			return;
	
		steam.active = true;
	}
	
	public bool IsDiscoveredByEnemy()
	{
		return GetNinjaState() == NinjaState.Discovered;
	}
	
	private void RenderSwordLine()
	{
		if(swordLine)
		{
			StartCoroutine(FadeInProcess());
		}	
	}
	
	private void HideSwordLine()
	{
		swordLine.enabled = false;
	}

	/// <summary>
	/// Sets the alpha to 1, then lowers it each frame until it reaches zero; sharedMaterial changes
	/// affect every renderer using that material.
	/// </summary>
	IEnumerator FadeInProcess()
	{
		swordLine.enabled = true;
		
		Color color = Color.white;
		color.a = 1.0f;
		
		swordLine.sharedMaterial.SetColor("_TintColor", color);
		
		while(color.a > 0.0f)
		{
			color.a -= fadeInOutSpeed * 0.01f;
			swordLine.sharedMaterial.SetColor("_TintColor", color);
			yield return null;
		}
		
		swordLine.enabled = false;
		yield return null;
	}
	
	public bool WaitGameStart()
	{
		return waitGameStart;
	}
	
	public bool IsIgnoreAllTouchEvent()
	{
		return ignoreAllTouchEvent;
	}
	
	public void SetWalkAnimationSpeed(float _speed)
	{
		walkAnimationSpeed = _speed;
	}
	
	public void SetNewStartPos(Transform newStartPos)
	{
		playerStartPos = newStartPos;
	}

	public void UnSelectedCharacter()
	{
		InitTrail();
		selectedCharacter.Hide();
	}
	
	/// <summary>
	/// Activates the whole Exit_Set tree; when both ResultUI and Showinfo are found, it deactivates
	/// ResultUI's tree and then re-activates only ResultUI and Showinfo themselves, so ResultUI's
	/// other children stay off.
	/// </summary>
	private void InitExitSet()
	{
		GameObject GoExitSet = GameObject.Find("Exit_Set");
		GoExitSet.SetActiveRecursively(true);
		
		GameObject GoResultUI = GameObject.Find("ResultUI");
		GameObject GoShowInfo = GameObject.Find("Showinfo");
		if( GoResultUI && GoShowInfo )
		{
			GoResultUI.SetActiveRecursively(false);
			GoResultUI.active = true;
			GoShowInfo.active = true;
		}
	}
	
	/// <summary>
	/// Pushes the player by dir × speed × deltaTime through the controller, with the same 0.1
	/// height pin as WalkToPath.
	/// </summary>
	public void AddToPosition(Vector3 dir, float speed)
	{
		dir *= speed;
							
		controller.Move(dir * Time.deltaTime);

		Vector3 beforePosition = myTransform.position;
		beforePosition.y = 0.1f;
		myTransform.position = beforePosition;
	}
	
	private void FindBestStartPos()
	{
		Vector3[] path = posList.ToArray();

		Vector3 myPosition = myTransform.position;
		float minSqrMagnitude = 100000.0f;
		// The search skips the first two points and the last one, matching WalkToPath's index
		// range. The copy keeps the two points before the nearest one and the final point, so the
		// walk starts at the nearest point and still ends where the finger was released.
		int putIndex = 2;
		int length = path.Length - 1;
		
		for(int i = 2; i < length; i++)
		{
			targetPosition = path[i];
			
			float sqrMagnitude = (targetPosition - myPosition).sqrMagnitude;
			
			if(sqrMagnitude < minSqrMagnitude)
			{
				putIndex = i;
				minSqrMagnitude = sqrMagnitude;
			}
		}
		
		posList.Clear();
		
		// With 8 points (length 7) and the nearest at index 4, indices 2 to 7 are kept; WalkToPath
		// then skips the first two of those and starts at the old index 4.
		for(int i = putIndex - 2; i <= length; i++)
		{
			posList.Add(path[i]);
		}
		
		
	}
	
	
	private bool IsInEscalater()
	{
		return isInEscalater;
	}
	public void SetInEscalater()
	{
		isInEscalater = true;
	}
	public void ExitEscalater()
	{
		isInEscalater = false;
	}

	public bool IsDiscoveredByMonarch()
	{
		return state == NinjaState.DiscoveredByMonarch;
	}
	
	private void SetIgnoreAllTouchEvent(bool wantToIgnore)
	{
		ignoreAllTouchEvent = wantToIgnore;
	}

	public bool IsPlayerWalk()
	{
		return state == NinjaState.Walk || state == NinjaState.SitWalk;
	}

	/// <summary>
	/// Each enemy gets only the first of PathFollow, ZiScript and MonarchScript it carries; every
	/// bird object is expected to have a BirdScript.
	/// </summary>
	public void NpcLookAtPlayer()
	{
	
		foreach(GameObject obj in enemyObjects)
		{
			if(!obj)
				continue;

			PathFollow pathFollow = obj.GetComponent<PathFollow>();
			
			if(pathFollow)
			{
				pathFollow.NpcLookAtPlayer();
			}
			else
			{
				ZiScript ziScript = obj.GetComponent<ZiScript>();
				
				if(ziScript)
				{
					ziScript.NpcLookAtPlayer();
				}
				else
				{
					MonarchScript monarchScript = obj.GetComponent<MonarchScript>();
					if(monarchScript)
					{
						monarchScript.NpcLookAtPlayer();
					}
					
				}
				
			}
		}
		
		foreach(GameObject obj in birdObjects)
		{
			if(!obj)
				continue;
				
			BirdScript pathFollow = obj.GetComponent<BirdScript>();
			pathFollow.NpcLookAtPlayer();
		}
		
	}

	
	/// <summary>
	/// Sets the flag read through IsTransparentPlayer, swaps to the transparent shader and attaches
	/// the item particle.
	/// </summary>
	public void TransparentPlayer()
	{		
		isTransparentPlayer = true;
		changePlayerShader.SetTransparentShader();
	
		ShowItemParticle("Item/TransparentBody/TransparentBodyParticle");
	}
	
	public void StopTransparentPlayer()
	{
		isTransparentPlayer = false;
		changePlayerShader.SetOriginShader();
	
		StopItemParticle("Item/TransparentBody/TransparentBodyParticleFinish");	
	}
	
	public bool IsTransparentPlayer()
	{
		return isTransparentPlayer;
	}
	
	public void StartToIronBody()
	{
		isIronBody = true;
		changePlayerShader.StartColorToIronBody();
		
		ShowItemParticle("Item/IronBody/IronBodyParticle");
	}
	
	public void StopChangeOutline()
	{
		changePlayerShader.StopChangeOutline();
	}
	
	public void StopIronBody()
	{
		isIronBody = false;
		
		StopItemParticle("Item/IronBody/IronBodyParticleFinish");
	}
	
	public bool IsIronBody()
	{
		return isIronBody;
	}
	
	/// <summary>
	/// Sets both the transparency and iron-body flags at once and uses the fast-shoes particle.
	/// </summary>
	public void StartToUnbeatable()
	{
		isTransparentPlayer = true;
		isIronBody = true;
		
		ShowItemParticle("Item/FastShoes/FastShoesParticle");
	}
	
	public void StopUnbeatable()
	{
		isTransparentPlayer = false;
		isIronBody = false;
	}
	
	public void StartFastShoes()
	{
		isFastShoes = true;
		changePlayerShader.StartColorToFastShoes();
	
		ShowItemParticle("Item/FastShoes/FastShoesParticle");
	}
	
	/// <summary>
	/// Zeroing addSpeed here slows a walk in progress at once, since WalkToPath reads it every
	/// step.
	/// </summary>
	public void StopFastShoes()
	{
		isFastShoes = false;
		addSpeed = 0.0f;
		StopItemParticle("Item/FastShoes/FastShoesParticleFinish");
	}
	
	private void ShowItemParticle(string particlePath)
	{
		// The prefab is loaded by its Resources path on every call.
		GameObject temp = (GameObject)Resources.Load(particlePath, typeof(GameObject));
		// Only one item particle is tracked; starting a second power-up replaces the earlier one.
		if(itemParticle)
			Destroy(itemParticle);
		itemParticle = Instantiate(temp) as GameObject;
		itemParticle.transform.parent = myTransform;
		itemParticle.transform.position = myTransform.position;
	}
	
	/// <summary>
	/// Clears and destroys the item particle, then spawns the finish effect unparented at the
	/// player's position with height 2, so it stays where it was spawned.
	/// </summary>
	public void StopItemParticle(string finishParticlePath)
	{
		if(itemParticle)
			itemParticle.particleEmitter.ClearParticles();
		Destroy(itemParticle);
		itemParticle = null;
		
		GameObject temp = (GameObject)Resources.Load(finishParticlePath, typeof(GameObject));
		GameObject particle = Instantiate(temp) as GameObject;
		Vector3 pos = myTransform.position;
		pos.y = 2.0f;
		particle.transform.position = pos;
	}
	
	
	/// <summary>
	/// Signature shared by every state handler in ninjaStateAction: no arguments and no result.
	/// </summary>
	delegate void OnNinjaState();
}
