/*
 * Shows the developer info panel with a back button. Showing tweens the panel to y 100 over 4
 * seconds, and hiding moves it to y -505 over 0.1 seconds. The back button, the only object
 * polled, returns to the main menu.
 */
using UnityEngine;

public class StateDevelopInfo : StateBase
{
	private bool m_MainMenuUiAni = false;
	
	public override void Init()
	{
		ShowCurStateUi(true);
	}
	
	public override void Update()
	{
		GameObject UICam = GameObject.Find("UiCamera");
		PickUiObject( UICam.camera, "button_back");		
	}
	
	public override void OnGUI()
	{
	}
	
	public override void HandleUIEvents(string Event)
	{
		if( Event == "button_back" )
		{
			Singleton<GameStateHandler>.Instance.SwitchState(GameStateHandler.GAMESTATE.GAME_STATE_MAINMENU);
		}
	}

	public override void UnInit()
	{
		ShowCurStateUi(false);
	}
	
	private void ShowCurStateUi(bool show)
	{
		GameObject Option = GameObject.Find("OptionButton");
		SetChildNameActive("button_back", Option, show);		

		GameObject DevelopInfo = GameObject.Find("DevelopInfo");	
		SetChildActive(DevelopInfo, show);	
		
		float PlayTime = 0.0f;
		if( show == true )
		{			
			PlayItweenYMoveAni("DevelopInfo", 100.0f, 4.0f, 0,iTween.EaseType.linear);	
			PlayTime = 0.2f;
		}
		else
		{
			PlayItweenYMoveAni("DevelopInfo", -505.0f,0.1f, 0, iTween.EaseType.linear);
		}
	}
}
