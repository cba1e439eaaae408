/*
 * Labels each child of this object as a chapter. The number after the first 'r' in its name
 * decides what the child gets: digit sprites for chapters up to 3, or a lock plate above 3. Both
 * are loaded from Resources and parented under the child at fixed local positions. Everything is
 * built once, in Start.
 */
using UnityEngine;
using System.Collections.Generic;

public class ShowChapterNumber : MonoBehaviour
{
    private const string StarPath = "UI/SelectMission/";
    
    private List<GameObject> m_NumberUiList = new List<GameObject>();
    
    private float[] m_NumberPosX = new float[]{
            0.0f,
            -0.07f,
            0.07f,
    };
    
    private bool m_OnceSetPos = true;
	// Use this for initialization
	void Start ()
	{
        foreach(Transform trans in gameObject.transform) 
        {
            GameObject uiObject = null;

            //ステージ名からインデックス割り出し
            string[] objectName = trans.gameObject.name.Split(char.Parse("r"));
            // Chapter2 splits on 'r' into Chapte and 2; a name without digits right after its
            // first 'r' makes the indexing or the parse throw.
            string index = objectName[1];
            
            if (System.Int32.Parse (index) <= 3)
            {
                //lock以外なのでナンバーを追加する
                CreateStageNumber(System.Int32.Parse (index), trans);                
            }
            else
            {
                //lockなので、lockデータをシーンに追加する
                uiObject = Instantiate(Resources.Load("UI/SelectMission/lock")) as GameObject;
                uiObject.transform.parent = trans.transform;
                // The lock and the digits share an anchor near (480, 332) and use scales in the
                // hundreds, unlike the fractional ones in MissionAchieveRank.
                uiObject.transform.localPosition = new Vector3(480, 332, -0.01f);
                uiObject.transform.localRotation = Quaternion.identity;
                // eulerAngles is world space, so this turns the sprite 180 degrees about Y
                // regardless of the parent's rotation.
                uiObject.transform.eulerAngles = new Vector3(0.0f, 180.0f, 0.0f);
                uiObject.transform.localScale = new Vector3(400.0f, 400.0f, 10.0f);
                uiObject.active = true;
                uiObject.layer = LayerMask.NameToLayer("UI");                
            }
        }
	}
	
	//ステージの数字表示に使用
    private void CreateStageNumber(int number, Transform parents) 
    {
        GameObject uiObject = null;
        
        //表示する数字表示をするか判断
        
        int total = 0;
        int[] numberIndex = new int[2];
        
        // Chapter 7 yields one digit {7}; chapter 12 yields {1, 2}, tens first.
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
            
            if (total < 2) {
                offsetX = m_NumberPosX[i];
            }
            else {
                offsetX = m_NumberPosX[i+1];        
            }
            
            //レンダリングオブジェクトの子供にする用の生成
            uiObject = Instantiate(Resources.Load("UI/number_0" + numberIndex[i].ToString())) as GameObject;
            uiObject.transform.parent = parents.transform;
            uiObject.transform.localPosition = new Vector3(480.0f, 333.0f, -0.03f);
            uiObject.transform.localRotation = Quaternion.identity;
            uiObject.transform.eulerAngles = new Vector3(0.0f, 180.0f, 0.0f);
            uiObject.transform.localScale = new Vector3(300.0f, 300.0f, 300.0f);
            
            //6のサイズ微調整
            if (numberIndex[i] == 6) {
                // Digit 6 gets scale 390 instead of the 300 used for the other digits.
                uiObject.transform.localScale = new Vector3(390.0f, 390.0f, 390.0f);
            }
            
            uiObject.active = true;
            uiObject.layer = LayerMask.NameToLayer("UI");
        }
    }
}
