/*
 * Drives a fire trap's particle emission and looping sound each physics tick, either cycling on
 * and off on timers or following an on/off state set from outside. Start builds lookup tables from
 * trap style to a per-style handler and from on/off state to a per-state handler. FixedUpdate
 * calls the handler for fireTrapStyle, which calls the handler for fireTrapState. FireOn and
 * FireOff act only while fireBtnScript reports an active button.
 */
using UnityEngine;
using System.Collections.Generic;

public class FireScript : MonoBehaviour {
	public  enum FIRETRAPSTYLE
	{
		AUTO_ACTION,
		BTN_ONOFF_ACTION
	};

	public FIRETRAPSTYLE fireTrapStyle;
	private Dictionary<FIRETRAPSTYLE,OnTrapState> fireTrapStyleAction;
	private delegate void OnTrapState();
	private AudioClip clip;

	public enum FireTrapActionState
	{
		FireOn,
		FireOff
	}

	public FireTrapActionState fireTrapState;
	private Dictionary<FireTrapActionState,OnTrapState> autoFireTrapAction;
	private Dictionary<FireTrapActionState,OnTrapState> normalFireTrapAction;
	public FireBtnScript fireBtnScript;
	private bool autoFireActive = false;
	/// <summary>
	/// Shared elapsed-time accumulator for both auto phases, reset to zero at every phase switch.
	/// </summary>
	public float autoFireOnCheckTime = 0;
	public float autoFireOnTime = 1.0f;
	public float autoFireOffTime=1.0f;

	void Start()
	{
		fireTrapStyleAction = new Dictionary<FIRETRAPSTYLE, OnTrapState>();
		fireTrapStyleAction[FIRETRAPSTYLE.AUTO_ACTION] = OnAutoAction;
		fireTrapStyleAction[FIRETRAPSTYLE.BTN_ONOFF_ACTION] = OnBtnOnOffAction;

		autoFireTrapAction = new Dictionary<FireTrapActionState, OnTrapState>();
		autoFireTrapAction[FireTrapActionState.FireOn] = OnAutoFireOn;
		autoFireTrapAction[FireTrapActionState.FireOff] = OnAutoFireOff;

		normalFireTrapAction = new Dictionary<FireTrapActionState, OnTrapState>();
		normalFireTrapAction[FireTrapActionState.FireOn] = OnBtnOnOffFireOn;
		normalFireTrapAction[FireTrapActionState.FireOff] = OnBtnOnOffFireOff;

		FireOff();	 
		// Called directly because FireOff returns early when the button is inactive, which would
		// leave emission as set in the scene.
		ParticleOff();

		if(audio)
		{
			audio.rolloffMode = AudioRolloffMode.Linear; 	
			audio.clip = (AudioClip)Resources.Load(@"Sound/Effect/fire");
			audio.maxDistance = 40.0f;
			audio.loop = true;
			audio.volume = SoundManager.Instance().GetEffectVolume();
			Debug.Log(audio.volume);
		}
	}

	void FixedUpdate()
	{
		fireTrapStyleAction[fireTrapStyle]();
	}

	void OnParticleCollision (GameObject other) {
		// Only objects on layer 9 are checked, and SteamOn runs only when HitByTrap returns true.
		if(other.gameObject.layer == 9)
		{
			if(CharacterManager.Instance().HitByTrap())
				CharacterManager.Instance().SteamOn ();				
		}
	}

	void OnAutoAction()
	{
		// The auto cycle does nothing until FireOn sets autoFireActive, so particles stay as last
		// set.
		if(autoFireActive)
			autoFireTrapAction[fireTrapState]();	
	}
	
	void OnAutoFireOn()
	{
		autoFireOnCheckTime +=Time.deltaTime;		
		if(autoFireOnCheckTime > autoFireOnTime)
		{
			autoFireOnCheckTime = 0;
			fireTrapState=FireTrapActionState.FireOff;
			ParticleOff ();
		}		
	}

	void OnAutoFireOff()
	{
		autoFireOnCheckTime +=Time.deltaTime;		
		if(autoFireOnCheckTime > autoFireOffTime)
		{
			autoFireOnCheckTime = 0;
			fireTrapState=FireTrapActionState.FireOn;
			ParticleOn ();
		}
	}

	void OnBtnOnOffAction()
	{
		normalFireTrapAction[fireTrapState]();
	}

	void OnBtnOnOffFireOn()
	{
		ParticleOn ();	
	}

	void OnBtnOnOffFireOff()
	{
		ParticleOff();	
	}

	void ParticleOn()
	{
		particleEmitter.emit = true;	
	}

	void ParticleOff()
	{
		particleEmitter.emit = false;
	}
   
	public void FireOn()
	{
		if(!fireBtnScript.IsActiveFireBtn())
			return;

		PlaySound ();
		if(fireTrapStyle==FIRETRAPSTYLE.AUTO_ACTION)
		{
			fireTrapState=FireTrapActionState.FireOff;			
			// Forcing the accumulator to 1000 makes the next auto tick exceed autoFireOffTime at
			// once. With the default 1.0 s, the state flips to FireOn and particles start on the
			// very next FixedUpdate rather than after a full off phase.
			autoFireOnCheckTime = 1000;		
			autoFireActive = true;
		}
		else
		{			
			// The button-style handler reapplies this state on every tick, so particles follow it
			// on the next FixedUpdate.
			fireTrapState=FireTrapActionState.FireOn;
		}
	}

	public void FireOff()
	{
		if(!fireBtnScript.IsActiveFireBtn())
			return;

		StopSound ();
		if(fireTrapStyle==FIRETRAPSTYLE.AUTO_ACTION)
		{
			autoFireActive = false;
			// Particles are switched off here because the auto handlers stop running once the flag
			// is cleared.
			ParticleOff ();
		}
		else
		{						
			fireTrapState=FireTrapActionState.FireOff;
		}
	}

	private void PlaySound()
	{		
		audio.Play();			
	}

	private void StopSound()
	{
		audio.Stop();			
	}
}
