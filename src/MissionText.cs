/*
 * Slides one mission label in from the right and out to the left with iTween, and exposes the last
 * started instance through a static accessor. Start scales the label by screen size and language
 * and slides it in. On the Google global market it also rebuilds the banner ad. HideOn slides the
 * label out, and EndMissionText then hides it.
 */
using UnityEngine;
using System.Collections;

public class MissionText : MonoBehaviour
{
    public float time = 1.0f;
    public float delay = 1.0f;

    private Transform myTransform;
    public ExText text;

    static MissionText sInstance = null;

    public static MissionText Instance()
    {
        // Returns null until some instance has run Start.
        return sInstance;
    }

    void Start()
    {
        sInstance = this;
        // ShowOn reads this cached transform, so it must not be called before Start has run.
        myTransform = transform;

        // 작은 화면의 아이폰은 미션 텍스트 조금 키우기
        if (Screen.width < 600 && Screen.height < 400)
        {
            if (TextDB.Instance().GetCurrentLanguage() == LANGUAGE.ENG || TextDB.Instance().GetCurrentLanguage() == LANGUAGE.KOR)
                text.transform.localScale = new Vector3(1.3f, 1.3f, 1.3f);
            else 
                text.transform.localScale = new Vector3(1.6f, 1.6f, 1.6f);
        }
        else
            text.transform.localScale = new Vector3(1.1f, 1.1f, 1.1f);

        ShowOn();

        // 구글 글로벌 마켓 광고 기능
        if (Platform.Instance().GetMarket() == ANDROID_MARKET.GOOGLE_GLOBAL)
        {
            MobclixUserManager.HideAds();

            // 좌측 배너 가리기용
            MobclixUserManager.CreateAndroid320x50(Screen.width / 2, -160f, Screen.height, -50f);
            MobclixUserManager.ShowAds();
        }
    }

    public void ShowOn()
    {
        enabled = true;
        text.renderer.enabled = true;
        Vector3 v3 = myTransform.position;
        v3.x = 2000;
        myTransform.position = v3;
        Hashtable hash = new Hashtable();
        hash.Add("x", 480f);
        hash.Add("time", time);
        hash.Add("easetype", iTween.EaseType.easeOutExpo);
        // The tween moves this object, not the label's own transform; the label only has its
        // renderer switched.
        iTween.MoveTo(gameObject, hash);
    }

    public void HideOn()
    {
        Hashtable hash = new Hashtable();
        hash.Add("x", -1000f);
        hash.Add("time", time);
        hash.Add("easetype", iTween.EaseType.easeOutExpo);
        hash.Add("oncompletetarget", gameObject);
        hash.Add("oncomplete", "EndMissionText");
        iTween.MoveTo(gameObject, hash);
    }

    void EndMissionText()
    {        
        enabled = false;
        text.renderer.enabled = false;
    }    
}
