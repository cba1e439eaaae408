/*
 * Turns a cleared stage into a result screen. CalculateProcess scores the run, hands the score,
 * clear time and star count to PlayData, adds the stage's coins to BagData, saves both, reports to
 * OpenFeintManager and builds the number displays. The displays are created in Start, so
 * CalculateProcess must run after it. Once onGuiText is set, FixedUpdate counts the shown score up
 * to the total.
 */
using UnityEngine;

[ExecuteInEditMode]
public class ResultCalculateProcess : MonoBehaviour
{
	public enum ScoreType
    {
		TIME_BONUS = 0,
		ENERGY_BONUS,
		MISSION_BONUS,
		RESULT_BONUS,
		
		SCORE_MAX,
    }	
	
	private const int AddSpeed = 6;
	/// <summary>
	/// The bonus breakdown is indexed by ScoreType, and RESULT_BONUS holds the sum of the other
	/// three.
	/// </summary>
	public int[] m_ScoreValue = new int[(int)ScoreType.SCORE_MAX];
	private int m_AddScoreValue;
	private bool onGuiText = false;
	public GUIStyle m_ScoreTextStyle = new GUIStyle();
	public GUIStyle m_TimeTextStyle = new GUIStyle();
	private Vector2 m_WidthHeight = new Vector2(300,100);
	private float m_ScorePositionY = 360;
	private float m_TimePositionY = 480;
	
	private int m_ScoreCount;
	private float m_ClearTime;
	
	private ShowNumberTexture m_CurScore;
	private ShowNumberTexture m_HighScore;
	private ShowNumberTexture m_ClearTimeScore;
	private ShowNumberTexture m_CoinScore;
	private ShowNumberTexture m_CurStageNum;
	
	void Start()
	{
		m_ScoreTextStyle.normal.textColor = Color.white;
		m_ScoreTextStyle.alignment = TextAnchor.MiddleCenter;
		m_TimeTextStyle.normal.textColor = Color.white;
		m_TimeTextStyle.alignment = TextAnchor.MiddleCenter;
		
		m_CurScore = new ShowNumberTexture();
		m_HighScore = new ShowNumberTexture();
		m_ClearTimeScore = new ShowNumberTexture();
		m_CoinScore = new ShowNumberTexture();
		m_CurStageNum = new ShowNumberTexture();
	}
	
	public void InitScore()
	{
	}
	
