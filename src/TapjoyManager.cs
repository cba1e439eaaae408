/*
 * Turns offer-wall points earned through either Tapjoy or the Tnk module into game coins. Start
 * registers the single instance, keeps it across scenes and picks Tnk for T store markets.
 * Otherwise TapjoyInit must connect the Tapjoy SDK over JNI before any Tapjoy call. GetTapPoint
 * raises a query flag, and FixedUpdate then polls ProcessTapPoints, which reads the balance,
 * spends all of it, and adds the amount to BagData once the spend is confirmed. On the Tnk path
 * the results arrive in TnkManager's static fields, which native callbacks set.
 */
using UnityEngine;

public class TapjoyManager : MonoBehaviour {
	private static bool queryDisplayAd = false;
	/// <summary>
	/// queryTapPoints and querySpendPoints are static, shared by every instance, and hold the
	/// polling state that ProcessTapPoints reads and ResetQueryCheck clears.
	/// </summary>
	private static bool queryTapPoints = false;
	private static bool querySpendPoints = false;
	private static bool queryAwardPoints = false; 
    private static bool queryFeaturedApp = false;

    private bool useTnkModule = false;
    /// <summary>
    /// Amount being spent; it is turned into coins once the spend is confirmed and then reset to 0.
    /// </summary>
    private int curTapjoyCoin = 0;

    private static AndroidJavaClass tapjoyConnect;
    private static AndroidJavaObject tapjoyConnectInstance;	
	private static AndroidJavaObject currentActivity;

    static TapjoyManager sInstance;
    public static TapjoyManager Instance()
    {
        return sInstance;
    }

    void Awake()
    {
        if (sInstance != null)
        {
            return;
        }
    }

    /// <summary>
    /// Start this script
    /// </summary>
    void Start()
    {
        sInstance = this;
        GameObject.DontDestroyOnLoad(this);

        // 스토어 설정
        if (Platform.Instance().GetMarket() == ANDROID_MARKET.TSTORE ||
            Platform.Instance().GetMarket() == ANDROID_MARKET.TSTOREDLXTRANS)
        {
            // WantToUseTnkModule can also switch to Tnk later; TnkManager disables itself in its
            // Start while this is false.
            useTnkModule = true;
        }
    }

    void FixedUpdate()
    {
        ProcessTapPoints();
    }

    public bool UsedTnkModule()
    {
        return useTnkModule;
    }

    void Start_Tapjoy()
    {
        if (useTnkModule == false)
        {
            string appID = string.Empty;
            string secretKey = string.Empty;

            if (Platform.Instance().GetMarket() == ANDROID_MARKET.GOOGLE_GLOBAL)
            {
                appID = "YOUR_TAPJOY_GLOBAL_APP_ID";
                secretKey = "YOUR_TAPJOY_GLOBAL_SECRET_KEY";
            }
            else
            {
                appID = "YOUR_TAPJOY_APP_ID";
                secretKey = "YOUR_TAPJOY_SECRET_KEY";
            }

            // Attaches this thread to the Java VM before the JNI calls that connect Tapjoy with
            // the current Unity activity and keep the connect instance for later calls.
            JavaVM.AttachCurrentThread();
            AndroidJavaClass tLog = new AndroidJavaClass("com.tapjoy.TapjoyLog");

            tLog.CallStatic("enableLogging", true);

            AndroidJavaClass tPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer");

            currentActivity = tPlayer.GetStatic<AndroidJavaObject>("currentActivity");

            tapjoyConnect = new AndroidJavaClass("com.tapjoy.TapjoyConnect");
            tapjoyConnect.CallStatic("requestTapjoyConnect", currentActivity, appID, secretKey);
            tapjoyConnectInstance = tapjoyConnect.CallStatic<AndroidJavaObject>("getTapjoyConnectInstance");
            tapjoyConnectInstance.Call("initVideoAd");
        }
    }
 
   
    public void ShowOfferWall()
    {        
        if (useTnkModule)
        {
            AndroidJavaClass tBridgeClass = new AndroidJavaClass("com.ralmedex.RalmedexPlugin");
            AndroidJavaObject tBridgeInstance = tBridgeClass.CallStatic<AndroidJavaObject>("Instance");

            tBridgeInstance.Call("ShowTnkOffer");
        }
        else
        {            
            tapjoyConnectInstance.Call("showOffers");
        }

        Debug.Log("showing offers...");
    }


    public void GetTapPoint()
    {
        Debug.Log("--------- call GetTapPoint -------------- ");

        if (useTnkModule)
            GetTnkPoint();
        else
            tapjoyConnectInstance.Call("getTapPoints");

        // Set after the request so ProcessTapPoints begins polling for the answer from the next
        // fixed step.
        queryTapPoints = true;
    }

