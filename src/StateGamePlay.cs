/*
 * Drives in-game play. Init builds the stage number on the slide menu, and Update checks the
 * in-game buttons each frame in a fixed priority, where only the first picked one acts. The pause
 * slide menu is moved with iTween. Stage changes, replays and exits all go through the loading
 * state. GameData.m_LoadingNextState, m_GoStageSelect and the handler's m_FromInGameGoState tell
 * later states where to end up.
 */
using UnityEngine;
using System.Collections;

public class StateGamePlay : StateBase
{	
	private bool m_ShowPauseMenu = false;
	private bool m_PlayItweenAni = false;
	private float m_SlideSpeed = 0.5f;
	private float m_SlideTime = 0.0f;
	
	private string[] m_BtnAniEventName = {
		"button_replay",
		"button_next",
		"button_stage_list",
		"button_Shop",
		"button_pause",
	};
	
	private bool m_Replay = false;
    private GameObject CamObject = null;
	
	/// <summary>
	/// Local x positions for stage digits: index 0 for a single digit, indices 1 and 2 for two
	/// digits.
	/// </summary>
	private float[] m_NumberPosX = {
		541.0f,
		531.0f,
		554.0f,
	};
	
	float targetTimeScale = 1.0f;
	
	public override void Init()
	{		
		GameObject SlideMenuUi = GameObject.Find("SlideMenu");
		CreateStageNumber(GameData.CurrentStage, SlideMenuUi.transform);

	    // For that market the slide menu is placed from the camera. On an 800-pixel-wide screen
	    // the screen x is -0.3125 * 800 = -250, left of the edge, at depth 10.
	    if (Platform.Instance().GetMarket() == ANDROID_MARKET.GOOGLE_GLOBAL)
		{
			Vector3 tmp = SlideMenuUi.transform.position;
	        Camera mainCamera = GameObject.Find("markCamera").camera;
	        SlideMenuUi.transform.position = mainCamera.ScreenToWorldPoint(new Vector3(-0.3125f * Screen.width, Screen.height - tmp.y / 640, 10));
		}
	}
	
	public override void Update()
	{
        if( !CamObject )
            CamObject = GameObject.Find("markCamera");
        
		if( CamObject == null )
			return;		
		
		// The else-if chain means one button acts per frame, in the order listed.
		if( PickUiObject( CamObject.camera, "button_replay") == true )
		{		
			OpenFeintManager.UnlockAchievement(ACHIEVEMENT.ONEMOREPLAY);
			
			Time.timeScale = 1.0f;		
			// Replay first banks the coins collected in this mission into the bag and saves it.
			int CurCoin = MissionInfoProcess.Instance().GetCoinCnt();
			BagData.Instance().AddCoin(CurCoin);
			BagData.Instance().SaveBagData();
			RePlayStage();
		}
		else if( PickUiObject( CamObject.camera, "button_next") == true )
		{
			Time.timeScale = 1.0f;
			ChangeNextStage();
		}
		else if( PickUiObject( CamObject.camera, "button_stage_list") == true )
		{
			Time.timeScale = 1.0f;		
			Singleton<GameStateHandler>.Instance.SwitchState(GameStateHandler.GAMESTATE.GAME_STATE_LOADING);
			GameData.m_LoadingNextState = GameStateHandler.GAMESTATE.GAME_STATE_MAINMENU;
			GameData.m_GoStageSelect = true;
			Singleton<GameStateHandler>.Instance.m_FromInGameGoState = GameStateHandler.GAMESTATE.GAME_STATE_SELECTCHAPTER;
		}
		else if( PickUiObject( CamObject.camera, "button_pause") == true)
		{
			// Pause is ignored while a character is selected.
			if( CharacterManager.Instance().IsSelectedCharacter() == false)
			{
				Time.timeScale = 1.0f;		
				if( m_ShowPauseMenu == true )
				{	
					ShowPauseMenu(false);
				}
				else
				{
					ShowPauseMenu(true);	
				}
			}
		}
		else if( PickUiObject( CamObject.camera, "button_play") == true )
		{
			Time.timeScale = 1.0f;		
			ShowPauseMenu(false);
		}
		else if( PickUiObject( CamObject.camera, "button_Shop") == true )
		{
			Time.timeScale = 1.0f;		
			Singleton<GameStateHandler>.Instance.SwitchState(GameStateHandler.GAMESTATE.GAME_STATE_LOADING);
			GameData.m_LoadingNextState = GameStateHandler.GAMESTATE.GAME_STATE_MAINMENU;
			GameData.m_GoStageSelect = true;
			Singleton<GameStateHandler>.Instance.m_FromInGameGoState = GameStateHandler.GAMESTATE.GAME_STATE_CHANGESHOP;
			
			BagData.Instance().MinusAskForReviewCnt();
		}
		
		UpdateAniTimer();
		RePlaySetting();
	}
	
