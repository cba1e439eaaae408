/*
 * Runs a scroll-view camera, reached through the static instance set in Start. AddPosition places
 * it at the main camera's position plus a scaled 2D input and shows a marker that FixedUpdate
 * keeps under the mouse through the markCamera camera. OffScrollCamera hides the marker and eases
 * back to the main camera's position; on completion it restores the main camera's far plane and
 * disables this camera.
 */
using UnityEngine;
using System.Collections;

public class ScrollCamera : MonoBehaviour 
{
	private static ScrollCamera sInstance;
	
	Transform mainCameraTransform;
	Transform myTransform;
	
	Camera uiCamera;
	
	GameObject scrollAction;
	Transform scrollActionTransform;
	
	public float scrollSpeed = 0.5f;
	
	Vector3 calcVec = new Vector3();
	 
	public static ScrollCamera Instance() 
	{
		return sInstance;	
	}
	
	void Start () 
	{
		uiCamera = GameObject.Find("markCamera").camera;
		
		sInstance = this;
		
		myTransform = transform;
		
		mainCameraTransform = Camera.mainCamera.transform;

		camera.depth = 0;
		
		scrollAction = Instantiate(Resources.Load("ScrollAction/ScrollAction")) as GameObject;
		scrollActionTransform = scrollAction.transform;
		
		scrollAction.active = false;
	}
	
	public void AddPosition(Vector3 pos) 
	{
		pos *= scrollSpeed;

		calcVec.x = mainCameraTransform.position.x + pos.x;
		calcVec.y = mainCameraTransform.position.y;
		// Input y maps to world z, and the height stays the main camera's. For example, pos (10,4)
		// with scrollSpeed 0.5 moves the camera 5 units on x and 2 units on z.
		calcVec.z = mainCameraTransform.position.z + pos.y; 
		
		myTransform.position = calcVec;
		
		scrollAction.active = true;
	}
	
	public void ResetScrollAction()
	{
		scrollAction.active = false;	
	}
		
	void FixedUpdate()
	{	
		if(scrollAction.active) 
		{
			Vector3 mp = Input.mousePosition;
			// The marker is placed one unit in front of markCamera at the mouse's screen point.
			Vector3 p = uiCamera.ScreenToWorldPoint(new Vector3(mp.x, mp.y, 1)); 
			
			scrollActionTransform.position = p;
		}
	}
	
	// 제일 처음 활성화.
	public void ActiveScrollCamera()
	{
		camera.enabled = true;
		// Stopping a return tween that is in progress prevents CompleteZoomModeProcess from
		// disabling the camera that was just enabled.
		iTween.Stop(gameObject);
	}

	public void OffScrollCamera()
	{
		scrollAction.active = false;
		
		Vector3 mp = Input.mousePosition;
		// A depth of -1 puts the marker one unit behind markCamera.
		Vector3 p = uiCamera.ScreenToWorldPoint(new Vector3(mp.x, mp.y, -1)); 
		scrollActionTransform.position = p;
		
		iTween.Stop(gameObject);
		
		Hashtable position = new Hashtable();
		// The target is read once here, so if the main camera moves during the 0.5-second tween,
		// this camera still ends at the older position.
		position.Add("position", mainCameraTransform.position);
		position.Add("time", 0.5f);
		position.Add("easetype", iTween.EaseType.easeOutExpo);
		position.Add("oncomplete", "CompleteZoomModeProcess");
		position.Add("oncompletetarget", gameObject);
		
		iTween.MoveTo(gameObject, position);
	}
	
	void CompleteZoomModeProcess()
	{
		scrollAction.active = false;
		
		Vector3 mp = Input.mousePosition;
		Vector3 p = uiCamera.ScreenToWorldPoint(new Vector3(mp.x, mp.y, -1)); 
		scrollActionTransform.position = p;

		if(Camera.mainCamera)
		{
			Camera.mainCamera.far = 1000;
		}
	
		camera.enabled = false;
	}
}
