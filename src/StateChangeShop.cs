/*
 * Two shop states share one pattern. Prev and next buttons cycle an index over parallel arrays,
 * the buy button arrives as the shop_buy event and opens a dialog, and a later call completes the
 * sale. ShopStateItem sells eight items for coins and keeps the chosen index in buyItemIdx until
 * BuyItem spends the coins and equips the item. ShopStateStar sells four star bundles priced in
 * dollars or won; RealPurchase starts the store purchase and BuyExtraShuriken grants the stars.
 * Both completion methods cast the current GameStateHandler state to StateChangeShop, so they must
 * run while that state is current.
 */
using UnityEngine;

public class ShopStateItem : StateBase
{
	bool m_MainMenuUiAni = false;
	/// <summary>
	/// Must equal the length of the three parallel arrays below, because SwitchItem wraps the index
	/// within 0..m_MaxItemNum-1.
	/// </summary>
	public int m_MaxItemNum = 8;
	
	public int m_CurItemNum = 0;
	int m_PreItemNum;
	public bool m_bEquipItem = false;
	/// <summary>
	/// Index of the item shown under EquipItem; BuyItem hides this one before showing the new item.
	/// </summary>
	public int m_PreEquipNum;
	
	/// <summary>
	/// Names of the child objects shown under ChangeItem and EquipItem, indexed like the prices and
	/// text IDs.
	/// </summary>
	public string[] m_ItemName = { "Invincible10Item", "Invincible5Item", "GhostShoes10Item", "GhostShoes5Item", "FastShoes12Item", "FastShoes7Item", "Mantle10Item", "Mantle5Item" };
	public int[] m_ItemCoinCash = { 800, 500, 500, 300, 500, 300, 500, 300 };
	/// <summary>
	/// TextDB IDs of the item names. A leading zero does not make a C# literal octal, so 0507 is
	/// 507. Each pair of neighbouring entries shares one ID.
	/// </summary>
	public int[] itemNameDB = { 0507, 0507, 0505, 0505, 0503, 0503, 0501, 0501 };

	ShowNumberTexture m_ItemCoin;

	/// <summary>
	/// Object names matched by the pick calls: 0 is previous, 1 is next, 2 is buy.
	/// </summary>
	string[] m_BtnAniEventName = { "PreItemTypeCube", "NextItemTypeCube", "shop_buy" };
	
	float m_AddPicktime = 0;
	
	/// <summary>
	/// Holds -1 while no purchase is pending. It is set just before the confirmation dialog and
	/// reset by BuyItem, which needs a value in 0..7.
	/// </summary>
	int buyItemIdx = -1;
	
	// Use this for initialization
	public override void Init()
	{
		ShowCurStateUi( true );
		
		m_ItemCoin = new ShowNumberTexture();
		// Creates the price display for the current item, places it, then passes it to
		// GameData.RateReposition with the UI camera.
		m_ItemCoin.CreateNumber( m_ItemCoinCash[ m_CurItemNum ], 6.0f );
		m_ItemCoin.SetNumberTransform( new Vector3( 265,250, 1000 ), 0.7f );
		
		GameObject UiCamObject = GameObject.Find("UiCamera");
		GameData.RateReposition( UiCamObject.camera, m_ItemCoin.GetNumberGameObject() );		
 	}

	/// <summary>
	/// Frame of the last prev/next switch; Update skips the frame right after one. A switch in
	/// frame 100 makes frame 101 return early, and frame 102 runs normally.
	/// </summary>
	int frameCnt = 0;
	public override void Update()
	{
		if ((Time.frameCount - frameCnt) < 2)
			return;

		GameObject UiCamObject = GameObject.Find("UiCamera");
		
		// The result is discarded. This call only drives the buy button's animation and release
		// handling, while the purchase is handled in HandleUIEvents under the same shop_buy name.
		PickUiObject( UiCamObject.camera, m_BtnAniEventName[ 2 ] );

		// 돌아가는 도중에는 업데이트 하지 않도록
		if ( !GameData.m_bCharicRotate )
		{
			if ( NoAniPickUiObject( UiCamObject.camera, m_BtnAniEventName[ 0 ] ) == true )
			{
				frameCnt = Time.frameCount;
				
				SwitchItem( -1 );
			}
			
			if ( NoAniPickUiObject( UiCamObject.camera, m_BtnAniEventName[ 1 ] ) == true )
			{
				frameCnt = Time.frameCount;

				SwitchItem( 1 );
			}
		}
	}
		
