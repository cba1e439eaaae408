using UnityEngine;

public class LoadingUIPos : MonoBehaviour {
	
	public Camera cam = null;
	
	void Awake () {
		// Places the object at 85% of screen width and 13% of screen height, 10.316 units in front
		// of cam; cam must be assigned.
		Vector3 pos = cam.ScreenToWorldPoint(new Vector3(Screen.width*0.85f,Screen.height*0.13f,10.316f));
		transform.position = pos;
	}
}
