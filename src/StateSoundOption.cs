/*
 * Shows the sound options. Init loads the current music and effect volumes. OnGUI draws two
 * horizontal sliders beside the bgm and sfx scene objects and writes both values back to the sound
 * manager on every GUI pass. The back button saves the volumes and returns to the main menu, and
 * ShowCurStateUi toggles the back button, the title and the SoundOption group.
 */
using UnityEngine;

public class StateSoundOption : StateBase
{
    private bool m_MainMenuUiAni = false;
    private float m_Sfxvolume = 0.5f;
    private float m_Bgmvolume = 0.5f;
    private float[] m_MinMaxSfxVol = { 0.0f, 1.0f };
    private float[] m_MinMaxBgmVol = { 0.0f, 1.0f };

    private GUIStyle m_SlideStyle = new GUIStyle();
    private GUIStyle m_SlidethumbStyle = new GUIStyle();
    /// <summary>
    /// The offsets and slider size are in reference units, multiplied by GameData.m_WidthRate and
    /// m_HeightRate at draw time.
    /// </summary>
    public float m_widthGap = 100.0f;
    public float m_HeightGap = -50.0f;
    public float m_SlideWidth = 300.0f;
    public float m_SlideHeight = 50.0f;

    public override void Init()
    {
        // ui setactive(true)
        ShowCurStateUi(true);

        m_Bgmvolume = SoundManager.Instance().GetBgmVolume();
        m_Sfxvolume = SoundManager.Instance().GetEffectVolume();
    }
	
    public override void Update()
    {
        GameObject UiCamera = GameObject.Find("UiCamera");

        // for the back button press.
        PickUiObject(UiCamera.camera, "button_back");
    }
    public override void OnGUI() 
    {
        GameObject bgm = GameObject.Find("bgm");
        GameObject sfx = GameObject.Find("sfx");

        // for aspect ratio
        GameObject UiCamera = GameObject.Find("UiCamera");
        // The slider positions come from projecting the bgm and sfx objects through the UI camera
        // on each GUI pass.
        Vector3 SfxPos = UiCamera.camera.WorldToScreenPoint(bgm.transform.position);
        Vector3 BgmPos = UiCamera.camera.WorldToScreenPoint(sfx.transform.position);
        float BgmXParseAdd = SfxPos.x + m_widthGap * GameData.m_WidthRate;
        // Screen Y grows upward while GUI Y grows downward, so the label's y is flipped into GUI
        // space; the offset is scaled by the screen rate.
        float BgmYParseAdd = (Screen.height - SfxPos.y) + m_HeightGap * GameData.m_HeightRate;
        float SfxXParseAdd = SfxPos.x + m_widthGap * GameData.m_WidthRate;
        // The second slider keeps the first one's x and is shifted by the screen-space height
        // between the objects: if the bgm object projects to y 300 and the sfx object to 240, the
        // second slider sits 60 pixels lower.
        float SfxYParseAdd = BgmYParseAdd + (SfxPos.y - BgmPos.y);

        // sound option ui object bind with sfx, bgm level
        m_SlideStyle = GUI.skin.horizontalSlider;
        m_SlidethumbStyle = GUI.skin.horizontalSliderThumb;
        m_SlideStyle.fixedHeight = m_SlideHeight * GameData.m_HeightRate;
        m_SlidethumbStyle.fixedWidth = 30.0f * GameData.m_WidthRate;

        // Keeps the thumb at least 20 pixels wide: a width rate of 0.5 gives 15, which is raised
        // to 20.
        if (m_SlidethumbStyle.fixedWidth < 20)
            m_SlidethumbStyle.fixedWidth = 20;

        m_SlidethumbStyle.fixedHeight = m_SlideHeight * GameData.m_HeightRate;
        m_Bgmvolume = GUI.HorizontalSlider(new Rect(BgmXParseAdd, BgmYParseAdd, m_SlideWidth * GameData.m_WidthRate, m_SlideHeight * GameData.m_HeightRate), m_Bgmvolume, 
                                  m_MinMaxBgmVol[0], m_MinMaxBgmVol[1], m_SlideStyle, m_SlidethumbStyle);

        m_Sfxvolume = GUI.HorizontalSlider(new Rect(SfxXParseAdd, SfxYParseAdd, m_SlideWidth * GameData.m_WidthRate, m_SlideHeight * GameData.m_HeightRate), m_Sfxvolume,
                                  m_MinMaxSfxVol[0], m_MinMaxSfxVol[1], m_SlideStyle, m_SlidethumbStyle);

        // Volumes are applied on every pass, so moving a slider changes the sound at once; they
        // are saved only by the back button.
        SoundManager.Instance().SetEffectVolume(m_Sfxvolume);
        SoundManager.Instance().SetBgmVolume(m_Bgmvolume);
    }

    public override void HandleUIEvents(string Event)
    {
        // save and go back to the main menu
        if (Event == "button_back")
        {
            if(SoundManager.Instance())
                SoundManager.Instance().SaveVolumeInfo();

            Singleton<GameStateHandler>.Instance.SwitchState(GameStateHandler.GAMESTATE.GAME_STATE_MAINMENU);
        }
    }
    public override void UnInit()
    {
        ShowCurStateUi(false);
    }

    private void ShowCurStateUi(bool show)
    {
        GameObject ParentObject = GameObject.Find("OptionButton");
        SetChildNameActive("button_back", ParentObject, show);
        ParentObject = GameObject.Find("MainMenuUI");
        SetChildNameActive("title", ParentObject, show);
        GameObject go = GameObject.Find("SoundOption");
        SetChildActive(go, show);
    }
}
