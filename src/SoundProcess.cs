/*
 * Two players backed by AudioSource, plus the volume record that SoundManager saves.
 * BgmSoundProcess loads one looping track at a time into its source's clip, so starting a track
 * replaces the one already playing. EffectSoundProcess loads a clip for each effect and fires it
 * with PlayOneShot, so effects can overlap on one source. Several effect methods set the source's
 * pitch first. Clips are loaded from Resources on every call, and a path with no matching asset
 * gives null.
 */
using UnityEngine;
using System.Collections;

public class BgmSoundProcess : MonoBehaviour
{
    /// <summary>
    /// Holds the last value passed to SetBgmVolume; SoundManager sets it from saved data in its
    /// Awake.
    /// </summary>
    public float volume = 0.5f;

    void Start()
    {
        // Makes every track started below repeat until StopAudio is called or another track
        // replaces it.
        audio.loop = true;
    }

    public void SetBgmVolume(float bgmVolume)
    {
        volume = bgmVolume;
        audio.volume = volume;
    }

    public float GetBgmVolume()
    {
        return volume;
    }


    /// <summary>
    /// Only assigns the clip; nothing plays until a play method runs.
    /// </summary>
    public void SetAudio(AudioClip audioClip)
    {
        audio.clip = audioClip;
    }

    void PlayAudio(AudioClip clip)
    {
        StartCoroutine(Play(clip));
    }

    public void PlayBgmGameSound()
    {
        // Resources paths are relative to a Resources folder and leave out the file extension.
        audio.clip = (AudioClip)Resources.Load("Sound/Bgm/FluteFiesta");
        StartCoroutine(Play(audio.clip));
    }

    public void PlayMainMenuBgmGameSound()
    {
        audio.clip = (AudioClip)Resources.Load("Sound/Bgm/sz_opening");
        StartCoroutine(Play(audio.clip));
    }

    /// <summary>
    /// Used by SoundManager.Start when its state is GAME_INTRO.
    /// </summary>
    public void PlayOpEpBgmSound()
    {
        audio.clip = (AudioClip)Resources.Load("Sound/Bgm/intro");
        StartCoroutine(Play(audio.clip));
    }

    /// <summary>
    /// Plays whatever clip the source currently holds and finishes after one frame. The play
    /// methods assign audio.clip before starting it.
    /// </summary>
    IEnumerator Play(AudioClip clip)
    {
        audio.Play();
        yield return null;
    }

    /// <summary>
    /// Stops the looping track. SoundManager.StopBgm and the main menu's hide call reach it.
    /// </summary>
    public void StopAudio()
    {
        audio.Stop();
    }
}

public class EffectSoundProcess : MonoBehaviour
{
    /// <summary>
    /// The effect volume is the AudioSource volume, which also scales every PlayOneShot on it.
    /// </summary>
    public float volume = 0.5f;

    public void SetEffectVolume(float effectVolume)
    {
        volume = effectVolume;
        audio.volume = volume;
    }

    public float GetEffectVolume()
    {
        return volume;
    }

    public void SetAudio(AudioClip audioClip)
    {
        audio.clip = audioClip;
    }

    /// <summary>
    /// Plays the given clip as a one-shot at the source's current pitch.
    /// </summary>
    public void PlayAudio(AudioClip clip)
    {
        StartCoroutine(Play(clip));
    }

    /// <summary>
    /// Pitch belongs to the shared source and persists. After this sets 1.2, methods that leave
    /// pitch alone, such as PlaySelectSound or PlayCoinSound, also play at 1.2 until another method
    /// resets it.
    /// </summary>
    public void PlayAttackSound()
    {
        AudioClip clip = (AudioClip)Resources.Load("Sound/Effect/attack");
        audio.pitch = 1.2f;
        StartCoroutine(Play(clip));
    }
    public void Play3AttackSound()
    {
        AudioClip clip = (AudioClip)Resources.Load("Sound/Effect/3attack");
        StartCoroutine(Play(clip));
    }

