/*
 * When a layer-9 collider enters the trigger, reports this object's type to the mission tracker
 * and destroys the object.
 */
using UnityEngine;

public class ItemProcess : MonoBehaviour {

	ObjectType objType;
	
	void Start () {
		objType = GetComponent<ObjectType>();
	}
	
	void OnTriggerEnter (Collider other) {
		if(other.gameObject.layer != 9) return;
		
		MissionInfoProcess.Instance().CollectStuffProcess(objType.GetObjectType());
		
		Destroy(this.gameObject);
	}	
}