	public void CalculateProcess(float clearTime)
	{
		m_ClearTime = clearTime;
		// The time bonus is the unused time in hundredths plus 500, with 500 as the floor: a 60 s
		// limit and a 45.5 s clear give 1450 + 500 = 1950, and a clear at or past the limit gives
		// 500.
		m_ScoreValue[(int)ScoreType.TIME_BONUS] = (int)((MissionInfoProcess.Instance().GetMissionLimitTime()-clearTime)*100);
		if(m_ScoreValue[(int)ScoreType.TIME_BONUS] <= 0)
			m_ScoreValue[(int)ScoreType.TIME_BONUS] = 500;
		else
			m_ScoreValue[(int)ScoreType.TIME_BONUS] += 500;
		
		// The energy bonus starts at 2000 and loses 100 per notice: 3 notices give 1700, and 20 or
		// more give 0.
		m_ScoreValue[(int)ScoreType.ENERGY_BONUS] = 100*(20 - PlayData.Instance().GetNoticeCnt());
		if(m_ScoreValue[(int)ScoreType.ENERGY_BONUS] < 0)
			m_ScoreValue[(int)ScoreType.ENERGY_BONUS] = 0;
		
		m_ScoreValue[(int)ScoreType.MISSION_BONUS] = MissionInfoProcess.Instance().GetMissionScore();
		
		m_ScoreValue[(int)ScoreType.RESULT_BONUS] = m_ScoreValue[(int)ScoreType.TIME_BONUS] + 
													m_ScoreValue[(int)ScoreType.ENERGY_BONUS] + 
													m_ScoreValue[(int)ScoreType.MISSION_BONUS];
		
		PlayData.Instance().SetCurrentStageScore(m_ScoreValue[(int)ScoreType.RESULT_BONUS]);
		PlayData.Instance().SetCurrentStageClearTime(clearTime);
		// The thresholds are strict, so a total equal to goldStar3Score earns 2 stars; every clear
		// earns at least 1.
		if(m_ScoreValue[(int)ScoreType.RESULT_BONUS] > MissionInfoProcess.Instance().goldStar3Score)
			PlayData.Instance().SetStartCnt(3);
		else if(m_ScoreValue[(int)ScoreType.RESULT_BONUS] > MissionInfoProcess.Instance().goldStar2Score)
			PlayData.Instance().SetStartCnt(2);
		else
			PlayData.Instance().SetStartCnt(1);
				
		// 거는 돈 확인
		BagData.Instance().AddCoin(MissionInfoProcess.Instance().GetCoinCnt());
		
		// After stage 24, this shows a review prompt once if stage 25's clearTime is still above
		// 90000 and the prompt hasn't been shown. ReInitUpdateTime sets it to exactly 90000, so
		// the check fails on later clears.
		if(GameData.CurrentStage == 24){
			
        	StageInfo playerStageInfo = PlayData.Instance().GetPlayStageInfo(25);
			
			if(playerStageInfo.clearTime > 90000.0f && !BagData.Instance().IsAlreadyShowAskForReview()){
				PlayData.Instance().ReInitUpdateTime(25);
				MainMenuProcess.AskForReview(true);
			}
		}
		// 현재 스테이지 정보 저장..
		try
		{
			// SavePlayData(true) merges the run into the stored stage record and unlocks the next
			// stage. It must run before the high-score display below, which reads the values it
			// sets.
			PlayData.Instance().SavePlayData(true);
	        BagData.Instance().SaveBagData();
		}
		catch
		{
			PlayData.Instance().SavePlayData(true);
	        BagData.Instance().SaveBagData();
		}
        // 업적 체크하는 코드
        OpenFeintManager.ReportScore(GameData.CurrentStage, m_ScoreValue[(int)ScoreType.RESULT_BONUS]);
        CalcAchievements();
        
		if(m_HighScore != null){
			// Shows the stored high score from before this run, or this run's score when
			// SavePlayData found it to be a new record.
			int BeforeScore = (int)PlayData.Instance().GetCurrentStageBeforeHighScore();
			
			if(PlayData.Instance().NeedToUpdateHighScore())
				BeforeScore = PlayData.Instance().GetCurrentStageInfo().highScore;
			
			m_HighScore.CreateNumber((int)BeforeScore, 6);
			m_HighScore.SetNumberTransform(new Vector3(641.0f, 604.0f, 10000.0f), 1.0f);
		}
		
		onGuiText = true;
		
		// The display starts 500 below the total and climbs 6 per FixedUpdate, which takes about
		// 84 steps.
		m_AddScoreValue = m_ScoreValue[(int)ScoreType.RESULT_BONUS] - 500;
		if(m_CurScore != null){
			m_CurScore.CreateNumber((int)m_AddScoreValue, 6);
			m_CurScore.SetNumberTransform(new Vector3(488.0f, 284.73f, 10000.0f), 1.0f);
		}
		
		if(m_ClearTimeScore != null){
			// Keeps two decimals of the clear time: 45.678 s becomes 4567 and then 45.67.
			float AddClearTime = (int)(m_ClearTime*100);
			float millisecCnt = AddClearTime%100;
			AddClearTime = AddClearTime/100;
			m_ClearTimeScore.CreateNumber(AddClearTime, 6);
			m_ClearTimeScore.SetNumberTransform(new Vector3(488.0f,194.58f, 10000.0f), 0.7f);
		}
		
		if(m_CoinScore != null){
			int MyCoin = BagData.Instance().GetMyCoin();
			m_CoinScore.CreateNumber((int)BagData.Instance().GetMyCoin(), 6);
			// The coin number shifts right as its digit count grows; 1000000 or more gets no
			// transform call.
			if(MyCoin < 10000)
				m_CoinScore.SetNumberTransform(new Vector3(325f, 209f, 10000.0f), 0.7f);
			else if(MyCoin < 100000)
				m_CoinScore.SetNumberTransform(new Vector3(330f, 209f, 10000.0f), 0.7f);
			else if(MyCoin < 1000000)
				m_CoinScore.SetNumberTransform(new Vector3(342f, 209f, 10000.0f), 0.7f);
		}
		
		if(m_CurStageNum != null){
			m_CurStageNum.CreateNumber((int)GameData.CurrentStage, 6);
			m_CurStageNum.SetNumberTransform(new Vector3(257f,498f, 10000.0f), 1.0f);
		}
	}
	
