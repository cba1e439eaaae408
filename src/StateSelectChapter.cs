/*
 * Runs chapter selection. Chapters sit in TotalChapter, a container moved vertically in pages of
 * m_LevelPosOffset, so page n sits at y = -600 × n. GameData.m_ChapterLevelIndex holds the current
 * page, from 1 to m_MaxPart. Update lets a vertical drag move the container and snaps it to the
 * nearest page when the drag ends; otherwise it picks buttons and chapter tiles through the UI
 * camera. The arrow buttons step pages through SwitchLevel, and after a page change
 * m_PlayItweenAni blocks picking for one second. Tapping an unlocked chapter stores its number and
 * opens stage selection.
 */
using UnityEngine;

public class StateSelectChapter : StateBase
{
    // title ui ani check
    private bool m_PlayItweenAni = false;
    /// <summary>
    /// Seconds since the current page tween began; reset when the one-second window ends.
    /// </summary>
    private float m_AddPlayTime = 0.0f;
    /// <summary>
    /// The page that was current before the last change, so its indicator dot can be turned back to
    /// gray.
    /// </summary>
    private int m_PreLevelIndex = 1;
    private const float m_PlayItweenTime = 1.0f;

    // for the moving level container ( y point )
    private int m_MaxLevel = 5;
    private int m_MaxPart = 2;
    /// <summary>
    /// The height of one page; it is negative, so higher pages lie further down.
    /// </summary>
    private float m_LevelPosOffset = -600;

    // for slide move number
    public float m_MoveSlideOffset = 1.5f;
    private Vector3 m_PreSlidePos;
    private bool m_OnceSlidePos = true;
    /// <summary>
    /// A row of page indicator dots, one per page, with the current page shown in white.
    /// </summary>
    private ShowNumberTexture m_LevelIcon;

    private bool m_ShowOpenFeint = false;

    private string[] m_BtnAniEventName = { "button_back", "Chapter_pre_button", "Chapter_next_button", 
                                             "shop_icon", "button_question", "button_openPAINT",
                                             "achievements", "leaderboards", "OpenFeintStop"};

    /// <summary>
    /// Unlock state stored at index chapter number minus 2 and filled by OpenLockChapter; chapter 1
    /// has no entry and is never locked here.
    /// </summary>
    private bool[] m_OpenChapter = new bool[5];

    // for the star count
    private ShowNumberTexture m_Chapt1Starnum = null;
    private ShowNumberTexture m_Chapt2Starnum = null;
    private ShowNumberTexture m_Chapt3Starnum = null;
    private ShowNumberTexture m_Chapt4Starnum = null;
    private ShowNumberTexture m_Chapt5Starnum = null;

    public override void Init()
    {
        SelectMisssionActive();
        ShowCurStateUi(true);

        GameObject parent = GameObject.Find("_MainMenuProcess");
        parent.GetComponent<MainMenuProcess>().moveOn = true;

        // for slide move number
        if (m_LevelIcon == null)
            m_LevelIcon = new ShowNumberTexture();

        // 2 is total count, 10 is gap , point_gray is common name
        m_LevelIcon.CreateIcon(2, 10.0f, "point_gray");
        // Places and rotates the dots, then whitens the dot for the page remembered in GameData
        // from the last visit.
        m_LevelIcon.SetNumberTransform(new Vector3(859.0f, 375.0f, 1002.0f), 0.7f);
        m_LevelIcon.SetNumberTransformRotate(new Vector3(348, 358, 88));
        m_LevelIcon.SetChildIndexTexture(GameData.m_ChapterLevelIndex, "point_white");

        m_Chapt1Starnum = new ShowNumberTexture();
        GameObject chap1starnum = GameObject.Find("Chapter1StarNum");
        // Each chapter's star total is drawn as number sprites under its matching StarNum object.
        m_Chapt1Starnum.CreateNumber(chap1starnum, PlayData.Instance().GetFloorStarCnt(1), 6.0f);
        m_Chapt2Starnum = new ShowNumberTexture();
        GameObject chap2starnum = GameObject.Find("Chapter2StarNum");
        m_Chapt2Starnum.CreateNumber(chap2starnum, PlayData.Instance().GetFloorStarCnt(2), 6.0f);
        m_Chapt3Starnum = new ShowNumberTexture();
        GameObject chap3starnum = GameObject.Find("Chapter3StarNum");
        m_Chapt3Starnum.CreateNumber(chap3starnum, PlayData.Instance().GetFloorStarCnt(3), 6.0f);
        m_Chapt4Starnum = new ShowNumberTexture();
        GameObject chap4starnum = GameObject.Find("Chapter4StarNum");
        m_Chapt4Starnum.CreateNumber(chap4starnum, PlayData.Instance().GetFloorStarCnt(4), 6.0f);
        m_Chapt5Starnum = new ShowNumberTexture();
        GameObject chap5starnum = GameObject.Find("Chapter5StarNum");
        m_Chapt5Starnum.CreateNumber(chap5starnum, PlayData.Instance().GetFloorStarCnt(5), 6.0f);


        // set the level 
        LevelArrowShow();

        // Lock and complete marks are recomputed from the saved star totals on every entry.
        OpenLockChapter();
    }

