/*
 * A play timer that counts down from baseLeftTime, clamped at 0, or counts up from 0, advancing in
 * FixedUpdate. It stays stopped until PlayTimer resets and starts it.
 */
using UnityEngine;

[ExecuteInEditMode]
public class LeftTimeManager : MonoBehaviour 
{		
	public float baseLeftTime = 90.0f;
	private float leftTime = 90.0f;
	
	public GUIStyle leftTimeTextRenderStyle;
	private float width = 200;
	private float height = 40;
	private int offset = 140;
	
	public bool showTime = false;
	private bool isStop = false;
	
	public bool countDown = true;
	
	void Start(){
		leftTimeTextRenderStyle.normal.textColor = Color.black;
		leftTimeTextRenderStyle.alignment = TextAnchor.MiddleLeft;
		
		// Starts at 0 and stopped, so reads before PlayTimer return 0.
		leftTime = 0;
		
		StopTimer();
	}
	
	void FixedUpdate () {
		if(isStop) return;
		
		if(countDown){
			if(leftTime > 0){
				leftTime -= Time.deltaTime;
			}else{
				leftTime = 0;
			}
		}else{
			leftTime += Time.deltaTime;
		}
	}	
	
	void ChangeTextColor(Color color){
		leftTimeTextRenderStyle.normal.textColor = color;
	}
	
	public float GetLeftTime(){
		return leftTime;
	}
	
	public void StopTimer(){
		isStop = true;
	}
	
	public void PlayTimer(){
		isStop = false;
		
		if(countDown){
			leftTime = baseLeftTime;
		}else{
			leftTime = 0;
		}
	}
	
	public int GetLeftTimeScore(){
		// Hundredths of a second, truncated: 12.345 s gives 1234.
		return (int)(leftTime*100);
	}
}
