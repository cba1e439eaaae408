/*
 * Runs the shop screen as one game state. Init builds the coin and star counters, selects the
 * character tab and shows any equipped item. Update polls the shop buttons each frame, ticks the
 * shared ShopStateHandler, and lets a press-and-drag spin the current character. HandleUIEvents
 * turns picked button names into tab switches or game-state changes. Tab state lives in the
 * ShopStateHandler singleton; this class keeps only the selected tab name, the two counters and
 * the drag bookkeeping. ShowCurStateUi toggles the shared UI roots for both Init and UnInit.
 */
using UnityEngine;

public class StateChangeShop : StateBase
{	
	/// <summary>
	/// Coin counter; created in Init and deleted and nulled when the UI is hidden, so
	/// UpdateCoinAndStarUI only works between Init and UnInit.
	/// </summary>
	private ShowNumberTexture m_CurCoin;
	private ShowNumberTexture m_CurStar;
	/// <summary>
	/// Name of the tab icon hidden in ShopIconUI because it is selected; null until the first tab
	/// click, so that click has nothing to restore.
	/// </summary>
	private string m_CurShopName;
	
	/// <summary>
	/// Pointer position from the previous drag frame; each rotation step uses the difference
	/// between its x and the current x.
	/// </summary>
	private Vector3 m_PreSlidePos = Vector3.zero;
	/// <summary>
	/// True when the next drag frame is the first of a press. That frame only records the position,
	/// so the character does not jump by the distance from an earlier press.
	/// </summary>
	private bool m_OncePreSlide = true;
	
	/// <summary>
	/// UI object names polled every frame; each one that is picked arrives back as the event
	/// string in HandleUIEvents.
	/// </summary>
	private string[] m_BtnAniEventName = {
		"Shop_button_play",
		"shop_character_icon",
		"shop_coin_icon",
		"shop_trap_icon",
		"item",
		"button_back",
		"free_coin",
	};
	
	/// <summary>
	/// ShowCurStateUi(true) runs first because it ends by hiding every SelectIcon child, and the
	/// character highlight is turned back on after it. The coin counter sits at y 572 and the star
	/// counter 45 units lower at 527, both at scale 0.7, then adjusted to the UI camera by
	/// RateReposition.
	/// </summary>
	public override void Init()
	{
		ShowCurStateUi(true);
				
		GameObject _MainMenuProcessUi = GameObject.Find("_MainMenuProcess");
		_MainMenuProcessUi.GetComponent<MainMenuProcess>().moveOn = true;
		Singleton<ShopStateHandler>.Instance.SwitchState(ShopStateHandler.SHOPSTATE.SHOP_STATE_CHARACTER);
		
		GameObject ShopIconUi = GameObject.Find("SelectIcon");	
		SetChildNameActive("shop_character_icon_red", ShopIconUi, true);
		
		m_CurCoin = new ShowNumberTexture();
		m_CurCoin.CreateNumber(BagData.Instance().GetMyCoin(), 6.0f);
		m_CurCoin.SetNumberLeftTransform(new Vector3(877, 572, 1000), 0.7f);
		
		GameObject UICam = GameObject.Find("UiCamera");
		GameData.RateReposition(UICam.camera, m_CurCoin.GetNumberGameObject());
		
		m_CurStar = new ShowNumberTexture();
		m_CurStar.CreateNumber(PlayData.Instance().GetAllStarCnt(), 6.0f);
		m_CurStar.SetNumberLeftTransform(new Vector3(877, 527, 1000), 0.7f);
		
		GameData.RateReposition(UICam.camera, m_CurStar.GetNumberGameObject());
		
		ShopStateItem curState = (ShopStateItem)Singleton<ShopStateHandler>.Instance.GetShopState(ShopStateHandler.SHOPSTATE.SHOP_STATE_ITEM);
		// When the bag holds a usable item, its index is stored on the item tab state and its
		// description is shown. m_bEquipItem tells ShowCurStateUi(false) to hide that same
		// description later.
		bool showItemEquip = BagData.Instance().HaveUseableItem();
		if( showItemEquip == true )
		{
			GameObject ItemDescript = GameObject.Find("EquipItem");
			curState.m_PreEquipNum = BagData.Instance().GetUseableItem();
			SetChildNameActive(curState.m_ItemName[curState.m_PreEquipNum], ItemDescript, true);
			curState.m_bEquipItem = true;
		}
		else
			curState.m_bEquipItem = false;			
	}
	
