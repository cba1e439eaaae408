/*
 * Runs the main menu. Init chooses between a first-entry intro and showing the menu again. Update
 * picks button presses through the UI camera and plays the intro tween once the level has loaded.
 * HandleUIEvents turns button names into state switches or option toggles. The m_bSoundOpt flag
 * tracks whether the option submenu's speaker and reset buttons are shown, and UnInit hides the
 * menu and clears it. When GameData.m_GoStageSelect is set, the intro also forwards straight to
 * the state stored in GameStateHandler.m_FromInGameGoState.
 */
using UnityEngine;

public class StateMainMenu : StateBase
{
    /// <summary>
    /// Stays true until the first Init, which uses it to run the intro only on first entry.
    /// </summary>
    private bool m_OnceLoadMainMenu = true;

    // title ui ani check( first only )
    private bool m_MainMenuUiAni = false;

    // button name
    private string[] m_BtnAniEventName = { "button_play", "button_info", "button_option", 
                                            "button_option_speaker", "button_option_reset", "button_MoreGame" };

    private bool m_bSoundOpt = false;

    // elapsed time since entering the menu
    private float m_AddOptionTime = 0.0f;
	
    public override void Init()
    {
        // On first entry the menu is left as it is and the intro tween is armed; later entries
        // show the UI again instead.
        if (m_OnceLoadMainMenu)
        {
            m_MainMenuUiAni = true;
            m_OnceLoadMainMenu = false;
            GameData.m_FirstCamAniEnd = false;
        }
        else
        {
            ShowCurStateUi(true);
            // The hero left the screen on Play; it comes back, as the character now equipped.
            if (MoveForPlayer.GetInstance())
                MoveForPlayer.GetInstance().ResetGameStart();
        }

        // Every entry makes the playing state the target for the next loading screen.
        GameData.m_LoadingNextState = GameStateHandler.GAMESTATE.GAME_STATE_PLAYING;
        // Restarting this timer lets HandleUIEvents ignore the option button for the first 0.2
        // seconds after entry.
        m_AddOptionTime = 0.0f;
    }

    public override void Update()
    {
        m_AddOptionTime += Time.deltaTime;

        if (Application.isLoadingLevel == false)
		{
			GameObject UiCamera = GameObject.Find("UiCamera");
			
			// for the MainMenu button press.
			foreach(string BtnName in  m_BtnAniEventName)
                PickUiObject(UiCamera.camera, BtnName);

			// A release over no button drops the pending press, as the other menus do.
			RaycastHit upHit;
			if (Input.GetButtonUp("Fire1") && !Physics.Raycast(UiCamera.camera.ScreenPointToRay(Input.mousePosition), out upHit, 1000f))
				GameObject.Find("MainLoop").GetComponent<ButtonUIPickAniMgr>().SetButtonUpEvnets(null);
		}
		
		// Runs once per arm: the flag is cleared first, so the tweens start a single time after
		// the level finishes loading.
		if(m_MainMenuUiAni && Application.isLoadingLevel == false)
		{
			m_MainMenuUiAni = false;
			
			// tween
			PlayItweenYMoveAni("title", 499.0f, 1.0f, 1.0f, iTween.EaseType.spring);
			PlayItweenYMoveAni("button_info", 87.33f, 1.0f, 1.0f, iTween.EaseType.spring);
			PlayItweenYMoveAni("button_option", 87.33f, 1.0f, 1.0f, iTween.EaseType.spring);
			PlayItweenYMoveAni("button_play", 87.33f, 1.0f, 1.0f, iTween.EaseType.spring);
			PlayItweenYMoveAni("button_MoreGame", 87.33f, 1.0f, 1.0f, iTween.EaseType.spring);

            if (GameData.m_GoStageSelect == true)
            {
                if(MoveForPlayer.GetInstance())
                    MoveForPlayer.GetInstance().GameStart();

                // m_GoStageSelect skips the menu: the player is started and the state switches at
                // once to the stored destination.
                Singleton<GameStateHandler>.Instance.SwitchState(Singleton<GameStateHandler>.Instance.m_FromInGameGoState);
                if(Singleton<GameStateHandler>.Instance.m_FromInGameGoState == GameStateHandler.GAMESTATE.GAME_STATE_CHANGESHOP)
                    MainMenuProcess.Instance().HideMainMenuObject();

                GameData.m_GoStageSelect = false;
                // Re-arms the intro tween for the next time this state updates.
                m_MainMenuUiAni = true;
            }
		}
    }

