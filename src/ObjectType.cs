/*
 * Tags a GameObject with an OBJECT_TYPE that trigger handlers read to pick mission and sound
 * reactions.
 */
using UnityEngine;

public class ObjectType : MonoBehaviour {
	
	public enum OBJECT_TYPE
	{
		NONE,
		NPC,
		DESTROY_TARGET,
		ASSASSINATION_TARGET,		
		ITEM,
		KEY,
		GOLD_COIN,
		BRONZE_COIN,
		SILVER_COIN,
		SPECIAL_ITEM,
	}
	
	public OBJECT_TYPE objectType;
	
	public OBJECT_TYPE GetObjectType(){
		return objectType;
	}	
}
