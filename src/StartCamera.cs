/*
 * Flies the camera through a start-of-game intro. Start parks it at the exit, offset by the follow
 * camera's gap, and shrinks the main camera's far plane; the first physics step then hides the
 * enemies. GameStart chains two iTween moves: first up to a high point, then, after delay, down to
 * the start position. When the second move completes, it re-enables the enemies, starts the game
 * and timer, restores the far plane and deactivates this object.
 */
using UnityEngine;

using System.Collections;

public class StartCamera : MonoBehaviour
{
	public LeftTimeManager leftTimeManager;
	public FollowCharacter follwCharacter;
	public Transform exitTransform;
	
	public Transform startPosition;
	
	Transform myTransform;

	public float time = 3;
	public float height = 100;
		
	public float zGap = 50;
	
	public float delay = 1;
	
	public GameObject enemys;
	
	bool hideEnemys = true;
	
	// Use this for initialization
	void Start ()
	{
		if(!exitTransform) 
		{
			// If no transform is assigned, a scene object named Exit must exist.
			exitTransform = GameObject.Find("Exit").transform;
		}
		
		myTransform = transform;
		
		Vector3 gap = follwCharacter.GetBaseGap();
		
		myTransform.position = exitTransform.position + gap;
		myTransform.LookAt(exitTransform.position);
		// With a far plane of 0.31, the main camera draws almost nothing until OnCompleteForMove
		// restores it to 1000.
		Camera.mainCamera.far = 0.31f;
	}
	
	void FixedUpdate() 
	{
		if(hideEnemys) 
		{
			hideEnemys = false;

			enemys.SetActiveRecursively(false);

		}
	}
	
	public void GameStart()
	{
		MissionText.Instance().HideOn();
		MoveCamera();
		CharacterManager.Instance().SteamOff();
	}
	
	void MoveCamera() 
	{
		Vector3 gap = follwCharacter.GetBaseGap();
		
		Vector3[] path = new Vector3[2];
		path[0] = myTransform.position;
		// The high point uses the gap's x and z as world coordinates. With gap (0,20,-30), height
		// 100 and zGap 50, it is (0,100,-80).
		path[1] = new Vector3(gap.x, height, gap.z-zGap);
	
		Hashtable position = new Hashtable();
		position.Add("path", path);
		position.Add("easetype", iTween.EaseType.easeOutSine);
		position.Add("time", time);
		// iTween invokes MoveCamera2 by name on oncompletetarget, so renaming it silently breaks
		// the chain.
		position.Add("oncomplete", "MoveCamera2");
		position.Add("oncompletetarget", gameObject);	
		
		iTween.MoveTo(gameObject, position);
	}
	
	void MoveCamera2()
	{
		Vector3 gap = follwCharacter.GetBaseGap();
		
		Vector3[] path = new Vector3[2];
		path[0] = myTransform.position;
		// The end point is the start position plus the same gap the follow camera uses, so the
		// intro ends where normal following would put the camera.
		path[1] = startPosition.transform.position + gap;
	
		Hashtable position = new Hashtable();
		position.Add("delay", delay);	
		position.Add("path", path);
		position.Add("easetype", iTween.EaseType.easeInSine);

		position.Add("time", time);
		position.Add("oncomplete", "OnCompleteForMove");
		position.Add("oncompletetarget", gameObject);	
		
		iTween.MoveTo(gameObject, position);		
	}
	
	void OnCompleteForMove() 
	{
		enemys.SetActiveRecursively(true);
		
		CharacterManager.Instance().GameStart();
		
		leftTimeManager.PlayTimer();
		
		Camera.mainCamera.far = 1000;
		
		gameObject.active = false; 
	}
}
