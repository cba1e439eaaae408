using UnityEngine;
using System.Collections;

/// <summary>
/// The "miss" mark over the ninja when a swing lands out of range. Like the coin and item pops,
/// but reusable: every ScaleAction pops it again from its first scale, and it hides itself when
/// the pop ends instead of being destroyed.
/// </summary>
public class ScaleEventForMiss : MonoBehaviour {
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
	
	public void ScaleAction() {
		if(!isInit)
		{
			InitMark();
		}
		if(!targetCamera)
		{
			targetCamera = Camera.mainCamera;
		}
		
		Debug.Log("ScaleEventForMiss : ScaleAction");
		
		gameObject.active = true;
		if(renderer)
		{
			renderer.enabled = true;
		}
		
		// A pop still running is cut off, so its HideMark never comes.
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
		args.Add("oncomplete", "HideMark");
		args.Add("oncompletetarget", gameObject);
		iTween.ScaleTo(gameObject, args);
	}
	
	void HideMark()
	{
		myTransform.localScale = initScale;
		gameObject.active = false;
	}
}
