/*
 * Plays a one-shot pickup effect. The object is hidden in Start; on ScaleAction it faces the
 * camera, scales to 2 with elastic easing over time seconds, then destroys itself.
 */
using UnityEngine;
using System.Collections;

public class ScaleEventForCoin : MonoBehaviour {
	public Camera targetCamera;
	
	public float time = 0.8f;
	public float scaleSpeed = 3f;
	
	float targetScaleX = 2f;
	float targetScaleY = 2f;
	float targetScaleZ = 2f;
	
	public bool isScaleActionStop = false;
	
	Transform myTransform;
	
	void Awak(){
		iTween.Init(gameObject);
	}
	
	void Start(){
		myTransform = transform;
		targetCamera = Camera.mainCamera;

		gameObject.active = false;
	}
	
	public void ScaleAction() {
		// isScaleActionStop is set after the first run, so later calls do nothing.
		if (isScaleActionStop == true) {
			return;
		}
				
		gameObject.active = true;

		myTransform.LookAt(targetCamera.transform);
		renderer.enabled = true;

		iTween.Stop(gameObject);
		
		Hashtable args = new Hashtable();
		args.Add ("x", targetScaleX);
		args.Add ("y", targetScaleY);
		args.Add ("z", targetScaleZ);
		args.Add ("time", time);
		args.Add ("easetype", "easeoutelastic");
		// iTween calls DestroyGameObject on this object when scaling ends.
		args["oncomplete"] = "DestroyGameObject";
		args["oncompletetarget"] = gameObject;
		iTween.ScaleTo(gameObject, args);
		
		isScaleActionStop = true;
	}
	
	public void DestroyGameObject(){
		Destroy(gameObject);
	}
}
