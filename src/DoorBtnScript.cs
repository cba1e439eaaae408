/*
 * Acts as a pressure plate that counts layer 9 and 15 colliders inside its trigger. When the first
 * one enters, the plate sinks and toggles every linked door. When the last one leaves, it rises
 * and toggles the doors again if exitAlsoAction is set.
 */
using UnityEngine;
using System.Collections;

public class DoorBtnScript : MonoBehaviour {
	public bool exitAlsoAction = false;
	public DoorOpenCloseProcess[] doorOpenCloseList;
	
	/// <summary>
	/// Number of qualifying colliders currently inside; only the 0-to-1 and 1-to-0 transitions move
	/// the button.
	/// </summary>
	int isInCnt = 0;
	
	void OnTriggerEnter(Collider other) {
		if(other.gameObject.layer == 9 ||
			other.gameObject.layer == 15
			){
			if(isInCnt == 0){
				SoundManager.Instance().EffectSound().PlayBottomButtonSound();
				
				iTween.Stop(gameObject);
				
				Hashtable args = new Hashtable();
				args.Add("y", -2.6f);
				args.Add("time", 0.5f);
				args.Add("easetype", iTween.EaseType.spring);
				
				iTween.MoveTo(gameObject, args);

				ActionDoors();
			}
			
			++isInCnt;
		}
	}
	
	void OnTriggerExit(Collider other) {
		if(other.gameObject.layer == 9 ||
			other.gameObject.layer == 15
			){
			isInCnt--;
			
			if(isInCnt == 0){
				iTween.Stop(gameObject);
				
				Hashtable args = new Hashtable();
				args.Add("y", -1.5f);
				args.Add("time", 0.5f);
				args.Add("easetype", iTween.EaseType.easeOutElastic);

				iTween.MoveTo(gameObject, args);
				
				if(exitAlsoAction){
					ActionDoors();
				}
			}
		}
	}
	
	void ActionDoors(){
		foreach(DoorOpenCloseProcess doorOpenClose in doorOpenCloseList){
			doorOpenClose.ActionDoor(true);
		}
	}
	

}