    // tap point 를 받아 온뒤 모든 포인트를 씀
    void ProcessTapPoints()
    {
        if (useTnkModule)
        {           
            if (queryTapPoints == true)
            {
                if (TnkManager.curTnkPoint != 0)
                {
                    Debug.Log("========= Get Tap Points =========");

                    // Any nonzero balance is copied, but only a positive one starts a spend; a
                    // negative one keeps this state and, being nonzero, sends no re-query.
                    curTapjoyCoin = TnkManager.curTnkPoint;
                    Debug.Log("========= Cur Point : " + curTapjoyCoin);

                    if (curTapjoyCoin > 0)
                    {
                        SpendTnkPoint();
                        queryTapPoints = false;
                        querySpendPoints = true;
                    }
                }
                else
                {
                    // While the balance is 0, the query is sent again on every thirtieth frame.
                    if (Time.frameCount % 30 == 0)
                    {
                        GetTnkPoint();
                    }
                }
            }

            // spendPoint 가 결과 값을 보낼 예정이기 떄문에 tap point 의 결과 값으로 사용
            if (querySpendPoints == true && curTapjoyCoin == TnkManager.lastSpendTnkPoint)
            {
                Debug.Log("=================  spend success... " + TnkManager.lastSpendTnkPoint);
                // The spend counts as confirmed when the amount reported through TnkManager equals
                // the amount requested. For example, 50 points spent give 50 coins, curTnkPoint
                // drops from 50 to 0 and polling restarts, repeating until ResetQueryCheck.
                TapPointToCoin();                

                TnkManager.curTnkPoint -= TnkManager.lastSpendTnkPoint;
                TnkManager.lastSpendTnkPoint = 0;

                queryTapPoints = true;
                querySpendPoints = false;
            }
        }
        else
        {
            if (queryTapPoints == true)
            {
                if (tapjoyConnectInstance.Call<bool>("didReceiveGetTapPointsData"))
                {
                    Debug.Log("========= Get Tap Points =========");

                    curTapjoyCoin = tapjoyConnectInstance.Call<int>("getTapPointsTotal");
                    Debug.Log("========= Cur Point : " + curTapjoyCoin);
                    // Spends the whole balance at once; a balance of 0 still goes through and
                    // later adds no coins, since TapPointToCoin ignores amounts of 0 or less.
                    tapjoyConnectInstance.Call("spendTapPoints", curTapjoyCoin);
                    
                    querySpendPoints = true;
                    queryTapPoints = false;
                }
                else if (tapjoyConnectInstance.Call<bool>("didReceiveGetTapPointsDataFail"))
                {
                    Debug.Log("========= Get Tap Points failed =========");
                    // A failed balance query stops polling until GetTapPoint is called again.
                    queryTapPoints = false;
                }
            }

            if (querySpendPoints == true)
            {
                if (tapjoyConnectInstance.Call<bool>("didReceiveSpendTapPointsData"))
                {
                    int curPoints = tapjoyConnectInstance.Call<int>("getTapPointsTotal");

                    // A total of 0 after spending means all points were taken; otherwise the
                    // remainder is spent again, so with 30 requested and 5 left the next success
                    // adds only 5 coins.
                    if (curPoints == 0)
                    {
                        Debug.Log("=================  spend success... " + curPoints);
                        TapPointToCoin();
                        querySpendPoints = false;
                    }
                    else
                    {
                        Debug.Log("=================  spend failed... " + curPoints);
                        curTapjoyCoin = curPoints;
                        tapjoyConnectInstance.Call("spendTapPoints", curPoints);
                    }
                }
                else if (tapjoyConnectInstance.Call<bool>("didReceiveSpendTapPointsDataFail"))
                {
                    Debug.Log("====== Spend Points failed ========");
                    querySpendPoints = false;
                }
            }

        }
    }

    public void WantToUseTnkModule()
    {
        useTnkModule = true;
    }

    void GetTnkPoint()
    {
        AndroidJavaClass tBridgeClass = new AndroidJavaClass("com.ralmedex.RalmedexPlugin");
        AndroidJavaObject tBridgeInstance = tBridgeClass.CallStatic<AndroidJavaObject>("Instance");

        tBridgeInstance.Call("QueryTnkOffer");
    }

    void SpendTnkPoint()
    {
        AndroidJavaClass tBridgeClass = new AndroidJavaClass("com.ralmedex.RalmedexPlugin");
        AndroidJavaObject tBridgeInstance = tBridgeClass.CallStatic<AndroidJavaObject>("Instance");

        tBridgeInstance.Call("QueryTnkSpendAllPoint");
    }

    void TapPointToCoin()
    {
        if (curTapjoyCoin <= 0)
            return;

        Debug.Log("================= Bag coin (b): " + BagData.Instance().GetMyCoin());
        BagData.Instance().AddCoin(curTapjoyCoin);
        curTapjoyCoin = 0;

        BagData.Instance().SaveBagData();
        
        // Requires the current game state to be StateChangeShop, since the direct cast throws
        // otherwise; by this point the coins are already added and saved.
        StateChangeShop state = (StateChangeShop)Singleton<GameStateHandler>.Instance.CurrentState;
        state.UpdateCoinAndStarUI();

        Debug.Log("================= Bag coin (a): " + BagData.Instance().GetMyCoin());
    }

    public void ResetQueryCheck()
    {
        // Clears both polling flags, which stops ProcessTapPoints until GetTapPoint runs again.
        queryTapPoints = false;
        querySpendPoints = false;
    }

    public void TapjoyInit()
    {
        Start_Tapjoy();
    }
}
