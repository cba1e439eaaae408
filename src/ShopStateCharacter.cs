/*
 * Runs the character page of the shop, where the player steps through three characters, sees each
 * one's lock, icon, name and local price, and buys or equips them. Init places the saved character
 * and builds the price number, Update reads the arrow and button taps, and HandleUIEvents opens a
 * purchase dialog or equips. m_CurCharicNum (character on screen), m_SelectCharicNum (equipped)
 * and buyCharacterValue (dialog target) are shared by these methods and decide which of buy or
 * equip is shown. BuyCharacter is meant to run after the dialog and needs buyCharacterValue to be
 * set by an earlier "shop_buy" event.
 */
using UnityEngine;

public class ShopStateCharacter : StateBase {

	bool			m_MainMenuUiAni = false;			
	/// <summary>
	/// Slot count for the forward wrap in SwitchCharacter; m_CharicName, m_IconName and both price
	/// arrays must hold at least this many entries.
	/// </summary>
	public int		m_MaxCharicNum = 3;
	/// <summary>
	/// Index of the character on screen, which indexes every per-character array here.
	/// </summary>
	public int		m_CurCharicNum = 0;
	/// <summary>
	/// Index of the equipped character; showBuyOrSelectButton hides both buttons while the
	/// on-screen character equals it.
	/// </summary>
	int				m_SelectCharicNum = 0;
	
	/// <summary>
	/// Character shown before the last switch, so its model and icons can be hidden.
	/// </summary>
	int				m_PreCharicNum = 0;
	int				m_CharicNum = 0;
	
	/// <summary>
	/// Price number object; created in Init, deleted and set to null in UnInit.
	/// </summary>
	ShowNumberTexture	m_CharicCash;
	
	/// <summary>
	/// Frame of the last arrow switch, used by Update to skip input right after it.
	/// </summary>
	int frameCnt;
	/// <summary>
	/// Character chosen in the purchase dialog; -1 means none is pending.
	/// </summary>
	int buyCharacterValue = -1;
	string			m_DogMeshName = "dog";
	string			m_DogMatPathName = "Materials/characterAll";
	string			m_SnakeMeshName = "Snake_Mesh_Select";
	string			m_SnakeMatPathName = "Ninja/Materials/snake-Standard_4";
	string			m_HideMatPathName = "Ninja/Materials/HideCharacter";
	
	public string[] m_CharicName = new string[] { "NinjaZin" , "DogNinja" , "SnakeNinja"};
	public string[] m_IconName = new string[] { "ZinIcon","AkiraIcon" , "SnakeIcon" };
	public string m_LockIconName = "SilhouetteIcon";
	
	string[] m_BtnAniEventName = new string[]{ "PreItemTypeCube",
												"NextItemTypeCube", 
												"shop_buy" };		
	/// <summary>
	/// Prices by character index; index 0 is free, so BuyCharacter has no case for it.
	/// </summary>
	public float[] m_CharicDollar = new float[]{ 0f, 2.99f, 1.99f};
	public int[] m_CharicWon = new int[]{ 0, 3000, 2000};
	
	public override void Init()
	{
		// SetCharacter reads m_CurCharicNum before it overwrites it, so the icons of whatever was
		// on screen are hidden first.
		SetCharacter( InAppData.Instance().GetCurrentCharacter() );
		ShowCurStateUi( true );
		
		m_CharicCash = new ShowNumberTexture();
		// Create builds the number at its place for the currency and Change then writes the value;
		// ShowCharicDollor needs the object to exist.
		CreateCashByCurrency( m_CurCharicNum );
		ChangeCashByCurrency( m_CurCharicNum );
		ShowCharicDollor();
	}

	public override void Update()
	{
		// After a switch at frame 100, frame 101 gives 1 and returns, and input resumes at frame
		// 102, so a single tap can't step twice.
		if( Time.frameCount - frameCnt < 2 )
			return;	
		
		GameObject UiCamera = GameObject.Find( "UiCamera" );
		
		if( !GameData.m_bCharicRotate )
		{
			// Arrows are ignored while GameData.m_bCharicRotate is set.
			if( NoAniPickUiObject( UiCamera.camera , "PreItemTypeCube" ) )
			{
				frameCnt = Time.frameCount;
				SwitchCharacter( -1);
			}
			
			if( NoAniPickUiObject( UiCamera.camera , "NextItemTypeCube" ) )
			{
				frameCnt = Time.frameCount;
				SwitchCharacter( 1 );
			}
		}
		
		PickUiObject( UiCamera.camera , "shop_buy" );
		PickUiObject( UiCamera.camera , "shop_equip" );
		
	}
	