    private void SelectMisssionActive()
    {
        LevelArrowShow();
    }
    public override void Update()
    {
        MoveSlideLevel();

        // only keep in the sec
        if (m_PlayItweenAni == true)
        {
            m_AddPlayTime += Time.deltaTime;

            // After one second the pending button-up event is cleared, so a release during the
            // tween is not acted on; until then, the early return skips all picking.
            if (m_AddPlayTime >= m_PlayItweenTime)
            {
                m_AddPlayTime = 0.0f;
                m_PlayItweenAni = false;

                GameObject mainmenu = GameObject.Find("MainLoop");
                ButtonUIPickAniMgr pickAniScript = mainmenu.GetComponent<ButtonUIPickAniMgr>();
                pickAniScript.SetButtonUpEvnets(null);
            }
            return;
        }


        GameObject UiCamera = GameObject.Find("UiCamera");

        // for the staage select button press.
        foreach (string BtnName in m_BtnAniEventName)
            PickUiObject(UiCamera.camera, BtnName);

        GameObject nTargetObject = null;
        PickUiObject(UiCamera.camera, ref nTargetObject);
    }


    public override void FixedUpdate()
    {
    }

    private void SwitchLevel(int Add)
    {
        m_PreLevelIndex = GameData.m_ChapterLevelIndex;

        if (Add > 0)
        {
            GameData.m_ChapterLevelIndex++;

            // The index is clamped to 1..m_MaxPart by undoing the step: from page 2, Add 1 gives
            // 3, which is put back to 2, and the method returns with no tween or dot change.
            if (GameData.m_ChapterLevelIndex > m_MaxPart)
            {
                GameData.m_ChapterLevelIndex--;
                return;
            }
        }
        else
        {
            GameData.m_ChapterLevelIndex--;

            if (GameData.m_ChapterLevelIndex < 1)
            {
                GameData.m_ChapterLevelIndex++;
                return;
            }
        }

        m_PlayItweenAni = true;

        // Tweens to the new page over one second; page 2 goes to y -1200.
        PlayItweenYMoveAni("TotalChapter", m_LevelPosOffset * GameData.m_ChapterLevelIndex, 1.0f, 0, iTween.EaseType.easeOutCirc);
        LevelArrowShow();

        m_LevelIcon.SetChildIndexTexture(m_PreLevelIndex, "point_gray");
        m_LevelIcon.SetChildIndexTexture(GameData.m_ChapterLevelIndex, "point_white");
    }

