/*
 * Activates only the character chosen in InAppData, then sets per-character collider heights and
 * walk speed. The stored index must be a valid index into players.
 */
using UnityEngine;

public class PlayerChange : MonoBehaviour {
	
	public GameObject[] players;
	
	void Awake(){
		for(int i=0;i<players.Length;i++){
			players[i].SetActiveRecursively(false);
		}
		
		int idx = InAppData.Instance().GetCurrentCharacter();
		
		players[idx].SetActiveRecursively(true);
		
		SetCollisionHeight();
		SetPlayerCharacterWalkAnimationSpeed();
	}
	
	//캐릭터 애니매이션의 걷는 속도를 조정.
	void SetPlayerCharacterWalkAnimationSpeed(){
		int idx = InAppData.Instance().GetCurrentCharacter();

		// Indexes other than 0, 1 and 2 leave the walk speed unchanged.
		if(idx == 0){
			CharacterManager.Instance().SetWalkAnimationSpeed(2.0f);
		}
		else if(idx == 1){
			Vector3 pos = players[idx].transform.localPosition;
			pos.z -= 0.1f;
			players[idx].transform.localPosition = pos;
			
			CharacterManager.Instance().SetWalkAnimationSpeed(3.0f);
		}
		else if(idx == 2){
			CharacterManager.Instance().SetWalkAnimationSpeed(2.6f);
		}
	}
	
	void SetCollisionHeight(){
		SphereCollider sphere0 = (SphereCollider)(players[0].collider);	
		// One center vector is reused, so all three colliders share the x and z of player 0's
		// center and differ only in height.
		Vector3 center = sphere0.center;
		center.y = 0.77f;
		sphere0.center = center;
		
		
		SphereCollider sphere1 = (SphereCollider)(players[1].collider);	
		center.y = 0.64f;
		sphere1.center = center;
		sphere1.radius = 0.493f;
		
		SphereCollider sphere2 = (SphereCollider)(players[2].collider);	
		center.y = 0.713f;
		sphere2.center = center;
		sphere2.radius = 0.543f;
		
	}
}