	public bool GetCurCharicOpen( int Num )
	{
		bool bOpen = true;
		if( Num == 1 )
		{
			bOpen = InAppData.Instance().IsOpenDogCharacter();
		}
		else if( Num == 2)
		{
			bOpen = InAppData.Instance().IsOpenSolidCharacter();
		}
		
		return bOpen;
	}
	
	/// <summary>
	/// Jumps straight to a character with no animation, making it both on-screen and equipped, so
	/// showBuyOrSelectButton then hides both buttons.
	/// </summary>
	void SetCharacter( int index )
	{
		GameObject icon = GameObject.Find( "CharicIcon" );
		SetChildNameActive( m_IconName[m_CurCharicNum] , icon , false );
		
		GameObject icon2 = GameObject.Find( "CharicName" );
		SetChildNameActive( m_IconName[m_CurCharicNum] , icon2 , false );
		SetChildNameActive( m_IconName[m_CurCharicNum]+"_main" , icon2 , false );
		
		m_PreCharicNum = index;
		m_CurCharicNum = index;
		m_SelectCharicNum = index;
		
		GameObject inst = GameObject.Find( "NinjaCharic" );
		for( int i = 0; i < m_MaxCharicNum; i++ )
		{
			if( index == i )
				SetChildNameActive( m_CharicName[index] , inst , true );
			else
				SetChildNameActive( m_CharicName[i] , inst , false );
		}
		
		// Index 0 needs no material swap and never shows the lock.
		if( index > 0 )
		{
			SwitchMaterial();	
		}
		else
		{
			GameObject Lock = GameObject.Find( "SelectCharicUI" );
			SetChildNameActive( "CharicLock", Lock , false );
		}
		showBuyOrSelectButton();
	}
	
	/// <summary>
	/// Steps one character either way and wraps, e.g. 2 forward gives 3, past the last slot, so 0,
	/// and 0 back gives -1, so 2.
	/// </summary>
	void SwitchCharacter( int add )
	{
		m_PreCharicNum = m_CurCharicNum;
		
		if( add > 0 )
		{
			m_CurCharicNum++;
			if( m_CurCharicNum > m_MaxCharicNum-1 )
				m_CurCharicNum = 0;
		}
		else
		{
			m_CurCharicNum--;
			if( m_CurCharicNum < 0 )
				m_CurCharicNum = 2;
			
		}
		
		// The outgoing model's rotation is reset to 180 degrees on Y only when that character is
		// owned.
		if( GetCurCharicOpen( m_PreCharicNum ) )
		{
			GameObject preObject = GameObject.Find(m_CharicName[m_PreCharicNum]);

			if( preObject != null )
			{
				preObject.transform.eulerAngles = new Vector3( 0, 180, 0 );
			}
		}
		
		GameObject inst = GameObject.Find( "NinjaCharic" );
		SetChildNameActive( m_CharicName[m_PreCharicNum] , inst, false );
		SetChildNameActive( m_CharicName[m_CurCharicNum] , inst , true );
		
		GameObject icon = GameObject.Find( "CharicIcon" );
		SetChildNameActive( m_LockIconName, icon , false );
		SetChildNameActive( m_IconName[m_PreCharicNum] , icon , false );
		// A locked character shows the silhouette icon in place of its own, while its name is
		// shown either way.
		if( GetCurCharicOpen( m_CurCharicNum ) )
			SetChildNameActive( m_IconName[m_CurCharicNum] , icon , true );
		else
			SetChildNameActive( m_LockIconName, icon , true );
		
		GameObject iconName = GameObject.Find( "CharicName" );
		SetChildNameActive( m_IconName[m_PreCharicNum] , iconName , false );
		SetChildNameActive( m_IconName[m_CurCharicNum] , iconName , true );
		SetChildNameActive( m_IconName[m_PreCharicNum]+"_main" , iconName , false );
		SetChildNameActive( m_IconName[m_CurCharicNum]+"_main" , iconName , true );
		
		if( m_CurCharicNum > 0 )
		{
			SwitchMaterial();	
		}
		else
		{
			GameObject Lock = GameObject.Find( "SelectCharicUI" );
			SetChildNameActive( "CharicLock", Lock , false );
		}
		
		ChangeCashByCurrency( m_CurCharicNum );
		ShowCharicDollor();
		
		showBuyOrSelectButton();
	}