	/// <summary>
	/// Each frame polls every name in m_BtnAniEventName, advances the shop handler, and handles the
	/// character drag, which works only while the current character is open.
	/// </summary>
	public override void Update()
	{
		GameObject UICam = GameObject.Find("UiCamera");
		foreach (string ANAME in m_BtnAniEventName) 
		{
			PickUiObject( UICam.camera, ANAME);			
		}
		
		Singleton<ShopStateHandler>.Instance.Update();
		Singleton<ShopStateHandler>.Instance.FixedUpdate();
		
		GameObject MeshUICam = GameObject.Find("MeshUiCamera");
		
		ShopStateCharacter curState = (ShopStateCharacter)Singleton<ShopStateHandler>.Instance.GetShopState(ShopStateHandler.SHOPSTATE.SHOP_STATE_CHARACTER);
		if( curState.GetCurCharicOpen(curState.m_CurCharicNum) == true )
		{
			Vector3 SlidePosX = Vector3.zero;
			// The drag needs both a press on PickCharic and a readable slide position. Otherwise
			// the drag resets and the rotate flag clears.
			if( PickDownUiObject( MeshUICam.camera, "PickCharic") && GetSlidePosX(ref SlidePosX))
			{
				if(m_OncePreSlide)
				{
					m_PreSlidePos = SlidePosX;
					m_OncePreSlide = false;
				}
				else
				{			
					GameObject CurCharic = GameObject.Find(curState.m_CharicName[curState.m_CurCharicNum]);
					// Rotates by (previous x minus current x) times deltaTime times 10 degrees
					// about the up axis: previous 5 and current 3 at deltaTime 0.02 give 2 * 0.2 =
					// 0.4 degrees.
					CurCharic.transform.Rotate(Vector3.up,(m_PreSlidePos.x - SlidePosX.x) *(Time.deltaTime * 10.0f));
					// GameData.m_bCharicRotate stays true while dragging and is cleared once the
					// press ends.
					GameData.m_bCharicRotate = true;	
					m_PreSlidePos = SlidePosX;					
				}
			}
			else
			{	
				m_OncePreSlide = true;
				GameData.m_bCharicRotate = false;	
			}
		}
	}
	
	public override void OnGUI()
	{
	}
	
