/*
 * Runs stage selection for the chapter chosen before. Init takes the chapter from
 * GameData.m_CurLevelIndex and slides that chapter's panel in. Update picks the back and panel
 * buttons and any tapped object, and the GameObject overload of HandleUIEvents starts an open
 * stage through the loading state. UnInit snaps the panel back to its hidden x and hides the
 * controls.
 */
using UnityEngine;

public class StateSelectStage : StateBase
{
    // for the moving level container ( y point )
    private int m_PreLevelIndex = 1;
    private int m_LevelIndex = 1;
    private int m_MaxLevel = 3;
    private float m_LevelPosOffset = 900;
    private float m_LevelHidePos = 0.0f;
    private float m_LevelShowPos = 0.0f;
    private bool m_OnceSetPos = true;

    /// <summary>
    /// Set by button_openPAINT and cleared by OpenFeintStop; this state only passes it on to
    /// ShowOpenFeint.
    /// </summary>
    private bool m_ShowOpenFeint = false;

    public override void Init()
    {
        SelectMisssionActive();
        // On first entry, Level01's x becomes the hide position used for every chapter's panel,
        // and the show position is x 0.
        if (m_OnceSetPos == true)
        {
            GameObject go = GameObject.Find("Level01");
            m_LevelShowPos = 0.0f;
            m_LevelHidePos = go.transform.position.x;
            m_OnceSetPos = false;
        }

        ShowCurStateUi(true);
    }

    private void SelectMisssionActive()
    {
        // m_LevelIndex picks which level panel ShowCurStateUi moves.
        m_PreLevelIndex = m_LevelIndex;
        m_LevelIndex = GameData.m_CurLevelIndex;
    }

    public override void Update()
    {
        GameObject UiCamera = GameObject.Find("UiCamera");

        // for the back button press.
        PickUiObject(UiCamera.camera, "button_back");
        PickUiObject(UiCamera.camera, "button_openPAINT");
        PickUiObject(UiCamera.camera, "achievements");
        PickUiObject(UiCamera.camera, "leaderboards");
        PickUiObject(UiCamera.camera, "OpenFeintStop");
        

        // for the mission start button press.
        GameObject nTargetObject2 = null;
        PickUiObject(UiCamera.camera, ref nTargetObject2);
    }


    public override void FixedUpdate()
    {

    }

    public override void OnGUI()
    {

    }
    public override void HandleUIEvents(string Event)
    {

        // goto chapter select
        if (Event == "button_back")
        {
            Singleton<GameStateHandler>.Instance.SwitchState(GameStateHandler.GAMESTATE.GAME_STATE_SELECTCHAPTER);
        }
        // openpaint 
        if (Event == "button_openPAINT")
        {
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
        if (EvenObject.name == "BackBoard" || EvenObject.name.Contains("button_stage"))
        {
            // for the mission start button press.
            string[] nTargetObjectName = EvenObject.transform.parent.gameObject.name.Split('e');
            string MissionNumber = nTargetObjectName[1];
            GameData.CurrentStage = int.Parse(MissionNumber);
            if (GameData.CurrentStage > GameData.MAX_STAGENUM)
                return;

            // stage lock check
            StageInfo Item = PlayData.Instance().GetPlayStageInfo(int.Parse(MissionNumber));
            // Only stages whose saved info has open equal to 1 start. The network session is
            // logged out, and the mission name is built from the parsed text, so "07" gives
            // mission_07.
            if (Item.open == 1)
            {
                ElviTec_Network.Instance().LogOut();
                GameData.StartMissionName = "mission_" + MissionNumber;
                Singleton<GameStateHandler>.Instance.SwitchState(GameStateHandler.GAMESTATE.GAME_STATE_LOADING);
            }
            else
            {
                Debug.Log("Lock mission!!");
            }
        }
    }

    public override void UnInit()
    {
        ShowCurStateUi(false);
    }

    private void ShowCurStateUi(bool show)
    {
        GameObject Ctrl = GameObject.Find("ControlLevel");
        // Resets the control group to a fixed position before toggling it.
        Ctrl.transform.position = new Vector3(0.0f, 0.0f, 1001.0f);
        SetChildActive(Ctrl, show);

        GameObject ParentObject = GameObject.Find("TotalLevel");
        GameObject SelObject = GetChildNameObject("Level0" + m_LevelIndex.ToString(), ParentObject);

        if (show == true)
        {
            // The selected panel tweens to x 0 over one second.
            if (SelObject != null)
                PlayItweenXMoveAni(SelObject, m_LevelShowPos, 1.0f, 0, iTween.EaseType.easeOutCirc);
        }
        else
        {
            if (SelObject != null)
            {
                // Stopping the tween first keeps it from moving the panel after the panel is
                // snapped to the hide position.
                iTween.Stop(SelObject);
                Vector3 pos = SelObject.transform.localPosition;
                SelObject.transform.localPosition = new Vector3(m_LevelHidePos, pos.y, pos.z);
            }
        }
        
        SetChildActive(ParentObject, show);
    }

}
