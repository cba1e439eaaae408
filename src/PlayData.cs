using UnityEngine;

public class StageInfo
{
	public int open;
	public int highScore;
	public int medalRank;		// 몇 번 걸렸는지..!
	public int star;
	public float clearTime;
	/// <summary>
	/// Stages are grouped 12 per floor; stageMax is 60 for 5 floors, and save arrays are resized to
	/// it.
	/// </summary>
	public static int floorMax = 5;
    public static int stageMax = floorMax * 12;
			
	public StageInfo()
	{
		open = 0;
		highScore = 0;
		// medalRank counts notices, lower is better. A new stage starts at 3 so that any clear
		// improves on it.
		medalRank = 3;
		star = 0;
		// 100000 is the "never cleared" time; any real clear is shorter and replaces it.
		clearTime = 100000.0f;
	}
}

public class ProjectZinData
{
	public PlayData playData;
	
	public ProjectZinData()
	{
		playData = new PlayData();
	}
	
	public class PlayData
	{
		public int lastStage;
		public StageInfo[] stageInfo;
		
		public PlayData()
		{
            Init();
		}
		
        static int resetCnt = 0;
		public void Init()
		{
			stageInfo = null;
			stageInfo = new StageInfo[StageInfo.stageMax];
			
			for(int i=0;i<StageInfo.stageMax;++i)
			{
				stageInfo[i] = new StageInfo();
				// The first stage of each floor (indices 0, 12, 24, ...) starts unlocked.
				if(i%12 == 0){
					stageInfo[i].open = 1;
                }
            }
		}
		
		
		public void Test()
		{
		}
	}
}


public class PlayData : MonoBehaviour
{
	private bool needToUpdateHighScore;
	private float beforeHighScore;

	string fileName = "bb18295kvcsa";
	
	private static PlayData s_Instance = null;
	public static PlayData Instance()
	{
		return s_Instance;
	}
	void OnApplicationQuit()
	{
		s_Instance = null;
	}
	
	private ProjectZinData playData = new ProjectZinData();
	private StageInfo curStageInfo = new StageInfo();
	
	void Start ()
	{
	    s_Instance = this;
		
		if(!SaveLoadHelper.ExistsFile(fileName))
		{
			SavePlayData(false);
		}
		LoadPlayData();
		
        // The per-play record counts notices from 0, unlike the saved default of 3.
        curStageInfo.medalRank = 0;
		
	}
	

    /// <summary>
    /// Resets every stage to its defaults and rebuilds each MissionAchieveRank child of the
    /// "TotalLevel" object, which must exist in the scene.
    /// </summary>
    public void ResetAndSavePlayData()
    {
        playData.playData.Init();
		
		// Serializes the current collection class and stores the XML output as a string.
		string serializedString = SaveLoadHelper.SerializeObject(typeof(ProjectZinData),playData);
		// Now we have a string of serialized data, store it using the CreateXML method.
		SaveLoadHelper.CreateXML(fileName, ref serializedString); 	


		GameObject TotalLevel = GameObject.Find("TotalLevel");
	 
		foreach (Transform tr in TotalLevel.transform)
		{
			// MissionAchieveRank 에 있는 Init 의 stageinfo 는 init 되었으므로 이제 새로 만들면 끝
			MissionAchieveRank achieveRank = tr.gameObject.GetComponent<MissionAchieveRank>();
			 
			achieveRank.ReCreateAchieveRank();
		}
	}
	
	/// <summary>
	/// Merges the current play into the saved stage, keeping the best of each field: higher score
	/// and stars, lower medal rank and time. GameData.CurrentStage is 1-based.
	/// </summary>
	public void SavePlayData(bool openNextStage)
	{
		StageInfo playerStageInfo = GetPlayStageInfo(GameData.CurrentStage);
		// 적용 시키기 전에 이전 꺼인지 비교한다. 플레이 팝업 테스트시.
	
		beforeHighScore = playerStageInfo.highScore;
		if(playerStageInfo.highScore < curStageInfo.highScore){
			playerStageInfo.highScore = curStageInfo.highScore;
			needToUpdateHighScore = true;
		}
		if(playerStageInfo.medalRank > curStageInfo.medalRank){	// 0.성공, 1.1곳 걸림, 2.2곳..
			playerStageInfo.medalRank = curStageInfo.medalRank;
		}						
		if(playerStageInfo.clearTime > curStageInfo.clearTime){
			playerStageInfo.clearTime = curStageInfo.clearTime;
		}
		if(playerStageInfo.star < curStageInfo.star)
			playerStageInfo.star = curStageInfo.star;
		    
	
		playData.playData.stageInfo[GameData.CurrentStage-1] = playerStageInfo;
		Debug.Log("current Stage------ :  " + (GameData.CurrentStage-1));
				
		if(openNextStage == true)
		{
			// The last stage (60) has no next stage to open.
			if(GameData.CurrentStage < StageInfo.stageMax)
				playData.playData.stageInfo[GameData.CurrentStage].open = 1;
		}
		
		// Serializes the current collection class and stores the XML output as a string.
		string serializedString = SaveLoadHelper.SerializeObject(typeof(ProjectZinData),playData);
		// Now we have a string of serialized data, store it using the CreateXML method.
		SaveLoadHelper.CreateXML(fileName, ref serializedString); 	
		
		
	}
	
