/*
 * Scene-wide audio entry point. It finds the music and effect players among its children, restores
 * saved volumes from a file through SaveLoadHelper, and applies them in Awake so they are in place
 * before its own Start plays music. Start then picks the first track from state. Other code
 * reaches the players through Instance, BgmSound and EffectSound.
 */
using UnityEngine;

public class SoundManager : MonoBehaviour {

    public enum FIRSTPLAY
    {
        GAME_BGM,
        GAME_INTRO,
        NONE,
    }
    
    private BgmSoundProcess bgmSoundProcess;
    private EffectSoundProcess effectSoundProcess;

    /// <summary>
    /// GAME_INTRO plays the intro track, GAME_BGM plays the game track, and NONE starts no music.
    /// </summary>
    public FIRSTPLAY state = FIRSTPLAY.GAME_BGM;    

    string fileName = "bb18291kvcsa";
    ProjectZinVolumeData volumeData = new ProjectZinVolumeData();

    static SoundManager s_Instance = null;

    float bgmVolume = 0.65f;
    float effectVolume = 1f;
    
    public static SoundManager Instance()
    {
        return s_Instance;
    }

    void OnApplicationQuit()
    {
        s_Instance = null;
    }

    // Use this for initialization
    void Awake () 
    {
        bgmSoundProcess = GetComponentInChildren<BgmSoundProcess>();
        effectSoundProcess = GetComponentInChildren<EffectSoundProcess>();

        s_Instance = this;

        // Create Volume Info if not exist 
        if (SaveLoadHelper.ExistsFile(fileName) == false)
        {
            SaveVolumeInfo();
        }

        LoadVolumeInfo();
        
        // apply volume
        SetBgmVolume(bgmVolume);
        SetEffectVolume(effectVolume);

    }

	// Use this for initialization
    void Start () {
        if (state == FIRSTPLAY.GAME_INTRO)
        {
            bgmSoundProcess.PlayOpEpBgmSound();
        }
        else if (state == FIRSTPLAY.GAME_BGM)
        {
            bgmSoundProcess.PlayBgmGameSound();            
        }
    }

    void PlayBGM()
    {
        bgmSoundProcess.PlayBgmGameSound();                    
    }

    public void PlayAttackSound()
    {
        effectSoundProcess.PlayAttackSound();
    }
    public EffectSoundProcess EffectSound()
    {
        return effectSoundProcess;
    }

    public BgmSoundProcess BgmSound() 
    {
        return bgmSoundProcess;
    }

    public void StopBgm()
    {
        bgmSoundProcess.StopAudio();
    }

    /// <summary>
    /// Setters change only the live volume. The value is written to disk only when SaveVolumeInfo
    /// is called.
    /// </summary>
    public void SetBgmVolume(float volume) 
    {
        bgmVolume = volume;
        bgmSoundProcess.SetBgmVolume(bgmVolume);        
    }

    public float GetBgmVolume()
    {
         return bgmVolume;
    }

    public void SetEffectVolume(float volume) 
    {
        effectVolume = volume;
        effectSoundProcess.SetEffectVolume(effectVolume);
    }

    public float GetEffectVolume()
    {
        return effectVolume;
    }

    public void SaveVolumeInfo()
    {
        // Copies the current fields into the serializable container before writing.
        volumeData.volumeData.bgmVolume = bgmVolume;
        volumeData.volumeData.sfxVolume = effectVolume;

        string str = SaveLoadHelper.SerializeObject(typeof(ProjectZinVolumeData), volumeData);
        SaveLoadHelper.CreateXML(fileName, ref str);
    }

    void LoadVolumeInfo()
    {
        // Overwrites the in-memory defaults with the saved values.
        string data = SaveLoadHelper.LoadXML(fileName);
        volumeData = (ProjectZinVolumeData)SaveLoadHelper.DeserializeObject(typeof(ProjectZinVolumeData), data);

        bgmVolume = volumeData.volumeData.bgmVolume;
        effectVolume = volumeData.volumeData.sfxVolume;
    }
}