    private void MoveSlideLevel()
    {
        if (m_ShowOpenFeint == true)
            return;

        Vector3 SlidePos = Vector3.zero;
        // A drag is applied only while the container is inside the page range; once it passes
        // either end, the drag is treated as ended and the container snaps to a page.
        if (GetSlidePosY(ref SlidePos) == true && CheckMinMaxLimit() == false)
        {
            GameObject go = GameObject.Find("TotalChapter");
            // Stopping the tween lets the drag take over a container that is still moving.
            iTween.Stop(go);

            if (m_OnceSlidePos == true)
            {
                m_PreSlidePos = SlidePos;
                m_OnceSlidePos = false;
            }

            // for the ipad view screen size
            if (Screen.width > 480)
                m_MoveSlideOffset = 1.2f;
            else
                m_MoveSlideOffset = 2.2f;

            // The container moves with the drag, scaled by 1.2 on screens wider than 480 pixels
            // and 2.2 otherwise; only this frame's delta is used.
            go.transform.Translate((SlidePos - m_PreSlidePos) * m_MoveSlideOffset);
            m_PreSlidePos = SlidePos;
        }
        else
        {
            if (m_OnceSlidePos == false)
            {
                // move follow tween
                MostNearLevelFollow();
                m_OnceSlidePos = true;
            }
        }
    }
    /// <summary>
    /// Snaps to the page whose Part0 object lies closest to world y 0: with Part01 at y 250 and
    /// Part02 at y -350, page 1 wins. The index starts at 1 and lastdist at 10000, so page 1 is
    /// kept if no part is nearer.
    /// </summary>
    private void MostNearLevelFollow()
    {
        m_PreLevelIndex = GameData.m_ChapterLevelIndex;
        GameData.m_ChapterLevelIndex = 1;

        float lastdist = 10000.0f;
        for (int i = 1; i <= m_MaxPart; i++)
        {
            GameObject go = GameObject.Find("Part0" + i.ToString());
            float dist = Mathf.Abs(go.transform.position.y);
            
            if (lastdist > dist)
            {
                lastdist = dist;
                GameData.m_ChapterLevelIndex = i;
            }
        }

        m_PlayItweenAni = true;

        PlayItweenYMoveAni("TotalChapter", m_LevelPosOffset * GameData.m_ChapterLevelIndex, 1.0f, 0, iTween.EaseType.easeOutCirc);
        LevelArrowShow();

        m_LevelIcon.SetChildIndexTexture(m_PreLevelIndex, "point_gray");
        m_LevelIcon.SetChildIndexTexture(GameData.m_ChapterLevelIndex, "point_white");
    }
    private bool CheckMinMaxLimit()
    {
        GameObject go = GameObject.Find("TotalChapter");

        // With two pages the container may sit between y -1200 and -600; a y of -500 or -1300
        // counts as past a limit.
        if (go.transform.position.y > m_LevelPosOffset)
            return true;
        else if (go.transform.position.y < m_LevelPosOffset * m_MaxPart)
            return true;

        return false;
    }
    /// <summary>
    /// Deactivates one arrow button on page 1 and the other on the last page; on the pages between,
    /// both stay active.
    /// </summary>
    private void LevelArrowShow()
    {
        bool bShowNext = true;
        bool bShowPre = true;

        if (GameData.m_ChapterLevelIndex == 1)
            bShowPre = false;
        if (GameData.m_ChapterLevelIndex == m_MaxPart)
            bShowNext = false;

        GameObject ctrl = GameObject.Find("ControlChapter");
        Transform MainChild = ctrl.transform;
        foreach (Transform child in MainChild)
        {
            if (child.gameObject.name == "Chapter_pre_button")
                child.gameObject.active = bShowNext;
            else if (child.gameObject.name == "Chapter_next_button")
                child.gameObject.active = bShowPre;
        }
    }

    public override void OnGUI()
    {
    }
    public override void HandleUIEvents(string Event)
    {
        GameObject UiCamera = GameObject.Find("UiCamera");

        // goto title
        if (Event == "button_back")
        {
            // On this market, ads are hidden before leaving for these states.
            if (Platform.Instance().GetMarket() == ANDROID_MARKET.GOOGLE_GLOBAL)
            {
                MobclixUserManager.HideAds();
            }
            
            Singleton<GameStateHandler>.Instance.SwitchState(GameStateHandler.GAMESTATE.GAME_STATE_MAINMENU);
        }
        // goto prev chapter
        if (Event == "Chapter_pre_button")
        {
            // m_PlayItweenAni is set even when SwitchLevel stopped at the end of the range, so
            // picking pauses for a second either way.
            SwitchLevel(1);
            m_PlayItweenAni = true;
        }
        // goto next chapter
        if (Event == "Chapter_next_button")
        {
            SwitchLevel(-1);
            m_PlayItweenAni = true;
        }
        // goto shop
        if (Event == "shop_icon")
        {
            Debug.Log("Force log out ------------------------------");
            // The network session is logged out before the shop state opens.
            ElviTec_Network.Instance().LogOut();

            Singleton<GameStateHandler>.Instance.SwitchState(GameStateHandler.GAMESTATE.GAME_STATE_CHANGESHOP);
        }
        // goto tutorial
        if (Event == "button_question")
        {
            if (Platform.Instance().GetMarket() == ANDROID_MARKET.GOOGLE_GLOBAL)
            {
                MobclixUserManager.HideAds();
            } 

            Singleton<GameStateHandler>.Instance.SwitchState(GameStateHandler.GAMESTATE.GAME_STATE_TUTORIAL);
        }
        // openpaint 
        if (Event == "button_openPAINT")
        {
			if (Platform.Instance().GetMarket() == ANDROID_MARKET.GOOGLE_GLOBAL)
            {
                MobclixUserManager.HideAds();
            }

            // The flag also freezes chapter dragging until OpenFeintStop clears it.
            m_ShowOpenFeint = true;
            ShowOpenFeint(m_ShowOpenFeint);
        }
        if (Event == "achievements")
        {
            OpenFeintManager.OpenAchievements();
        }
        if (Event == "leaderboards")
        {
            OpenFeintManager.OpenLeaderboards();
        }
        if (Event == "OpenFeintStop")
        {
            m_ShowOpenFeint = false;
            ShowOpenFeint(m_ShowOpenFeint);
        }
    }
    public override void HandleUIEvents(GameObject EvenObject)
    {
        if (EvenObject.name.Contains("ChapterBackGround"))
        {
			if (Platform.Instance().GetMarket() == ANDROID_MARKET.GOOGLE_GLOBAL)
            {
                MobclixUserManager.HideAds();
            }
            // for the chapter touch press.
            string[] nTargetObjectName = EvenObject.transform.parent.gameObject.name.Split('r');
            string ChapterIndex = nTargetObjectName[1];
            // Stored before the checks, so a refused tap still changes GameData.m_CurLevelIndex.
            GameData.m_CurLevelIndex = int.Parse(ChapterIndex);
            // Chapters from 2 up need their unlock flag; chapter 1 always passes this check.
            if (GameData.m_CurLevelIndex >= 2 && m_OpenChapter[GameData.m_CurLevelIndex - 2] == false)
                return;
            if (GameData.m_CurLevelIndex > m_MaxLevel )
                return;

            Singleton<GameStateHandler>.Instance.SwitchState(GameStateHandler.GAMESTATE.GAME_STATE_SELECTSTAGE);
        }
    }

