/*
 * A one-shot pickup effect. It starts inactive, and on ScaleAction it shows itself, tweens to the
 * target scale with an elastic ease and destroys its GameObject when the tween ends.
 */
using UnityEngine;
using System.Collections;

public class ScaleEventForItem : MonoBehaviour {
	public Camera targetCamera;
	private Transform myTransform;
	
	public float time= 0.8f;
	public float scaleSpeed = 3f;
	
	public float targetScaleX = 2f;
	public float targetScaleY = 2f;
	public float targetScaleZ = 2f;
	
	public bool isScaleActionStop = false;
	
	void Awak (){
		iTween.Init(this.gameObject);
	}
	
	// Use this for initialization
	void Start () {
		myTransform = this.transform;
		
		targetCamera = Camera.mainCamera;
		
		// The object stays hidden until ScaleAction activates it.
		gameObject.active = false;
	}
	
	public void ScaleAction () {
		// isScaleActionStop is set after the first call, so later calls are ignored.
		if(isScaleActionStop) return;
		
		gameObject.active = true;
		gameObject.renderer.enabled = true;
		
		// Stops any running tween so it cannot fight the new scale or fire its own completion.
		iTween.Stop(gameObject);
		
		Hashtable hash = new Hashtable();
		hash.Add("x",targetScaleX);
		hash.Add("y",targetScaleY);
		hash.Add("z",targetScaleZ);
		hash.Add("time",time);
		
		hash.Add("easetype","easeoutelastic");
		
		hash.Add("oncomplete","DestroyGameObject");
		hash.Add("oncompletetarget",gameObject);
		
		iTween.ScaleTo(gameObject , hash);
		
		isScaleActionStop = true;
	}
	
	public void DestroyGameObject (){
		Destroy(this.gameObject);
	}
}