	/// <summary>
	/// A Fire1 release, seen on the frame it happens, jumps the shown score straight to the total.
	/// </summary>
	void Update()
	{
		if(onGuiText && Input.GetButtonUp("Fire1"))
			m_AddScoreValue = m_ScoreValue[(int)ScoreType.RESULT_BONUS];
	}
	
	/// <summary>
	/// Moves the shown score 6 per fixed step toward the total, clamped at the end.
	/// </summary>
	void FixedUpdate()
	{
		if(onGuiText)
		{
			m_AddScoreValue += AddSpeed;
			if(m_AddScoreValue >= m_ScoreValue[(int)ScoreType.RESULT_BONUS])
				m_AddScoreValue = m_ScoreValue[(int)ScoreType.RESULT_BONUS];
			
			if(m_CurScore != null)
				m_CurScore.SetNumber((int)m_AddScoreValue);
		}
	}
	
	void CalcAchievements()
	{
		int stage = GameData.CurrentStage;
        OpenFeintManager.UnlockAchievement(ACHIEVEMENT.FIRST_STEP);
		// Progress scales with the stage number: stage 3 gives 60 for BEGGINER and 12.5 for
		// MIDDLEMAN.
		OpenFeintManager.UpdateAchievement(ACHIEVEMENT.BEGGINER, stage/5.0f*100.0f);
		OpenFeintManager.UpdateAchievement(ACHIEVEMENT.MIDDLEMAN, stage/24.0f*100.0f);		
		OpenFeintManager.UpdateAchievement(ACHIEVEMENT.MASTER, stage/55.0f*100.0f);
        
        int floorMax = PlayData.Instance().GetFloorMax();
        int[] floorStarCnt = new int[floorMax];
        int allStarCnt = 0;
        for(int i =0 ; i < floorMax ; i++)
        {
        	floorStarCnt[i] = PlayData.Instance().GetFloorStarCnt(i+1);
            allStarCnt += floorStarCnt[i];
            // 36 stars is a full floor of 12 stages at 3 stars each; the achievement is chosen by
            // offsetting from the floor index.
            if(floorStarCnt[i] >= 36)
            {
               	int acv = 4 + i;
               	OpenFeintManager.UpdateAchievement((ACHIEVEMENT)(acv), floorStarCnt[i]/36.0f*100.0f);
            }
        }
        if(allStarCnt >= 180)
        {
        	// The division here is integer, so 180 stars give 100.
        	OpenFeintManager.UpdateAchievement(ACHIEVEMENT.MASTER_OF_INFILTRATE, allStarCnt/180 * 100);
        }
		
        // Gold medals count stages whose stored medalRank is 0, and 10, 30 and 60 medals complete
        // the three achievements.
        int allGoldMedalCnt = PlayData.Instance().GetGoldMedalCnt();
        OpenFeintManager.UpdateAchievement(ACHIEVEMENT.FIRSTSTEP_OF_HIDE, allGoldMedalCnt/10.0f*100.0f);
        OpenFeintManager.UpdateAchievement(ACHIEVEMENT.PERFECT_INFILTRATE, allGoldMedalCnt/30.0f*100.0f);
        OpenFeintManager.UpdateAchievement(ACHIEVEMENT.GONE_WITH_WIND, allGoldMedalCnt/60.0f*100.0f);		
	}
	
}