    public override void FixedUpdate()
    {
        base.FixedUpdate();
    }

    public override void OnGUI()
    {

    }

    public override void HandleUIEvents(string Event)
    {
        GameObject UiCamera = GameObject.Find("UiCamera");

        // play the stages
        if (Event == "button_play")
        {
            // Only these two markets request purchase restoration before chapter select opens.
            if (Platform.Instance().GetMarket() == ANDROID_MARKET.GOOGLE_GLOBAL
                || Platform.Instance().GetMarket() == ANDROID_MARKET.BASE)
            {
                IABAndroid.restoreTransactions();
                Debug.Log("call restore purchase list. --------------------------");
            }

            if (MoveForPlayer.GetInstance())
                MoveForPlayer.GetInstance().GameStart();

            Singleton<GameStateHandler>.Instance.SwitchState(GameStateHandler.GAMESTATE.GAME_STATE_SELECTCHAPTER);
        }
        // goto ingame info
        if (Event == "button_info")
        {
            Singleton<GameStateHandler>.Instance.SwitchState(GameStateHandler.GAMESTATE.GAME_STATE_INFO);
        }
        
        if (Event== "button_MoreGame")
        {
            string URLString = string.Empty;
            // Picks the page opened in the browser by market.
            if (Platform.Instance().GetMarket() == ANDROID_MARKET.TSTORE)
            {
                URLString = "http://m.games-portal.example/?game=4&lang=kor&svr_code=1";
            }
            else if (Platform.Instance().GetMarket() == ANDROID_MARKET.GOOGLE_GLOBAL)
            {
                URLString = "http://m.games-portal.example?lang=eng&game=5";
            }
            else if (Platform.Instance().GetMarket() == ANDROID_MARKET.BASE)
            {
                URLString = "http://m.games-portal.example?lang=kor&game=4&svr_code=4";
            }

            Application.OpenURL(URLString);
        }
        // The 0.2 second check keeps a press that lands right after entry from toggling the
        // submenu; each accepted press flips both child buttons together.
        if (Event == "button_option" && m_AddOptionTime > 0.2f)
        {
            m_bSoundOpt = !m_bSoundOpt;

            GameObject go = GameObject.Find("OptionButton");
            SetChildNameActive("button_option_speaker", go, m_bSoundOpt);
            SetChildNameActive("button_option_reset", go, m_bSoundOpt);
        }
        // Acts only while the submenu is open; it hides the speaker button and moves to the sound
        // option state.
        if(Event == "button_option_speaker" && m_bSoundOpt == true)
        {
            m_bSoundOpt = false;

            GameObject go = GameObject.Find("OptionButton");
            SetChildNameActive("button_option_speaker", go, m_bSoundOpt);

            Singleton<GameStateHandler>.Instance.SwitchState(GameStateHandler.GAMESTATE.GAME_STATE_SOUND_OPT);
        }
        if (Event == "button_option_reset" && m_bSoundOpt == true)
        {
            // The title, message and button labels come from the text table by id before the alert
            // opens.
            string title_string = TextDB.Instance().GetString(418);
            string message = TextDB.Instance().GetString(419);
            string yes = TextDB.Instance().GetString(402);
            string no = TextDB.Instance().GetString(401);
            EtceteraAndroid.showAlert(title_string, message, yes, no);
        }
    }
    public override void UnInit()
    {
        ShowCurStateUi(false);
        m_bSoundOpt = false;
    }

    private void ShowCurStateUi(bool show)
    {
        // Hiding also collapses the option submenu; showing leaves the submenu as it is, which is
        // closed after UnInit.
        if (show == false)
        {
            GameObject ParentObject = GameObject.Find("OptionButton");
            SetChildNameActive("button_option_speaker", ParentObject, false);
            SetChildNameActive("button_option_reset", ParentObject, false);
        }

        Transform MainChild = GameObject.Find("MainMenuUI").transform;
        foreach (Transform child in MainChild)
        {
            // OptionButton is skipped, so its own active state and its submenu children are left
            // to the option handling.
            if (child.gameObject.name != "OptionButton")
                child.gameObject.active = show;
        }
    }
}
