/*
 * Flashes the camera maxCnt times. OnFadeEvent adds a fade overlay with the given texture and arms
 * the loop. Then, every fadeRepeatTime seconds, the physics step fires a quick fade to 0.6
 * followed by a delayed linear fade back to 0. Ticking startTest triggers the event once.
 */
using UnityEngine;

public class HitedFadeEvent : MonoBehaviour
{
	public Texture2D deathFlash;
		
	int cnt = 0;
	float checkTime = 0;
	
	public float cameraFadeTime = 0.5f;
	public float cameraFadeDelay = 0.05f;
	
	public int maxCnt = 3;
	
	public float fadeRepeatTime = 0.3f;
	
	public bool startTest = false;
	
	bool isOn = false;
	
	void FixedUpdate()
	{		
		if(isOn) 
		{
			checkTime += Time.deltaTime;
			
			if(cnt < maxCnt && checkTime > fadeRepeatTime) 
			{
				iTween.CameraFadeTo( iTween.Hash("amount", 0.6, "time", 0.05));
				iTween.CameraFadeTo(iTween.Hash("amount", 0, "time", cameraFadeTime, "delay", cameraFadeDelay, "easetype", "linear"));
				
				checkTime = 0;
				cnt++;
			}
			
			if(cnt >= maxCnt) 
			{
				isOn = false;
			}
		} 
			
		if(startTest)
		{
			OnFadeEvent();
			startTest = false;
		}
	}
	
	public void OnFadeEvent()
	{
		iTween.CameraFadeAdd(deathFlash, 1);
		
		isOn = true;
		
		cnt = 0;
		// This large value makes the first flash fire on the next physics step instead of after
		// fadeRepeatTime.
		checkTime = 100000f;
	}
}
