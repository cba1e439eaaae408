/*
 * Clears the stored iTween paths on the first and third fixed steps, then does nothing more.
 */
using UnityEngine;

public class LoadingScene : MonoBehaviour {
	
	public Renderer renderSkip;
	
	int cnt = 0;
	int i = 0;
	
	void Start () {
	}

	void OnDestroy () {
	}
	
	void FixedUpdate () {
		// i counts fixed steps and cnt limits the clears to two.
		if(((++i)%2==1) && (cnt < 2) ) {
			cnt++;
			
			iTweenPath.ClearPath();
		}
	}
}
