/*
 * Drives one patrolling enemy through a ZiState state machine: Start maps every state to a
 * handler, and FixedUpdate calls the current state's handler each physics step. Idle waits a
 * random time, then the WalkToPath coroutine walks the iTween path, alternating forward and
 * reverse runs. Only Idle and Walk check the player against the field of view. A sighting leads
 * through NoticeThrow to Throw, whose tweened weapon hits the player on arrival and leaves the
 * enemy in NonAction. Death either destroys the enemy or sinks it, waits and raises it back to
 * Idle.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class ZiScript : MonoBehaviour
{
    delegate void OnZiState();

    /// <summary>
    /// Declaration order matters. FixedUpdate checks the field of view only for values below Attack
    /// (Idle and Walk), and IsAttackValid is true for Death and every later value.
    /// </summary>
    public enum ZiState
    {
        Idle,
        Walk,
        Attack,
        NoticeThrow,
        Throw,
        PlayStop,
        Death,
        Revival,
        RevivalWait,
        NonAction,
    };

    private HitedFadeEvent hitedFadeEvent;

    public float idleMinTime = 1.0f;
    public float idleMaxTime = 3.0f;

    public Transform path;

    public float speed;
    public float rotationSpeed;
    public float walkAnimationSpeed;
    public float noticeRotationSpeed = 7.0f;
    public float chasingSpeed = 1.0f;
    public float frontOfPlayerDistance = 1.0f;

    private float ntLimitTime1 = 0.8f;
    public float throwSpeed = 40.0f;

    /// <summary>
    /// Seconds the last NoticeThrow step waits before switching to Throw.
    /// </summary>
    float ntLimitTime2 = 1.7f;

    public float deathHeightOffset = 0.02f;
    public float deathMaxTime = 1.0f;

    public Texture greenTexture;
    public Texture redTexture;

    public DeathType deathType;

    /// <summary>
    /// A temporary death parks the body at this height until Revival raises it back to 0.
    /// </summary>
    float baseDisapeearHeight = -6.0f;
    public enum DeathType
    {
        DEATH_PERMANENTLY	= 0,
        DEATH_TEMPORARY		= 1,
    }

    CharacterController controller;

    Transform myTransform;
    Transform playerTransform;

    CharacterManager	characterManager;
    FieldOfView			fieldOfView;

    string	pathName;
    bool	isReverse;
    

    Vector3[] pathData;
    Vector3[] reversePathData;

    Vector3	chasePosition;
    NinjaAnimation	ninjaAnimation;

    ScaleEventForExclamationMark scaleEventForExclamationMark;
    TargetedByPlayer             targetedByPlayer;

    public GameObject throwWeapon;

    Dictionary<ZiState, OnZiState> ziStateAction;

    /// <summary>
    /// Current state. FixedUpdate runs its handler from ziStateAction every physics step.
    /// </summary>
    ZiState state;

    public float waitTime;

    public float idleTime;

    /// <summary>
    /// Lets Idle play one random idle clip per idle period and lets PlayStop play Idle0 once. It is
    /// cleared when the idle period ends or StopEnemyAction runs.
    /// </summary>
    bool		isPlayIdleAnimation;
    bool		isHitedPlayer;

    /// <summary>
    /// NoticeThrow progress: 0 starts the notice clip, 1 turns toward the player until that clip
    /// ends, and 2 waits ntLimitTime2.
    /// </summary>
    int			noticeThrowStep;

    float		ntCheckTime;

    /// <summary>
    /// Throw progress: 0 starts the clip, 1 launches the weapon, and 2 waits for
    /// CompleteWeaponThrow to reset it to 0.
    /// </summary>
    int			throwStep;

    public float deathCheckTime;
    public float revivalWaitTime = 2.0f;
    float		revivalWaitCalcTime;

    /// <summary>
    /// Set on a sighting, cleared by SetFirstPositionForEnemy, and read by IsFindEnemy.
    /// </summary>
    bool		isFindEnemy;

    /// <summary>
    /// In SetFirstPositionForEnemy, forceToSetLastPathPosition takes precedence over this flag.
    /// </summary>
    public bool forceToSetFirstPathPosition;
    public bool forceToSetLastPathPosition;

    public float startYRotation;

    void Awake()
    {
        useGUILayout = false;

        myTransform = transform;
        playerTransform = CharacterManager.Instance().transform;

        characterManager = CharacterManager.Instance();
        scaleEventForExclamationMark = GetComponentInChildren<ScaleEventForExclamationMark>();
        targetedByPlayer = GetComponentInChildren<TargetedByPlayer>();

        // The weapon stays hidden until Throw launches it.
        throwWeapon.active = false;
    }

	// Use this for initialization
	void Start ()
    {
        ninjaAnimation = GetComponentInChildren<NinjaAnimation>();

        hitedFadeEvent = GetComponent<HitedFadeEvent>();

        // Every ZiState value has an entry, so the lookup in FixedUpdate always finds a handler.
        ziStateAction = new Dictionary<ZiState, OnZiState>();
        ziStateAction[ZiState.Idle]         = OnNinjaIdle;
        ziStateAction[ZiState.Walk]         = OnNinjaWalk;
        ziStateAction[ZiState.Attack]       = OnNinjaAttack;
        ziStateAction[ZiState.NoticeThrow]  = OnNinjaNoticeThrow;
        ziStateAction[ZiState.Throw]        = OnNinjaThrow;
        ziStateAction[ZiState.PlayStop]     = OnNinjaPlayStop;
        ziStateAction[ZiState.Death]        = OnNinjaDeath;
        ziStateAction[ZiState.Revival]      = OnNinjaRevival;
        ziStateAction[ZiState.RevivalWait]  = OnNinjaRevivalWait;
        ziStateAction[ZiState.NonAction]    = OnNinjaNonAction;

        fieldOfView = GetComponentInChildren<FieldOfView>();
        iTween.Init(gameObject);

        pathName = path.GetComponent<iTweenPath>().pathName;

        // Both point lists are fetched once and reused by every WalkToPath run.
        pathData = iTweenPath.GetPath(pathName);
        reversePathData = iTweenPath.GetPathReverse(pathName);

        Vector3 point = pathData[0];
        myTransform.position = point;

        // InitIdleState picks an idle time, but StopEnemyAction below overrides the state to
        // PlayStop. The enemy therefore starts paused until SetIdleState or Death changes its
        // state.
        InitIdleState();

        controller = GetComponent<CharacterController>();

        StopEnemyAction();
	}
	
    void FixedUpdate ()
    {
        // The cast compares enum order, so only Idle and Walk look for the player. They stop
        // looking once CharacterManager reports IsDiscoveredByMonarch.
        if ((int)ZiState.Attack > (int)state)
        {
            if (CharacterManager.Instance().IsDiscoveredByMonarch() == false)
            {
                CheckPlayerInFOV();
            }
        }
        
        ziStateAction[state]();
	}

    

    /// <summary>
    /// Walking happens here, since OnNinjaWalk is empty. StartCoroutine runs this body up to its
    /// first yield at once, so state is already Walk on the next FixedUpdate and Idle does not
    /// start a second walk.
    /// </summary>
    IEnumerator WalkToPath(Vector3[] pathData_)
    {
        state = ZiState.Walk;

        ninjaAnimation.PlayAnimation("Walk0");

        Vector3 myTempPosition = myTransform.position;
        float baseHeight = myTransform.position.y;
        yield return new WaitForSeconds(0.01f);

        for (int i = 0; i < pathData_.Length; i++ )
        {
            Vector3 targetPosition = pathData_[i];
            // The walker stays at baseHeight, so a point is reached by its distance on the ground.
            targetPosition.y = baseHeight;

            // Comparing the squared distance with 5.29 means a point counts as reached within 2.3
            // units, so a point already that close is passed without moving.
            while ((targetPosition - myTransform.position).sqrMagnitude > 5.29f)
            {
                ninjaAnimation.SetAnimationSpeed(walkAnimationSpeed);

                yield return new WaitForSeconds(0.01f);

                Vector3 direction = (targetPosition - myTransform.position).normalized;
                // The facing is eased toward the target, then pitch and roll are zeroed so the
                // enemy turns gradually and stays upright.
                myTransform.rotation = Quaternion.Lerp(myTransform.rotation, Quaternion.LookRotation(direction), rotationSpeed * Time.deltaTime);
                myTransform.eulerAngles = new Vector3(0.0f, myTransform.eulerAngles.y, 0.0f);

                // Each step follows the current facing rather than the target direction, so the
                // enemy walks arcs while it turns.
                Vector3 forward = myTransform.TransformDirection(Vector3.forward);
                direction = forward * speed;
                direction.y = 0.0f;
                controller.enabled = true;
                controller.Move(direction * Time.deltaTime);

                // After Move, the height is forced back to baseHeight, undoing any vertical shift
                // from the controller.
                myTempPosition = myTransform.position;
                myTempPosition.y = baseHeight;
                myTransform.position = myTempPosition;
            }          
        }

        // After the last point, the enemy returns to Idle with a fresh random idle time.
        InitIdleState();

        
    }

    void OnNinjaIdle()
    {
        throwWeapon.active = false;
      	controller.enabled = true;

        FovOn();

        if (isPlayIdleAnimation == false)
        {
            // Random.Range with ints excludes the upper bound, so this plays Idle0 or Idle1.
            int id = Random.Range(0, 2);
            ninjaAnimation.PlayAnimation("Idle" + id);
            isPlayIdleAnimation = true;
        }

        // Inside FixedUpdate, Time.deltaTime is the fixed step, so this counts physics time
        // against idleTime.
        waitTime = waitTime + Time.deltaTime;
        if (waitTime > idleTime)
        {
            isPlayIdleAnimation = false;
            waitTime = 0.0f;

            if (isReverse == false)
            {
                StartCoroutine(WalkToPath(pathData));
            }
            else
            {
                StartCoroutine(WalkToPath(reversePathData));
            }

            // Toggled after the walk starts, so the next idle period walks the path the other way.
            isReverse = !isReverse;
        }
    }

    void OnNinjaWalk()
    {
        
    }

    /// <summary>
    /// Runs in three phases. First it starts Attack0 with its sound. When Attack0 ends, it plays
    /// Attack1 and damages the player once, with isHitedPlayer blocking a second hit. When Attack1
    /// ends, it switches to NonAction and clears the flag.
    /// </summary>
    void OnNinjaAttack()
    {
        if (isHitedPlayer == false)
        {
            if (ninjaAnimation.GetPlayAnimationName() != "Attack0")
            {
                SoundManager.Instance().EffectSound().PlayAttackSound();
                ninjaAnimation.PlayAnimation("Attack0");
            }
            else
            {
                if (ninjaAnimation.IsPlaying("Attack0") == false)
                {                    
                    SoundManager.Instance().EffectSound().PlayHitedByEnemy();
                    ninjaAnimation.PlayAnimation("Attack1");
                    CharacterManager.Instance().HitedPlayerByEnemy();
                    isHitedPlayer = true;
                }
            }
        }
        else
        {
            if (ninjaAnimation.IsPlaying("Attack1") == false)
            {
                state = ZiState.NonAction;
                isHitedPlayer = false;
            }
        }
    }

    void OnNinjaNoticeThrow()
    {
        // Reset whenever step 1 or step 2 is entered, so step 2 measures only its own wait against
        // ntLimitTime2.
        ntCheckTime += Time.deltaTime;

        if (noticeThrowStep == 0)
        {
            if (ninjaAnimation.GetPlayAnimationName() != "NoticeThrow0")
            {
                System.GC.Collect();
                Debug.Log("Call System.GC.Collect() in OnNinjaNoticeThrow");

                FovOff();

                SoundManager.Instance().EffectSound().PlayNoticeSound();
                ninjaAnimation.PlayAnimation("NoticeThrow0");
                // The notice clip runs at half speed while the FOV cone stays hidden.
                ninjaAnimation.SetAnimationSpeed(0.5f);
                noticeThrowStep = 1;

                ntCheckTime = 0.0f;
            }
        }
        else if (noticeThrowStep == 1)
        {
            // The enemy turns toward the player on each step, but only while the first notice clip
            // is still playing.
            NpcLookAtPlayer();

            if (ninjaAnimation.IsPlaying("NoticeThrow0") == false)
            {
                SoundManager.Instance().EffectSound().PlayMonsterNoticeSound();

                ninjaAnimation.PlayAnimation("NoticeThrow1");
                ninjaAnimation.SetPlayAnimationTime("NoticeThrow1", 1.7f);

                noticeThrowStep = 2;
                ntCheckTime = 0.0f;
            }
        }
        else if (noticeThrowStep == 2)
        {
            // At a 0.02 s fixed step, this passes 1.7 s after about 85 steps. Resetting
            // noticeThrowStep leaves it ready for the next sighting.
            if (ntCheckTime > ntLimitTime2)
            {
                state = ZiState.Throw;
                noticeThrowStep = 0;
            }
        }
    }

    /// <summary>
    /// Eases the facing toward the player by noticeRotationSpeed × deltaTime of the remaining turn
    /// per call, which is 7 × 0.02 = 0.14 at a 0.02 s step, and keeps the enemy upright.
    /// </summary>
    public void NpcLookAtPlayer()
    {
        Vector3 direction = playerTransform.position - myTransform.position;
        Vector3 directionNonalize = direction.normalized;

        myTransform.rotation = Quaternion.Lerp(myTransform.rotation, Quaternion.LookRotation(directionNonalize), noticeRotationSpeed * Time.deltaTime);

        myTransform.eulerAngles = new Vector3(0.0f, myTransform.eulerAngles.y, 0.0f);
    }

    void OnNinjaThrow()
    {
        // Step 0 runs once per throw, and the weapon launches on the next physics step. AfterThrow
        // later swaps the clip to Idle0 without changing state.
        if (throwStep == 0)
        {
            ninjaAnimation.PlayAnimation("Throw0");

            SoundManager.Instance().EffectSound().PlayEnemyArrowAttackSound();

            StartCoroutine(AfterThrow());
            throwStep = 1;
        }
        else if (throwStep == 1)
        {
            throwWeapon.active = true;


            // The weapon starts half a unit to the enemy's right at height 3. It flies at constant
            // speed to the player's x and z at that same height, so the flight is level.
            Vector3 tempPosition = myTransform.position + myTransform.right * 0.5f;
            tempPosition.y = 3.0f;
            throwWeapon.transform.position = tempPosition;

            Vector3 newPlayerPosition = CharacterManager.Instance().myTransform.position;

            iTween.Stop(gameObject);

            Hashtable moveToHashTable = new Hashtable();
            moveToHashTable.Add("x", newPlayerPosition.x);
            moveToHashTable.Add("y", 3.0f);
            moveToHashTable.Add("z", newPlayerPosition.z);
            moveToHashTable.Add("speed", throwSpeed);
            moveToHashTable.Add("easetype", iTween.EaseType.linear);
            // iTween calls CompleteWeaponThrow on this enemy when the weapon arrives; that
            // callback is what damages the player.
            moveToHashTable.Add("oncomplete", "CompleteWeaponThrow");
            moveToHashTable.Add("oncompletetarget", gameObject);
            iTween.MoveTo(throwWeapon, moveToHashTable);

            throwStep = 2;
        }
    }

    IEnumerator AfterThrow()
    {
        // Waits one frame, then about 0.48 s of frame time in 0.01 s waits.
        yield return null;

        float checkTime = 0.0f;
        float limitTime = 0.48f;
        while (checkTime < limitTime)
        {
            yield return new WaitForSeconds(0.01f);
            checkTime += Time.deltaTime;
        }

        ninjaAnimation.PlayAnimation("Idle0");

        
    }

    /// <summary>
    /// Ends a throw. It resets throwStep so a later sighting can throw again, hides the weapon,
    /// damages the player and leaves the enemy in NonAction.
    /// </summary>
    void CompleteWeaponThrow()
    {
        throwStep = 0;
        throwWeapon.active = false;

        SoundManager.Instance().EffectSound().PlayHitedByEnemy();
        CharacterManager.Instance().HitedPlayerByEnemy();

        state = ZiState.NonAction;
        
    }

    /// <summary>
    /// Plays Idle0 once, and only if some animation is playing. Tweens and coroutines are cancelled
    /// on every step, so a paused enemy cannot resume walking.
    /// </summary>
    void OnNinjaPlayStop()
    {
        if (isPlayIdleAnimation == false)
        {
            if (ninjaAnimation.IsPlayAnimation() == true)
            {
                isPlayIdleAnimation = true;
                ninjaAnimation.PlayAnimation("Idle0");
            }
        }
        
        iTween.Stop(gameObject);
        StopAllCoroutines();
    }

    void OnNinjaDeath()
    {
        // Nothing happens until the Receive0 hit clip finishes.
        if (ninjaAnimation.IsPlaying("Receive0") == false)
        {
            if (deathType == DeathType.DEATH_PERMANENTLY)
            {

                // The steam effect appears six units in front of the body.
                GameObject steamEffect = Instantiate(Resources.Load("Enemy/Particle/EnemySteam")) as GameObject;
                steamEffect.transform.position =   myTransform.position + myTransform.forward * 6.0f;

                Destroy(gameObject);
            }
            else
            {
                GameObject steamEffect = Instantiate(Resources.Load("Enemy/Particle/EnemySteam")) as GameObject;
                steamEffect.transform.position = myTransform.position + myTransform.forward * 6.0f;

                // A temporary death moves the enemy to a path end and resets its steps and facing
                // through SetFirstPositionForEnemy. It then hides the body at baseDisapeearHeight
                // while RevivalWait counts.
                state = ZiState.RevivalWait;
                revivalWaitCalcTime = 0.0f;

                SetFirstPositionForEnemy();

                ninjaAnimation.PlayAnimation("Idle0");

                Vector3 pos = myTransform.position;
                pos.y = baseDisapeearHeight;
                myTransform.position = pos;
            }
        }
    }

    void OnNinjaRevivalWait()
    {
        revivalWaitCalcTime += Time.deltaTime;

        // With revivalWaitTime 2 and a 0.02 s step, this passes after about 100 steps.
        if (revivalWaitCalcTime > revivalWaitTime)
        {    
            controller.enabled = true;
            state = ZiState.Revival;
        }
    }

    void OnNinjaRevival()
    {
        Vector3 position = myTransform.position;

        // The body rises by deathHeightOffset per step with the FOV hidden; from -6 at 0.02, that
        // takes 300 steps. Once y is no longer below 0, it snaps to 0, turns the FOV on and
        // returns to Idle.
        if (position.y < 0.0f)
        {
            position.y += deathHeightOffset;
            FovOff();
        }
        else
        {
            position.y = 0.0f;
            FovOn();
            controller.enabled = true;
            state = ZiState.Idle;
        }

        myTransform.position = position;
    }

    void OnNinjaNonAction()
    {
        
    }

    // 적 ] Idle, Walk만 필드 오브 뷰
    // Death -> Revival 할 때 FOV 켯다 꺼줘야함
    

    void SetNewIdleTime()
    {
        idleTime = Random.Range(idleMinTime, idleMaxTime);
    }

    void InitIdleState()
    {
        SetNewIdleTime();
        state = ZiState.Idle;
    }

    void CheckPlayerInFOV()
    {
        // Bails out for a transparent player or one beyond the FOV radius, using squared distances
        // to avoid a square root. A sitting player is tested at height 0.1 instead of 3.
        if (CharacterManager.Instance().IsTransparentPlayer() == true)
        {
            return;
        }
        
        Vector3 characterPosition= playerTransform.position;

        if ((myTransform.position - characterPosition).sqrMagnitude > fieldOfView.radius * fieldOfView.radius)
        {
            return;
        }

        float characterHeight = 3.0f;
        
        if (CharacterManager.Instance().IsSitStatePlayer() == true)
        {
            characterHeight = 0.1f;
        }

        characterPosition.y = characterHeight;

        if (fieldOfView.IsPositionInFieldOfView(characterPosition, characterHeight) == true)
        {
            // A sighting cancels any walk coroutine and tween, starts NoticeThrow and reports the
            // enemy's position to CharacterManager.
            iTween.Stop(gameObject);
            StopAllCoroutines();

            if (fieldOfView.IsPositionInFieldOfView(characterPosition, 0.1f) == true)
            {
                state = ZiState.NoticeThrow;
            }
            else
            {
                state = ZiState.NoticeThrow;
            }

            isFindEnemy = true;

            characterManager.DiscoveredByEnemy(myTransform.position);
            chasePosition = characterPosition;
        }
    }

    public void SetFirstPositionForEnemy()
    {
        // forceToSetLastPathPosition wins over forceToSetFirstPathPosition. With neither set,
        // either end is picked at even odds, and isReverse is set to match the chosen end.
        if (forceToSetLastPathPosition == true)
        {
            myTransform.position = pathData[pathData.Length - 1];
            isReverse = true;
        }
        else
        {
            if (Random.Range(0, 2) == 0 || forceToSetFirstPathPosition == true)
            {
                myTransform.position = pathData[0];
                isReverse = false;
            }
            else
            {
                myTransform.position = pathData[pathData.Length - 1];
                isReverse = true;
            }
        }


         Vector3 rotate = new Vector3(0.0f, startYRotation, 0.0f);
         myTransform.eulerAngles = rotate;

        // Clears NoticeThrow and Throw progress and the sighting flag so the enemy starts fresh.
        noticeThrowStep = 0;
        throwStep = 0;

        isFindEnemy = false;
    }

    public void SetIdleState()
    {
        state = ZiState.Idle;
        ninjaAnimation.PlayAnimation("Idle0");
    }

    public bool IsFindEnemy()
    {
        return isFindEnemy;
    }

    public void StopEnemyAction()
    {
        // Does nothing while in Death, so a running death sequence is not replaced by PlayStop.
        if (state == ZiState.Death)
        {
            return;
        }

        isPlayIdleAnimation = false;
        state = ZiState.PlayStop;
        iTween.Stop(gameObject);
        StopAllCoroutines();
    }

    /// <summary>
    /// Cancels movement and any flying weapon, hides the FOV and disables the controller.
    /// FixedUpdate then runs OnNinjaDeath until Receive0 ends.
    /// </summary>
    public void Death()
    {
        SoundManager.Instance().EffectSound().PlayDieSound();

        iTween.Stop(gameObject);
        StopAllCoroutines();
        // A dagger still in flight is dropped, so its hit cannot land after the guard is dead.
        iTween.Stop(throwWeapon);
        throwWeapon.active = false;

        deathCheckTime = 0.0f;
        state = ZiState.Death;
        FovOff();

        ninjaAnimation.PlayAnimation("Receive0");
        
        controller.enabled = false;
    }

    /// <summary>
    /// True for Death, Revival, RevivalWait and NonAction, the values declared from Death on.
    /// </summary>
    public bool IsAttackValid()
    {
        return state >= ZiState.Death;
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

    /// <summary>
    /// Hides the cone's renderer and disables the FieldOfView component together; FovOn restores
    /// both.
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
}
