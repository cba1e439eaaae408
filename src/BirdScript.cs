/*
 * Runs one patrolling enemy that flies along an iTween path, watches for the player through a
 * FieldOfView, and either dashes in to strike or throws a weapon once it spots them. Start builds
 * a table from each BirdState to a handler, and FixedUpdate calls the handler for the current
 * state on every physics step. Coroutines and iTween completion callbacks move the state forward
 * between those steps. The counters noticeStep, dashLevel and throwStep track progress inside a
 * multi-step state, and SetFirstPositionForEnemy resets them. Start ends in PlayStop, so outside
 * code must call SetIdleState before the patrol begins.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

public class BirdScript : MonoBehaviour
{
    /// <summary>
    /// The order of these values matters: FixedUpdate checks vision only for values below Attack
    /// (Idle and Fly), and IsAttackValid returns true for Death and every value after it, so
    /// inserting or reordering members changes both checks.
    /// </summary>
    public enum BirdState
    {
        Idle,
        Fly,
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
    }

    /// <summary>
    /// Read by OnBirdDeath: DEATH_PERMANENTLY destroys the object, and DEATH_TEMPORARY hides it
    /// below ground so it can revive.
    /// </summary>
    public enum DeathType
    {
        DEATH_PERMANENTLY,
        DEATH_TEMPORARY,
    }
    
    /// <summary>
    /// Signature shared by every per-state handler in birdStateAction.
    /// </summary>
    delegate void OnBirdState();
    
    private HitedFadeEvent hitedFadeEvent;
    public Transform path;
    public float speed = 0.0f;
    public float rotationSpeed = 0.0f;
    
    public DeathType deathType = DeathType.DEATH_PERMANENTLY;
    private CharacterController controller = null;
    
    private Transform myTransform = null;
    private Transform playerTransform = null;
    
    private CharacterManager characterManager = null;
    private FieldOfView fieldOfView = null;
    
    private string pathName = "";
    /// <summary>
    /// Waypoints of the assigned path, reversed when wantToReversePath is set; the patrol, the
    /// start position and each respawn index into this array.
    /// </summary>
    private Vector3[] pathData = null; 
    private Vector3 chasePosition = Vector3.zero;
    
    private NinjaAnimation ninjaAnimation = null;
    private TargetedByPlayer targetedByPlayer = null;
    public GameObject throwWeapon = null;

    /// <summary>
    /// Filled in Start with one handler per BirdState value, so the lookup in FixedUpdate finds an
    /// entry for any state the code assigns.
    /// </summary>
    private Dictionary<BirdState, OnBirdState> birdStateAction;    
    public BirdState state = BirdState.Idle;
    public bool wantToReversePath = false;
    public float waitTime = 0.0f;

    public float idleMinTime = 1.0f;
    public float idleMaxTime = 3.0f;
    /// <summary>
    /// Seconds to stay idle before the next walk, rerolled by SetNewIdleTime to a value between
    /// idleMinTime and idleMaxTime.
    /// </summary>
    public float idleTime = 0.0f;
    public float attackLimitTime = 0.5f;
    public float noticeRotationSpeed = 7.0f;
    public float chasingSpeed = 1.0f;
    public float frontOfPlayerDistance = 1.0f;
    public float throwSpeed = 40.0f;
    public float deathHeightOffset = 0.02f;
    public float deathMaxTime = 1.0f;

    private bool isPlayIdleAnimation = false;
    private float walkAnimationSpeed = 1.35f;
    /// <summary>
    /// Index of the waypoint the next walk starts from; it wraps around to 0 after the last
    /// waypoint.
    /// </summary>
    private int lastPathIdx = 0;
    
    private bool isHitedPlayer = false;
    // attack check time
    private float attackCheckTime = 0.0f;

    /// <summary>
    /// Sub-step counters for the Notice, Dash and Throw states; each returns to 0 when its sequence
    /// ends or the bird is repositioned.
    /// </summary>
    private int noticeStep = 0;
    private int dashLevel = 0;
    private int throwStep = 0;
    
    /// <summary>
    /// Height a temporarily dead bird is sunk to; with the default deathHeightOffset of 0.02,
    /// Revival needs 6 / 0.02 = 300 physics steps to climb back to 0.
    /// </summary>
    private float baseDisapeearHeight = -6.0f;
    
    public float deathCheckTime = 0.0f;
    public float revivalWaitTime = 2.0f;
    private float revivalWaitCalcTime = 0.0f;

    /// <summary>
    /// Set when the player is spotted and cleared by SetFirstPositionForEnemy; exposed through
    /// IsFindEnemy.
    /// </summary>
    private bool isFindEnemy = false;

    // force to set first path position = true or false
    public bool forceToSetFirstPathPosition = false;
    public bool forceToSetLastPathPosition = false;
    public float startYRotation = 0.0f;
    
    /// <summary>
    /// Caches transforms and the player manager, so a CharacterManager instance must already exist
    /// when this object wakes.
    /// </summary>
    void Awake()
    {
        useGUILayout = false;
        
        myTransform = transform;
        playerTransform = CharacterManager.Instance().transform;
        characterManager = CharacterManager.Instance();
        targetedByPlayer = GetComponentInChildren<TargetedByPlayer>();
    }

    // Use this for initialization
    void Start()
    {
        ninjaAnimation = GetComponentInChildren<NinjaAnimation>();
        hitedFadeEvent = GetComponent<HitedFadeEvent>();

        birdStateAction = new Dictionary<BirdState, OnBirdState>();
        birdStateAction[BirdState.Idle] = OnBirdIdle;
        birdStateAction[BirdState.Fly] = OnBirdFly;
        birdStateAction[BirdState.Attack] = OnBirdAttack;
        birdStateAction[BirdState.Notice] = OnBirdNotice;
        birdStateAction[BirdState.NoticeThrow] = OnBirdNoticeThrow;
        birdStateAction[BirdState.Dash] = OnBirdDash;
        birdStateAction[BirdState.Throw] = OnBirdThrow;
        birdStateAction[BirdState.PlayStop] = OnBirdPlayStop;
        birdStateAction[BirdState.Death] = OnBirdDeath;
        birdStateAction[BirdState.Revival] = OnBirdRevival;
        birdStateAction[BirdState.RevivalWait] = OnBirdRevivalWait;
        birdStateAction[BirdState.NonAction] = OnBirdNonAction;
        
        fieldOfView = GetComponentInChildren<FieldOfView>();
        
        iTween.Init(gameObject);
        
        // The assigned path must carry an iTweenPath, and the path must have at least one point,
        // because pathData[0] is read next.
        pathName = path.GetComponent< iTweenPath >().pathName;
        
        if(wantToReversePath == true)
        {
            pathData = iTweenPath.GetPathReverse(pathName);
        }
        else
        {
            pathData = iTweenPath.GetPath(pathName);
        }
        
        // Starts the bird on the first waypoint, which is the last point of the path as drawn when
        // the path is reversed.
        Vector3 myPosition = pathData[0];
        myTransform.position = myPosition;

        InitIdleState();

        controller = GetComponent<CharacterController>();
        
        // Leaves the bird in PlayStop, whose handler is empty; the idle time rolled by
        // InitIdleState is kept for when idling resumes.
        StopEnemyAction();
    }

    void FixedUpdate()
    {
        // Vision is checked only while idling or flying, and not after another watcher has already
        // reported the player.
        if(state < BirdState.Attack)
        {
			if(CharacterManager.Instance().IsDiscoveredByMonarch() == false)
            {
                CheckPlayerInFOV();
            }
        }

        
        birdStateAction[state]();
    }

    /// <summary>
    /// Plays Idle0 once per idle period. When waitTime passes idleTime, it picks a random run of
    /// consecutive waypoints starting at lastPathIdx, wrapping past the end, and starts WalkToPath
    /// on that run.
    /// </summary>
    void OnBirdIdle()
    {
        throwWeapon.active = false;

        controller.enabled = true;
        FovOn();

        if(isPlayIdleAnimation == false)
        {
            ninjaAnimation.PlayAnimation("Idle0");
            isPlayIdleAnimation = true;
        }

        waitTime = waitTime + Time.deltaTime;
        if(waitTime > idleTime)
        {
            isPlayIdleAnimation = false;
            waitTime = 0.0f;
            
            int maxPoint = pathData.Length;
            // At least Bird has to move one path.
            int randomPathNum = UnityEngine.Random.Range(1, maxPoint);
            Vector3[] moveDatas = new Vector3[randomPathNum];
            
            int myPathCount = 0;
            for(int i = 0; i < randomPathNum; ++i)
            {
                // Example with 5 waypoints, lastPathIdx 3 and a run of 4: the indices are 3, 4, 0
                // and 1. Both terms are below maxPoint, so subtracting once is enough to wrap.
                int myPathNum = i + lastPathIdx;
                if(myPathNum >= maxPoint)
                {
                    myPathNum = myPathNum - maxPoint;
                }
                
                moveDatas[i] = pathData[myPathNum];
                myPathCount = myPathNum;
            }
            
            
            // Continuing the example, the last index used is 1, so the next walk starts at 2.
            lastPathIdx = myPathCount + 1;
            if(lastPathIdx >= maxPoint)
            {
                lastPathIdx = lastPathIdx - maxPoint;
            }
            
            // The coroutine sets state to Fly before its first yield, so this handler does not
            // start a second walk on the next step.
            StartCoroutine(WalkToPath(moveDatas));
        }
    }

    void OnBirdFly()
    {
    }

    /// <summary>
    /// Plays Attack0 with its sound, and when that clip ends plays Attack1, reports the hit and
    /// speeds the animation up. After a further 0.45 s of accumulated time, the bird drops to
    /// NonAction, where it stays until outside code changes its state.
    /// </summary>
    void OnBirdAttack()
    {
        if(isHitedPlayer == false)
        {
            if(ninjaAnimation.GetPlayAnimationName() != "Attack0")
            {
                SoundManager.Instance().EffectSound().PlayAttackSound();
                ninjaAnimation.PlayAnimation("Attack0");
            }
            else if(ninjaAnimation.IsPlaying("Attack0") == false)
            {
                SoundManager.Instance().EffectSound().PlayHitedByEnemy();
                ninjaAnimation.PlayAnimation("Attack1");
                CharacterManager.Instance().HitedPlayerByEnemy();
                isHitedPlayer = true;
                ninjaAnimation.SetAnimationSpeed(2.0f);
                attackCheckTime = 0.0f;
            }
        }
        else
        {
            attackCheckTime = attackCheckTime + Time.deltaTime;
            if(attackCheckTime > 0.45f)
            {
                attackCheckTime = 0.0f;
                state = BirdState.NonAction;
                isHitedPlayer = false;
                ninjaAnimation.SetAnimationSpeed(walkAnimationSpeed);
                ninjaAnimation.PlayAnimation("Idle0");
            }
        }
    }

    /// <summary>
    /// Shared by Notice and NoticeThrow. Step 0 hides the vision cone and starts Notice0. Step 1
    /// turns toward the player until Notice0 ends, then starts Notice1. Step 2 waits for Notice1 to
    /// end, then moves to Dash or Throw depending on which of the two states is active.
    /// </summary>
    void OnBirdNotice()
    {
        if(noticeStep == 0)
        {
            if(ninjaAnimation.GetPlayAnimationName() != "Notice0")
            {
                System.GC.Collect();
                Debug.Log("Call System.GC.Collect() in OnBirdNotice");
                FovOff();
                SoundManager.Instance().EffectSound().PlayBirdNoticeSound();
                ninjaAnimation.PlayAnimation("Notice0");
                ninjaAnimation.SetPlayAnimationTime("Notice0", 1.0f);
                noticeStep = 1;
            }
        }
        else if(noticeStep == 1)
        {
            NpcLookAtPlayer();

            if(ninjaAnimation.IsPlaying("Notice0") == false)
            {
                ninjaAnimation.PlayAnimation("Notice1");
                ninjaAnimation.SetPlayAnimationTime("Notice1", 1.0f);
                noticeStep = 2;
            }
        }
        else if(noticeStep == 2)
        {
            if(ninjaAnimation.IsPlaying("Notice1") == false)
            {
                if(state == BirdState.Notice)
                {
                    state = BirdState.Dash;
                }
                else if(state == BirdState.NoticeThrow)
                {
                    state = BirdState.Throw;
                }

                noticeStep = 0;
            }
        }
    }

    /// <summary>
    /// Blends a fraction noticeRotationSpeed * deltaTime of the way toward the player each call,
    /// for example 7 * 0.02 = 0.14 of the remaining turn, then drops pitch and roll so the bird
    /// turns only about the vertical axis.
    /// </summary>
    public void NpcLookAtPlayer()
    {
        Vector3 targetDir = playerTransform.position - myTransform.position;
        Vector3 forward  = targetDir.normalized; 
        myTransform.rotation = Quaternion.Lerp(myTransform.rotation, Quaternion.LookRotation(forward), noticeRotationSpeed * Time.deltaTime);
        myTransform.eulerAngles = new Vector3(0.0f, myTransform.eulerAngles.y, 0.0f);
    }

    void OnBirdNoticeThrow()
    {
        OnBirdNotice();
    }

    /// <summary>
    /// Level 0 starts a linear iTween move to a point 2 units past the player's enemyAttackPosition
    /// along the bird's facing. Level 1 has no branch and waits for CompletedMoveToPlayer to set
    /// level 2. Level 2 waits for Dash1 to finish, then switches to Attack.
    /// </summary>
    void OnBirdDash()
    {
        if(dashLevel == 0)
        {
            ninjaAnimation.SetAnimationSpeed(1.0f);
            ninjaAnimation.PlayAnimation("Dash0");

            Vector3 myPosition = CharacterManager.Instance().enemyAttackPosition.position;

            Vector3 myDir = myTransform.forward;
            myDir.Normalize();

            myDir *= 2.0f;
            myPosition = myPosition + myDir;

            iTween.Stop(gameObject);

            Hashtable ht = new Hashtable();
            ht.Add("x", myPosition.x);
            ht.Add("y", myPosition.y);   
            ht.Add("z", myPosition.z);
            ht.Add("speed", chasingSpeed);
            ht.Add("easetype", iTween.EaseType.linear);
            ht.Add("oncomplete", "CompletedMoveToPlayer");
            ht.Add("oncompletetarget", gameObject);

            iTween.MoveTo(gameObject, ht);
            dashLevel = 1;
        }
        else if(dashLevel == 2)
        {
            if(ninjaAnimation.IsPlaying("Dash1") == false)
            {
                state = BirdState.Attack;
                dashLevel = 0;
            }
        }
    }

    /// <summary>
    /// iTween calls this on this object when the dash move ends; it fires the hit fade effect and
    /// hands level 2 back to OnBirdDash.
    /// </summary>
    void CompletedMoveToPlayer()
    {
        hitedFadeEvent.OnFadeEvent();
        ninjaAnimation.PlayAnimation("Dash1");
        state = BirdState.Dash;
        dashLevel = 2;
    }

    /// <summary>
    /// Step 0 plays the throw animation and sound. On the next physics step, step 1 shows the
    /// weapon at the bird's position at height 3 and tweens it to the player's x and z at the same
    /// height. Step 2 has no branch and waits for CompleteWeaponThrow.
    /// </summary>
    void OnBirdThrow()
    {
        if(throwStep == 0)
        {
            ninjaAnimation.PlayAnimation("Throw0");
            SoundManager.Instance().EffectSound().PlayEnemyThrowDagger();
            ninjaAnimation.SetAnimationSpeed(1.5f);
            throwStep = 1;
        }
        else if(throwStep == 1)
        {
            throwWeapon.active = true;
            
            Vector3 myPosition = myTransform.position;
            myPosition.y = 3.0f;
            throwWeapon.transform.position = myPosition;
            
            Vector3 targetPosition = CharacterManager.Instance().myTransform.position;
            
            // This stops only the bird's own tweens; the throw tween itself runs on throwWeapon.
            iTween.Stop(gameObject);
            
            Hashtable ht = new Hashtable();
            ht.Add("x", targetPosition.x);
            ht.Add("y", 3.0f);   
            ht.Add("z", targetPosition.z);
            ht.Add("speed", throwSpeed);
            ht.Add("easetype", iTween.EaseType.linear);
            ht.Add("oncomplete", "CompleteWeaponThrow");
            ht.Add("oncompletetarget", gameObject);
            
            iTween.MoveTo(throwWeapon, ht);
            throwStep = 2;
        }
    }
    
    /// <summary>
    /// Invoked by iTween when the weapon reaches the point it was aimed at. It counts as a hit each
    /// time the tween finishes, then parks the bird in NonAction.
    /// </summary>
    void CompleteWeaponThrow()
    {
        throwStep = 0;
        throwWeapon.active = false;
        
        SoundManager.Instance().EffectSound().PlayHitedByEnemy();
        CharacterManager.Instance().HitedPlayerByEnemy();        
        state = BirdState.NonAction;
    }

    void OnBirdPlayStop()
    {
    }

    /// <summary>
    /// Runs on the first physics step after Death and spawns steam in both cases. A temporary death
    /// goes to RevivalWait, and SetFirstPositionForEnemy must run before the height is overwritten,
    /// because it sets the whole position.
    /// </summary>
    void OnBirdDeath()
    {
        if(deathType == DeathType.DEATH_PERMANENTLY)
        {
            GameObject steamObject = Instantiate(Resources.Load("Enemy/Particle/EnemySteam")) as GameObject;
            steamObject.transform.position = myTransform.position;
            
            Destroy(gameObject);
        }
        else
        {
            GameObject steamObject = Instantiate(Resources.Load("Enemy/Particle/EnemySteam")) as GameObject;
            steamObject.transform.position = myTransform.position;
            
            state = BirdState.RevivalWait;
            
            revivalWaitCalcTime = 0.0f;
            
            SetFirstPositionForEnemy();
            ninjaAnimation.PlayAnimation("Idle0");
            
            Vector3 position = myTransform.position;
            position.y = baseDisapeearHeight;
            myTransform.position = position;
        }
    }

    /// <summary>
    /// Raises the bird by deathHeightOffset per step with vision hidden. Once y reaches 0 or above,
    /// it snaps to exactly 0, turns vision back on and returns to Idle, keeping whatever idleTime
    /// and waitTime were left.
    /// </summary>
    void OnBirdRevival()
    {
        Vector3 position = myTransform.position;
        if(position.y < 0.0f)
        {
            position.y = position.y + deathHeightOffset;            
            FovOff();
        }
        else
        {
            position.y = 0.0f;
            FovOn();
            controller.enabled = true;
            state = BirdState.Idle;
        }

        myTransform.position = position;
    }

    /// <summary>
    /// Counts accumulated time; with revivalWaitTime 2.0 the rise starts after just over 2 s.
    /// </summary>
    void OnBirdRevivalWait()
    {
        revivalWaitCalcTime = revivalWaitCalcTime + Time.deltaTime;
        if(revivalWaitCalcTime > revivalWaitTime)
        {
            controller.enabled = true;
            state = BirdState.Revival;
        }
    }
    
    void OnBirdNonAction()
    {
    }
    
    void InitIdleState()
    {
        SetNewIdleTime();
        state = BirdState.Idle;
    }
    
    void SetNewIdleTime()
    {
        idleTime = UnityEngine.Random.Range(idleMinTime, idleMaxTime);
    }

    /// <summary>
    /// Cancels any running path tween and the WalkToPath coroutine, and clears isPlayIdleAnimation
    /// so Idle0 plays again when idling resumes.
    /// </summary>
    public void StopEnemyAction()
    {
        isPlayIdleAnimation = false;
        state = BirdState.PlayStop;

        iTween.Stop(gameObject);
        StopAllCoroutines();
    }

    public bool IsFindEnemy()
    {
        return isFindEnemy; 
    }

    /// <summary>
    /// Skips the check while the player is transparent or outside the cone's radius; comparing
    /// squared lengths avoids a square root. It tests the player at height 3, or at 0.1 while
    /// sitting. If that is visible, it tests again at 0.1: if the low point is also visible, a coin
    /// flip picks Notice or NoticeThrow, and otherwise NoticeThrow is chosen. A sitting player
    /// therefore always gets the coin flip.
    /// </summary>
    void CheckPlayerInFOV()
    {
        if(CharacterManager.Instance().IsTransparentPlayer() == true)
        {
            return;
        }

        Vector3 playerPos = playerTransform.position;

        Vector3 sub = myTransform.position - playerPos;
        if(sub.sqrMagnitude > fieldOfView.radius * fieldOfView.radius)
        {
            return;
        }

        float height = 3.0f;
        if(CharacterManager.Instance().IsSitStatePlayer() == true)
        {
            height = 0.1f;
        }
        
        playerPos.y = height;
        
        if(fieldOfView.IsPositionInFieldOfView(playerPos, height) == true)
        {
            iTween.Stop(gameObject);
            StopAllCoroutines();
            
            if(fieldOfView.IsPositionInFieldOfView(playerPos, 0.1f) == true)
            {
                int noticeRandomValue = UnityEngine.Random.Range(0, 2);
                
                if(noticeRandomValue == 0)
                {
                    state = BirdState.Notice;
                }
                else
                {
                    state = BirdState.NoticeThrow;
                }
            }
            else
            {
                state = BirdState.NoticeThrow;
            }

            isFindEnemy = true;
            characterManager.DiscoveredByEnemy(myTransform.position);
            chasePosition = playerPos;
        }
    }

    /// <summary>
    /// forceToSetLastPathPosition wins over everything else. Otherwise the bird starts on the first
    /// waypoint when forced to or when a coin flip comes up 0, and on the last waypoint otherwise.
    /// It also resets facing, the sub-step counters and the found flag.
    /// </summary>
    public void SetFirstPositionForEnemy()
    {
        if(forceToSetLastPathPosition == true)
        {
            lastPathIdx = pathData.Length - 1;
            myTransform.position = pathData[lastPathIdx];
        }
        else
        {
            int randomPositionIdx = UnityEngine.Random.Range(0, 2);
            if(randomPositionIdx == 0 || forceToSetFirstPathPosition == true)
            {
                lastPathIdx = 0;
                myTransform.position = pathData[lastPathIdx];
            }
            else
            {
                lastPathIdx = pathData.Length - 1;
                myTransform.position = pathData[lastPathIdx];
            }
        }

        Vector3 eulerAngles = new Vector3(0.0f, startYRotation, 0.0f);
        myTransform.eulerAngles = eulerAngles;

        noticeStep = 0;
        dashLevel = 0;
        throwStep = 0;
        isFindEnemy = false;
    }

    /// <summary>
    /// Leaves idleTime, waitTime and isPlayIdleAnimation as they are.
    /// </summary>
    public void SetIdleState()
    {
        state = BirdState.Idle;
        ninjaAnimation.PlayAnimation("Idle0");
    }
    
    
    /// <summary>
    /// Steers toward each waypoint in turn using the CharacterController, holding the bird at its
    /// starting height. Each waypoint counts as reached within 2.3 units (5.29 squared), and
    /// afterward a new idle time is rolled. Each loop pass waits about 0.01 s. With speed at 0 the
    /// bird does not move and the loop does not end; with rotationSpeed at 0 the bird does not
    /// turn.
    /// </summary>
    IEnumerator WalkToPath(Vector3[] pathData_)
    {
        state = BirdState.Fly;
        
        ninjaAnimation.PlayAnimation("Fly0");
        
        Vector3 myTempPosition = myTransform.position;
        float baseHeight = myTransform.position.y;

        yield return new WaitForSeconds(0.01f);
        
        for(int i = 0; i < pathData_.Length; ++i)
        {
            Vector3 targetPosition = pathData_[i];
            // The bird stays at baseHeight, so a waypoint is reached by its distance on the ground.
            targetPosition.y = baseHeight;
        
            while((targetPosition - myTransform.position).sqrMagnitude > 2.3f * 2.3f)
            {
                ninjaAnimation.SetAnimationSpeed(walkAnimationSpeed);
            
                yield return new WaitForSeconds(0.01f);
            
                Vector3 direction = (targetPosition - myTransform.position).normalized;
                
                myTransform.rotation = Quaternion.Lerp(myTransform.rotation, Quaternion.LookRotation(direction), rotationSpeed * Time.deltaTime);
                myTransform.eulerAngles = new Vector3(0.0f, myTransform.eulerAngles.y, 0.0f);
                
                Vector3 forward = myTransform.TransformDirection(Vector3.forward);
                
                // Moves along the bird's current facing rather than straight at the target, so the
                // path curves as the rotation catches up.
                direction = forward * speed;
                direction.y = 0.0f;

                controller.enabled = true;
                controller.Move(direction * Time.deltaTime);

                // Resets y after Move, because the controller may have shifted the bird
                // vertically.
                myTempPosition = myTransform.position;
                myTempPosition.y = baseHeight;
                myTransform.position = myTempPosition;
            }
        }

        InitIdleState();
    }

    public void TargetedByPlayer()
    {
        targetedByPlayer.ColorToRed();
    }

    public void ReleaseTargeted()
    {
        targetedByPlayer.ColorToBlack();
    }
    
    /// <summary>
    /// Hides the cone mesh and disables the component; FovOn reverses both.
    /// </summary>
    void FovOff()
    {
        fieldOfView.renderer.enabled = false;
        fieldOfView.enabled = false;
    }

    void FovOn()
    {
        fieldOfView.renderer.enabled = true;
        fieldOfView.enabled = true;
    }

    /// <summary>
    /// True for Death, Revival, RevivalWait and NonAction, going by the enum order.
    /// </summary>
    public bool IsAttackValid()
    {
        return state >= BirdState.Death;
    }

    /// <summary>
    /// Halts movement and sets Death, so the next FixedUpdate runs OnBirdDeath; the controller
    /// stays off until RevivalWait or Revival turns it back on.
    /// </summary>
    public void Death()
    {
        SoundManager.Instance().EffectSound().PlayDieSound();

        iTween.Stop(gameObject);
        StopAllCoroutines();
        // A dagger still in flight is dropped, so its hit cannot land after the bird is dead.
        iTween.Stop(throwWeapon);
        throwWeapon.active = false;

        deathCheckTime = 0.0f;
        
        state = BirdState.Death;
        
        FovOff();

        controller.enabled = false;        
    }
}
