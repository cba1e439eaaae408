/*
 * Runs the loading screen between states. Init loads the LoadStage level and sets a minimum wait.
 * Once the level is loaded, Update either goes straight on or, on entering a new chapter, shows
 * that chapter's floor picture and waits for a tap on nextfloor. It then asks Main to load the
 * next scene and, when Main reports it finished, switches to GameData.m_LoadingNextState.
 */
using UnityEngine;

public class StateLoading : StateBase
{
	private const string m_LogoPath = "ui/Loading/";
	private string[] m_TextureName =
	{
		"floor_01",
		"floor_02",
		"floor_03",
		"floor_04",		
	};
	
	private float m_AddLoadTime = 0.0f;
	public float m_LoadingTime = 0.1f;
	
	private bool m_LoadingScene = true;
	
	private bool m_OnceChangeTex = true;
	
	private bool m_GoNext = false;
	
	/// <summary>
	/// Static, so it survives across loading screens and the long wait happens only on the first
	/// load of each stage.
	/// </summary>
	public static int beforeStage = -1;
	
	public override void Init()
	{
		m_LoadingScene = true;
		m_OnceChangeTex = true;
		m_AddLoadTime = 0.0f;
		
		m_LoadingTime = 0.1f;
		m_GoNext = false;
		Application.LoadLevel("LoadStage");
		iTweenPath.ClearPath();
		
		// MEM_SUBJECT
		System.GC.Collect();
		
		// Sets the minimum wait. Stage 1 gets 0.1 seconds. Later stages on that market get 4.2
		// seconds on the first load of a stage and keep the 0.1 reset above on a repeat. Other
		// markets get 0.5.
		if (GameData.CurrentStage > 1){
			if (Platform.Instance().GetMarket() == ANDROID_MARKET.GOOGLE_GLOBAL) {
				if (beforeStage != GameData.CurrentStage) {
					beforeStage = GameData.CurrentStage;
					m_LoadingTime = 4.2f;
				}
			} else {
				m_LoadingTime = 0.5f;
			}
		}else{
			m_LoadingTime = 0.1f;
		}

		if (GameData.CurrentStage > 1 && Platform.Instance().GetMarket() == ANDROID_MARKET.GOOGLE_GLOBAL){
			MobclixUserManager.ShowAds();
		}
	}
	
	public override void Update()
	{
		m_AddLoadTime += Time.deltaTime;
		if( m_OnceChangeTex == true && Application.isLoadingLevel == false )
		{
			ChangeLoadingTexture();   
			m_OnceChangeTex = false;
		}
		
		// The nextfloor button appears with a scale tween only when the chapter picture was shown,
		// since otherwise m_GoNext is already true.
		if( m_GoNext == false && m_AddLoadTime >= m_LoadingTime && Application.isLoadingLevel == false 
			&& m_OnceChangeTex == false)
		{
			if( GameObject.Find("nextfloor").renderer.enabled == false)
			{
				GameObject.Find("nextfloor").renderer.enabled = true;
				PlayItweenScaleAni(GameObject.Find("nextfloor"), 1.2f, 0.5f, 0.0f, iTween.EaseType.easeOutCirc);				
			}
			
			GameObject LoadCam = GameObject.Find("LoadCamera");
			PickUiObject( LoadCam.camera, "nextfloor");
		}
		
		// LoadNextScene is called once; m_LoadingScene then moves Update to the waiting branch,
		// which resets isFinishedLoad after switching state.
		if( m_AddLoadTime >= m_LoadingTime && m_LoadingScene == true && Application.isLoadingLevel == false 
			&& m_GoNext == true)
		{
			Main.Instance().LoadNextScene();
			m_LoadingScene = false;
		}
		else if( m_AddLoadTime >= m_LoadingTime && m_LoadingScene == false && Application.isLoadingLevel == false 
			&& Main.Instance().isFinishedLoad == true )
		{	
			Singleton<GameStateHandler>.Instance.SwitchState(GameData.m_LoadingNextState);
			Main.Instance().isFinishedLoad = false;	
		}
	}
	
	/// <summary>
	/// Consumes m_bGoChapterLoad: entering stage 13 gives index 13 / 12 - 1 = 0, the first floor
	/// texture. Without the flag it sets m_GoNext and returns, skipping the tap.
	/// </summary>
	private void ChangeLoadingTexture()
	{
		int TextureNameIndex = 0;
		if(GameData.m_bGoChapterLoad == true)
		{
			TextureNameIndex = (GameData.CurrentStage / 12) - 1;
			GameData.m_bGoChapterLoad = false;
		}
		else
		{
			m_GoNext = true;
			return;
		}
		
		SetChangeTexture("LoadingPlane", (m_LogoPath + m_TextureName[TextureNameIndex]));	
		
		GameObject loadingPlane = GameObject.Find("LoadingPlane");		
		loadingPlane.transform.localScale = new Vector3(95.84098f, 69.17194f, 65.71356f);
		GameObject loadMain = GameObject.Find("loadMain");
		if( loadMain )
			loadMain.SetActiveRecursively(false);
		
	}
	
	public override void OnGUI()
	{
	}
	
	public override void HandleUIEvents(string Event)
	{	
		if( Event == "nextfloor" )
		{
			m_GoNext = true;
		}
	}

	public override void UnInit()
	{
		Object.Destroy(GameObject.Find( "Loading"));	
	}
}
