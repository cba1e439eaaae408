/*
 * Builds a rank display for each child of this object. Each child is read as a stage whose number
 * follows the first 'e' in its name. Its stage info comes from PlayData, and a star or lock plate,
 * a medal and the stage digits are loaded from Resources and parented under that child. Every
 * created object is recorded in one of three lists, and AllClearUI destroys what those lists hold.
 * That lets ReCreateAchieveRank rebuild the display without stacking duplicates. Start builds it
 * once.
 */
using UnityEngine;
using System.Collections.Generic;

public class MissionAchieveRank : MonoBehaviour
{
    private const string StarPath = "UI/SelectMission/";
    
    private const string MedalPath = "UI/Result/";

    //共通----------------------
    public int m_LevelIndex = 1;
    
    //----------------------
 
    private List<GameObject> m_StarUiList = new List<GameObject>();

    private List<GameObject> m_MedalUiList = new List<GameObject>();

    private List<GameObject> m_NumberUiList = new List<GameObject>();
    
    /// <summary>
    /// Indexed by starType, which is the stage's star count minus one (1 star gives 0, which gives
    /// button_stage_01); index 3 equals RankType.STAGE_ROCK and selects the lock plate.
    /// </summary>
    private string[] m_StarResourceName = new string[]{
            "button_stage_01",
            "button_stage_02",
            "button_stage_03",
            "lock",
    };

    /// <summary>
    /// Indexed directly by info.medalRank (0 gold, 1 silver, 2 bronze); CreateStarMedal skips ranks
    /// of 3 or more, so the lock entry here is never loaded.
    /// </summary>
    private string[] m_MedalResourceName = new string[]{
            "medal_gold",
            "medal_silver",
            "medal_bronze",
            "lock",
    };
    
    private int[] m_RankIndex = new int[]{
            (int)RankType.THREE_STAR,
            (int)RankType.TWO_STAR,
            (int)RankType.THREE_STAR,
            (int)RankType.ONE_STAR
    };
    
    private float[] m_NumberPosX = new float[]{
            0.0f,
            -0.07f,
            0.07f,
    };
    
    private bool m_OnceSetPos = true;
    
    void Start()
    {
        CreateStarMedal();        
    }

    /// <summary>
    /// AllClearUI must run first because CreateStarMedal only adds objects; Destroy takes effect at
    /// the end of the frame, so old and new objects briefly coexist.
    /// </summary>
    public void ReCreateAchieveRank()
    {
        AllClearUI();
        CreateStarMedal();        
    }

    private void CreateStarMedal()
    {
        int childIndex = 0;
        
        foreach(Transform trans in gameObject.transform) 
        {
            GameObject uiObject = null;
            GameObject medalObject = null;

            //ステージ名からインデックス割り出し
            string[] objectName = trans.gameObject.name.Split(char.Parse("e"));
            // A child named Stage12 splits on 'e' into Stag and 12, so index is 12; a name without
            // digits right after its first 'e' makes the indexing or Int32.Parse throw.
            string index = objectName[1];

            // Stays the zero vector when the child has no BackBoard; otherwise it takes the
            // board's local position with x forced to 0, and the star, medal and digits are placed
            // relative to it.
            Vector3 pos = new Vector3();
            
            //Back
            foreach(Transform t in trans) 
            {
                if (t.gameObject.name == "BackBoard") {
                    pos = t.gameObject.transform.localPosition;
                    pos.x = 0;
                    t.gameObject.transform.localPosition = pos;
                }
            }
               
            StageInfo info = PlayData.Instance().GetPlayStageInfo(System.Int32.Parse(index));
            
            int starType;
            
            // Open stages show their earned star plate and their number; closed ones get the lock
            // plate and no number. A star count of 0 gives -1, which suppresses the plate below,
            // while the medal is decided independently of open.
            if (info.open == 1) {
                starType = info.star - 1;
                CreateStageNumber(System.Int32.Parse(index), trans, pos.x);                
            }
            else {
                starType = (int)RankType.STAGE_ROCK;
            }
            
            bool enable_flag = true;
            
            if (starType < 0)
            {
                enable_flag = false;
            }
            
            if (enable_flag)
            {
                //生成 ステータス★はファイル名が0始まりになっていないので、-1しておく
                uiObject = Instantiate(Resources.Load(StarPath + m_StarResourceName[starType])) as GameObject;
                uiObject.transform.parent = trans.transform;
                uiObject.transform.localPosition = new Vector3(pos.x, pos.y, -0.01f);
                uiObject.transform.localRotation = Quaternion.identity;
                // eulerAngles is world space, so this replaces the identity rotation just set with
                // a 180-degree turn about Y whatever the parent's rotation.
                uiObject.transform.eulerAngles = new Vector3(0.0f, 180.0f, 0.0f);
                uiObject.transform.localScale = Vector3.one;
                uiObject.active = true;
                uiObject.layer = LayerMask.NameToLayer("UI");
            
                m_StarUiList.Add(uiObject);
                
                //ロック以外の時
                if (starType != 3) {
                    uiObject.AddComponent<MeshCollider>();
                }
            }
            
            
            int medalType = info.medalRank;
            
            enable_flag = true;
            
            if (medalType >= 3) {
                enable_flag = false;
            }
            
            
            if (enable_flag)
            {
                //メダル生成------------------------------
                medalObject = Instantiate(Resources.Load(MedalPath + m_MedalResourceName[medalType])) as GameObject;
                medalObject.transform.parent = trans.transform;
                medalObject.transform.localPosition = new Vector3(pos.x + 0.2f, 0.12f, -0.02f);
                medalObject.transform.localRotation = Quaternion.identity;
                medalObject.transform.eulerAngles = new Vector3(0.0f, 180.0f, 0.0f);
                medalObject.transform.localScale = new Vector3(0.5f, 0.5f, 0.5f);
                medalObject.active = true;
                medalObject.layer = LayerMask.NameToLayer("UI");
            
                m_MedalUiList.Add(medalObject);    
             }
            //------------------------------------------
            childIndex ++;
        }       
    }
    
