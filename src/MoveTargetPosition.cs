/*
 * Shows a marker at a move target and can drop a knife onto it. Objects are hidden by scaling them
 * to zero, and the child trail's lifetime is driven from here.
 */
using UnityEngine;
using System.Collections;

public class MoveTargetPosition : MonoBehaviour {
	
	public float baseScale = 0.6f;
	public float wideScale = 2f;
	public float smallScale = 1.5f;
	public float xScale = 0.15f;
	public float yScale = 0.5f;
	public float zScale = 0.15f;
	public float knifeScale = 3f;
	public float knifeSpeed = 10f;
	public float knifeStartHeight = 3f;
	public float knifeBuryHeight = 0.7f;
	
	private float time;
	private Vector3 scale = new Vector3();
	private bool hide;
	
	public bool test;
	
	public GameObject moveToTargetObject;
	public GameObject showKnifeObject;
	TrailRenderer trail;
	float trailStartTime;
	
	Transform myTransform;
	
	void Awake(){
		useGUILayout = false;
		myTransform = transform;
	}

	// Use this for initialization
	void Start () {
		// Both the marker and the knife start hidden at zero scale, and this object starts at the
		// character's position.
		showKnifeObject.transform.localScale = new Vector3(0,0,0);
		myTransform.position = CharacterManager.Instance().myTransform.position;
		iTween.Init(gameObject);
		moveToTargetObject.transform.localScale = new Vector3(0,0,0);
		trail = GetComponentInChildren<TrailRenderer>();
	}
	
	public void ResetTrail(){
		trail.time = 0;
		trailStartTime = Time.time;
	}
	
	public void Show(Vector3 pos){
		// A trail zeroed by ResetTrail is given a long lifetime again before the marker is shown.
		if(trail.time < 0.1f){
			trail.time = 600;
		}
		hide = false;
		moveToTargetObject.transform.position = pos;
		showKnifeObject.transform.localScale = new Vector3(0,0,0);
		moveToTargetObject.transform.localScale = new Vector3(baseScale,baseScale,baseScale);
	}
	
	public void HideWithKnife(){
		hide = true;
		iTween.Stop(gameObject);
		Vector3 pos = moveToTargetObject.transform.position;

		Hashtable args = new Hashtable();
		args.Add ("x", pos.x);
		// The knife is placed knifeStartHeight above the marker and moved to knifeBuryHeight below
		// it. With the marker at y 0 and the default values, it falls from 3 to -0.7.
		args.Add ("y", pos.y - knifeBuryHeight);
		args.Add ("z", pos.z);
		args.Add ("speed", knifeSpeed);
		args.Add ("easeType", iTween.EaseType.easeInExpo);
		args["oncomplete"] = "CompleteKnifeAnimation";
		args["oncompletetarget"] = gameObject;
		iTween.MoveTo (showKnifeObject, args);	

		pos.y += knifeStartHeight;
		showKnifeObject.transform.position = pos;
		showKnifeObject.transform.localScale = new Vector3(knifeScale,knifeScale,knifeScale);
	}

	public void Hide(){
		onCompleteScaleToWide();
	}
	
	void onCompleteScaleToWide(){
		moveToTargetObject.transform.localScale = new Vector3(0,0,0);
	}
	
	public void HideKnifeObject(){
		showKnifeObject.transform.localScale = new Vector3(0,0,0);	
		// Keeps only the trail laid since the last ResetTrail by setting its lifetime to the
		// seconds elapsed since then.
		trail.time = Time.time - trailStartTime;
	}
	
	void CompleteKnifeAnimation(){
	
	}
}