	void SwitchItem( int add )
	{
		// Wraps in both directions: from 7 with add 1 the index becomes 0, and from 0 with add -1
		// it becomes 7. Any add of 0 or less steps back. The old item's object is then hidden, the
		// new one shown, and the price updated.
		m_PreItemNum = m_CurItemNum;

		if ( add > 0 )
		{
			m_CurItemNum++;
			
			if ( m_CurItemNum > m_MaxItemNum - 1 )
				m_CurItemNum = 0;
		}
		else
		{
			m_CurItemNum--;
			if ( m_CurItemNum < 0 )
				m_CurItemNum = m_MaxItemNum - 1;
		}
		
		GameObject parentObject = GameObject.Find( "ChangeItem" );
		SetChildNameActive( m_ItemName[ m_PreItemNum ], parentObject, false );
		SetChildNameActive( m_ItemName[ m_CurItemNum ], parentObject, true );

		m_ItemCoin.SetNumber(m_ItemCoinCash[ m_CurItemNum ]);

	}
	
	public override void OnGUI()
	{
	}
	
	public override void HandleUIEvents( string Event )
	{
		switch ( Event )
		{
			case "shop_buy":
			{
				// Three outcomes. With no usable item and fewer coins than the price, a
				// not-enough-coins alert appears. With a usable item held, an alert names it
				// regardless of coins. Otherwise buyItemIdx is stored and a two-button
				// confirmation is shown. For example, 400 coins, no usable item and index 0 priced
				// 800 give the first alert.
				int currentHaveCoin = BagData.Instance().GetMyCoin();
				
				// 동전부족, 따라서 구매 불가능
				if ( !BagData.Instance().HaveUseableItem() && currentHaveCoin < m_ItemCoinCash[m_CurItemNum] )
				{
					// Exec Alert
					string toast = TextDB.Instance().GetString(0417);	// 동전 구매
					string ok = TextDB.Instance().GetString(0403);	// ok
						
					Debug.Log("Click Begin Button in Shop--------------------");
					EtceteraAndroid.showAlert(string.Empty, toast, ok);					
				}
				else
				{
					string curItem = TextDB.Instance().GetString(itemNameDB[m_CurItemNum]);
					string toastMsg = TextDB.Instance().GetString(0414); 	// 아이템 구매
					// The item name fills both {0} and {1} of the message template.
					toastMsg = string.Format(toastMsg, curItem, curItem);
					string cancel = TextDB.Instance().GetString(0416);
					string ok = TextDB.Instance().GetString(0401);
					
					if ( BagData.Instance().HaveUseableItem() )
					{
						// GetUseableItem's result indexes itemNameDB, so it must lie in 0..7.
						curItem = TextDB.Instance().GetString(itemNameDB[BagData.Instance().GetUseableItem()]);
						toastMsg = TextDB.Instance().GetString(0415);	// 아이템 사용 중
						toastMsg = string.Format(toastMsg, curItem, curItem);
						ok = TextDB.Instance().GetString(0403);	// ok
						
						EtceteraAndroid.showAlert(string.Empty, toastMsg, ok);					
					}
					else
					{
						
						// Stored here because the dialog answer comes back later. BuyItem reads
						// this index rather than m_CurItemNum, which may change in the meantime.
						buyItemIdx = m_CurItemNum;
						EtceteraAndroid.showAlert(string.Empty, toastMsg, cancel, ok);					
					}
				}				
				break;
			}
		}
	}

	public override void UnInit()
	{
		ShowCurStateUi( false );
	}
	
	void ShowCurStateUi( bool show )
	{
		GameObject ParentObject = GameObject.Find("ChangeItem");
		// Only the current item's object is toggled. On hide the price display is deleted and
		// nulled, so a second hide skips the deletion and Init must recreate it.
		SetChildNameActive( m_ItemName[m_CurItemNum], ParentObject, show );

		//-Item Base
		GameObject itemBaseObject = GameObject.Find("ItemBase");
		SetChildActive( itemBaseObject, show );

		if ( show == false )
		{
			if ( m_ItemCoin != null )
			{
				m_ItemCoin.DelNumber();
				m_ItemCoin = null;
			}
		}
	}
	