	/// <summary>
	/// Gives the on-screen model its real material when owned, or the hidden-character material
	/// when locked, and turns the lock overlay on only when locked. Callers run it only for index 1
	/// or 2, the only cases that set a mesh name.
	/// </summary>
	void SwitchMaterial()
	{
		bool bOpen = true;
		// The path starts as the hidden material and is replaced only in the owned branch.
		string strMaterialpath = m_HideMatPathName;
		string strCharicMeshName = string.Empty;
		switch(m_CurCharicNum)
		{
		case 1:
			bOpen = InAppData.Instance().IsOpenDogCharacter();
			strCharicMeshName = m_DogMeshName;
			if(bOpen)
				strMaterialpath = m_DogMatPathName;
			break;
		case 2:
			bOpen = InAppData.Instance().IsOpenSolidCharacter();
			strCharicMeshName = m_SnakeMeshName;
			if(bOpen)
				strMaterialpath = m_SnakeMatPathName;
			break;
		}
			
		GameObject kunai = GameObject.Find( strCharicMeshName );
		// If the model isn't found, neither the material nor the lock overlay changes.
		if( kunai != null )
		{
			kunai.renderer.material = Resources.Load(strMaterialpath) as Material;
			
			GameObject Lock = GameObject.Find( "SelectCharicUI" );
			SetChildNameActive( "CharicLock", Lock , !bOpen );
		}
	}
	
	/// <summary>
	/// Toggles the price with ownership: for a free or owned character the number goes to depth 0
	/// and the "dollar" child is hidden; otherwise it goes back to depth 1000, where
	/// CreateCashByCurrency first put it, and the child is shown.
	/// </summary>
	public void ShowCharicDollor()
	{	
		bool bOpen = true;
		switch(m_CurCharicNum)
		{
		case 1:
			bOpen = InAppData.Instance().IsOpenDogCharacter();
			break;
		case 2:
			bOpen = InAppData.Instance().IsOpenSolidCharacter();
			break;
		}
		// Index 0 stands for the free character, so it takes this branch without an ownership
		// check.
		if( m_CurCharicNum == 0 || bOpen == true )
		{
			Vector3 posFloat = m_CharicCash.GetNumberGameObject().transform.position;
			m_CharicCash.SetNumberTransform(new Vector3( posFloat.x, posFloat.y, 0 ), 1.0f);
			
			GameObject UiCamera = GameObject.Find( "UiCamera" );
			
			GameObject inst = GameObject.Find( "CharicBase" );
			SetChildNameActive( "dollar" , inst , false );
		}
		else
		{
			Vector3 posFloat = m_CharicCash.GetNumberGameObject().transform.position;
			m_CharicCash.SetNumberTransform(new Vector3( posFloat.x, posFloat.y, 1000 ), 1.0f);
			
			GameObject UiCamera = GameObject.Find( "UiCamera" );
			
			GameObject inst = GameObject.Find( "CharicBase" );
			SetChildNameActive( "dollar" , inst , true );
		}	
	}

	public override void OnGUI()
	{
		
	}
	
	public override void HandleUIEvents(string Event)
	{
		if(Event=="shop_buy")
		{
			// An owned character gets no dialog; only buyCharacterValue marks what the later
			// BuyCharacter call unlocks.
			if(GetCurCharicOpen(m_CurCharicNum) == false)
			{
				buyCharacterValue = m_CurCharicNum;
				// The text id is 512 plus the character index, so the string table must keep those
				// ids in character order.
				string msgItem = TextDB.Instance().GetString(512 + m_CurCharicNum);    //get the char name
				
				string msgContent = TextDB.Instance().GetString(421);
				CURRENCY currency = Platform.Instance().GetCurrency();
				// For any other currency the message is left unformatted, with its placeholders
				// still in it.
				if(currency == CURRENCY.DOLLAR)
				{
					string price = m_CharicDollar[m_CurCharicNum] + " " + TextDB.Instance().GetString(801);
					msgContent = string.Format( msgContent , price, msgItem );
				}
				else if(currency == CURRENCY.WON)
				{
					string price = m_CharicWon[m_CurCharicNum] + " " + TextDB.Instance().GetString(800);
					msgContent = string.Format( msgContent , price, msgItem );
				}
				
				string buttonLabels = TextDB.Instance().GetString(422);
				string btnCancel = TextDB.Instance().GetString(401);
				// The Google markets use the EtceteraAndroid alert; other Android builds call
				// ShowAlert on a Java plugin singleton with an extra title argument.
				if(Platform.Instance().GetMarket() == ANDROID_MARKET.GOOGLE_KOREAN || Platform.Instance().GetMarket() == ANDROID_MARKET.GOOGLE_GLOBAL)
				{				
					EtceteraAndroid.showAlert( string.Empty, msgContent, buttonLabels, btnCancel);
				}
				else if( Application.platform == RuntimePlatform.Android )
				{
					string title = TextDB.Instance().GetString(280);
					AndroidJavaClass pluginClass = new AndroidJavaClass("com.ralmedex.RalmedexPlugin");
					AndroidJavaObject pluginInstance = pluginClass.CallStatic<AndroidJavaObject>("Instance");
					pluginInstance.Call( "ShowAlert", new object[] { string.Empty, msgContent, buttonLabels, btnCancel , " " + title } );
				}
				
				// On Android a server connection is started if there isn't one.
				if( Application.platform == RuntimePlatform.Android )
				{
					if( !ElviTec_Network.Instance().IsConnectSever() )
						ElviTec_Network.Instance().ConnectAndAsk();
				}
			}
				
		}
		else if(Event=="shop_equip")
		{
			SelectCharacter();
		}
		
	}
	
