/*
 * Runs the coin page of the shop: five paid coin packs plus a sixth slot that links to Tapjoy free
 * coins. Two number objects show the coin amount and the local price of the current pack; the
 * arrows change m_CurCoinNum, which every table lookup shares. The buy button opens a purchase
 * dialog and stores the pack's coin amount in buyCoinValue, and BuyCoins later credits that amount
 * and refreshes the shop's coin display.
 */
using UnityEngine;

public class ShopStateCoin : StateBase {

	bool			m_MainMenuUiAni = false;			
	/// <summary>
	/// Six slots against five price entries: slot 5 is the Tapjoy slot and has no pack.
	/// </summary>
	public int		m_MaxCoinNum = 6;
	public int		m_CurCoinNum = 0;
	int				m_PreCoinNum = 0;
	
	/// <summary>
	/// Coin amounts per pack, not names; these numbers are credited by BuyCoins.
	/// </summary>
	public int[] 	m_CoinName = new int[]{ 30000, 12500, 6000, 2200, 1000 };
	public float[]	m_CoinDollarCash = new float[]{ 19.99f, 9.99f, 4.99f, 1.99f, 0.99f };
	public int[]	m_CoinWonCash = new int[]{ 20000, 10000, 5000, 2000, 1000 };
	
	/// <summary>
	/// Shows the coin amount of the current pack.
	/// </summary>
	ShowNumberTexture	m_CoinDollar;
	/// <summary>
	/// Shows the pack's price in the platform currency.
	/// </summary>
	ShowNumberTexture	m_CoinCashTex;
	
	float m_AddPicktime = 0f;
	int frameCnt;
	/// <summary>
	/// Coin amount, not index, awaiting BuyCoins; 0 after a purchase.
	/// </summary>
	int buyCoinValue;
	string[] m_BtnAniEventName = new string[]{ "shop_buy",
												"getCoin"};		
	public override void Init()
	{
		ShowCurStateUi( true );
		
		// Slot 5 has no table entry, so the numbers are built from pack 4 and then hidden by
		// ShowTapjoinCoin.
		int CurrentIndex = m_CurCoinNum;
	
		if( m_CurCoinNum == 5 )
			CurrentIndex--;
		
		m_CoinDollar = new ShowNumberTexture();
		m_CoinDollar.CreateNumber(m_CoinName[CurrentIndex] , 6);
		m_CoinDollar.SetNumberTransform(new Vector3( 280 , 383.5f , 1000) , 0.7f);
		
		GameObject UiCamera = GameObject.Find( "UiCamera" );
		GameData.RateReposition( UiCamera.camera, m_CoinDollar.GetNumberGameObject() );
		
		m_CoinCashTex = new ShowNumberTexture();
		CreateCashByCurrency(CurrentIndex);
		ChangeCashByCurrency(CurrentIndex);
		if( m_CurCoinNum == 5 )
			ShowTapjoinCoin(true);
	}

	public override void Update()
	{
		if( Time.frameCount - frameCnt < 2 )
			return;	
		
		GameObject UiCamera = GameObject.Find( "UiCamera" );
		
		// Both buttons are picked with animation before the arrows are read.
		foreach( string eventName in m_BtnAniEventName )
		{
			PickUiObject( UiCamera.camera, eventName );
		}
		
		if( !GameData.m_bCharicRotate )
		{
			if( NoAniPickUiObject( UiCamera.camera , "PreItemTypeCube" ) )
			{
				frameCnt = Time.frameCount;
				SwitchCoin( -1);
			}
			
			if( NoAniPickUiObject( UiCamera.camera , "NextItemTypeCube" ) )
			{
				frameCnt = Time.frameCount;
				SwitchCoin( 1 );
			}
		}
	}