	public void BuyItem()
	{
		// Flurry Log
		string logString = "buy item : " + m_ItemName[buyItemIdx];
		FlurryManager.Instance().LogEvent(logString, false);

		// Coins are not checked here; HandleUIEvents checked them before setting buyItemIdx. The
		// equipped display then swaps from m_PreEquipNum to the bought item.
		m_bEquipItem = true;
		GameObject ParentObject = GameObject.Find("EquipItem");
		SetChildNameActive( m_ItemName[m_PreEquipNum], ParentObject, false );
		SetChildNameActive( m_ItemName[buyItemIdx], ParentObject, true );
		
		m_PreEquipNum = buyItemIdx;
		
		// The casts reuse the shop index as an ITEM_INDEX value, so that enum must follow the
		// order of m_ItemName.
		BagData.Instance().AddItem((ITEM_INDEX)buyItemIdx);
		BagData.Instance().SettingItemForUse((ITEM_INDEX)buyItemIdx);
		
		// The price is subtracted through a negative AddCoin, and only then is the bag data saved.
		BagData.Instance().AddCoin( -m_ItemCoinCash[ buyItemIdx ] );
		BagData.Instance().SaveBagData();			
	
		buyItemIdx = -1;
		
		// The cast throws InvalidCastException if the current state is not a StateChangeShop.
		StateChangeShop CurHandler = (StateChangeShop)Singleton<GameStateHandler>.Instance.CurrentState;
		CurHandler.UpdateCoinAndStarUI();		
	}
}

/// <summary>
/// m_CurCoinNum selects one bundle in the parallel arrays below. For example, index 0 costs 9.99
/// dollars or 10000 won and gives 50 stars.
/// </summary>
public class ShopStateStar : StateBase
{
	bool m_MainMenuUiAni = false;
	
	public int m_CurCoinNum = 0;
	int m_PreCoinNum;
	
	public float[]	m_CoinDollarName	= { 9.99f, 4.99f, 2.99f, 0.99f };
	public int[] 	m_CoinWonName		= { 10000, 5000,  3000,  1000  };
	public int[]	m_StarCount			= { 50,	   20,	  10,	 3	  };
	/// <summary>
	/// Shows the price in whichever currency applies: a float number for dollars, an integer for
	/// won.
	/// </summary>
	ShowNumberTexture m_CoinDollar;
	ShowNumberTexture m_StarNumTex;

	string[] m_BtnAniEventName = { "PreItemTypeCube", "NextItemTypeCube", "shop_buy" };
	
	float m_AddPicktime = 0;
	/// <summary>
	/// buyStarValue is cleared after the stars are granted, while buyCoinNum keeps its value.
	/// </summary>
	int buyStarValue = 0;
	int buyCoinNum = 0;
	
	// Use this for initialization
	public override void Init()
	{
		ShowCurStateUi( true );		
		
		m_CoinDollar = new ShowNumberTexture();
		// CreateCashByCurrency builds the number only for DOLLAR or WON; under any other currency
		// m_CoinDollar stays empty, and later updates do nothing.
		CreateCashByCurrency( m_CurCoinNum );
		ChangeCashByCurrency( m_CurCoinNum );
					
		m_StarNumTex = new ShowNumberTexture();
		// Star-count display for the current bundle, created and placed the same way as the price.
		m_StarNumTex.CreateNumber( m_StarCount[ m_CurCoinNum ], 6.0f );
		m_StarNumTex.SetNumberTransform( new Vector3( 280,378, 1000 ), 0.7f );
					
		GameObject UiCamObject = GameObject.Find("UiCamera");
		GameData.RateReposition( UiCamObject.camera, m_StarNumTex.GetNumberGameObject() );		
 	}

