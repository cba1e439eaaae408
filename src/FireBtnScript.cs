/*
 * A switch that turns the linked fire off when a layer 9 collider enters its trigger and back on
 * after btnRespawnTime seconds. The first entry plays the switch sound and the SwitchOff animation
 * and starts the countdown coroutine. Entering again during the countdown only resets the timer,
 * so the wait restarts without a second coroutine.
 */
using UnityEngine;
using System.Collections;

public class FireBtnScript : MonoBehaviour {
	public FireScript fireScript;
	public bool activeButton = true;
	private NinjaAnimation ninjaAnimation;
	public float btnRespawnTime = 10.0f;
	private bool useSwitchAnimation;
	private float respawnCheckTime;

	void Start(){
		ninjaAnimation = GetComponent<NinjaAnimation>();

		// Audio settings are applied only when an AudioSource is present.
		if(audio){
			audio.maxDistance = 37.0f;
			audio.dopplerLevel = 1.0f;
			audio.volume = SoundManager.Instance().GetEffectVolume();
		}
	}
	
	void OnTriggerEnter(Collider other){
		if(other.gameObject.layer == 9){
			if(ninjaAnimation.GetPlayAnimationName() != @"SwitchOff"){
				SoundManager.Instance().EffectSound().PlaySwitchSound();
				CompleteZoomModeProcess();
				ninjaAnimation.PlayAnimation(@"SwitchOff");
			}else{
				// Resetting here extends the running countdown.
				respawnCheckTime = 0.0f;
			}

			fireScript.FireOff();
			activeButton = false;
		}
	}

	private void CompleteZoomModeProcess(){
		StartCoroutine(RespawnFireButtn());
	}
	
	/// <summary>
	/// Adds up scaled frame time until btnRespawnTime is reached, then reactivates the button,
	/// relights the fire unless SwitchOn is already playing, and clears the timer for the next
	/// press.
	/// </summary>
	private IEnumerator RespawnFireButtn(){
		yield return null;
		
		while(respawnCheckTime < btnRespawnTime){
			respawnCheckTime += Time.deltaTime;
			yield return null;
		}
		
		activeButton = true;
		
		if(ninjaAnimation.GetPlayAnimationName() != "SwitchOn"){
			AfterRespawnButton();
			ninjaAnimation.PlayAnimation(@"SwitchOn");
		}
		
		respawnCheckTime = 0.0f;
		
		yield return null;
	}

	void AfterRespawnButton(){
		fireScript.FireOn();
	}

	public bool IsActiveFireBtn(){
		return activeButton;
	}
}