	/// <summary>
	/// Moves around six slots, e.g. 4 forward gives 5, the Tapjoy view; 5 forward gives 6, so 0,
	/// and with the previous slot at 5 the pack view comes back for 30000 coins.
	/// </summary>
	void SwitchCoin( int add )
	{
		m_PreCoinNum = m_CurCoinNum;
		
		if( add > 0 )
		{
			m_CurCoinNum++;
			if( m_CurCoinNum > m_MaxCoinNum-1 )
				m_CurCoinNum = 0;
		}
		else
		{
			m_CurCoinNum--;
			if( m_CurCoinNum < 0 )
				m_CurCoinNum = m_MaxCoinNum-1;
		
		}
		
		// Returning here leaves the numbers on the last pack, since slot 5 has no table entry.
		if( m_CurCoinNum == 5 )
		{
			ShowTapjoinCoin(true);
			return;
		}
		else if( m_PreCoinNum == 5 )
		{
			ShowTapjoinCoin(false);
		}
		
		m_CoinDollar.SetNumber(m_CoinName[m_CurCoinNum]);
		ChangeCashByCurrency(m_CurCoinNum);
	}

	public override void OnGUI()
	{
		
	}
	
	public override void HandleUIEvents(string Event)
	{
		if(Event=="shop_buy")
		{
			// Stores the coin amount now, so a later change of slot does not alter what BuyCoins
			// credits.
			buyCoinValue = m_CoinName[m_CurCoinNum];
			string msgContent = TextDB.Instance().GetString(425);
			CURRENCY currency = Platform.Instance().GetCurrency();
			if(currency == CURRENCY.DOLLAR)
			{
				string price = m_CoinDollarCash[m_CurCoinNum] + " " + TextDB.Instance().GetString(801);
				msgContent = string.Format( msgContent , price, m_CoinName[m_CurCoinNum] );
			}
			else if(currency == CURRENCY.WON)
			{
				string price = m_CoinWonCash[m_CurCoinNum] + " " + TextDB.Instance().GetString(800);
				msgContent = string.Format( msgContent , price, m_CoinName[m_CurCoinNum] );
			}
			
			string buttonLabels = TextDB.Instance().GetString(426);
			string btnCancel = TextDB.Instance().GetString(401);
			// The Google markets use the EtceteraAndroid alert; other Android builds call a Java
			// plugin with a title.
			if( Platform.Instance().GetMarket() == ANDROID_MARKET.GOOGLE_GLOBAL || Platform.Instance().GetMarket() == ANDROID_MARKET.GOOGLE_KOREAN)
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
			
			if( Application.platform == RuntimePlatform.Android && !ElviTec_Network.Instance().IsConnectSever() )
				ElviTec_Network.Instance().ConnectAndAsk();
		}
		else if(Event=="getCoin")
		{
			// Opens the Tapjoy offer wall and asks for the point balance.
			TapjoyManager.Instance().ShowOfferWall();
			TapjoyManager.Instance().GetTapPoint();
			Debug.Log("panel free coin");
		}
	}

	public override void UnInit()
	{
		ShowCurStateUi( false );
	}
	
	/// <summary>
	/// Swaps the pack view for the Tapjoy view: show hides the coin sprite, dollar sign and buy
	/// button, and moves both numbers to depth 0; hide restores them to depth 1000.
	/// </summary>
	void ShowTapjoinCoin( bool show )
	{
		GameObject Tapjoy = GameObject.Find( "TapjoyCoin" );
		SetChildActive( Tapjoy , show );
		
		GameObject inst = GameObject.Find( "CoinBase" );
		SetChildNameActive( "shop_coin" , inst , !show );
		SetChildNameActive( "dollar" , inst , !show );
		
		GameObject shopUI = GameObject.Find( "ShopBaseUI" );
		SetChildNameActive( "shop_buy" , shopUI , !show );
		
		float pos = 1000;
		if( show ) pos = 0;
		
		Vector3 posFloat = m_CoinDollar.GetNumberGameObject().transform.position;
		m_CoinDollar.SetNumberTransform(new Vector3( posFloat.x, posFloat.y, pos ), 1.0f);
		
		GameObject UiCamera = GameObject.Find( "UiCamera" );
		
		Vector3 posFloat2 = m_CoinCashTex.GetNumberGameObject().transform.position;
		m_CoinCashTex.SetNumberTransform(new Vector3( posFloat2.x, posFloat2.y, pos ), 1.0f);
	}
	
	
	/// <summary>
	/// Closing deletes both number objects, so Init must rebuild them before any switch can use
	/// them.
	/// </summary>
	void ShowCurStateUi( bool show )
	{
		GameObject inst = GameObject.Find( "CoinBase" );
		SetChildActive( inst , show );
		
		if( !show )
		{
			if( m_CoinDollar != null )
			{
				m_CoinDollar.DelNumber();
				m_CoinDollar = null;
			}
		
			if( m_CoinCashTex != null )
			{
				m_CoinCashTex.DelNumber();
				m_CoinCashTex = null;
			}
			
			// Undoes the Tapjoy view when the page closes on slot 5, bringing back the shared buy
			// button.
			if( m_CurCoinNum == 5 )
			{
				GameObject Tapjoy = GameObject.Find( "TapjoyCoin" );
				SetChildActive( Tapjoy , false );
			
				GameObject shopUI = GameObject.Find( "ShopBaseUI" );
				SetChildNameActive( "shop_buy" , shopUI , true );			
			}
		}
	}