	int frameCnt = 0;
	public override void Update()
	{
		// Same two-frame throttle after a switch as in ShopStateItem.
		if ((Time.frameCount - frameCnt) < 2)
			return;

		GameObject UiCamObject = GameObject.Find("UiCamera");
		
		PickUiObject( UiCamObject.camera, m_BtnAniEventName[ 2 ] );
		
		// 돌아가는 도중에는 업데이트 하지 않도록
		if ( !GameData.m_bCharicRotate )
		{	
			if ( NoAniPickUiObject( UiCamObject.camera, m_BtnAniEventName[ 0 ] ) == true )
			{
				frameCnt = Time.frameCount;

				SwitchCoin( -1 );
			}	
			
			if ( NoAniPickUiObject( UiCamObject.camera, m_BtnAniEventName[ 1 ] ) == true )
			{
				frameCnt = Time.frameCount;

				SwitchCoin( 1 );
			}
		}
	}
		
	void SwitchCoin( int add )
	{
		// Wraps over 0..m_MaxCoinNum-1: from 3 with add 1 the index goes to 0, and from 0 with add
		// -1 it goes to 3. The price and star displays then follow the new index.
		m_PreCoinNum = m_CurCoinNum;

		if ( add > 0 )
		{
			m_CurCoinNum++;
			
			if ( m_CurCoinNum > m_MaxCoinNum - 1 )
				m_CurCoinNum = 0;
		}
		else
		{
			m_CurCoinNum--;
			if ( m_CurCoinNum < 0 )
				m_CurCoinNum = m_MaxCoinNum - 1;
		}
		
		ChangeCashByCurrency( m_CurCoinNum );
		m_StarNumTex.SetNumber( m_StarCount[ m_CurCoinNum ] );
	}
	
	public override void OnGUI()
	{
	}
	
	/// <summary>
	/// Must equal the length of the bundle arrays, which have four entries each.
	/// </summary>
	public int m_MaxCoinNum = 4;
	public override void HandleUIEvents( string Event )
	{
		switch ( Event )
		{
		case "shop_buy":
	        {								
			// Stores the bundle and its star count now, so RealPurchase charges and
			// BuyExtraShuriken grants the bundle shown when buy was pressed.
			buyStarValue = m_StarCount[m_CurCoinNum];
			buyCoinNum = m_CurCoinNum;
			
			string purchaseMessage = TextDB.Instance().GetString(423);												
			CURRENCY currency = Platform.Instance().GetCurrency();			
			// For a currency other than DOLLAR or WON, the message keeps its unformatted text.
			if (currency == CURRENCY.DOLLAR)
			{
				// The price text is the amount, a space, then a TextDB unit string; index 2 under
				// DOLLAR gives an amount of 2.99. The star count fills {1}.
				string price = m_CoinDollarName[m_CurCoinNum] + " " +  TextDB.Instance().GetString(0801);
				purchaseMessage = string.Format(purchaseMessage, price, m_StarCount[m_CurCoinNum]);
			}
			else if (currency == CURRENCY.WON)
			{
				string price = m_CoinWonName[m_CurCoinNum] + " " +  TextDB.Instance().GetString(0800);
				purchaseMessage = string.Format(purchaseMessage, price, m_StarCount[m_CurCoinNum]);
			}
			
			string help = TextDB.Instance().GetString(0424);	// help
			string cancel = TextDB.Instance().GetString(0401);	// cancel
			// Google markets get the alert plugin's dialog. Other markets get a Java plugin dialog
			// only on Android, with an extra text argument prefixed by a space. Other platforms
			// show no dialog.
			if ( (Platform.Instance().GetMarket() == ANDROID_MARKET.GOOGLE_KOREAN) || (Platform.Instance().GetMarket() == ANDROID_MARKET.GOOGLE_GLOBAL) )
			{					
				EtceteraAndroid.showAlert(string.Empty, purchaseMessage, help, cancel);
			}				
			else if ( Application.platform == RuntimePlatform.Android )
			{
				string helpMsg = TextDB.Instance().GetString(0280);

				AndroidJavaClass obj2 = new AndroidJavaClass("com.dts.DtsPlugin");
	            AndroidJavaObject myAction = obj2.CallStatic<AndroidJavaObject>("Instance");
	            myAction.Call("ShowAlert", string.Empty, purchaseMessage, help, cancel, " "+helpMsg);						
			}			
			
			// ConnectAndAsk is called on Android whenever the network singleton reports no server
			// connection, after the dialog is requested.
			if ( (Application.platform == RuntimePlatform.Android) && (!ElviTec_Network.Instance().IsConnectSever()) )
				ElviTec_Network.Instance().ConnectAndAsk();
			
			break;
		}	
		}
	}
	
