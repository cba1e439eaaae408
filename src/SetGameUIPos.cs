/*
 * Shows the item or key counter of the current mission in the HUD. Start registers the singleton,
 * builds current and maximum number sprites, instantiates slash and complete plates, hides what
 * the mission style does not use, and places everything from the markCamera view. Other code
 * raises the count with AddCnt. FixedUpdate copies the count into the current number. The first
 * time the count reaches the maximum, it plays a star sound and pops the complete plate with a
 * scaling coroutine.
 */
using UnityEngine;
using System.Collections;

public class SetGameUIPos : MonoBehaviour
{		
    public GameObject item2dObject;
    public GameObject key2dObject;
    
    public GUIStyle cntTextRenderStyle;	//レンダラで表示するためのスタイル
    public Rect rect;			//スクリーンに表示する位置
    public float offsetX = 50.0f;

    private int cnt;					//表示する数
    private int itemMaxCnt;    
    
    
    private ShowNumberTexture m_CurScore;
    
    private ShowNumberTexture m_MaxScore;
    
    private Transform numberTransform;
    
    private Transform maxNumberTransform;
    
    private Camera uiCamera;
    
    public float slashOffsetX = 30.0f;
    
    private GameObject completePlan;
    private GameObject slashPlan;
    
    
    
    //Instance
    
    private static SetGameUIPos sInstance = null;
    /// <summary>
    /// Returns null until Start has run; the most recently started instance wins.
    /// </summary>
    public static SetGameUIPos Instance()
    {
        return sInstance;
    }
    
	void Start ()
	{   
	    sInstance = this;
	
		item2dObject.active = true;  // 表示
        key2dObject.active = true;  // 表示
	
        //アイテム取得、鍵取得表示
	    Vector3 pos = new Vector3();
		pos.x = Screen.width == 1024 ? 82.0f : 30.0f;
		pos.y = 610;
		pos.z = item2dObject.transform.position.z;
        
	    item2dObject.transform.position = pos;
        key2dObject.transform.position = item2dObject.transform.position;
	    
	    
        //Sprite Load;
	    m_CurScore = new ShowNumberTexture();
	    m_MaxScore = new ShowNumberTexture();
	    
	    
	    if (m_CurScore != null) {
	       m_CurScore.CreateNumber(cnt, 0.0f);
	        numberTransform = m_CurScore.m_NumberObject.transform;
	       
	       m_MaxScore.CreateNumber(cnt, 0.0f);
	       maxNumberTransform = m_MaxScore.m_NumberObject.transform;
	    }
	    //Sprite Load;
	    completePlan = Instantiate(Resources.Load("UI/ItemCntUI/_CompletePlanforGame")) as GameObject;
	    slashPlan = Instantiate(Resources.Load("UI/ItemCntUI/_SlashPlan")) as GameObject;
	   
	    // Must run after the number sprites and plates exist because it may deactivate them;
	    // SetUiPositionForiOS likewise needs uiCamera and both number transforms already set.
	    CheckHideOrNot();
	    
	    uiCamera = GameObject.Find("markCamera").camera;
	    
	    SetUiPositionForiOS();
	    
	    rect.width = 200.0f;
	    rect.height = Screen.width == 1024 ? 50.0f : 30.0f;
	}
	
	void OnApplicationQuit()
	{
	    if (m_CurScore != null)
	    {
	        m_CurScore.DelNumber();
	        m_CurScore = null;
	    }
	}	
	
	/// <summary>
	/// Hides both icons, then shows the one for a GET_ITEM or GET_KEY mission and sets itemMaxCnt
	/// to the mission's count or to 1. Any other style leaves itemMaxCnt at 0, so FixedUpdate never
	/// fires the complete effect.
	/// </summary>
	private void CheckHideOrNot()
	{
	    item2dObject.active = false;
        key2dObject.active = false;
        
	    //もし表示の必要がなかったら消しておく
        if (MissionInfoProcess.Instance().missionStyle == MissionInfoProcess.MISSIONSTYLE.GET_ITEM)
        {
            item2dObject.active = true;  // 表示
        
            itemMaxCnt = MissionInfoProcess.Instance().maxItemCnt;
		    
		    m_MaxScore.SetNumber(itemMaxCnt);
		   
            item2dObject.renderer.material.SetTextureOffset ("_MainTex", new Vector2(0.88f,0.37f));
            item2dObject.renderer.material.SetTextureScale ("_MainTex", new Vector2(0.07f, 0.09f));
        
        }
        
        if (MissionInfoProcess.Instance().missionStyle == MissionInfoProcess.MISSIONSTYLE.GET_KEY)
        {
            key2dObject.active = true;  // 表示
        
            m_MaxScore.SetNumber(1);		  
		    itemMaxCnt = 1;
		    
            key2dObject.renderer.material.SetTextureOffset ("_MainTex", new Vector2(0.87f, 0.274f));
            key2dObject.renderer.material.SetTextureScale ("_MainTex", new Vector2(0.07f, 0.09f));
        }
        
        if (!item2dObject.active && !key2dObject.active)
        {
            m_CurScore.m_NumberObject.SetActiveRecursively(false);
            m_MaxScore.m_NumberObject.SetActiveRecursively(false);
            slashPlan.active = false;
            completePlan.active = false;
        }
	}
	
