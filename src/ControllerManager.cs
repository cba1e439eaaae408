/*
 * Routes screen input each frame. With fewer than two touches, a press is offered first to the UI
 * and then to the character manager, and whichever accepts it gets the matching moved and ended
 * calls through a handler table keyed by state. A press that neither accepts drags the scroll
 * camera instead. With two or more touches the input becomes a pinch that adjusts the follow
 * camera's offset. Awake must fill the table before Update runs, and Instance() returns null until
 * Awake has run.
 */
using UnityEngine;
using System.Collections.Generic;

public class ControllerManager : MonoBehaviour {
	static private ControllerManager sInstance = null;
	static public ControllerManager Instance(){	return sInstance;	}
	
	/// <summary>
	/// Order matters here: Update ends a touch by calling the handler at m_currentState+1, so each
	/// ENDED value must directly follow its MOVED value.
	/// </summary>
	public enum ControlTouchState
	{
		TOUCH_BEGAN_UI,
		TOUCH_MOVED_UI,
		TOUCH_ENDED_UI,
		TOUCH_BEGAN_ACTION,
		TOUCH_MOVED_ACTION,
		TOUCH_ENDED_ACTION,
		
		
		CONTROLSTATE_MAX,
	};
	
	private enum ActionControlState
	{
		CHARACTER,
		SCREEN_SCROLL,
	}
	private bool isTouchBegan = false;
	
	private delegate bool OnTouchStateImplementation(Ray ray);
	/// <summary>
	/// Maps each touch state to its handler. A handler returns true when it accepts a began touch,
	/// and Update uses that to pick the next state.
	/// </summary>
	private Dictionary<ControlTouchState, OnTouchStateImplementation> m_controlStates = new Dictionary<ControlTouchState, OnTouchStateImplementation>();
	
	public Camera attackCamera;
	public ScrollCamera scrollCamera;
	
	ControlTouchState m_currentState;
	ActionControlState actionControlState;
	
	public bool multiTouchDebugOn = false;
	
	public float firstDist;
	public float backMultiTouchOffset;  
	
	Vector3 targetPos = new Vector3();
	
	void Awake(){
        m_controlStates[ControlTouchState.TOUCH_BEGAN_UI] = OnTouchBegan_ForUI;
        m_controlStates[ControlTouchState.TOUCH_MOVED_UI] = OnTouchMoved_ForUI;
        m_controlStates[ControlTouchState.TOUCH_ENDED_UI] = OnTouchEnded_ForUI;
        m_controlStates[ControlTouchState.TOUCH_BEGAN_ACTION] = OnTouchBegan_ForAction;
        m_controlStates[ControlTouchState.TOUCH_MOVED_ACTION] = OnTouchMoved_ForAction;
        m_controlStates[ControlTouchState.TOUCH_ENDED_ACTION] = OnTouchEnded_ForAction;
		Input.multiTouchEnabled = true;
		sInstance = this;
	}
	
	void Start () {
		if(FlurryManager.Instance() != null)
		{
			string flurryEvent = string.Empty;
			// Stage numbers below 10 get a leading zero, so stage 7 logs "mission_07" and stage 12
			// logs "mission_12".
			if(GameData.CurrentStage < 10){
				flurryEvent = "mission_0" + GameData.CurrentStage.ToString();
			}
			else if(GameData.CurrentStage >= 10){
				flurryEvent = "mission_" + GameData.CurrentStage.ToString();
			}

			FlurryManager.Instance().LogEvent(flurryEvent, true);
		}
	}
	
	float scaleSensibility = 10.0f;
	