	public void BuyCoins()
	{
		BuyCoins(buyCoinValue);
		buyCoinValue = 0;
	}
	
	public void BuyCoins( int buyCoins )
	{
		string strBuyCoins = "buy coin : " + buyCoins;
		FlurryManager.Instance().LogEvent( strBuyCoins, false );
		BagData.Instance().AddCoin( buyCoins );
		BagData.Instance().SaveBagData();
		buyCoinValue = 0;
		// This cast needs the current game state to be a StateChangeShop, or it throws.
		StateChangeShop sCSH =  (StateChangeShop)Singleton<GameStateHandler>.Instance.CurrentState;
		sCSH.UpdateCoinAndStarUI();
	}
	#region setcash
	
	/// <summary>
	/// Builds the price at a fixed spot for each currency and, for won, moves the "dollar" child to
	/// (456, 299); other currencies create nothing.
	/// </summary>
	public void CreateCashByCurrency(int CurrentIndex)
	{
		CURRENCY currency = Platform.Instance().GetCurrency();
		if(currency == CURRENCY.DOLLAR)
		{
			GameObject UiCamera = GameObject.Find( "UiCamera" );
			m_CoinCashTex.CreateFloatNumber( m_CoinDollarCash[CurrentIndex], 6 );
			m_CoinCashTex.SetNumberTransform(new Vector3( 270.2f, 294f , 1000), 0.7f);
			GameData.RateReposition( UiCamera.camera, m_CoinCashTex.GetNumberGameObject() );
		}
		else if(currency == CURRENCY.WON)
		{
			GameObject UiCamera = GameObject.Find( "UiCamera" );
			m_CoinCashTex.CreateNumber( m_CoinWonCash[CurrentIndex], 6 );
			m_CoinCashTex.SetNumberTransform(new Vector3( 219f, 294f , 1000), 0.7f);
			GameData.RateReposition( UiCamera.camera, m_CoinCashTex.GetNumberGameObject() );
			
			GameObject inst = GameObject.Find( "CoinBase" );
			foreach( Transform obj in inst.transform )
			{
				if( obj.name == "dollar" )
				{
					Vector3 pos = obj.localPosition;
					obj.localPosition = new Vector3( 456f, 299f, pos.z);
					GameData.RateReposition( UiCamera.camera, obj.gameObject );
				}
			}
		}
		
		
	}
	
	public void ChangeCashByCurrency(int CurrentIndex)
	{
		CURRENCY currency = Platform.Instance().GetCurrency();
		if(currency == CURRENCY.DOLLAR)
		{
			m_CoinCashTex.SetFloatNumber( m_CoinDollarCash[CurrentIndex] );
		}
		else if(currency == CURRENCY.WON)
		{
			m_CoinCashTex.SetNumber( m_CoinWonCash[CurrentIndex] );
		}	
	}
	#endregion
	public void RealPurchase()
	{	
		// Coin product ids are taken by slot index directly, with no offset.
		string exchageID =  IAP.Instance().GetPurchaseCoinId(m_CurCoinNum);
		
		IAP.PurchaseProduct(exchageID, 1);
	}
}