	void FixedUpdate()
	{
	    //数字まで消えてしまうため
	    if (m_CurScore.m_NumberObject.active) {
		    m_CurScore.SetNumber(cnt);
        }
        
        
        // completePlan starts inactive, so this fires once. For a key mission itemMaxCnt is 1 and
        // the first AddCnt triggers it; later counts find the plate already active.
        if (!completePlan.active && itemMaxCnt != 0 && cnt >= itemMaxCnt) {
            ActionComplete();
            
            completePlan.active = true;
        }
	}
	
	//画面サイズに合わせてUIの位置を合わせる
	void SetUiPositionForiOS()
	{
        float heightOffset, widthOffset;
        
        // On a 1024x768 screen these are 32 and 48 pixels, so the icon anchors 32 px from the left
        // and 48 px below the top, 10 units in front of markCamera.
        widthOffset = Screen.width * 0.03125f;
        heightOffset = Screen.height * 0.0625f;
        
	    //主機種と場所を合わせる
	    Vector3 posItem = uiCamera.ScreenToWorldPoint (new Vector3(widthOffset, Screen.height - heightOffset, 10.0f));
        
        item2dObject.transform.position = posItem;
        key2dObject.transform.position = posItem;
        
        // Offsets from the icon in world units are: current number +offsetX, slash a further
        // slashOffsetX+5, and maximum number another slashOffsetX. With the defaults that gives
        // +50, +85 and +115.
        posItem.x += offsetX;
        
        numberTransform.position = posItem;	    
	    
	    Vector3 posComplete = posItem;
	    posComplete.y -= 50.0f;
	    completePlan.transform.position = posComplete;
	     
	    //カギなどの完成記号
	    posItem.x += slashOffsetX + 5.0f;
	    slashPlan.transform.position = posItem;
	    
	    posItem.x += slashOffsetX;
	    
	    maxNumberTransform.position = posItem;
	    
	    // Replaces the earlier complete placement: the plate ends 6 left of and 35 below the
	    // slash, hidden until FixedUpdate shows it.
	    posItem.x = slashPlan.transform.position.x - (6.0f);
	    posItem.y = slashPlan.transform.position.y - 35.0f;
	    
	    completePlan.transform.position = posItem;
	    completePlan.active = false;	
	}
	
	//取得アイテムが一緒になったら呼ばれる
	public void AddCnt()
	{
	    cnt ++;
	}
	
	//クリアしたときの演出
	void ActionComplete()
	{
	    StartCoroutine(CustomScaleTo());
	    
	    SoundManager.Instance().EffectSound().PlayResultStarSound();
	}
	
	private IEnumerator CustomScaleTo()
	{
        yield return null;
        
        float dtime = 0.0f;
        
        while (dtime < 0.5f)
        {
            // Dividing by 0.2 and clamping to 1 makes the ease finish after about 0.2 s, then the
            // final scale is rewritten until dtime passes 0.5; dtime adds Time.deltaTime per pass,
            // not the 0.01 s waited.
            float percentage = dtime / 0.2f;

            if (percentage >= 1.0f)
            {
                percentage = 1.0f;
            }

            float newX = easeOutBack(0.0f,9.506563f,percentage);
            float newY = easeOutBack(0.0f,13.74483f,percentage);
            float newZ = easeOutBack(0.0f,2.748965f,percentage);
        
            completePlan.transform.localScale = new Vector3(newX, newY, newZ);
        
            dtime += Time.deltaTime;
        
            yield return new WaitForSeconds(0.01f);
        }
	}
	
	/// <summary>
	/// Maps value 0 to start and 1 to end, with s=20 overshooting hard in between. At value 0.5,
	/// v=-0.5 gives 0.25*(21*-0.5+20)+1 = 3.375 times end.
	/// </summary>
	float easeOutBack(float start, float end, float value){
            float s = 20.0f;
            end -= start;
            value = value / 1 - 1;
            return end * (value * value * ((s + 1) * value + s) + 1) + start;
    }
}