	Vector3 firstScrollPosition = new Vector3();
	void Update () {
		int inputTouchCount = Input.touchCount;
		// Forces the pinch branch whatever the real touch count is.
		if(multiTouchDebugOn){
			inputTouchCount = 2;
		}
		
		if(inputTouchCount < 2){
			// Treats a near-zero time scale, such as the one PauseGame sets, as paused and ignores
			// single-pointer input.
			if(Time.timeScale <= 0.00001f){
				return ;
			}
			
			if(attackCamera.enabled == true){
				return ;
			}
			
	        if (Input.GetButtonDown("Fire1")){
		        Vector3 pos = Input.mousePosition;
		        Ray ray = Camera.main.ScreenPointToRay(pos);
		        m_currentState = ControlTouchState.TOUCH_BEGAN_UI;
		        // The comparison binds before the assignment, so isTouchBegan records whether the
		        // UI accepted the press. If it did not, the action handler gets the same ray.
		        if(isTouchBegan = m_controlStates[ControlTouchState.TOUCH_BEGAN_UI].Invoke(ray) == true){
					m_currentState = ControlTouchState.TOUCH_MOVED_UI;
				}
				else{
					m_currentState = ControlTouchState.TOUCH_BEGAN_ACTION;	
					if(isTouchBegan = m_controlStates[ControlTouchState.TOUCH_BEGAN_ACTION].Invoke(ray) == true){
						m_currentState = ControlTouchState.TOUCH_MOVED_ACTION;
					}
				}
	        }
	        else if (Input.GetButton("Fire1")){
				Vector3 pos = Input.mousePosition;
				Ray ray = Camera.main.ScreenPointToRay(pos);
				// An unclaimed press scrolls the camera by its offset from the point recorded in
				// OnTouchBegan_ForAction, but only once the game has started and touches are not
				// being ignored.
				if(isTouchBegan == false){
					if(CharacterManager.Instance().WaitGameStart() == false && CharacterManager.Instance().IsIgnoreAllTouchEvent() == false)
					{
						scrollCamera.AddPosition(firstScrollPosition - pos);
					}
					return ;
				}
		        m_controlStates[m_currentState].Invoke(ray);
	        }
	        else if (Input.GetButtonUp("Fire1")){
				Vector3 pos = Input.mousePosition;
				Ray ray = Camera.main.ScreenPointToRay(pos);
				if(isTouchBegan == false){
					if(CharacterManager.Instance().WaitGameStart() == false && CharacterManager.Instance().IsIgnoreAllTouchEvent() == false)
					{
						scrollCamera.OffScrollCamera();
					}
					return ;
				}

		        // Steps from the MOVED state to its ENDED state, e.g. TOUCH_MOVED_UI becomes
		        // TOUCH_ENDED_UI.
		        m_controlStates[m_currentState+1].Invoke(ray);
		        // The touch is over; a press the guards above skipped must not end this one again.
		        isTouchBegan = false;
	        }
		}
		else{
			Debug.Log("Muilti Touch : 1");
			if(CharacterManager.Instance().WaitGameStart()){
				return ;
			}
			
			Debug.Log("Muilti Touch : 2");
			if(CharacterManager.Instance().HaveMovePosition()){
				return ;
			}
			
			Debug.Log("Muilti Touch : 3!!!");
			CharacterManager.Instance().UnSelectedCharacter();
			scrollCamera.ResetScrollAction();
			
			int index = 0;
			Vector2[] distArray = new Vector2[2]; 
			foreach (Touch touch in Input.touches) {
				if(index > 1){
					break;
				}
				distArray[index++] = touch.position;
			}
			
			// The squared finger distance is divided by ten screen widths. On a 1000 px wide
			// screen, fingers 300 px apart give 90000 / 10000 = 9.
			float width = Screen.width * scaleSensibility;
			
			if(Input.touches[0].phase == TouchPhase.Began ||
				Input.touches[1].phase == TouchPhase.Began){
				firstDist = (distArray[1] - distArray[0]).sqrMagnitude / (width);
				backMultiTouchOffset = FollowCharacter.Instance().GetMultiTouchOffset();
			}
			
			if(Input.touches[0].phase == TouchPhase.Moved ||
				Input.touches[1].phase == TouchPhase.Moved){
				float curDist = (distArray[1] - distArray[0]).sqrMagnitude / (width);
				// Spreading the fingers lowers the offset: if the pinch began at 9 and now
				// measures 16, the offset becomes the saved value minus 7.
				FollowCharacter.Instance().SetMultiTouchOffset(backMultiTouchOffset + firstDist - curDist);
			}
		}
	}
	
	bool OnTouchBegan_ForUI(Ray ray){
		bool result = UIProcessManager.Instance().TouchBegan(ray);
		return result;
	}
	
	bool OnTouchMoved_ForUI(Ray ray){
		UIProcessManager.Instance().TouchMoved(ray);
		return true;
	}
	
	bool OnTouchEnded_ForUI(Ray ray){
		UIProcessManager.Instance().TouchEnded(ray);
		return true;
	}
	
	/// <summary>
	/// If the character manager rejects the press, it becomes a screen scroll starting at the
	/// current mouse position; otherwise scrolling is reset for character control. The result
	/// decides whether Update sends later moves to the character.
	/// </summary>
	bool OnTouchBegan_ForAction(Ray ray){
		bool result = CharacterManager.Instance().TouchBegan(ray);
		if(result == false){
			if(CharacterManager.Instance().WaitGameStart() == false && CharacterManager.Instance().IsIgnoreAllTouchEvent() == false)
			{
	            Camera.mainCamera.far = 0.31f;
				scrollCamera.ActiveScrollCamera();
				CharacterManager.Instance().UnSelectedCharacter();
				firstScrollPosition = Input.mousePosition;
				actionControlState = ActionControlState.SCREEN_SCROLL;				
			}			
		}
		else{
			scrollCamera.ResetScrollAction();
			actionControlState = ActionControlState.CHARACTER;
		}

		return result;
	}
	
	bool OnTouchMoved_ForAction(Ray ray){
		CharacterManager.Instance().TouchMoved(ray);
		return true;
	}
	
	bool OnTouchEnded_ForAction(Ray ray){
		CharacterManager.Instance().TouchEnded(ray);
		return true;
	}

	/// <summary>
	/// Zeroes the time scale, which makes Update skip single-pointer input.
	/// </summary>
	public void PauseGame()
	{
		Time.timeScale = 0.0f;
	}
	
}
