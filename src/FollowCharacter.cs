using UnityEngine;
using System.Collections;

/// <summary>
/// On the main camera: keeps the game camera at a gap from the player, looking at it. Crouching
/// zooms out (the gap grows by zoomOutRate), standing up or any alarm zooms back in, and the pinch
/// offset moves the camera along the gap. Also switches between this camera and the AttackCamera
/// child, which stays off until AttackCameraOn.
/// </summary>
public class FollowCharacter : MonoBehaviour
{
	private static FollowCharacter sInstance = null;
	
	public static FollowCharacter Instance()
	{
		return sInstance;
	}
	
	// Offset from the player at normal zoom and no pinch; the stage intro (StartCamera) ends here.
	public Vector3 baseGap = new Vector3(0.0f, 30.0f, -20.0f);
	
	public float zoomOutRate = 1.3f;
	public float zoomSpeed = 4.0f;
	
	// Pinch limits, in world units along the gap; a negative offset is closer to the player.
	public float minMultiTouchOffset = -15.0f;
	public float maxMultiTouchOffset = 20.0f;
	
	Transform myTransform;
	Transform playerTransform;
	
	AttackCamera attackCamera;
	
	float multiTouchOffset = 0.0f;
	float curZoomRate = 1.0f;
	float targetZoomRate = 1.0f;
	
	void Awake()
	{
		sInstance = this;
		myTransform = transform;
	}
	
	void Start()
	{
		playerTransform = CharacterManager.Instance().transform;
		GetAttackCamera();
		
		UpdatePosition();
	}
	
	void LateUpdate()
	{
		if(!playerTransform)
		{
			return;
		}
		
		// The zoom eases toward its target; the player is followed without delay.
		if(curZoomRate != targetZoomRate)
		{
			float t = Time.deltaTime * zoomSpeed;
			if(t >= 1.0f || Mathf.Abs(targetZoomRate - curZoomRate) < 0.001f)
			{
				curZoomRate = targetZoomRate;
			}
			else
			{
				curZoomRate += (targetZoomRate - curZoomRate) * t;
			}
		}
		
		UpdatePosition();
	}
	
	void UpdatePosition()
	{
		if(!playerTransform)
		{
			return;
		}
		
		float distance = baseGap.magnitude * curZoomRate + multiTouchOffset;
		
		myTransform.position = playerTransform.position + baseGap.normalized * distance;
		myTransform.LookAt(playerTransform.position);
	}
	
	public Vector3 GetBaseGap()
	{
		return baseGap;
	}
	
	public float GetMultiTouchOffset()
	{
		return multiTouchOffset;
	}
	
	public void SetMultiTouchOffset(float offset)
	{
		if(offset < minMultiTouchOffset)
		{
			offset = minMultiTouchOffset;
		}
		else if(offset > maxMultiTouchOffset)
		{
			offset = maxMultiTouchOffset;
		}
		
		multiTouchOffset = offset;
	}
	
	public void CameraZoomInEvent()
	{
		targetZoomRate = 1.0f;
	}
	
	public void CameraZoomOutEvent()
	{
		targetZoomRate = zoomOutRate;
	}
	
	/// <summary>
	/// Ends any zoom at once and puts the camera back at the normal gap, as after a respawn jump.
	/// </summary>
	public void CompleteZoomModeProcess()
	{
		targetZoomRate = 1.0f;
		curZoomRate = 1.0f;
		
		UpdatePosition();
	}
	
	/// <summary>
	/// The AttackCamera switches this camera off and itself on.
	/// </summary>
	public void AttackCameraOn()
	{
		if(!GetAttackCamera())
		{
			return;
		}
		
		Debug.Log("FollowCharacter : AttackCameraOn");
		attackCamera.AttackCameraOn();
	}
	
	/// <summary>
	/// Only an attack camera that is on returns; its return tween turns this camera back on.
	/// </summary>
	public void AttackCameraOff()
	{
		if(!GetAttackCamera() || !attackCamera.enabled)
		{
			return;
		}
		
		Debug.Log("FollowCharacter : AttackCameraOff");
		attackCamera.InitAttackCamera();
	}
	
	/// <summary>
	/// After a respawn: no attack tween left running, the attack camera back on this camera and off.
	/// </summary>
	public void AttackCameraSafeInit()
	{
		if(!GetAttackCamera())
		{
			return;
		}
		
		iTween.Stop(attackCamera.gameObject);
		
		Transform attackTransform = attackCamera.transform;
		attackTransform.localPosition = Vector3.zero;
		attackTransform.localRotation = Quaternion.identity;
		
		if(attackCamera.enabled)
		{
			attackCamera.CompleteAttackZoomModeProcess();
		}
	}
	
	public void SetGameCamera(bool on)
	{
		Debug.Log("FollowCharacter : SetGameCamera " + on);
		camera.enabled = on;
	}
	
	AttackCamera GetAttackCamera()
	{
		if(!attackCamera)
		{
			attackCamera = GetComponentInChildren<AttackCamera>();
		}
		return attackCamera;
	}
}