	public override void UnInit()
	{
		// Putting the saved character back undoes any browsing, so the next visit opens on the
		// equipped one.
		SetCharacter( InAppData.Instance().GetCurrentCharacter() );
		ShowCurStateUi( false );
		
		GameObject icon = GameObject.Find( "CharicIcon" );
		SetChildNameActive( m_LockIconName, icon , false );
		
		GameObject iconName = GameObject.Find( "CharicName" );
		// ShowCurStateUi(false) doesn't touch the name, and this keeps the equipped character's
		// "_main" name shown after the page closes.
		SetChildNameActive( m_IconName[m_CurCharicNum]+ "_main" , iconName , true );
		
		if( m_CharicCash != null)
		{
			m_CharicCash.DelNumber();
			m_CharicCash = null;
		}
	}
	
	
	/// <summary>
	/// Shows or hides the page's base and the current icon. On close, the buy button is shown again
	/// and equip hidden so the next page starts from that layout.
	/// </summary>
	void ShowCurStateUi( bool show )
	{
		GameObject inst = GameObject.Find( "CharicBase" );
		SetChildActive( inst , show );
		
		GameObject icon = GameObject.Find( "CharicIcon" );
		SetChildNameActive( m_IconName[m_CurCharicNum], icon , show );
		
		if( show )
		{
			GameObject iconName = GameObject.Find( "CharicName" );
			SetChildNameActive( m_IconName[m_CurCharicNum], iconName , show );
			SetChildNameActive( m_IconName[m_CurCharicNum]+"_main" , iconName , show );
		}
		else
		{
			GameObject shopBase = GameObject.Find( "ShopBaseUI" );
			SetChildNameActive( "shop_buy" , shopBase , true );
			SetChildNameActive( "shop_equip" , shopBase , false );
		}
		
		
	}
	
	/// <summary>
	/// Finishes the pending dialog purchase and clears the target to -1; with no pending target the
	/// switch below matches no case and only the save and refresh run.
	/// </summary>
	public void BuyCharacter()
	{
		BuyCharacter(buyCharacterValue);
		buyCharacterValue = -1;
	}
	/// <summary>
	/// Unlocks and saves in any state, but the screen is refreshed only while both the game state
	/// and the shop page are on character purchase.
	/// </summary>
	public void BuyCharacter( int buyCharacter)
	{
		switch(buyCharacter)
		{
		case 1:  FlurryManager.Instance().LogEvent( "Buy Character : Akita", false );
			InAppData.Instance().OpenDogCharacter(true);
			break;
		case 2:  FlurryManager.Instance().LogEvent( "Buy Character : Kaya", false );
			InAppData.Instance().OpenSolidCharacter(true);
			break;
		}				
		InAppData.Instance().SaveInAppData();
		if (Singleton<GameStateHandler>.Instance.CurrentStateIndex == GameStateHandler.GAMESTATE.GAME_STATE_CHANGESHOP && Singleton<ShopStateHandler>.Instance.CurrentStateIndex == ShopStateHandler.SHOPSTATE.SHOP_STATE_CHARACTER)
		{
			// SwitchMaterial works on m_CurCharicNum, so if the player has moved to another locked
			// character it reapplies that one's look.
			SwitchMaterial();
			
			GameObject icon = GameObject.Find( "CharicIcon" );
			// A purchase can finish after the player has moved to another character, so the lock,
			// the icon and the buy and equip buttons only change if the bought one is on screen.
			if( m_CurCharicNum == buyCharacter )
			{
				SetChildNameActive( m_LockIconName, icon , false );
				SetChildNameActive( m_IconName[buyCharacter] , icon , true );
			}
			
			GameObject inst = GameObject.Find( "ShopBaseUI" );
			if( m_CurCharicNum == buyCharacter )
			{
				SetChildNameActive( "shop_buy", inst , false );
				SetChildNameActive( "shop_equip", inst , true );
			}
			
			ShowCharicDollor();
		}
	}
	
