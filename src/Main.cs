/*
 * Persistent MonoBehaviour that owns the per-frame loop. Start initializes the game and shop
 * handlers once, and after that Update, FixedUpdate and OnGUI are forwarded to the game state
 * handler every frame. It also loads the scene chosen by GameData.m_LoadingNextState in a
 * coroutine and sets isFinishedLoad when the load completes.
 */
using UnityEngine;
using System;
using System.Collections;


public class Main : MonoBehaviour
{
    private static Main sInstance = null;
    public bool isFinishedLoad = false;

    /// <summary>
    /// Returns null until Start has run.
    /// </summary>
    public static Main Instance()
    {
        return sInstance;
    }

    void Awake()
    {
        
    }
    // Use this for initialization
    void  Start()
    {
        sInstance = this;
        EtceteraAndroid.Init();
        // Keeps this object alive across scene loads. GameStateHandler destroys it through
        // DestroyObject before reloading the Main scene.
        DontDestroyOnLoad(this.gameObject);
        Singleton<GameStateHandler>.Instance.Init();
        Singleton<ShopStateHandler>.Instance.Init();
    }

    void  Update()
    {
        if (Singleton<GameStateHandler>.Instance != null)
            Singleton<GameStateHandler>.Instance.Update();

        // On Android the Back key maps to Escape. Pressing it shows an alert built from text
        // entries 411, 400 and 401.
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            string text = TextDB.Instance().GetString(411);
            string leftBtn = TextDB.Instance().GetString(400);
            string rigthBtn = TextDB.Instance().GetString(401);
            EtceteraAndroid.showAlert(string.Empty, text, leftBtn, rigthBtn);
        }

    }

    void FixedUpdate()
    {
        if (Singleton<GameStateHandler>.Instance != null)
            Singleton<GameStateHandler>.Instance.FixedUpdate();
    }

    void OnGUI()
    {
         if (Singleton<GameStateHandler>.Instance != null) 
            Singleton<GameStateHandler>.Instance.OnGUI();
    }

    public void DestroyObject()
    {
        GameObject.Destroy(this.gameObject);
    }

    public void LoadNextScene()
    {
        System.GC.Collect();
        StartCoroutine(LoadThreadScene());        
    }

    IEnumerator LoadThreadScene()
    {
        // Waits one frame before starting the load.
        yield return 0;

        AsyncOperation async = null;

        if (GameData.m_LoadingNextState == GameStateHandler.GAMESTATE.GAME_STATE_PLAYING)
        {        
            async =  Application.LoadLevelAsync(GameData.StartMissionName);
        }
        else if (GameData.m_LoadingNextState == GameStateHandler.GAMESTATE.GAME_STATE_MAINMENU)
        {        
            async = Application.LoadLevelAsync("MainMenu");
            // Reset whenever the main menu scene is loaded.
            StateLoading.beforeStage = -1;
        }
        else if (GameData.m_LoadingNextState == GameStateHandler.GAMESTATE.GAME_STATE_OPENING)
        {
            async = Application.LoadLevelAsync("opening");
        }

        // Polls every 0.01 seconds until the asynchronous load reports completion.
        while (!async.isDone)
        {
            yield return new WaitForSeconds(0.01f);
        }

        Debug.Log("Progress : " + async.progress);
        isFinishedLoad = true;        
        
        yield break;
    }
}
