/*
 * Main menu scene behaviour. On start it marks the first camera animation as finished, starts the
 * menu music, may show a review prompt and hides ads. It can also move the main camera along an
 * iTween path set up in the editor, and it hides the menu by shrinking the camera's far plane.
 */
using UnityEngine;
using System.Collections;

public class MainMenuProcess : MonoBehaviour {
    private static MainMenuProcess s_Instance = null;
    public static MainMenuProcess Instance() {
        return s_Instance;
    }

    void OnApplicationQuit() {
        s_Instance = null;
    }

    // Use this for initialization
    void Awake() {
        iTween.Init(this.gameObject);
        s_Instance = this;
    }

    public Camera mainCam;
    public Transform cameraMovePath;
    public bool moveOn = false;
    public float cameraMoveSpeed = 3.0f;

    

    // Use this for initialization
    void Start () {
        OnFinishedFirstRotationEvent();
        if (SoundManager.Instance())
            SoundManager.Instance().BgmSound().PlayMainMenuBgmGameSound();

        if (BagData.Instance() != null)
        {
            if (BagData.Instance().IsAlreadyShowAskForReview() == false)
            {
                // The return value of AddAskForReviewCnt decides: the prompt appears when it is a
                // multiple of five, for example on 5 and 10 but not on 6.
                if (BagData.Instance().AddAskForReviewCnt() % 5 == 0)
                {
                    AskForReview(false);
                }
            }
        }

        MobclixUserManager.HideAds();
    }	

    void FixedUpdate () {
        if (moveOn == true)
        {
            moveOn = false;
        }
    }

    public void MoveCameraToFrontOfCharacter()
    {
        // Looks the path up by the name set on the iTweenPath component attached to
        // cameraMovePath.
        string pathName = cameraMovePath.GetComponent<iTweenPath>().pathName;
        Vector3[] nPath = iTweenPath.GetPath(pathName);

        Hashtable aHash = new Hashtable();
        aHash.Add("path", nPath);
        aHash.Add("easetype", iTween.EaseType.easeOutCirc);
        aHash.Add("orienttopath", true);
        // Because a speed is given, iTween derives the duration from the path length, so longer
        // paths take longer.
        aHash.Add("speed", cameraMoveSpeed);

        iTween.MoveTo(Camera.main.gameObject, aHash);
    }

    void OnFinishedFirstRotationEvent()
    {
        GameData.m_FirstCamAniEnd = true;       
    }

    public void HideMainMenuObject()
    {
        // A far clip plane of 1 culls everything more than one unit from the camera, which hides
        // the menu without deactivating it.
        mainCam.far = 1;
       
        SoundManager.Instance().StopBgm();
     }

    public static void AskForReview(bool immediatly)
    {
        // If the Google player object reports that it cannot show the prompt, one count is taken
        // back and no dialog appears. Without a Google player object the dialog is always shown.
        if (GooglePlayer.Instance() != null)
        {
            if (GooglePlayer.Instance().CanIShowAskForReview() == false)
            {
                BagData.Instance().MinusAskForReviewCnt();
                return;
            }
        }

        string title = TextDB.Instance().GetString(407);
        string message = TextDB.Instance().GetString(408);
        string btnLeft = TextDB.Instance().GetString(412);
        string btnRight = TextDB.Instance().GetString(413);

        EtceteraAndroid.showAlert(title, message, btnLeft, btnRight);
    }

}