    public override void UnInit()
    {
        // Destroys the dot sprites; because the field is then null, Init creates a fresh set on
        // the next entry.
        if (m_LevelIcon != null)
        {
            m_LevelIcon.DelNumber();
            m_LevelIcon = null;
        }

        ShowCurStateUi(false);
    }

    private void ShowCurStateUi(bool show)
    {
        GameObject Ctrl = GameObject.Find("ControlChapter");
        SetChildActive(Ctrl, show);

        GameObject ParentObject = GameObject.Find("TotalChapter");
        SetChildActive(ParentObject, show);

        // Showing tweens the container to the current page after 0.2 seconds and blocks picking
        // during the tween; hiding tweens it to y 0 with no delay.
        float AniDelaySec = 0.0f;
        float GoalYPos = 0.0f;
        if (show == true)
        {
            AniDelaySec = 0.2f;
            GoalYPos = m_LevelPosOffset * GameData.m_ChapterLevelIndex;
            m_PlayItweenAni = true;
        }

        PlayItweenYMoveAni("TotalChapter", GoalYPos, 1.0f, AniDelaySec, iTween.EaseType.easeOutCirc);
    }

    private void OpenLockChapter()
    {
        // for star check
        int nAllStarCnt = PlayData.Instance().GetAllStarCnt();

        int nLevelIndex = 2 ;
        // Each threshold in GameData.m_OpenChapterStarnum belongs to the next chapter, starting
        // with chapter 2. With thresholds 10 and 25 and 12 stars overall, chapter 2 loses its lock
        // mark, while chapter 3 loses its go mark and stays locked.
        foreach (int starnum in GameData.m_OpenChapterStarnum)
        {
            if (nAllStarCnt >= starnum)
            {
                GameObject ParentObject = GameObject.Find("Chapter0" + nLevelIndex.ToString());
                SetChildNameActive("ChapterLock", ParentObject, false);
                m_OpenChapter[nLevelIndex-2] = true;
            }
            else
            {
                GameObject ParentObject = GameObject.Find("Chapter0" + nLevelIndex.ToString());
                SetChildNameActive("category_floor_go", ParentObject, false );
                m_OpenChapter[nLevelIndex-2] = false;
            }
            nLevelIndex++;
        }

        // Complete marks are set or cleared for chapters 1 to m_MaxLevel from the saved floor
        // data.
        for (int i = 1; i <= m_MaxLevel; ++i )
        {
            GameObject ParentObject = GameObject.Find("Chapter0" + i.ToString());
            if (PlayData.Instance().IsCompleteFloor(i))
            {
                SetChildNameActive("ChapterComplete", ParentObject, true);
            }
            else
                SetChildNameActive("ChapterComplete", ParentObject, false);
        }

    }
}
