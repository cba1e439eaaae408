/*
 * Moves a door between two heights with iTween. ActionDoor toggles between them and can play a
 * door clip through the attached AudioSource.
 */
using UnityEngine;
using System.Collections;

public class DoorOpenCloseProcess : MonoBehaviour {
	public enum DOORSTATE{
		OPEN,
		CLOSE,
	}
	
	Transform myTransform;
	
	public float openDoorToY;
	public float closeDoorToY;
	
	public DOORSTATE doorState;
	
	void Awake(){
		
	}
	
	// Use this for initialization
	void Start () {
		myTransform = transform;

		if(audio){
			audio.maxDistance = 90f;
			audio.rolloffMode = AudioRolloffMode.Linear;
			
			audio.volume = SoundManager.Instance().GetEffectVolume();
		}

		// The configured state is inverted so that the following ActionDoor toggles it back. A
		// door set to CLOSE becomes OPEN here, then CloseDoor moves it to closeDoorToY without
		// sound.
		if(doorState == DOORSTATE.CLOSE){
			doorState = DOORSTATE.OPEN;
		}else{
			doorState = DOORSTATE.CLOSE;
		}
		ActionDoor(false);
	}
	
	void OpenDoor(){
		doorState = DOORSTATE.OPEN;
		
		// Stopping first lets a new move replace one that is still running.
		iTween.Stop(gameObject);
		
		Hashtable args = new Hashtable();
		args.Add("y", openDoorToY);
		args.Add("time", 1f);
		args.Add("easetype", iTween.EaseType.easeOutCubic);

		iTween.MoveTo(gameObject, args);
	}
	
	void CloseDoor(){
		doorState = DOORSTATE.CLOSE;
		
		iTween.Stop(gameObject);
		
		Hashtable args = new Hashtable();
		args.Add("y", closeDoorToY);
		args.Add("time", 1f);
		args.Add("easetype", iTween.EaseType.easeOutCubic);

		iTween.MoveTo(gameObject, args);
	}
	
	public Transform MyTransform(){
		return myTransform;
	}

	public void ActionDoor(bool onSound){
		if(onSound){
			PlayDoorSound();
		}
		
		if(doorState == DOORSTATE.CLOSE){
			OpenDoor();
		}else{
			CloseDoor();
		}
	}
	
	void PlayDoorSound(){
		if(audio == null){
			return ;
		}
		
		// The clip is loaded from Resources on every call.
		audio.clip = (AudioClip)Resources.Load("Sound/Effect/door");
		
		audio.Play();
	}

	
}