    public void PlayCheonAttackSound()
    {
        AudioClip clip = (AudioClip)Resources.Load("Sound/Effect/CheonAttack");
        StartCoroutine(Play(clip));
    }

    public void PlayHitSound(int idx)
    {
        // The index is appended to the name, so idx 2 loads Sound/Effect/Hit2. An index with no
        // asset gives a null clip, which Play skips.
        AudioClip clip = (AudioClip)Resources.Load("Sound/Effect/Hit" + idx);
        // Resets pitch to normal so an earlier 1.2 or 1.3 does not carry over.
        audio.pitch = 1;
        StartCoroutine(Play(clip));
    }
    public void PlayWalkSound(int index)
    {
        AudioClip clip = (AudioClip)Resources.Load("Sound/Effect/walk");
        audio.pitch = 1;
        StartCoroutine(Play(clip));
    }

    public void PlaySitWalkSound()
    {
        AudioClip clip = (AudioClip)Resources.Load("Sound/Effect/sitWalk");
        audio.pitch = 1;
        StartCoroutine(Play(clip));
    }

    public void PlaySmogSound()
    {
        AudioClip clip = (AudioClip)Resources.Load("Sound/Effect/smog");
        audio.pitch = 1;
        StartCoroutine(Play(clip));
    }

    public void PlayDieSound()
    {
        AudioClip clip = (AudioClip)Resources.Load("Sound/Effect/die1");
        // Leaves pitch unchanged, so it plays at whatever pitch an earlier effect set.
        StartCoroutine(Play(clip));
    }
    public void PlayMonarchDieSound()
    {
        AudioClip clip = (AudioClip)Resources.Load("Sound/Effect/monarch_die");
        StartCoroutine(Play(clip));
    }
    public void PlayHighScoreSound()
    {
        AudioClip clip = (AudioClip)Resources.Load("Sound/Effect/HighScore");
        audio.pitch = 1;
        StartCoroutine(Play(clip));
    }
    public void PlaySelectSound()
    {
        AudioClip clip = (AudioClip)Resources.Load("Sound/Effect/select");
        StartCoroutine(Play(clip));
    }
    public void PlayCoinSound()
    {
        AudioClip clip = (AudioClip)Resources.Load("Sound/Effect/coin");
        StartCoroutine(Play(clip));
    }
   
    public void PlayButtonSound() {
        AudioClip clip = (AudioClip)Resources.Load("Sound/Effect/ButtonSound");
        // Raises pitch to 1.3, which shifts this click up and also carries over to later effects
        // that do not set pitch.
        audio.pitch = 1.3f;
        StartCoroutine(Play(clip));
    }

    public void PlayScreemEnemy()
    {
        AudioClip clip = (AudioClip)Resources.Load("Sound/Effect/screemEnemy");
        // Lowers pitch below normal for a deeper cry.
        audio.pitch = 0.9f;
        StartCoroutine(Play(clip));        
    }

    public void PlayHitedByEnemy()
    {
        AudioClip clip = (AudioClip)Resources.Load("Sound/Effect/HitedByEnemy");
        audio.pitch = 1f;
        StartCoroutine(Play(clip));
    }
    public void PlayHitedByTrap()
    {
        AudioClip clip = (AudioClip)Resources.Load("Sound/Effect/HitByTrap");
        audio.pitch = 1f;
        StartCoroutine(Play(clip));
    }

    public void PlayMonsterNoticeSound()
    {
        AudioClip clip = (AudioClip)Resources.Load("Sound/Effect/monsterNotice");
        audio.pitch = 1;
        StartCoroutine(Play(clip));
    }

    public void PlayBirdNoticeSound()
    {
        AudioClip clip = (AudioClip)Resources.Load("Sound/Effect/crowNotice");
        audio.pitch = 1;
        StartCoroutine(Play(clip));
    }

    public void PlayNoticeSound()
    {
        AudioClip clip = (AudioClip)Resources.Load("Sound/Effect/notice");
        audio.pitch = 1;
        StartCoroutine(Play(clip));
    }
    public void PlayNoticeMonarchSound()
    {
        AudioClip clip = (AudioClip)Resources.Load("Sound/Effect/monarch_notice");
        audio.pitch = 1;
        StartCoroutine(Play(clip));
    }

