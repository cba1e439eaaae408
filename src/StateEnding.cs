/*
 * Plays the ending scroll scene. Init loads the ending level, and the first FixedUpdate after
 * loading starts a tween toward x -1630 after a 2-second delay. From then on Update lets the
 * player drag the scroll and polls a skip button that leaves through the loading state to the main
 * menu. Dragging stops the tween, and releasing restarts it with no delay.
 */
using UnityEngine;

public class StateEnding : StateBase
{
	bool m_OnceCheck = true;
	
	public float m_MoveSlideOffset = 1.5f;	
	private Vector3 m_PreSlidePos; 
	
	private bool m_OnceSlidePos = true;
	
	/// <summary>
	/// Drag range for the ending object's x; after each drag step the position is clamped back
	/// inside it.
	/// </summary>
	private float m_MinPosX = -1630;
	private float m_MaxPosX = 2745;
	
	public override void Init()
	{
		m_OnceCheck = true;
		Application.LoadLevel("ending");
	}
	
	public override void Update()
	{
		// Update waits until FixedUpdate has started the tween, since m_OnceCheck only turns false
		// there.
		if( Application.isLoadingLevel == false && m_OnceCheck == false)
		{
			MoveSlideOpening();
			GameObject markCam = GameObject.Find("markCamera");
			PickUiObject( markCam.camera, "skip");
		}
	}
	
	public override void FixedUpdate()
	{
		if( Application.isLoadingLevel == false && m_OnceCheck == true)
		{
			PlayItweenXSpeedAni("ending",  -1630.0f, 130.0f, 2.0f, iTween.EaseType.linear);
			m_OnceCheck = false;
		}
	}
	
	
	private void MoveSlideOpening()
	{
		Vector3 SlidePos = Vector3.zero;		
		// Drags are ignored while CheckMinMaxLimit reports the object outside the x range.
		if( GetSlidePosX(ref SlidePos) && !CheckMinMaxLimit())
		{
			Vector3 CurSlidePos = SlidePos;
			
			GameObject SlideMenu = GameObject.Find("ending");
			iTween.Stop(SlideMenu);
			
			if(m_OnceSlidePos == true)
			{
				m_PreSlidePos = SlidePos;
				m_OnceSlidePos = false;
			}
			
			// Wider screens scroll less per unit of slide.
			if( Screen.width > 480 )
			{
				m_MoveSlideOffset = 1.2f;
			}
			else
			{
				m_MoveSlideOffset = 1.5f;
			}
			
			// Moves opposite to the finger: a slide of +10 in x at offset 1.2 moves the object by
			// -12.
			SlideMenu.transform.Translate ( -(SlidePos - m_PreSlidePos) * m_MoveSlideOffset );
			
			// 범위 제한으로 고정
			Vector3 SlideMenuPos = SlideMenu.transform.position;
			if( SlideMenu.transform.position.x < m_MinPosX )
			{
				SlideMenu.transform.position = new Vector3(m_MinPosX, SlideMenuPos.y, SlideMenuPos.z); 
			}
			else if( SlideMenu.transform.position.x > m_MaxPosX )
			{
				SlideMenu.transform.position = new Vector3(m_MaxPosX, SlideMenuPos.y, SlideMenuPos.z);
			}
			
			m_PreSlidePos = SlidePos;
		}		
		else if(m_OnceSlidePos == false)
		{
			PlayItweenXSpeedAni("ending",  -1630.0f, 130.0f, 0.0f, iTween.EaseType.linear);
			m_OnceSlidePos = true;
		}
		
	}
	
	private bool CheckMinMaxLimit()
	{
		GameObject SlideMenu = GameObject.Find("ending");				
		if( SlideMenu.transform.position.x < m_MinPosX )
		{
			return true;
		}
		else if( SlideMenu.transform.position.x > m_MaxPosX )
		{
			return true;
		}	
		
		return false;
	}
	
	public override void OnGUI()
	{
	}
	
	public override void HandleUIEvents(string Event)
	{
		if( Event == "skip" )
		{
			Singleton<GameStateHandler>.Instance.SwitchState(GameStateHandler.GAMESTATE.GAME_STATE_LOADING);
			GameData.m_LoadingNextState = GameStateHandler.GAMESTATE.GAME_STATE_MAINMENU;
		}
	}

	public override void UnInit()
	{
		Object.Destroy(GameObject.Find( "EndingScene" ));
	}
}
