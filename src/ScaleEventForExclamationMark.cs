using UnityEngine;
using System.Collections;

/// <summary>
/// The "!" mark over a discovered ninja. Like the coin and item pops, but reusable: every
/// ScaleAction pops it again from its first scale, and it stays shown until InitScale hides it.
/// </summary>
public class ScaleEventForExclamationMark : MonoBehaviour {
	public Camera targetCamera;
	
	public float time = 0.8f;
	
	public float targetScaleX = 2f;
	public float targetScaleY = 2f;
	public float targetScaleZ = 2f;
	
	Transform myTransform;
	Vector3 initScale;
	bool isInit = false;
	
	void Start () {
		// A mark already popped before its first Start stays shown.
		if(!isInit)
		{
			InitMark();
			gameObject.active = false;
		}
	}
	
	void InitMark()
	{
		myTransform = transform;
		initScale = myTransform.localScale;
		targetCamera = Camera.mainCamera;
		isInit = true;
	}
	
	void LateUpdate()
	{
		// Keeps facing the camera while the ninja turns under it.
		if(targetCamera)
		{
			myTransform.LookAt(targetCamera.transform);
		}
	}
	
	public void ScaleAction() {
		if(!isInit)
		{
			InitMark();
		}
		if(!targetCamera)
		{
			targetCamera = Camera.mainCamera;
		}
		
		Debug.Log("ScaleEventForExclamationMark : ScaleAction");
		
		gameObject.active = true;
		if(renderer)
		{
			renderer.enabled = true;
		}
		
		iTween.Stop(gameObject);
		myTransform.localScale = initScale;
		if(targetCamera)
		{
			myTransform.LookAt(targetCamera.transform);
		}
		
		Hashtable args = new Hashtable();
		args.Add("x", targetScaleX);
		args.Add("y", targetScaleY);
		args.Add("z", targetScaleZ);
		args.Add("time", time);
		args.Add("easetype", "easeoutelastic");
		iTween.ScaleTo(gameObject, args);
	}
	
	public void InitScale() {
		if(!isInit)
		{
			InitMark();
		}
		
		iTween.Stop(gameObject);
		myTransform.localScale = initScale;
		gameObject.active = false;
	}
}
