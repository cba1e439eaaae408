using UnityEngine;

/// <summary>
/// Tutorial screen state: a strip of help pages under "HelpImage" that moves by page buttons or by
/// dragging, with pages spaced m_LevelPosOffset apart on x.
/// </summary>
public class StateTutorial : StateBase
{
    public int m_MaxHelpNum = 7; // 최대 도움말
    public int m_CurHelpNum = 1; // 초기 도움말 번호
    int m_PreHelpNum = 1;        // 이전 도움말 번호
    
    string m_HelpName = "help_0"; // 도움말 오브젝트 기본 이름    
    string[] m_BtnAniEventName = { "HelpPre", "HelpNext", "button_back", "re_cash"};
    const float m_PlayItweenTime = 1f; // Itween 에니메이션 시간

    bool m_MainMenuUiAni = false; // 메인 화면 Alpha 에니메이션 
    bool m_PlayItweenAni = false; // tween 에니메이션이 일어나는지 체크

    float m_AddPlayTime = 0;       // 현재 에니메이션 플레이 타임
    /// <summary>
    /// Page n sits at x = n * -1100, so page 1 is -1100 and page 7 is -7700; the drag limits and
    /// the snap target both come from this.
    /// </summary>
    float m_LevelPosOffset = -1100f; // 도움말 레벨별 x 좌표 offset값

    public float m_MoveSlideOffset = 1.5f; // 슬라이드 이동 관련 offset값  

    bool m_OnceSlidePos = true; // 슬라이드이동이 드래그마다 일어나는 것을 막기위해 Up이 될때마가 초기화
    Vector3 m_PreSlidePos;      // 이전 슬라이드 드래그 좌표값

    public StateTutorial()
	{

	}

    public override void Init()
    {   
        //-------------------------------------------------------
        ShowCurStateUi(true);
        //-------------------------------------------------------

        LevelArrowShow();

        // 레전드 이벤트 페이지는 자동으로 활성화
        if (Platform.Instance().GetMarket() == ANDROID_MARKET.TSTORE &&
                TextDB.Instance().GetCurrentLanguage() == LANGUAGE.KOR)
        {
            GameObject legendEvent = GameObject.Find("re_cash");
            legendEvent.renderer.enabled = true;
        }
    }
    /// <summary>
    /// Button pick animations are polled here, every frame from Update, for each name in
    /// m_BtnAniEventName, so a new button must be added to that array.
    /// </summary>
    void PickButtons()
    {        
        GameObject CamObj = GameObject.Find("UiCamera");

        // 에니메이션 액션에 맞게 각 버튼 오브젝트에 에니메이션 플레이
        for (int i = 0; i < m_BtnAniEventName.Length; i++)
            PickUiObject(CamObj.camera, m_BtnAniEventName[i]);
    }

    public override void Update()
    {
        PickButtons();
        MoveSlideLevel(); // 슬라이드 이동

        // tween 에니메이션이 실행되는 중에 다른 터치 이벤트가 들어오는것을 막기위해         
        if (m_PlayItweenAni == true)
        {
            m_AddPlayTime += Time.deltaTime;
            if (m_AddPlayTime >= m_PlayItweenTime)
            {
                m_AddPlayTime = 0;
                m_PlayItweenAni = false;

                GameObject tmpUiObj = GameObject.Find("MainLoop");
                ButtonUIPickAniMgr tmpUiAni = tmpUiObj.GetComponent<ButtonUIPickAniMgr>();
                tmpUiAni.SetButtonUpEvnets(null);
            }
        }
    }

    // 도움말을 좌/우 버튼에 의해 변경시 카메라 위치조정
    private void SwitchHelp(int add)
    {
        // Paging wraps: next from 7 goes to 1 and previous from 1 goes to 7, though LevelArrowShow
        // hides the arrow that would wrap.
        m_PreHelpNum = m_CurHelpNum;
        if (add > 0)
        {
            ++m_CurHelpNum;
            if (m_CurHelpNum > m_MaxHelpNum)
                m_CurHelpNum = 1;
        }
        else
        {
            --m_CurHelpNum;
            if (m_CurHelpNum < 1)
                m_CurHelpNum = m_MaxHelpNum; // 7
        }

        // 슬라이드 위치 카메라 조정
        m_PlayItweenAni = true;
        PlayItweenXMoveAni("HelpImage", m_LevelPosOffset * m_CurHelpNum, m_PlayItweenTime, 0f, iTween.EaseType.easeOutCirc);
        LevelArrowShow();
    }

