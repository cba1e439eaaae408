/*
 * While active, the pack first waits startWaitTime, then fires each arrow in the array in order,
 * one every delayTime seconds, with a sound. After the last shot it waits until the first arrow
 * reports it has stopped, then restarts the cycle. startCheckTime is never reset, so the start
 * wait happens only once.
 */
using UnityEngine;

public class ArowPackScript : MonoBehaviour {
	public float delayTime = 1;
	
	public ArowScript[] arrowObjects = new ArowScript[4];
	
	private float checkTime = 0;
	private int lastShotIdx = 0;
	private float startCheckTime = 0;
	public float startWaitTime = 0;
	
	public bool fireOn = false;
	
	bool active = false;
	
	public void ActiveArrowTrap()
	{
		active = true;	
	}
	
	public void NonActiveArrowTrap()
	{
		active = false;
	}
	
	void FixedUpdate () {
		if(!active) return;
		
		if(startCheckTime < startWaitTime)
		{
			startCheckTime += Time.deltaTime;
			return;
		}
		
		if(lastShotIdx < arrowObjects.Length) 
		{
			checkTime += Time.deltaTime;
			if(checkTime > delayTime && lastShotIdx < arrowObjects.Length) 
			{
				arrowObjects[lastShotIdx].ShotArrow();
				PlayArrowFireSound();
				
				lastShotIdx++;
				checkTime = 0;
			}
		}else{
			// Only arrowObjects[0] is polled, so the cycle restarts once that arrow has finished
			// its disappear wait.
			if( arrowObjects[0].IsStop() )
			{
				lastShotIdx = 0;
				checkTime = 0;
			}
		}
	}
	
	void PlayArrowFireSound()
	{
		audio.clip = (AudioClip)Resources.Load("Sound/Effect/ArrowFire1");
		audio.volume = SoundManager.Instance().GetEffectVolume();
		audio.pitch = 1;
		audio.maxDistance = 40;
		audio.Play();
	}

}