	public override void FixedUpdate()
	{	
	}
	
	/// <summary>
	/// Hiding slides the menu to y 900 and fades back in. Showing runs a garbage collection,
	/// half-fades out and slides the menu to y 0. The time scale is not set here: when pausing, the
	/// tween's completion calls PauseGame on the controller manager.
	/// </summary>
	public void ShowPauseMenu(bool show)
	{
		m_ShowPauseMenu = show;
		
		float SlidePos = 0.0f;
		if(show == false)		
		{
			targetTimeScale = 1.0f;
			SlidePos = 900.0f;
			
			if( FadeInOutProcess.Instance() )
				FadeInOutProcess.Instance().FadeInOn();
		}
		else
		{
			// MEM_SUBJECT
			System.GC.Collect();
			Debug.Log("Call System.GC.Collect() in Touch Pause Button");
				
			targetTimeScale = 0f;
			
			if( FadeInOutProcess.Instance() )
				FadeInOutProcess.Instance().FadeOutHalfOn();		
		}
			
		
		GameObject SlideMenu = GameObject.Find("SlideMenu");
		iTween.Stop(SlideMenu);
		Hashtable args = new Hashtable();		
		args.Add("delay", 0.0f );
		args.Add("y", SlidePos );
		args.Add("time", m_SlideSpeed);
		args.Add("easetype", iTween.EaseType.spring );
		
		// targetTimeScale is only 0 or 1 here, so this threshold picks out the pause case.
		if(targetTimeScale < 0.0001f)
		{
			args.Add("oncompletetarget", ControllerManager.Instance().gameObject );
			args.Add("oncomplete", "PauseGame" );
		}
		
		iTween.MoveTo(SlideMenu, args);
		
		ScrollCamera.Instance().ResetScrollAction();

		m_PlayItweenAni = true;
		m_SlideTime = 0.0f;					
	}
	
	/// <summary>
	/// Clears m_PlayItweenAni after m_SlideSpeed seconds of accumulated deltaTime, 0.5 seconds by
	/// default.
	/// </summary>
	private void UpdateAniTimer()
	{
		if( m_PlayItweenAni == true )
		{
			m_SlideTime += Time.deltaTime;
			if( m_SlideTime >= m_SlideSpeed )
				m_PlayItweenAni = false;
		}
	}
	
	public override void HandleUIEvents(string Event)
	{
		if( Event == "StageExit" )
		{
			ChangeNextStage();
		}
	}
	
	/// <summary>
	/// Moves to the next stage. Past MAX_STAGENUM it steps back and leaves to the main menu with
	/// ENDING as the from-state.
	/// </summary>
	private void ChangeNextStage()
	{
		GameData.CurrentStage++;               
		if( GameData.CurrentStage > GameData.MAX_STAGENUM)	
		{
			GameData.CurrentStage--;
			Time.timeScale = 1.0f;	
			Singleton<GameStateHandler>.Instance.SwitchState(GameStateHandler.GAMESTATE.GAME_STATE_LOADING);
			GameData.m_LoadingNextState = GameStateHandler.GAMESTATE.GAME_STATE_MAINMENU;
			GameData.m_GoStageSelect = true;
			Singleton<GameStateHandler>.Instance.m_FromInGameGoState = GameStateHandler.GAMESTATE.GAME_STATE_ENDING;
			return;
		}
		else
		{
			int curStage = GameData.CurrentStage - 1;
			// At a chapter boundary the stars needed come from m_OpenChapterStarnum: finishing
			// stage 12 makes CurrentStage 13, curStage 12 and the index 0. Too few stars sends the
			// player to chapter select; enough sets m_bGoChapterLoad for the loading screen.
			if( curStage % 12 == 0)
			{
				if( GameData.m_OpenChapterStarnum[((curStage / 12) -1)] > PlayData.Instance().GetAllStarCnt())
				{
					Time.timeScale = 1.0f;	
					Singleton<GameStateHandler>.Instance.SwitchState(GameStateHandler.GAMESTATE.GAME_STATE_LOADING);
					GameData.m_LoadingNextState = GameStateHandler.GAMESTATE.GAME_STATE_MAINMENU;
					GameData.m_GoStageSelect = true;
					Singleton<GameStateHandler>.Instance.m_FromInGameGoState = GameStateHandler.GAMESTATE.GAME_STATE_SELECTCHAPTER;
					return;
				}
				else
				{
					GameData.m_bGoChapterLoad = true;
				}
			}
		}
		
		int prevStage = GameData.CurrentStage - 1;
		// Destroys the finished mission root, named with a two-digit number: stage 9 gives
		// Mission09, stage 10 gives Mission10.
		Object.Destroy(GameObject.Find( (prevStage < 10 ? "Mission0" : "Mission") + prevStage ));	
		
		iTweenPath.ClearPath();
		
		if( GameData.CurrentStage < 10)
		{
			GameData.StartMissionName = "mission_0" + GameData.CurrentStage.ToString();
		}
		else if( GameData.CurrentStage >= 10)
		{
			GameData.StartMissionName = "mission_" + GameData.CurrentStage.ToString();
		}
		
		Singleton<GameStateHandler>.Instance.SwitchState(GameStateHandler.GAMESTATE.GAME_STATE_LOADING);
		// StateLoading reads m_LoadingNextState only in its Update, so setting it right after the
		// switch still applies.
		GameData.m_LoadingNextState = GameStateHandler.GAMESTATE.GAME_STATE_PLAYING;
		GameData.m_GoStageSelect = false;
	}
	