    // 슬라이드 이동
    private void MoveSlideLevel()
    {
        Vector3 tmpTouchPos = Vector3.zero;

        // Dragging only follows the finger while the strip is inside its limits; once it passes
        // either end, the release branch snaps it back.
        if (GetSlidePosX(ref tmpTouchPos) == true && CheckMinMaxLimit() == false)
        {
            GameObject rootHelp = GameObject.Find("HelpImage");

            // iTween 에니메이션 실행 정지(드래그를 따라야 하는데 다른 행위를 하기위함) 
            iTween.Stop(rootHelp);
            // The first drag frame only records the start point, so the strip does not jump by the
            // finger's distance from the last drag.
            if (m_OnceSlidePos == true)
            {
                m_PreSlidePos = tmpTouchPos;
                m_OnceSlidePos = false;
            }            
            // Wider screens take a smaller multiplier so that a drag moves the strip about the
            // same distance on screen.
            if (Screen.width > 480)
                m_MoveSlideOffset = 1.4f;
            else
                m_MoveSlideOffset = 1.7f;

            rootHelp.transform.Translate((tmpTouchPos - m_PreSlidePos) * m_MoveSlideOffset);
            m_PreSlidePos = tmpTouchPos;
        }
        else if (m_OnceSlidePos == false)
        {
            // Runs once per release, since m_OnceSlidePos flips back to true straight after.
            MostNearLevelFollow();
            m_OnceSlidePos = true;
        }
    }

    // 가장 근접한 레벨 따라가기
    private void MostNearLevelFollow()
    {
        // Any start value larger than the farthest page's distance from x = 0 works; the page
        // closest to x = 0 wins.
        float shortPos = 10000.0f;

        // 가장 가까운 레벨로 좌표 조정
        for (int i = 1; i <= m_MaxHelpNum; i++)
        {
            // Page objects must be named "MoveHelp_01" to "MoveHelp_07"; the name is built as
            // "MoveHelp_0" + i, so a tenth page would become "MoveHelp_010".
            GameObject helpInfo = GameObject.Find("MoveHelp_0" + i);
            float tmpPosx = Mathf.Abs(helpInfo.transform.position.x);
            if (shortPos > tmpPosx)
            {
                shortPos = tmpPosx;
                m_CurHelpNum = i;
            }
        }
        m_PlayItweenAni = true;
        PlayItweenXMoveAni("HelpImage", m_LevelPosOffset * m_CurHelpNum, m_PlayItweenTime, 0f, iTween.EaseType.easeOutCirc);
        LevelArrowShow();
    }

    // 슬라이드 이동시 최소/최대 위치로 넘어 갔는지 체크
    private bool CheckMinMaxLimit()
    {
        // 좌값 레벨이 넘어갔는지 체크
        GameObject rootHelp = GameObject.Find("HelpImage");
        // Strip x must stay between -7700 and -1100 when there are 7 pages; being outside that
        // range on either side counts as past the limit.
        if (rootHelp.transform.position.x > m_LevelPosOffset)
            return true;

        // 우값 레벨이 넘어갔는지 체크
        if(rootHelp.transform.position.x < m_LevelPosOffset * m_MaxHelpNum)
            return true;

        return false;
    }
    
    // 도움말 버튼 좌 우 보여줄지 말지 체크
    private void LevelArrowShow()
    {
        bool preBtnShow = true;
        bool nextBtnShow = true;

        // With m_MaxHelpNum of 1, both arrows are hidden.
        if (m_CurHelpNum == 1)
            preBtnShow = false;
        if (m_CurHelpNum == m_MaxHelpNum)
            nextBtnShow = false;

        GameObject TutorialUI = GameObject.Find("TutorialBase");
        foreach (Transform child in TutorialUI.transform) 
        {
            if (child.gameObject.name == "HelpPre")
                child.gameObject.active = preBtnShow;
            else if (child.gameObject.name == "HelpNext")
                child.gameObject.active = nextBtnShow;
        }
    }

    public override void OnGUI()
    {
    }

    public override void HandleUIEvents(string Event)
    {

        if( Event == "HelpPre")
            SwitchHelp(-1); // 도움말 글자 파일 체인지

        if (Event == "HelpNext")
            SwitchHelp(1);

        if (Event == "button_back")
        {
            Singleton<GameStateHandler>.Instance.SwitchState(GameStateHandler.GAMESTATE.GAME_STATE_SELECTCHAPTER);
        }

        if (Event == "re_cash")
        {
            // 전자책 사이트 열기
            Application.OpenURL("http://ebook.example/cs.php");
        }
    }

    // 해당 스테이트 UI 끄기
    public override void UnInit() 
    {
        ShowCurStateUi(false);
    }

    // 스테이지의 UI 구성품 활성화 비활성화
    private void ShowCurStateUi(bool show)
    {
        GameObject imageRoot;
        imageRoot = GameObject.Find("TutorialBase");
        SetChildActive(imageRoot, show);

        imageRoot = GameObject.Find("HelpImage");
        SetChildActive(imageRoot, show);

        // On entry the strip slides to page 1 (-1100); on exit it slides back to 0 and the page
        // counters reset, so the next entry starts on page 1.
        float OffsetSlidePos = 0f;
        if (show == true)
        {
            OffsetSlidePos = m_LevelPosOffset;
            // Setting this flag blocks button presses for the length of the entry tween.
            m_PlayItweenAni = true; // 버튼 누르는 것을 잠시 막음
        }
        else // 나올 때
        {
            m_CurHelpNum = 1;
            m_PreHelpNum = 1;

        }

        // 슬라이드 위치 카메라 조정
        PlayItweenXMoveAni("HelpImage", OffsetSlidePos, m_PlayItweenTime, 0f, iTween.EaseType.easeOutCirc);
    }
}