    //ステージの数字表示に使用
    private void CreateStageNumber(int number, Transform parents, float Xpos) 
    {
        GameObject uiObject = null;
        
        //表示する数字表示をするか判断
        
        int total = 0;
        int[] numberIndex = new int[2];
        
        // Splits the stage number into digits, tens first: 7 gives {7} and 12 gives {1, 2}.
        if (number < 10)
        {
            total = 1;
            
            numberIndex[0] = number % 10;
        }
        else {
            total = 2;
            
            numberIndex[0] = number / 10;
            numberIndex[1] = number % 10;
        }
        
        //Xposの補正＝必要
        //必要な分だけ生成
        for (int i = 0; i < total; i ++) 
        {
            float offsetX;
            
            // A single digit sits on Xpos; two digits use m_NumberPosX[1] and [2], so 12 puts 1 at
            // Xpos-0.07 and 2 at Xpos+0.07.
            if (total < 2) {
                offsetX = Xpos;
            }
            else {
                offsetX = Xpos + m_NumberPosX[i+1];        
            }
            
             //レンダリングオブジェクトの子供にする用の生成
            uiObject = Instantiate(Resources.Load("UI/number_0" + numberIndex[i].ToString())) as GameObject;
            uiObject.transform.parent = parents.transform;
            uiObject.transform.localPosition = new Vector3(offsetX, 0.03f, -0.03f);
            uiObject.transform.localRotation = Quaternion.identity;
            uiObject.transform.eulerAngles = new Vector3(0.0f, 180.0f, 0.0f);
            uiObject.transform.localScale = new Vector3(0.5f, 0.5f, 0.5f);
            
            //6のサイズ微調整
            if (numberIndex[i] == 6) {
                // Digit 6 gets scale 1.3 instead of the 0.5 used for the other digits.
                uiObject.transform.localScale = new Vector3(1.3f, 1.3f, 1.3f);
            }
            
            uiObject.active = true;
            uiObject.layer = LayerMask.NameToLayer("UI");
            
            m_NumberUiList.Add(uiObject); 
        }
    }

    void Update()
    {
    }
    
    void AllClearUI()
    {
        //レンダリング子供生成オブジェクトのクリア
        foreach (GameObject ui in m_StarUiList)
        {
           Destroy(ui);                
        }
        m_StarUiList.Clear();
        
        foreach (GameObject ui in m_MedalUiList)
        {
           Destroy(ui);                
        }
        m_MedalUiList.Clear();
        
        foreach (GameObject ui in m_NumberUiList)
        {
           Destroy(ui);                
        }
        m_NumberUiList.Clear();       
    }
    
    /// <summary>
    /// Values double as array indices: ONE_STAR to THREE_STAR are 0 to 2 and STAGE_ROCK is 3,
    /// matching the lock entries of both resource name arrays.
    /// </summary>
    public enum RankType {
        ONE_STAR = 0,       //★１
        TWO_STAR,
        THREE_STAR,
        STAGE_ROCK,
        RANK_MAX,
    };
}
