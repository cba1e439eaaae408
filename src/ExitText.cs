/*
 * Slides a group of ExText labels on and off screen with iTween and switches their visibility.
 * Start hides them and, on small screens, rescales them by the current language. ShowOn snaps each
 * label to x 2000 and eases it to x 480. HideOn eases each label to x -1000, and when that tween
 * ends iTween sends EndTutorialText back to this object, which hides the labels again.
 */
using UnityEngine;
using System.Collections;

public class ExitText : MonoBehaviour
{
    public float time = 1.0f;
    public ExText[] exText;

    private Vector3 krScale = new Vector3(40f, 40f, 1f);
    private Vector3 enScale = new Vector3(35f, 35f, 1f);
    private Vector3 jpScale = new Vector3(45f, 45f, 1f);
    private Vector3 chScale = new Vector3(45f, 45f, 1f);

    void Start()
    {
        // Runs before the rescale, so every label starts invisible and the component stays
        // disabled until ShowOn.
        HideText();


        // 아이폰만 텍스트 작아져서 키우기
        if (Screen.width < 600 && Screen.height < 400)
        {
            // Only screens under 600 by 400 reach here, for example 480 by 320; a language other
            // than the four checked keeps the scale set in the scene.
            foreach (ExText t in exText)
            {
                if (TextDB.Instance().GetCurrentLanguage() == LANGUAGE.KOR)
                {
                    t.transform.localScale = krScale;
                }
                else if (TextDB.Instance().GetCurrentLanguage() == LANGUAGE.ENG)
                {
                    t.transform.localScale = enScale;
                }
                else if (TextDB.Instance().GetCurrentLanguage() == LANGUAGE.JPN)
                {
                    t.transform.localScale = jpScale;
                }
                else if (TextDB.Instance().GetCurrentLanguage() == LANGUAGE.CHINA)
                {
                    t.transform.localScale = chScale;
                }
            }
        }
    }

    public void ShowOn()
    {
        ShowText();
    }

    public void HideOn(float delayTime)
    {
        foreach (ExText t in exText)
        {
            Hashtable hash = new Hashtable();
            hash.Add("x", -1000f);
            hash.Add("time", time);
            hash.Add("delay", delayTime);
            hash.Add("easetype", iTween.EaseType.easeOutExpo);
            // Each label's tween carries this callback, so EndTutorialText runs once per label;
            // HideText only sets flags, so the repeated calls end in the same state.
            hash.Add("oncompletetarget", gameObject);
            hash.Add("oncomplete", "EndTutorialText");
            iTween.MoveTo(t.gameObject, hash);
        }
    }

    void EndTutorialText()
    {
        HideText();
    }

    void HideText()
    {
        foreach (ExText t in exText)
        {
            t.renderer.enabled = false;
        }
            
        enabled = false;
    }
    
    void ShowText()
    {
        foreach (ExText t in exText)
        {
            t.renderer.enabled = true;
            Transform myTransform = t.transform;
            Vector3 v3 = myTransform.position;
            v3.x = 2000;
            myTransform.position = v3;
            Hashtable hash = new Hashtable();
            hash.Add("x", 480f);
            hash.Add("time", time);
            hash.Add("easetype", iTween.EaseType.easeOutExpo);
            iTween.MoveTo(t.gameObject, hash);
        }

        enabled = true;
    }
}