	private void RePlayStage()
	{
		if( GameData.CurrentStage < 10)
		{
			Object.Destroy(GameObject.Find( "Mission0" + GameData.CurrentStage.ToString() ));	
			iTweenPath.ClearPath();
			GameData.StartMissionName = "mission_0" + GameData.CurrentStage.ToString();
		}
		else if( GameData.CurrentStage >= 10)
		{
			Object.Destroy(GameObject.Find( "Mission" + GameData.CurrentStage.ToString() ));	
			iTweenPath.ClearPath();
			GameData.StartMissionName = "mission_" + GameData.CurrentStage.ToString();
		}		
		
		// m_Replay is cleared by RePlaySetting on the first Update after level loading ends.
		m_Replay = true;
		Singleton<GameStateHandler>.Instance.SwitchState(GameStateHandler.GAMESTATE.GAME_STATE_LOADING);
		GameData.m_LoadingNextState = GameStateHandler.GAMESTATE.GAME_STATE_PLAYING;
		GameData.m_GoStageSelect = false;
	}
	
	private void RePlaySetting()
	{
		if( m_Replay == true && Application.isLoadingLevel == false)
		{
			m_Replay = false;
		}
	}
	
	/// <summary>
	/// Builds the stage number from digit prefabs under parents. Stage 7 uses one digit at x 541,
	/// and stage 12 uses 1 at x 531 and 2 at x 554. All digits sit at y 579 with scale 70, except
	/// 6, which gets scale 180.
	/// </summary>
	private void CreateStageNumber(int number, Transform parents)
	{
		GameObject temp = null;
		
		int MaxCheck = 0;
		int[] CreateArray = new int[2];
		if( number < 10 )
		{
			MaxCheck = 1;
			CreateArray[0] = number % 10;
		}
		else
		{
			MaxCheck = 2;
			CreateArray[0] = (int)(number / 10);
			CreateArray[1] = number % 10;
		}
		
		
		for( int i = 0; i < MaxCheck; i++)
		{
			float pos = 0.0f;
			if( MaxCheck < 2 )
				pos = m_NumberPosX[i];
			else
				pos = m_NumberPosX[i + 1];
	
			temp = (GameObject)Object.Instantiate(Resources.Load("UI/number_0" + CreateArray[i].ToString()));
			temp.transform.parent = parents.transform;
			temp.transform.localPosition = new Vector3(pos, 579.0f, -8.0f);
			temp.transform.localRotation = Quaternion.identity;
			temp.transform.eulerAngles = new Vector3(0, 180.0f, 0);
			temp.transform.localScale = new Vector3(70.0f, 70.0f, 1);
			
			if( CreateArray[i] == 6)
			{
				temp.transform.localScale = new Vector3(180.0f, 180.0f, 1);
			}
			
			temp.active = true;
			temp.layer = LayerMask.NameToLayer("UI");			
			
		}
	}
	
	public override void UnInit()
	{
	}
}