	public override void UnInit()
	{
		ShowCurStateUi( false );
	}
	
	void ShowCurStateUi( bool show )
	{
		//-StarBase 
		GameObject starBaseObject = GameObject.Find("StarBase");
		// On hide both number displays are deleted and nulled, so Init must run again before
		// SwitchCoin or ChangeCashByCurrency.
		SetChildActive( starBaseObject, show );
		
		if (!show)
		{
			if (m_CoinDollar != null)
			{
				m_CoinDollar.DelNumber();
				m_CoinDollar = null;
	
			}
			
			if (m_StarNumTex != null)
			{
				m_StarNumTex.DelNumber();
				m_StarNumTex = null;
			}
		}
	}
	
	public void BuyExtraShuriken()
	{
		// Grants the stars stored at buy time, then clears them. A repeated call without a new buy
		// still logs and saves but grants 0.
		BuyExtraShuriken(buyStarValue);
		buyStarValue = 0;
	}

	public void BuyExtraShuriken( int buyStars )
	{
		// Flurry Log
		string logString = "buy shuriken : " + buyStars;
		FlurryManager.Instance().LogEvent(logString, false);
		
		// Stars are added and saved before the shop display is refreshed. The cast throws
		// InvalidCastException unless the current state is a StateChangeShop.
		BagData.Instance().AddExtraShuriken( buyStars );	
		BagData.Instance().SaveBagData();
		
		StateChangeShop CurHandler = (StateChangeShop)Singleton<GameStateHandler>.Instance.CurrentState;
		CurHandler.UpdateCoinAndStarUI();
	}
	
	public void CreateCashByCurrency( int CurrentIndex )
	{
		// Dollars are shown as a float number and won as an integer at a different x. For won, the
		// StarBase child named dollar is also moved to a fixed local position that keeps its z.
		CURRENCY currency = Platform.Instance().GetCurrency();		
		if ( currency == CURRENCY.DOLLAR )
		{	
			GameObject UiCamObject = GameObject.Find("UiCamera");		
			m_CoinDollar.CreateFloatNumber( m_CoinDollarName[ CurrentIndex ], 6.0f );
			m_CoinDollar.SetNumberTransform( new Vector3( 270.2f,294, 1000 ), 0.7f );
			GameData.RateReposition( UiCamObject.camera, m_CoinDollar.GetNumberGameObject() );					
		}
		else if ( currency == CURRENCY.WON )
		{
			// 현지화로 인한 금액 위치 수정			
			GameObject UiCamObject = GameObject.Find("UiCamera");						
			m_CoinDollar.CreateNumber( m_CoinWonName[ CurrentIndex ], 6.0f );	
			m_CoinDollar.SetNumberTransform( new Vector3( 219,294, 1000 ), 0.7f );
			GameData.RateReposition( UiCamObject.camera, m_CoinDollar.GetNumberGameObject() );
			
			GameObject baseObject = GameObject.Find("StarBase");						

			foreach(Transform child in baseObject.transform) 
			{
				GameObject childGameObject = child.gameObject;						

				if ( childGameObject.name == "dollar" )
				{
					Vector3 pos = child.localPosition;
					child.localPosition = new Vector3( 456, 299, pos.z );
					GameData.RateReposition( UiCamObject.camera, childGameObject );
				}
			}	
		}	

	}	
	
	public void ChangeCashByCurrency( int CurrentIndex )
	{
		// Updates the existing display in place, so m_CoinDollar must have been created by Init
		// and not yet deleted by UnInit.
		CURRENCY currency = Platform.Instance().GetCurrency();		
		if ( currency == CURRENCY.DOLLAR )
		{	
			m_CoinDollar.SetFloatNumber(m_CoinDollarName[ CurrentIndex ]);				
		}
		else if ( currency == CURRENCY.WON )
		{
			m_CoinDollar.SetNumber(m_CoinWonName[ CurrentIndex ]);
		}	
	}
	
	public void RealPurchase()
	{
		// Charges the bundle stored when buy was pressed, the one whose stars are granted.
		string purchaseStarId = IAP.Instance().GetPurchaseStarId( buyCoinNum );

		// Requests quantity 1 of the product ID that IAP maps to the stored index.
		IAP.PurchaseProduct(purchaseStarId, 1);	
	}
}
