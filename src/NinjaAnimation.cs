/*
 * Wraps the legacy Animation component. It plays clips by name, either cross-fading over
 * fadeLength or switching hard when blending is off. It remembers the last clip played, so the
 * overloads without a name adjust that clip's speed or timing. It also turns a pivot toward a
 * target. rotationPivot is not assigned in this class, and Rotation does nothing while it is null.
 */
using UnityEngine;

public class NinjaAnimation : MonoBehaviour 
{
	#region protected area

	#region method

	protected virtual void Awake()
	{
		// Turning off GUI layout skips the OnGUI layout pass for this component.
		useGUILayout = false;
	}
	
	#endregion

	#region field
	
	protected Transform rotationPivot;				// 회전 축 
	protected Transform rotationTransform;			// 애니메이션 회전 중심축

	protected bool useBlending = true;				// 블렌딩 사용 여부
	protected float fadeLength = 0.3f;				// 블렌딩 길이

	protected string nowPlayAnimationName = string.Empty;	// 현재 실행중인 애니메이션 이름
	
	#endregion 
	
	#endregion

	#region public area

	#region method

	public void Rotation(Vector3 target, float speed) 
	{
		if(rotationPivot == null)
			return;
		
		rotationTransform = rotationPivot.transform;

		Vector3 directionVector = target - rotationTransform.position;

		// speed is a Lerp fraction per call, from 0 to 1, not degrees per second. The line after
		// forces pitch to 270 and roll to 0, so only the yaw follows the target.
		rotationTransform.rotation = Quaternion.Lerp(rotationTransform.rotation, Quaternion.LookRotation(directionVector), speed);
		rotationTransform.eulerAngles = new Vector3(270, rotationTransform.eulerAngles.y, 0);
	}

	// 애니메이션 실행 시간 맞추기
	public void SetPlayAnimationTime(float seconds)
	{
		// Before the first PlayAnimation the stored name is empty.
		SetPlayAnimationTime(nowPlayAnimationName, seconds);
	}

	public void SetPlayAnimationTime(string name, float seconds)
	{
		// Scales playback so the clip lasts exactly the given seconds: a 2-second clip with
		// seconds 0.5 gets speed 4. A value of zero seconds divides by zero and gives an infinite
		// speed.
		animation[name].speed = animation[name].length / seconds;
	}

	// 애니메이션 실행 속도 맞추기. 
	public void SetAnimationSpeed(float speed)
	{
		SetAnimationSpeed(nowPlayAnimationName, speed);
	}

	public void SetAnimationSpeed(string name, float speed)
	{
		animation[name].speed = speed;
	}

	public void SetAnimationSpeedForAll(float speed)
	{
		foreach(AnimationState aniState in animation)
		{
		    aniState.speed = speed;
		}
	}

	public void SetAnimationDefaultSpeed()
	{
		// This resets only the current clip's speed, unlike SetAnimationDefaultSpeedForAll.
		SetAnimationSpeed(1);
	}

	public void SetAnimationDefaultSpeedForAll()
	{
		SetAnimationSpeedForAll(1);
	}


	// 애니메이션 실행
	public void PlayAnimation(string name)
	{
		nowPlayAnimationName = name;
		
		if (useBlending) 
		{
			// PlayMode.StopAll fades out every other playing clip while this one fades in over
			// fadeLength.
			animation.CrossFade(name, fadeLength, PlayMode.StopAll);
		}
		else 
		{
			animation.Stop();
			animation.Play(name, PlayMode.StopAll);
		}
	}
	
	// 애니메이션 실행 상태 구하기
	public bool IsPlaying(string animationName)
	{
		return animation.IsPlaying(animationName);
	}

	public bool IsPlayAnimation()
	{
		return animation.isPlaying;
	}

	// 블렌딩 길이 설정 
	public void SetFadeLength(float length)
	{
		fadeLength = length;
	}
	
	// 애니메이션 정지
	public void StopAnimation()
	{
		animation.Stop();
	}
	
	// 실행중인 애니메이션 구하기
	public string GetPlayAnimationName()
	{
		return nowPlayAnimationName;
	}
	
	public void RewindAnimation(string name)
	{
		animation.Rewind(name);
	}

	#endregion
	#endregion
}
