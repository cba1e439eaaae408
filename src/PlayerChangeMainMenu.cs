/*
 * Shows the chosen character in the main menu. Start rebuilds animations from players, so speeds
 * must hold an entry for each character.
 */
using UnityEngine;

public class PlayerChangeMainMenu : MonoBehaviour {
	
	public GameObject[] players;
	public NinjaAnimation[] animations;
	public float[] speeds;
	// Use this for initialization
	void Start () {
		// Any array set in the inspector is replaced here.
		animations = new NinjaAnimation[players.Length];
		for(int i=0;i<players.Length;i++){
			players[i].SetActiveRecursively(false);
			animations[i] = players[i].GetComponent<NinjaAnimation>();
		}
		
		int idx = InAppData.Instance().GetCurrentCharacter();
		
		players[idx].SetActiveRecursively(true);
		
		SetPlayerCharacterWalkAnimationSpeed();
	}
	
	//캐릭터 애니매이션의 걷는 속도를 조정 (지정된 값)
	void SetPlayerCharacterWalkAnimationSpeed(){
		int idx = InAppData.Instance().GetCurrentCharacter();

		// Only Start applies this speed; ChangeCharacter swaps the active object without calling
		// it.
		animations[idx].SetAnimationSpeed("Walk0", speeds[idx]);
	}
	
	
	public void ChangeCharacter(){
		for(int i=0;i<players.Length;i++){
			players[i].SetActiveRecursively(false);
		}
		
		int idx = InAppData.Instance().GetCurrentCharacter();
		
		players[idx].SetActiveRecursively(true);
	}
	

}
