/*
 * Drives a rolling stone trap with physics. The stone is pushed from startPos along dir and hurts
 * the character on contact. It goes back to the start after waitTime once it touches a layer 11
 * collider, or after about three seconds when it hits an iron-bodied character.
 */
using UnityEngine;
using System.Collections;

public class StoneMove : MonoBehaviour
{
    public float power = 10.0f;
    public Transform startPos;
    public Vector3 dir;
    private Transform myTransform;
    public float waitTime;
    private bool end=false;
    private float checkTime = 0.001f;

    private bool isAutoInit = false;

    void Start()
    {
        // Scales dir once, so the inspector value is a direction; dir (0,0,1) with power 10 gives
        // a force of (0,0,10) in every InitPosition.
        dir.x *= power;
        dir.y *= power;
        dir.z *= power;
        myTransform = this.transform;
        InitPosition();
    }
    void FixedUpdate()
    {
        if (end == false) return;
        if (checkTime >= waitTime)
        {
            end = false;
            checkTime = 0.001f;
            InitPosition();
        }
        else
            checkTime += Time.deltaTime;
    }
    void OnTriggerEnter(Collider other)
    {
        // Ignores all triggers while the delayed reset is pending, until InitPosition clears the
        // flag.
        if (isAutoInit == true) return;  // 스톤 초기화 이 후 

        if (other.gameObject.layer == 9)
        {
            if (CharacterManager.Instance().HitByTrap() == true)
            {
                this.PlayStoneSound();
                CharacterManager.Instance().SteamOn();
            }            
            Vector3 tmpDir = dir.normalized;
            
            tmpDir.z *= power /2;
            // With dir (0,0,1) and power 10 this yields (0,-5,5), a push forward and down.
            tmpDir.y = -1 * power / 2;

            rigidbody.AddForce(tmpDir);

            // 스틸 바디 상태일 땐 돌만 사라짐
            if (CharacterManager.Instance().IsIronBody() == true)
            {
                isAutoInit = true;
                StartCoroutine(AutoToInit());
            }
        }
        else if (other.gameObject.layer == 11)
        {
            end = true;
        }

    }

    IEnumerator AutoToInit()
    {
        yield return null;

        float time = 0f;
        while (time < 3f)
        {
            yield return new WaitForSeconds(0.01f);
            // The loop ends once the summed frame times reach 3, not after a fixed count of waits.
            time += Time.deltaTime;
        }
             
        InitPosition();        
    }

    public void InitPosition()
    {
        isAutoInit = false;

        this.gameObject.active = true;
        rigidbody.angularVelocity = Vector3.zero;
        rigidbody.velocity = Vector3.zero;
        myTransform.position = startPos.position;
        rigidbody.AddForce(dir);
        
    }

    private void PlayStoneSound()
    {
        SoundManager.Instance().EffectSound().PlayStoneSound();
    }
}