	public override void HandleUIEvents(string Event)
	{		
		// Play advances to the next stage. Past MAX_STAGENUM the counter is stepped back and the
		// game returns to the main menu instead of loading a mission.
		if( Event == "Shop_button_play" )
		{
			ElviTec_Network.Instance().LogOut();
			TapjoyManager.Instance().ResetQueryCheck();
			GameData.CurrentStage++;
			if( GameData.CurrentStage > GameData.MAX_STAGENUM)
			{	
				GameData.CurrentStage--;
				Singleton<GameStateHandler>.Instance.SwitchState(GameStateHandler.GAMESTATE.GAME_STATE_MAINMENU);
				// Each exit path switches the shop handler to NONE and then ticks it once more
				// inside this event.
				Singleton<ShopStateHandler>.Instance.SwitchState(ShopStateHandler.SHOPSTATE.SHOP_STATE_NONE);
				Singleton<ShopStateHandler>.Instance.Update();
				return;
			}
			
			// Stage numbers are zero-padded to two digits: stage 5 gives mission_05, stage 12
			// gives mission_12.
			if( GameData.CurrentStage < 10)
			{
				GameData.StartMissionName = "mission_0" + GameData.CurrentStage.ToString();
			}
			else if( GameData.CurrentStage >= 10)
			{
				GameData.StartMissionName = "mission_" + GameData.CurrentStage.ToString();
			}
			
			Singleton<GameStateHandler>.Instance.SwitchState(GameStateHandler.GAMESTATE.GAME_STATE_LOADING);
			Singleton<ShopStateHandler>.Instance.SwitchState(ShopStateHandler.SHOPSTATE.SHOP_STATE_NONE);
			Singleton<ShopStateHandler>.Instance.Update();
		}
		
		// Back logs out of the network, returns to chapter select and shuts the shop handler down
		// the same way as play.
		if( Event == "button_back" )
		{
			ElviTec_Network.Instance().LogOut();
			Singleton<GameStateHandler>.Instance.SwitchState(GameStateHandler.GAMESTATE.GAME_STATE_SELECTCHAPTER);
			Singleton<ShopStateHandler>.Instance.SwitchState(ShopStateHandler.SHOPSTATE.SHOP_STATE_NONE);				
			Singleton<ShopStateHandler>.Instance.Update();
			
			TapjoyManager.Instance().ResetQueryCheck();
		}
		
		// Each tab handler follows the same steps. It re-shows the previously selected tab icon,
		// hides all SelectIcon children and shows this tab's _red highlight. It then hides this
		// tab's own icon and switches the shop handler.
		if( Event == "shop_character_icon" )
		{	
			GameObject ShopIconUi = GameObject.Find("ShopIconUI");
			if( m_CurShopName != null )
				SetChildNameActive(m_CurShopName, ShopIconUi, true);
			
			GameObject CurSelectIcon = GameObject.Find("SelectIcon");
			SetChildActive(CurSelectIcon, false);
			SetChildNameActive( "shop_character_icon_red", CurSelectIcon, true);
			
			m_CurShopName = Event;		
			
			SetChildNameActive(m_CurShopName, ShopIconUi, false);
			
			
			Singleton<ShopStateHandler>.Instance.SwitchState(ShopStateHandler.SHOPSTATE.SHOP_STATE_CHARACTER);
		}
		
		if( Event == "item" )
		{
			GameObject ShopIconUi = GameObject.Find("ShopIconUI");

			
			if( m_CurShopName != null )
				SetChildNameActive(m_CurShopName, ShopIconUi, true);
			
			GameObject CurSelectIcon = GameObject.Find("SelectIcon");
			SetChildActive(CurSelectIcon, false);
			SetChildNameActive( "item_red", CurSelectIcon, true);
			
			m_CurShopName = Event;		
			
			SetChildNameActive(m_CurShopName, ShopIconUi, false);
			
			Singleton<ShopStateHandler>.Instance.SwitchState(ShopStateHandler.SHOPSTATE.SHOP_STATE_ITEM);
		}
		
		if( Event == "shop_coin_icon" )
		{
			GameObject ShopIconUi = GameObject.Find("ShopIconUI");
			if( m_CurShopName != null )
				SetChildNameActive(m_CurShopName, ShopIconUi, true);
			
			GameObject CurSelectIcon = GameObject.Find("SelectIcon");
			SetChildActive(CurSelectIcon, false);
			SetChildNameActive( "shop_coin_icon_red", CurSelectIcon, true);
			
			m_CurShopName = Event;		
			
			SetChildNameActive(m_CurShopName, ShopIconUi, false);
			
			Singleton<ShopStateHandler>.Instance.SwitchState(ShopStateHandler.SHOPSTATE.SHOP_STATE_COIN);
		}
		
		if( Event == "shop_trap_icon" )
		{
			GameObject ShopIconUi = GameObject.Find("ShopIconUI");
			if( m_CurShopName != null )
				SetChildNameActive(m_CurShopName, ShopIconUi, true);
	
			GameObject CurSelectIcon = GameObject.Find("SelectIcon");
			SetChildActive(CurSelectIcon, false);
			SetChildNameActive( "shop_trap_icon_red", CurSelectIcon, true);
			
			m_CurShopName = Event;		
			
			SetChildNameActive(m_CurShopName, ShopIconUi, false);
			
			// The trap icon opens the STAR shop state.
			Singleton<ShopStateHandler>.Instance.SwitchState(ShopStateHandler.SHOPSTATE.SHOP_STATE_STAR);
		}
		
		// Opens the offer wall and requests the point balance.
		if( Event == "free_coin")
		{
			TapjoyManager.Instance().ShowOfferWall();
			TapjoyManager.Instance().GetTapPoint();
			
			Debug.Log("clicked free coin");
		}
	}
	
	/// <summary>
	/// Hides the shop UI, then sets each open character's rotation back to 0, 180, 0, undoing any
	/// spin from dragging in Update.
	/// </summary>
	public override void UnInit()
	{
		ShowCurStateUi(false);
		
		ShopStateCharacter curState = (ShopStateCharacter)Singleton<ShopStateHandler>.Instance.GetShopState(ShopStateHandler.SHOPSTATE.SHOP_STATE_CHARACTER);
		for( int Char = 0; Char < curState.m_MaxCharicNum; Char++)
		{
			if( curState.GetCurCharicOpen(Char) == true )
			{				
				GameObject FieldNinjaCharic = GameObject.Find("NinjaCharic");
				GameObject CharicName = GetChildNameObject(curState.m_CharicName[Char], FieldNinjaCharic);
				// Characters not found under NinjaCharic are skipped.
				if( CharicName != null )
					CharicName.transform.eulerAngles = new Vector3(0, 180.0f, 0);
			}
		}		
	}
	
