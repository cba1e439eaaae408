/*
 * Holds static settings and flags that other classes read and write between scenes. It also
 * converts positions given in a 960 by 640 reference layout into world positions for the current
 * screen. Both RateReposition overloads recompute the screen ratios on every call, because the
 * static initializers capture the screen size only once.
 */
using UnityEngine;

public class GameData {
    public static string StartMissionName = "mission_01";
    public static int CurrentStage = 1;
    public static int MAX_STAGENUM = 60;
    public static bool m_FirstCamAniEnd = false;
    public static int m_CurLevelIndex = 1;
    public static int m_ChapterLevelIndex = 1;
    public static float m_RealWidth = 960f;
    public static float m_RealHeight = 640f;
    public static float m_WidthRate = (float)Screen.width / m_RealWidth;
    public static float m_HeightRate = (float)Screen.height / m_RealHeight;
    public static bool m_bCharicRotate = false;
    public static bool m_bGoChapterLoad = false;
    /// <summary>
    /// Read by Main's scene loader to choose which scene the loading step opens.
    /// </summary>
    public static GameStateHandler.GAMESTATE m_LoadingNextState = GameStateHandler.GAMESTATE.GAME_STATE_PLAYING;
    
    public static bool m_GoStageSelect = false;

    public static int[] m_OpenChapterStarnum = { 30, 55, 80, 105 };

    public static void RateReposition(Camera cam, GameObject ReposObject)
    {
        Vector3 vPos = ReposObject.transform.position;
        m_WidthRate = (float)Screen.width / m_RealWidth;
        m_HeightRate = (float)Screen.height / m_RealHeight;
        // Example: on a 1920 by 1280 screen both rates are 2, so the reference point (100, 50)
        // becomes screen pixel (200, 100) before ScreenToWorldPoint. The original z is passed in
        // as the distance from the camera and is kept in the result.
        float x = vPos.x * m_WidthRate;
        float y = vPos.y * m_HeightRate;

        Vector3 ScreenPos = cam.ScreenToWorldPoint(new Vector3(x, y, vPos.z));
        ReposObject.transform.position = new Vector3(ScreenPos.x, ScreenPos.y, vPos.z);
    }

    public static Vector3 RateReposition(Camera cam, Vector3 pos)
    {       
        m_WidthRate = (float)Screen.width / m_RealWidth;
        m_HeightRate = (float)Screen.height / m_RealHeight;
        float x = pos.x * m_WidthRate;
        float y = pos.y * m_HeightRate;

        Vector3 ScreenPos = cam.ScreenToWorldPoint(new Vector3(x, y, pos.z));
        Vector3 newPos = new Vector3(ScreenPos.x, ScreenPos.y, pos.z);

        return newPos;

    }
}
