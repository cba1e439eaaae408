/*
 * When a layer-9 collider enters the trigger, plays the linked pickup scale effect and the sound
 * for this object's type. Types other than ITEM and KEY play no sound.
 */
using UnityEngine;

public class keyProcess : MonoBehaviour {
	
	public ScaleEventForItem scaleEventForItem;
	
	private ObjectType type;
	
	void Start () {
		type = GetComponent<ObjectType>();
	}
	
	void OnTriggerEnter (Collider other) {
		if(other.gameObject.layer != 9) return;
		
		// Without a linked ScaleEventForItem only a warning is logged, but the sound still plays.
		if(scaleEventForItem){
			scaleEventForItem.ScaleAction();
		}else{
			Debug.Log(" You have to check your item or Key or coin. cause they don't have ScaleEventForItem");
		}
		
		if(type.GetObjectType() == ObjectType.OBJECT_TYPE.ITEM){
			SoundManager.Instance().EffectSound().PlayGetDuruSound();
		}else if(type.GetObjectType() == ObjectType.OBJECT_TYPE.KEY){
			SoundManager.Instance().EffectSound().PlayGetKeySound();
		}
	}	
}
