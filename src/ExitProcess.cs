/*
 * Ends a stage when a collider on layer 9 enters this trigger, or shows why the exit is still
 * closed. If MissionInfoProcess reports the door closed, the message is written into every ExText
 * of exitText, and OnTriggerExit hides it later. Otherwise ShowResult stops the timer, stores the
 * calculated result, halts the character, shows the ResultUI children and sets renderOn.
 * FixedUpdate then reveals stars, medal and new-score marker one step at a time, using StarNum and
 * deltaTime. stageInfo is only read after ShowResult has set it.
 */
using UnityEngine;
using System.Collections;

// EXIT 처리
public class ExitProcess : MonoBehaviour
{
	// 랭크에 따라 별의 갯수가 다르다.
	private int StarNum = 1;		// Star Time

	private const string MedalPath = "UI/Result/";						// About result
	
	public LeftTimeManager	leftTimeManager;							// leftTimeManager

	private float			deltaTime;									// 타이머 변수
	/// <summary>
	/// Reveal thresholds in seconds since the result began, indexed by StarNum from 1 to 5: stars 1
	/// to 3 at 0.5, 1.0 and 1.5, the medal at 2.0 and the new-score marker at 2.5.
	/// </summary>
	private float[]			m_Showtime = new float[6]{0.0f, 0.5f, 1.0f, 1.5f, 2.0f, 2.5f};
	private	bool			renderOn;									// 출력을 on/off할 변수
	
	private ResultCalculateProcess  resultCalculateProcess;				// ResultProcess의 계산 모듈
	private StageInfo               stageInfo;							// Last Map의 StageInfo
	private Transform				myTransform;						// Transform 저장용.
	/// <summary>
	/// Indexed by stageInfo.medalRank, so rank 0 loads medal_gold, 1 medal_silver and 2
	/// medal_bronze.
	/// </summary>
	private string[]				m_MedalResourceName = new string[3] {"medal_gold", "medal_silver", "medal_bronze"};
																		// Resource 이름

	public ExitText exitText;	// Exit. Text
	/// <summary>
	/// Set with showExitTextTime when the closed-door message appears, so OnTriggerExit can keep it
	/// visible for at least one second.
	/// </summary>
	private bool	 showExitText = false;
	private float    showExitTextTime = 0;

	/// <summary>
	/// Once set by the first reveal pass it is never cleared, so ads are hidden on every later
	/// FixedUpdate on that market.
	/// </summary>
	private bool checkForMobclixAds = false;


	// Timer State
	public enum TimerState
	{
		NONE,		//시작
		STAR1_TIME,	//별1
		STAR2_TIME,	//별2
		STAR3_TIME, //별3
		MEDAL_TIME, //메달
		NEW_TIME,	//신스코어
	};

	void Start()
	{
		resultCalculateProcess = GetComponent<ResultCalculateProcess>();
		
		// Falls back to the scene object named LeftTimeManager when none is assigned in the
		// inspector.
		if (!leftTimeManager)
		{
			GameObject lt_object = GameObject.Find("LeftTimeManager");
			leftTimeManager = lt_object.GetComponent<LeftTimeManager>();
		}
		myTransform = transform;
		
		Vector3 pos = myTransform.position;
		pos.y      = 0.175f;	
		myTransform.position = pos;
	}

	void OnCompleteResult()
	{
		InitTextPosition();
	}

	void InitTextPosition()
	{
	}

	void OnTriggerEnter(Collider other)
	{
		if (other.gameObject.layer != 9)
			return;

		if (MissionInfoProcess.Instance().IsOpenExitDoor() == false) {
			var errorMessage = MissionInfoProcess.Instance().MessageForWhyDontOpenExitDoor();
			foreach (ExText t in exitText.exText)
				t.SetText(errorMessage);
			exitText.ShowOn();
			showExitText = true;	
			showExitTextTime = Time.time;
			return;
		}

		// The result runs once: an enter during or after the reveal starts nothing again.
		if (renderOn || StarNum > 5)
			return;

		deltaTime = 0;
		renderOn = true;

		ShowResult();
	}

	void OnTriggerExit(Collider other)
	{
		if (other.gameObject.layer != 9)
			return;

		if (showExitText == false)
			return;

		// Example: leaving 0.3 s after the message appeared calls HideOn(0.7), so it stays up one
		// second in all; after a second or more it hides with no delay.
		float pastTime = Time.time - showExitTextTime;
		if (pastTime < 1) {
			exitText.HideOn(1.0f - pastTime);
		}
		else {
			exitText.HideOn(0);
		}
	}

