/*
 * Drives the opening scroll. The first FixedUpdate after loading starts a linear tween of the
 * opening object toward x -1200. From then on, Update lets a horizontal drag take over that object
 * and watches the skip button. Dragging stops the tween and moves the object by the drag delta,
 * clamped between m_MinPosX and m_MaxPosX; when the drag ends, the tween resumes from wherever the
 * object is. Skip switches to loading with the main menu as the next state.
 */
using UnityEngine;

public class StateOpening : StateBase
{
    private Vector3 m_PreSlidePos;
    /// <summary>
    /// Stays true until the first FixedUpdate after loading, and Update does nothing while it is
    /// set.
    /// </summary>
    private bool m_OnceCheck = true;

    public float m_MoveSlideOffset = 1.5f;
    /// <summary>
    /// True while no drag is in progress; the first dragged frame records its start position and
    /// clears the flag.
    /// </summary>
    private bool m_OnceSlidePos = true;

    private float m_MinPosX = -1200.0f;
    private float m_MaxPosX = 2070.0f;

    public override void Init()
    {
        m_OnceCheck = true;
    }

    public override void Update()
    {
        if (Application.isLoadingLevel == false && m_OnceCheck == false)
        {
            MoveSlideOpening();

            GameObject UiCamera = GameObject.Find("markCamera");
            PickUiObject(UiCamera.camera, "skip");
        }
    }


    public override void FixedUpdate()
    {
        if (Application.isLoadingLevel == false && m_OnceCheck == true)
        {
            PlayItweenXSpeedAni("opening", -1200.0f, 130.0f, 2.0f, iTween.EaseType.linear);
            m_OnceCheck = false;
        }
    }

    private void MoveSlideOpening()
    {
        Vector3 SlidePos = Vector3.zero;
        if (GetSlidePosX(ref SlidePos) == true)
        {
            // Dragging is applied only while the object is inside the limits; outside them, the
            // drag falls through to resuming the tween.
            if (CheckMinMaxLimit() == false)
            {
                Vector3 CurSlidePos = SlidePos;
                GameObject go = GameObject.Find("opening");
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
                    m_MoveSlideOffset = 1.5f;

                // The object moves opposite the drag and is scaled: a drag of +10 units on a
                // narrow screen uses offset 1.5 and moves x by -15.
                go.transform.Translate(-(SlidePos - m_PreSlidePos) * m_MoveSlideOffset);
                Vector3 pos = go.transform.position;
                if (go.transform.position.x < m_MinPosX)
                    go.transform.position = new Vector3(m_MinPosX, pos.y, pos.z);
                else if (go.transform.position.x > m_MaxPosX)
                    go.transform.position = new Vector3(m_MaxPosX, pos.y, pos.z);

                // Storing this frame's position makes each frame apply only the new delta.
                m_PreSlidePos = SlidePos;
            }
            else
            {
                if (m_OnceSlidePos == false)
                {
                    // move follow tween
                    PlayItweenXSpeedAni("opening", -1200.0f, 130.0f, 0.0f, iTween.EaseType.linear);
                    m_OnceSlidePos = true;
                }
            }
        }
        else
        {
            if (m_OnceSlidePos == false)
            {
                // move follow tween
                PlayItweenXSpeedAni("opening", -1200.0f, 130.0f, 0.0f, iTween.EaseType.linear);
                m_OnceSlidePos = true;
            }
        }
    }

    private bool CheckMinMaxLimit()
    {
        GameObject go = GameObject.Find("opening");

        if (go.transform.position.x < m_MinPosX)
            return true;
        else if (go.transform.position.x > m_MaxPosX)
            return true;

        return false;
    }

    public override void OnGUI()
    {

    }

    public override void HandleUIEvents(string Event)
    {
        if (Event == "skip")
        {
            Singleton<GameStateHandler>.Instance.SwitchState(GameStateHandler.GAMESTATE.GAME_STATE_LOADING);
            GameData.m_LoadingNextState = GameStateHandler.GAMESTATE.GAME_STATE_MAINMENU;
        }
    }
    public override void UnInit()
    {
        Object.Destroy(GameObject.Find("OpeningScene"));
    }
}
