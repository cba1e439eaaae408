/*
 * Runs the game as one active state out of a fixed table of StateBase objects, one for each
 * GAMESTATE value. SwitchState only records the target. The next Update un-initializes the current
 * state, initializes the target, records the previous one and then runs the active state's Update.
 * FixedUpdate, OnGUI and UI events go to whichever state is current. Init must run before Update,
 * because the table is empty until then.
 */
using UnityEngine;

public class GameStateHandler : Singleton<GameStateHandler>
{
    public enum GAMESTATE
    {
        GAME_STATE_NONE,
        GAME_STATE_MAINMENU,
        GAME_STATE_SELECTSTAGE,
        GAME_STATE_LOADING,
        GAME_STATE_PLAYING,
        GAME_STATE_INFO,
        GAME_STATE_SOUND_OPT,
        GAME_STATE_LOGO,
        GAME_STATE_CHANGESHOP,
        GAME_STATE_SELECTCHAPTER,
        GAME_STATE_OPENING,
        GAME_STATE_ENDING,
        GAME_STATE_TUTORIAL,
        /// <summary>
        /// Used as the table length, so it must stay the last member.
        /// </summary>
        MAX_GAME_STATE,
    };

    /// <summary>
    /// Starts at the enum default GAME_STATE_NONE, so the first switch un-initializes the plain
    /// StateBase in slot zero.
    /// </summary>
    private GAMESTATE m_CurrentStateIndex;
    private GAMESTATE m_PrevStateIndex;
    private GAMESTATE m_NextStateIndex;
   
    public StateBase[] m_GameStateList = new StateBase[(int)GAMESTATE.MAX_GAME_STATE];

    /// <summary>
    /// Set by other code before Init runs to choose the starting state. The ENDING case resets it
    /// to NONE after use.
    /// </summary>
    public GAMESTATE m_FromInGameGoState = GAMESTATE.GAME_STATE_NONE;
  
    bool m_WantSwitch = false;

    public void Init()
    {
        AddGameState();        
    }

    void AddGameState()
    {
        m_GameStateList[(int)GAMESTATE.GAME_STATE_NONE] = new StateBase();
        m_GameStateList[(int)GAMESTATE.GAME_STATE_MAINMENU] = new StateMainMenu();
        m_GameStateList[(int)GAMESTATE.GAME_STATE_SELECTSTAGE] = new StateSelectStage();
        m_GameStateList[(int)GAMESTATE.GAME_STATE_LOADING] = new StateLoading();
        m_GameStateList[(int)GAMESTATE.GAME_STATE_PLAYING] = new StateGamePlay();
        m_GameStateList[(int)GAMESTATE.GAME_STATE_INFO] = new StateDevelopInfo();
        m_GameStateList[(int)GAMESTATE.GAME_STATE_SOUND_OPT] = new StateSoundOption();
        m_GameStateList[(int)GAMESTATE.GAME_STATE_LOGO] = new StateLogo();
        m_GameStateList[(int)GAMESTATE.GAME_STATE_CHANGESHOP] = new StateChangeShop();
        m_GameStateList[(int)GAMESTATE.GAME_STATE_SELECTCHAPTER] = new StateSelectChapter();
        m_GameStateList[(int)GAMESTATE.GAME_STATE_OPENING] = new StateOpening();
        m_GameStateList[(int)GAMESTATE.GAME_STATE_ENDING] = new StateEnding();
        m_GameStateList[(int)GAMESTATE.GAME_STATE_TUTORIAL] = new StateTutorial();
        
        if (m_FromInGameGoState == GAMESTATE.GAME_STATE_NONE)
            SwitchState(GAMESTATE.GAME_STATE_LOGO);
        else if (m_FromInGameGoState == GAMESTATE.GAME_STATE_ENDING)
        {
            SwitchState(GAMESTATE.GAME_STATE_ENDING);
            m_FromInGameGoState = GAMESTATE.GAME_STATE_NONE;
            GameData.m_GoStageSelect = false;
        }
        else
        {
            SwitchState(GAMESTATE.GAME_STATE_LOADING);
            // Setting this after SwitchState still takes effect: the switch is applied only on the
            // next Update, so the loading state sees MAINMENU when it initializes.
            GameData.m_LoadingNextState = GAMESTATE.GAME_STATE_MAINMENU;            
        }
    }
    
    /// <summary>
    /// Only records the request. If this is called twice before the next Update, the later target
    /// wins and the earlier one is never entered.
    /// </summary>
    public void SwitchState(GAMESTATE nextState)
    {
        m_WantSwitch = true;
        m_NextStateIndex = nextState;
    }

    public void Update()
    {
        if (m_WantSwitch)
        {
            m_WantSwitch = false;

            m_GameStateList[(int)m_CurrentStateIndex].UnInit();
            // Covers leaving for the main menu either directly or through the loading state when
            // that state is set to load the main menu.
            if((m_NextStateIndex == GAMESTATE.GAME_STATE_MAINMENU) ||
                (m_NextStateIndex == GAMESTATE.GAME_STATE_LOADING && GameData.m_LoadingNextState == GAMESTATE.GAME_STATE_MAINMENU))
            {
                // When coming from gameplay, the whole Main scene is reloaded instead. iTween
                // paths are cleared, the persistent MainLoop object is destroyed, and the target
                // becomes GAME_STATE_NONE so the placeholder state is entered.
                if (m_CurrentStateIndex == GAMESTATE.GAME_STATE_PLAYING)
                {
                    iTweenPath.ClearPath();

                    GameObject MainLoopOj = GameObject.Find("MainLoop");
                    Main mainScript = MainLoopOj.GetComponent<Main>();
                    mainScript.DestroyObject();
                    Application.LoadLevel("Main");
                    
                    m_NextStateIndex = GAMESTATE.GAME_STATE_NONE;
                }
            }            
            m_GameStateList[(int)m_NextStateIndex].Init();
            // During the target's Init, CurrentStateIndex still returns the state being left.
            m_PrevStateIndex = m_CurrentStateIndex;
            m_CurrentStateIndex = m_NextStateIndex;           
        }
        m_GameStateList[(int)m_CurrentStateIndex].Update();
    }
    
    public void FixedUpdate()
    {
        m_GameStateList[(int)m_CurrentStateIndex].FixedUpdate();
    }

    public void  OnGUI() 
    {
         if (m_GameStateList[(int)m_CurrentStateIndex] != null)
            m_GameStateList[(int)m_CurrentStateIndex].OnGUI();
    }

    
    public StateBase CurrentState
    {
        get { return m_GameStateList[(int)m_CurrentStateIndex]; }
    }

    public GAMESTATE CurrentStateIndex
    {
        get { return m_CurrentStateIndex; }
    }
    public GAMESTATE PrevStateIndex
    {
        get { return m_PrevStateIndex; }
    }

    public void HandleUIEvents(string Event)
    {
        m_GameStateList[(int)m_CurrentStateIndex].HandleUIEvents(Event);
        // The current state gets the event first. The shop handler receives the same event
        // afterwards, and only while the shop state is active.
        if (m_CurrentStateIndex == GAMESTATE.GAME_STATE_CHANGESHOP)
        {
             Singleton<ShopStateHandler>.Instance.HandleUIEvents(Event);   
        }
    }

    public void HandleUIEvents(GameObject EvenObject)
    {
        m_GameStateList[(int)m_CurrentStateIndex].HandleUIEvents(EvenObject);
        if (m_CurrentStateIndex == GAMESTATE.GAME_STATE_CHANGESHOP)
        {
            Singleton<ShopStateHandler>.Instance.HandleUIEvents(EvenObject);
        }
    }
}