	/// <summary>
	/// Shows or hides the shop's shared UI roots and the current character; Init calls it with true
	/// and UnInit with false.
	/// </summary>
	private void ShowCurStateUi(bool show)
	{
		ShopStateCharacter curState = (ShopStateCharacter)Singleton<ShopStateHandler>.Instance.GetShopState(ShopStateHandler.SHOPSTATE.SHOP_STATE_CHARACTER);
				
		// Ninja Character Show...
		GameObject FieldNinjaCharic = GameObject.Find("NinjaCharic");
		SetChildNameActive(curState.m_CharicName[curState.m_CurCharicNum], FieldNinjaCharic, show);
		
		GameObject ChangeCharic = GameObject.Find("ChangeCharic");
		SetChildActive(ChangeCharic, show);
		
		GameObject ShopBaseUi = GameObject.Find("ShopBaseUI");	
		SetChildActive(ShopBaseUi, show);
			
		GameObject ShopIconUi = GameObject.Find("ShopIconUI");	
		SetChildActive(ShopIconUi, show);	
				
		if( show == false )
		{
			GameObject ShopIconUic = GameObject.Find("ShopIconUI");	
			// GameObject.Find only returns active objects, so SelectIcon is re-enabled here so the
			// lookup at the end of this method can still find it.
			SetChildNameActive("SelectIcon", ShopIconUic, true);
			
			GameObject CharicNameUi = GameObject.Find("SelectCharicUI");
			SetChildNameActive("CharicLock", CharicNameUi, show);
			
			// The counters are deleted and nulled, so a second hide leaves them alone and the next
			// Init builds new ones.
			if( m_CurCoin != null)
			{
				m_CurCoin.DelNumber();
				m_CurCoin = null;
			}
			
			if( m_CurStar != null)
			{
				m_CurStar.DelNumber();
				m_CurStar = null;
			}
			
			ShopStateItem curState1 = (ShopStateItem)Singleton<ShopStateHandler>.Instance.GetShopState(ShopStateHandler.SHOPSTATE.SHOP_STATE_ITEM);
			if( curState1.m_bEquipItem == true )
			{		
				GameObject ItemDescript = GameObject.Find("EquipItem");
				SetChildNameActive(curState1.m_ItemName[curState1.m_PreEquipNum], ItemDescript, false);
			}
			
			ShopStateCharacter curState2 = (ShopStateCharacter)Singleton<ShopStateHandler>.Instance.GetShopState(ShopStateHandler.SHOPSTATE.SHOP_STATE_CHARACTER);					
			GameObject CharicName = GameObject.Find("CharicName");
			SetChildNameActive( curState2.m_IconName[curState2.m_CurCharicNum] + "_main", CharicName, show);			
		}
		else
		{
			// Entering from the in-game shop button hides back and leaves play; any other entry
			// hides play and leaves back.
			if( Singleton<GameStateHandler>.Instance.m_FromInGameGoState == GameStateHandler.GAMESTATE.GAME_STATE_CHANGESHOP )
			{
				SetChildNameActive("button_back", ShopBaseUi, false);
			}
			else
			{
				SetChildNameActive("Shop_button_play", ShopBaseUi, false);
			}
			
			// Starts a connection only if the network singleton reports none.
			if( ElviTec_Network.Instance().IsConnectSever() == false )
			{
				ElviTec_Network.Instance().ConnectAndAsk();
			}			
		}

		// Every tab highlight is hidden on both show and hide; Init turns the character one back
		// on afterwards.
		GameObject AllIconShop = GameObject.Find("SelectIcon");
		SetChildActive(AllIconShop, false);
	}
	
	/// <summary>
	/// Refreshes both counters from the bag coin total and the star total and repositions them at
	/// scale 1.0 rather than Init's 0.7. Init must have run first so the counters exist.
	/// </summary>
	public void UpdateCoinAndStarUI()
	{
		GameObject UICam = GameObject.Find("UiCamera");
		m_CurCoin.SetNumber(BagData.Instance().GetMyCoin());
		m_CurCoin.SetNumberLeftTransform(new Vector3(877, 572, 1000), 1.0f);
		GameData.RateReposition(UICam.camera, m_CurCoin.GetNumberGameObject());
		
		m_CurStar.SetNumber(PlayData.Instance().GetAllStarCnt());
		m_CurStar.SetNumberLeftTransform(new Vector3(877, 527, 1000), 1.0f);	
		GameData.RateReposition(UICam.camera, m_CurStar.GetNumberGameObject());
	}
}