    public void PlayShurikenDropSound()
    {
        AudioClip clip = (AudioClip)Resources.Load("Sound/Effect/ShurikenDrop");
        audio.pitch = 1f;
        StartCoroutine(Play(clip));        
    }
    public void PlayShurikenHitBottomSound()
    {
        AudioClip clip = (AudioClip)Resources.Load("Sound/Effect/ShurikenHitBotom");
        audio.pitch = 1f;
        StartCoroutine(Play(clip));
    }

    public void PlayButtonClickSound()
    {
        AudioClip clip = (AudioClip)Resources.Load("Sound/Effect/btnClick");
        StartCoroutine(Play(clip));
    }
    public void PlayCancelButtonClickSound()
    {
        AudioClip clip = (AudioClip)Resources.Load("Sound/Effect/cancelBtnClick");
        audio.pitch = 1f;
        StartCoroutine(Play(clip));
    }
    public void PlayArrowFireSound()
    {
        AudioClip clip = (AudioClip)Resources.Load("Sound/Effect/ArrowFire");
        audio.pitch = 1f;
        StartCoroutine(Play(clip));
    }

    public void PlayMoveableBoxSound()
    {
        AudioClip clip = (AudioClip)Resources.Load("Sound/Effect/moveableBox1");
        audio.pitch = 1f;
        StartCoroutine(Play(clip));
    }
    public void PlayResultStarSound()
    {
        // Uses the hitbydagger clip for the result star sound.
        AudioClip clip = (AudioClip)Resources.Load("Sound/Effect/hitbydagger");
        audio.pitch = 1f;
        StartCoroutine(Play(clip));
    }

    public void PlayGetKeySound()
    {
        AudioClip clip = (AudioClip)Resources.Load("Sound/Effect/getKey");
        audio.pitch = 1f;
        StartCoroutine(Play(clip));
    }

    public void PlayGetDuruSound()
    {
        AudioClip clip = (AudioClip)Resources.Load("Sound/Effect/getDuru");
        audio.pitch = 1f;
        StartCoroutine(Play(clip));
    }
    public void PlayBottomButtonSound()
    {
        AudioClip clip = (AudioClip)Resources.Load("Sound/Effect/bottombutton");        
        StartCoroutine(Play(clip));
    }

    public void PlayStoneSound()
    {
        AudioClip clip = (AudioClip)Resources.Load("Sound/Effect/stone");
        StartCoroutine(Play(clip));

    }

    public void PlayEnemyThrowDagger()
    {
        AudioClip clip = (AudioClip)Resources.Load("Sound/Effect/EnemyThrowDagger");
        StartCoroutine(Play(clip));
    }

    public void PlaySwitchSound()
    {
        AudioClip clip = (AudioClip)Resources.Load("Sound/Effect/switch");
        StartCoroutine(Play(clip));

    }

    public void PlayEnemyArrowAttackSound()
    {
        AudioClip clip = (AudioClip)Resources.Load("Sound/Effect/EnemyArrow");
        StartCoroutine(Play(clip));
    }

    public void PlayFireSound()
    {
        AudioClip clip = (AudioClip)Resources.Load("Sound/Effect/fire");
        StartCoroutine(Play(clip));
    }

    IEnumerator Play(AudioClip clip)
    {
        // Skips null clips, so a missing resource plays nothing instead of failing.
        if (clip)
            audio.PlayOneShot(clip);
        yield return null;
    }
}

/// <summary>
/// Data container serialized by SoundManager. The constructor creates the nested record so its
/// fields can be set right away on a new instance.
/// </summary>
public class ProjectZinVolumeData
{
    public VolumeData volumeData;

    public ProjectZinVolumeData()
    {
        volumeData = new VolumeData();
    }

    public class VolumeData
    {
        /// <summary>
        /// Both values are used as AudioSource volumes, normally from 0 to 1.
        /// </summary>
        public float bgmVolume;
        public float sfxVolume;
    }
}
