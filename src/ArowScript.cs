/*
 * Drives one arrow of a trap. The arrow hides itself at start. When shot, it is reset to its start
 * pose and pushed along dir, and it spins on every physics step. Hitting a layer-12 collider stops
 * it, spawns a particle ahead of it and, after waitTime, hides it and raises the stop flag that
 * the pack polls. A layer-9 hit is passed to CharacterManager instead.
 */
using UnityEngine;
using System.Collections;

public class ArowScript : MonoBehaviour {
	public Vector3 dir;
	public float speed = 50;
	public float waitTime = 0.5f;
	
	private Vector3 firstPosition;
	private Transform myTransform;
	
	public bool on = false;
	
	private bool isStop = false; 
	
	// Use this for initialization
	void Start () 
	{
		// dir is scaled once here, so the inspector value acts as a direction and the result is
		// the force used in ShotArrow: (0,0,1) with speed 50 becomes (0,0,50).
		dir = dir * speed;
		
		myTransform = transform;
		firstPosition = myTransform.position;
		
		gameObject.active = false;	
	}
	
	public void ShotArrow()
	{	
		gameObject.active = true;	
		
		InitPosition();
		
		rigidbody.useGravity = false;
		rigidbody.AddForce(dir);
		
		// Cleared on each shot so that IsStop stays false until this shot's disappear wait is
		// over.
		isStop = false;
	}
	
	public void FixedUpdate()
	{
		myTransform.Rotate(Vector3.up * Time.deltaTime * 500);
	}

	public void StopArrow()
	{
		rigidbody.useGravity = true;
		rigidbody.velocity = Vector3.zero;
		
		GameObject ob = Instantiate(Resources.Load("Arrow/Particle/ArrowPraticle")) as GameObject;
		
		Vector3 normalV = dir.normalized;
		
		ob.transform.position = myTransform.position;
		// The offset is 2.4 units along the flight direction per unit of Y scale, so at scale 1
		// the particle sits 2.4 units ahead of the arrow.
		ob.transform.position += normalV * 2.4f * myTransform.localScale.y;
		
		StartCoroutine(WaitForDisapear());
	}
	
	void InitPosition()
	{
		myTransform.position = firstPosition;
		myTransform.localEulerAngles = new Vector3(90,0,0);
		
		rigidbody.velocity = Vector3.zero;
		rigidbody.angularVelocity = Vector3.zero;
		
		rigidbody.useGravity = false;
	}
	
	IEnumerator WaitForDisapear()
	{	
		float time = 0;
		
		while(time < waitTime) 
		{
			yield return null;	
			time += Time.deltaTime;
		}
		
		// The pose is reset before deactivation, so the next ShotArrow starts from the original
		// position with no leftover velocity.
		InitPosition();
		gameObject.active = false;
		isStop = true;
		
		yield return null;
	}
	
	public bool IsStop()
	{
		return isStop;
	}
	
	void OnTriggerEnter(Collider other)
	{
		if(other.gameObject.layer == 9) 
		{
			if( CharacterManager.Instance().HitByTrap() )
			{
				 CharacterManager.Instance().SteamOn();
			}
		}else{
			if(other.gameObject.layer == 12)
			{
				StopArrow();
			}
		}
	}
}