	private void LoadPlayData()
	{
		// load XML
		string xmlData = SaveLoadHelper.LoadXML(fileName);
		// Serialize the loaded XML into the data struct
		playData= (ProjectZinData)SaveLoadHelper.DeserializeObject(typeof(ProjectZinData),xmlData);
		
		// StageInfo.stageMax 가 변경되면 StageMax+1 보다 크던지 작던지.. 우리 맞게 값을 바꿔줌.
		int stageInfoSize = playData.playData.stageInfo.Length;
		// Resizes saves made with another stageMax: truncates extra stages and fills missing ones
		// with defaults, the first stage of each new floor unlocked as in Init.
		if(stageInfoSize != StageInfo.stageMax)
		{
			if(stageInfoSize > StageInfo.stageMax)
				stageInfoSize = StageInfo.stageMax;
				
			StageInfo[] saveStageInfo = new StageInfo[StageInfo.stageMax];
			for(int i = 0 ; i < stageInfoSize ; ++i)
				saveStageInfo[i] = playData.playData.stageInfo[i];
				
			playData.playData.stageInfo = saveStageInfo;
			for(int i = stageInfoSize ; i < StageInfo.stageMax ; ++i)
			{
				playData.playData.stageInfo[i] = new StageInfo();
				if(i%12 == 0)
					playData.playData.stageInfo[i].open = 1;
			}
			
		}
		
	}
	
	public void AddNoticeCnt(){		// 하트 깎을 때
		curStageInfo.medalRank++;
	}
	
	public int GetNoticeCnt(){		// 하트 깎을 때
		return curStageInfo.medalRank;
	}
	
	public int GetMedalRank()
	{
		return GetNoticeCnt();
	}
	
	public int GetStarCnt()
	{
		return curStageInfo.star;
	}
	
	public bool NeedToUpdateHighScore()
	{
		return needToUpdateHighScore;
	}
	
	public void SetCurrentStageScore(int score)
	{
		curStageInfo.highScore = score;
	}
	
	public void SetCurrentStageClearTime(float clearTime)
	{
		curStageInfo.clearTime = clearTime;
	}
	
	public void SetStartCnt(int starCnt)
	{
		curStageInfo.star = starCnt;	
	}
	
	public float GetCurrentStageBeforeHighScore()
	{
		return beforeHighScore;
	}

	/// <summary>
	/// 1-based. A number past the end gives a fresh default that is not stored; 0 or less would
	/// index out of range.
	/// </summary>
	public StageInfo GetPlayStageInfo(int stageNum)
	{
		int starSize = playData.playData.stageInfo.Length;
        if(stageNum-1 >= starSize)
        {
            return new StageInfo();
        }
        else
        {
			return playData.playData.stageInfo[stageNum-1];
        }
	}
	
	public StageInfo GetCurrentStageInfo()
	{
		return curStageInfo;
	}
	
    public int GetFloorStarCnt(int floor)
    {
        int starCnt = 0;
        for(int i = (floor-1)*12; i < floor*12 ; i++)
        {
        	starCnt += playData.playData.stageInfo[i].star;
        }
        return starCnt;
    }

    public int GetAllStarCnt()
    {
        int starCnt = 0;
        
        for (int i = 1; i <= StageInfo.floorMax ; i++)
        {
            starCnt += GetFloorStarCnt(i);
        }
        
        // Shuriken won from the review prompt count toward the total.
        return starCnt + BagData.Instance().GetExtraShuriken();
    }
	
    public int GetFloorMax()
    {
        return StageInfo.floorMax;
    }
    
    private int GetFloorGoldMedalCnt(int floor)
    {
        int goldMedalCnt = 0;
        for(int i = (floor-1)*12; i < floor*12 ; i++)
        {
            if (0 == playData.playData.stageInfo[i].medalRank)
        	    goldMedalCnt ++;
        }
        return goldMedalCnt;
    }
    
    public int GetGoldMedalCnt()
    {
        int goldMedalCnt = 0;
        
        for (int i = 1; i <= StageInfo.floorMax ; i++)
        {
        	goldMedalCnt += GetFloorGoldMedalCnt(i);
        }
        
        return goldMedalCnt;
    }
    
    public bool IsCompleteFloor(int floor)
    {
        bool completeFloor = true;
        for(int i = (floor-1)*12; i < floor*12 ; i++)
        {
            if (0 == playData.playData.stageInfo[i].star)
            {
        	    completeFloor = false;
        	    break;
            }
        }
        return completeFloor;
    }
    
    /// <summary>
    /// Sets 90000, just under the review check's threshold, so stage 24's review prompt does not
    /// trigger again.
    /// </summary>
    public void ReInitUpdateTime(int stageNum)
    {
        playData.playData.stageInfo[stageNum-1].clearTime = 90000.0f;
    }
}
