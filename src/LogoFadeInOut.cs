/*
 * Shows each logo renderer in turn, raising its alpha, holding it and lowering it again. Once all
 * logos are done it starts the game, after a rating screen on one market. On Android it also calls
 * a plugin.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class LogoFadeInOut : MonoBehaviour {
	
	public Renderer [] logoRenderer;
	public GameObject gameRating;
	
	int step = 0;
	
	public int logoStep = 0;
	
	void Start () {
		
		TextDB.Instance().TextDBInit();
       
		
		for(int i=0;i<logoRenderer.Length;i++){
			Color temp = Color.white;
			temp.a = 0;
			// The materials are shared, so this and every later alpha change reach every renderer
			// using them.
			logoRenderer[i].sharedMaterial.SetColor("_Color",temp);
		}
		
		if(Application.platform != RuntimePlatform.Android){
			return;
		}
		
		AndroidJavaClass cls_dts = new AndroidJavaClass("com.dts.DtsPlugin");
		
		if(null == cls_dts)
		{	
			Debug.Log("Plugin Error");
		}
		
		AndroidJavaObject dts_instance = cls_dts.CallStatic<AndroidJavaObject>("Instance");
	    
		if(null == cls_dts)
		{
			Debug.Log("Plugin Error");
		}
   
	    dts_instance.Call("PhoneNumber");        			
	}
	
	float time = 0;
	float safeTime = 0;
	
	float limitTime = 1.5f;
	
    public float fadeInOutSpeed = 2.0f;
	
	void FixedUpdate () {
		// logoStep only advances when FadeInProcess finishes, so each logo runs its full cycle
		// before the next one starts.
		if(logoStep<logoRenderer.Length){
			FadeInOutProcessForLogo(logoStep);
		}
		else if(step == 0){
			// Starts the game once; step 2 keeps later fixed steps from starting it again.
			step = 2;
			if(Platform.Instance().GetMarket() != ANDROID_MARKET.TSTORE){
				GameStart();
			}
			else{
				StartCoroutine(ShowGameRating());
			}
		}
	}
		
	/// <summary>
	/// Despite its name, this lowers alpha by fadeInOutSpeed*alphaStep each frame: 2 * 0.01 = 0.02,
	/// about 50 frames from 1 to 0. It then moves on to the next logo.
	/// </summary>
	IEnumerator FadeInProcess (Renderer render , float alphaStep) {
		Color color = Color.white;
		
		color.a = render.sharedMaterial.GetColor("_Color").a;
		
		while(color.a > 0){
			color.a -= fadeInOutSpeed*alphaStep;
			
			render.sharedMaterial.SetColor("_Color",color);
			
			yield return null;
		}
				
		step = 0;
		logoStep++;
				
		yield return null;
	}
	
	/// <summary>
	/// Despite its name, this raises alpha from 0 by the same 0.02 each frame until it reaches
	/// compareValue. Setting step to 1 then starts the hold.
	/// </summary>
	IEnumerator FadeOutProcess (Renderer render ,float  compareValue, float alphaStep) {
		
		Color color = Color.white;
		
		color.a = 0;
		
		while(color.a < compareValue){
			color.a += fadeInOutSpeed*alphaStep;
			
			render.sharedMaterial.SetColor("_Color",color);
			yield return null;
		}
				
		step = 1;
		
		yield return null;
	}	
	
	void FadeInOutProcessForLogo(int logoIdx){
			// Step 0 starts one fade-in; step 2 then waits until it finishes and sets step to 1.
			if(step == 0){
				StartCoroutine(FadeOutProcess(logoRenderer[logoIdx],1,0.01f));
				step = 2;
			}else if(step == 1){
				// time accumulates the fixed timestep, so a logo stays fully visible for just over
				// limitTime (1.5 s) before it fades.
				time += Time.deltaTime;
				if(time > limitTime){			
					StartCoroutine(FadeInProcess(logoRenderer[logoIdx],0.01f));	
					step = 2;
					time = 0f;
				}
			}
	}
	
	void ModuleInit(){
		TapjoyManager.Instance().TapjoyInit();	
		FlurryManager.Instance().FlurryInit();
		OpenFeintManager.Instance().OpenFeintInit();
	}
	
	void GameStart(){
		Camera.main.backgroundColor = Color.black;
		// The loading state then goes on to the opening when NtData asks for confirmation,
		// otherwise to the main menu.
		Singleton<GameStateHandler>.Instance.SwitchState(GameStateHandler.GAMESTATE.GAME_STATE_LOADING);
		
		if(NtData.Instance().IsNeedConfirm()){
			GameData.m_LoadingNextState = GameStateHandler.GAMESTATE.GAME_STATE_OPENING;
		}else{
			GameData.m_LoadingNextState = GameStateHandler.GAMESTATE.GAME_STATE_MAINMENU;
		}
		
		ModuleInit();
	}
	
	IEnumerator ShowGameRating(){
		yield return 0;
		
		gameRating.SetActiveRecursively(true);
		
		float dtime = 0;
		
		// Each pass waits at least 0.01 s but adds the frame delta, so the rating stays up for
		// about 2 s of frame time.
		while(dtime < 2.0f){
			yield return new WaitForSeconds(0.01f);
			dtime += Time.deltaTime;
		}
		
		gameRating.SetActiveRecursively(false);
		GameStart();
	}
}