	void FixedUpdate() {

		if(checkForMobclixAds)
		{
			Debug.Log (Time.time);
			if( Platform.Instance().GetMarket() == ANDROID_MARKET.GOOGLE_GLOBAL )
			{
				MobclixUserManager.HideAds();
			}

		}


		if (renderOn == false)	
			return;

		checkForMobclixAds = true;
		
		if(Camera.mainCamera && FadeInOutProcess.Instance() && FadeInOutProcess.Instance().IsFadeOutEnd())
		{
			Camera.mainCamera.far = 0.31f;
		}
		
		deltaTime += Time.deltaTime;
		
			
		// At most one step per pass, so a long frame that passes several thresholds still reveals
		// them one by one.
		if( deltaTime >= m_Showtime[StarNum]) {
			if( StarNum < 4) {
				// A star is shown only if the stage earned that many, e.g. star = 2 shows Star1
				// and Star2; StarNum still advances for the skipped one.
				if(stageInfo.star >= StarNum)
				{
					ShowStar(StarNum);
				}
			} else if( StarNum == 4) {
				ShowMedal();
			} else if( StarNum == 5) {
				if( PlayData.Instance().NeedToUpdateHighScore()) {
					GameObject result_ui = GameObject.Find("ResultUI");
					foreach( Transform curTransform in result_ui.transform)
					{
						if( curTransform.gameObject.name == "new_score")
							curTransform.gameObject.active = true;
					}
				}
			}
			++StarNum;
			
			// StarNum is 6 after the new-score step; clearing renderOn ends the reveal, and
			// OnTriggerEnter's check keeps it from restarting.
			if( StarNum > 5)
				renderOn = false;
		}
	}


	void ShowStar(int num)
	{
		GameObject result_show_info = GameObject.Find("Showinfo");
		foreach( Transform curTransform in result_show_info.transform)
		{
			if( curTransform.name == "Star"+num.ToString())
			{
				curTransform.gameObject.active = true;
				// 별 이펙트 재생.
				StarScaleTo curScaleTo = curTransform.gameObject.GetComponent<StarScaleTo>();
				if( curScaleTo) 
				{
					curScaleTo.ActionScale();	
				}
			}
		}
	}


	void ShowMedal()
	{
	    if( stageInfo.medalRank < 3) {
			GameObject Medal = null;
			GameObject result_show_info = GameObject.Find("Showinfo");
			Medal =  Instantiate(Resources.Load(MedalPath+m_MedalResourceName[stageInfo.medalRank])) as GameObject;
			Medal.transform.parent = result_show_info.transform;
			
			Medal.transform.localPosition = new Vector3(672, 217, -1.0f);
			Medal.transform.localRotation = Quaternion.identity;
			Medal.transform.eulerAngles = new Vector3(0, 180.0f, 0);
			Medal.transform.localScale = new Vector3( 0, 0, 0);
			Medal.layer = LayerMask.NameToLayer("UI");
			Hashtable param = new Hashtable();
			param.Add("x", 220.0f);
			param.Add("y", 220.0f);
			param.Add("z", 220.0f);
			param.Add("time", 0.2f);
			param.Add("easetype", iTween.EaseType.easeOutBack);
			// Grows the medal from zero scale to 220 on every axis in 0.2 s with an overshooting
			// ease.
			iTween.ScaleTo(Medal , param);
		}
	}

	void ShowResult()
	{
		if(Platform.Instance().GetMarket() == ANDROID_MARKET.GOOGLE_GLOBAL)
		{
			MobclixUserManager.HideAds();
		}

		if(FadeInOutProcess.Instance())
		{
			FadeInOutProcess.Instance().FadeOutOn();	
		}

		// 결과 UI를 보여줄때 타이머를 종료시킨다.
		leftTimeManager.StopTimer();

		// 계산하여 StageInfo에 저장하여 둔다.
		resultCalculateProcess.CalculateProcess(leftTimeManager.GetLeftTime());

		// 캐릭터 멈추게 하기.
		CharacterManager.Instance().MoveStopCharacter();
		CharacterManager.Instance().SetNinjaState(CharacterManager.NinjaState.FinishIdle);

		// Read after CalculateProcess so it holds this run's result, which FixedUpdate then uses
		// for stars and medal.
		stageInfo = PlayData.Instance().GetCurrentStageInfo();
		InitTextPosition();

		// ResultUI의 UI들을 Show한다.
		ShowExitUi(true);

		if( FlurryManager.Instance())
		{
			FlurryManager.Instance().EndTimeEvent();
		}
	}
	
	void ShowExitUi(bool show)
	{
		GameObject result_ui = GameObject.Find("ResultUI");
		foreach( Transform curTransform in result_ui.transform)
		{
			// new_score stays hidden here; FixedUpdate turns it on at step 5 only when a high
			// score needs updating.
			if( curTransform.gameObject.name != "new_score")
				curTransform.gameObject.active = true;
		}
	}
}