	/// <summary>
	/// Same character as equipped: no button; owned: equip; locked: buy.
	/// </summary>
	public void showBuyOrSelectButton()
	{
		GameObject shopBase = GameObject.Find( "ShopBaseUI" );
		if(m_CurCharicNum == m_SelectCharicNum)
		{
			SetChildNameActive( "shop_buy" , shopBase , false );
			SetChildNameActive( "shop_equip" , shopBase , false );
		}
		else
		{
			bool isOpenCharic = GetCurCharicOpen(m_CurCharicNum);
			if(isOpenCharic == true)
			{
				SetChildNameActive( "shop_buy" , shopBase , false );
				SetChildNameActive( "shop_equip" , shopBase , true );
			}
			else
			{
				SetChildNameActive( "shop_buy" , shopBase , true );
				SetChildNameActive( "shop_equip" , shopBase , false );
			}
		}	
	}
	
	/// <summary>
	/// Makes the on-screen character the equipped one, hides both buttons since the two now match,
	/// and saves the choice.
	/// </summary>
	public void SelectCharacter()
	{
		m_SelectCharicNum = m_CurCharicNum;
		
		GameObject shopBase = GameObject.Find( "ShopBaseUI" );
		SetChildNameActive( "shop_buy" , shopBase , false );
		SetChildNameActive( "shop_equip" , shopBase , false );
		switch(m_SelectCharicNum)
		{
		case 0: InAppData.Instance().ChooseZinCharacter();
			break;
		case 1: InAppData.Instance().ChooseDogCharacter();
			break;
		case 2: InAppData.Instance().ChooseSolidCharacter();
			break;
		}				
		InAppData.Instance().SaveInAppData();	
	}
	#region setCash
	
	/// <summary>
	/// Builds the price number for the platform currency at a fixed spot scaled by
	/// GameData.RateReposition; the won layout also moves the "dollar" child to x 438. For another
	/// currency nothing is created.
	/// </summary>
	public void CreateCashByCurrency(int CurrentIndex)
	{
		CURRENCY currency = Platform.Instance().GetCurrency();
		if(currency == CURRENCY.DOLLAR)
		{
			GameObject UiCamera = GameObject.Find( "UiCamera" );
			// Both currencies start at depth 1000 and scale 0.7.
			m_CharicCash.CreateFloatNumber( m_CharicDollar[CurrentIndex], 6 );
			m_CharicCash.SetNumberTransform(new Vector3( 255f, 246.8f, 1000 ), 0.7f);
			GameData.RateReposition( UiCamera.camera, m_CharicCash.GetNumberGameObject() );
		}
		else if(currency == CURRENCY.WON)
		{
			GameObject UiCamera = GameObject.Find( "UiCamera" );
			m_CharicCash.CreateNumber( m_CharicWon[CurrentIndex], 6 );
			m_CharicCash.SetNumberTransform(new Vector3( 222f, 246.8f, 1000 ), 0.7f);
			GameData.RateReposition( UiCamera.camera, m_CharicCash.GetNumberGameObject() );
			
			GameObject inst = GameObject.Find( "CharicBase" );
			foreach( Transform obj in inst.transform )
			{
				if( obj.name == "dollar" )
				{
					Vector3 posTrans = obj.localPosition;
					obj.localPosition = new Vector3 (438, posTrans.y, posTrans.z);
					GameData.RateReposition( UiCamera.camera, obj.gameObject );
				}
			}
		}
		
	}
	
	/// <summary>
	/// Changes only the shown value of the number CreateCashByCurrency built.
	/// </summary>
	public void ChangeCashByCurrency(int CurrentIndex)
	{
		CURRENCY currency = Platform.Instance().GetCurrency();
		if(currency == CURRENCY.DOLLAR)
		{
			m_CharicCash.SetFloatNumber( m_CharicDollar[CurrentIndex] );
		}
		else if(currency == CURRENCY.WON)
		{
			m_CharicCash.SetNumber( m_CharicWon[CurrentIndex] );
		}	
	}
	#endregion
	
	
	/// <summary>
	/// Product ids start with the first paid character, so on-screen index 1 asks for id 0 and
	/// index 2 for id 1.
	/// </summary>
	public void RealPurchase()
	{		
		string exchageID =  IAP.Instance().GetPurchaseCharacterId(m_CurCharicNum-1);
		
		IAP.SetForeverItem();
		Debug.Log("SetForeverItem----------");
		IAP.PurchaseProduct(exchageID, 1);
	}
}
