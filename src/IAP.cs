/*
 * Runs in-app purchases. PurchaseProduct hands a market product id to the T store or Google
 * billing bridge and remembers it as pending, and the billing manager's success or failure events
 * return through PurchaseSucceeded and PurchaseFailed. On success, the id is looked up in
 * purchaseItemDB to credit coins, extra shuriken or a character through the matching shop state,
 * then a purchase packet with a numeric item code goes to the server. On failure only the packet
 * is sent. Product ids depend on the market reported by Platform, and Start fills them before
 * InitItemDB builds the handler table from them.
 */
using UnityEngine;
using System.Collections.Generic;

public class IAP : MonoBehaviour {
	private static IAP sInstance;
	/// <summary>
	/// Maps a market product id to the method that credits that item in the shop.
	/// </summary>
	private Dictionary<string,PurchaseItem> purchaseItemDB;	
	/// <summary>
	/// Coin product ids by slot: slot 0 is the largest pack (coin E) and slot 4 the smallest (coin
	/// A). The shuriken and character maps use the same largest-first order.
	/// </summary>
	private Dictionary<int,string> purchaseCoinIdDB;	
	private Dictionary<int,string> purchaseStarIdDB;	
	private Dictionary<int,string> purchaseCharacterIdDB;	
	/// <summary>
	/// Reverse maps from product id to the numeric item code sent to the server.
	/// </summary>
	private Dictionary<string,int> purchaseCoinIdDBIdx;	
	private Dictionary<string,int> purchaseStarIdDBIdx;	
	private Dictionary<string,int> purchaseCharacterIdDBIdx;	
			
	private static bool isForeverItem = false;  
	/// <summary>
	/// Id of the purchase in progress, empty when none. It is static so the static PurchaseProduct
	/// can set it.
	/// </summary>
	private static string processPid=string.Empty;
	
	private delegate void PurchaseItem();
	
	public static IAP Instance()
	{
		return sInstance;
	}
	
	void Awake()
	{
		// Subscribed here and removed in OnDestroy so billing callbacks stop reaching a destroyed
		// instance.
		IABAndroidManager.purchaseSucceededEvent += PurchaseSucceeded;
		IABAndroidManager.purchaseFailedEvent += PurchaseFailed;
	}
	
	void OnDestroy()
	{
		IABAndroidManager.purchaseSucceededEvent -= PurchaseSucceeded;
		IABAndroidManager.purchaseFailedEvent -= PurchaseFailed;
	}
	
	// Both billing bridges (Google and T store) report a paid purchase here.
	void PurchaseSucceeded(string contentsId)
	{
		PurchaseProcess(contentsId, 1);
	}
	
	// An unpaid or cancelled purchase: the server hears of the failure, and nothing is credited.
	void PurchaseFailed(string contentsId)
	{
		// The item code is looked up before the flag and pending id are cleared; an unknown id
		// yields -1.
		int purchaseItem = GetPurchaseItem(contentsId);
		
		if( IsForeverItem(contentsId) )
			ElviTec_Network.Instance().SendPurchasePacket(3,purchaseItem,false,string.Empty); 
		else
			ElviTec_Network.Instance().SendPurchasePacket(2,purchaseItem,false,string.Empty); 
		
		Debug.Log ("PurchaseFailed : " + contentsId);
		ResetForeverItem();
		processPid=string.Empty;
	}
	
	void Start()
	{
		sInstance = this;
		// Order matters: InitItemDB indexes the id maps that this call fills.
		SetPidFor_AndroidMarket();
		InitItemDB();
	}
	
	//if item is character, you must use this function.
	public static void SetForeverItem()
	{
		isForeverItem = true;
	}
	
	public static bool IsForeverItem()
	{
		return isForeverItem;
	}
	
	public static void ResetForeverItem()
	{
		isForeverItem = false;
	}
	
	public string GetProcessPid()
	{
		return processPid;
	}

	public static void PurchaseProduct( string contentsId,int cnt )
    {
        // In the editor no store is called and the pending id stays unchanged.
        if( Application.isEditor == false)
        {

			if( Platform.Instance().GetMarket() == ANDROID_MARKET.TSTORE)
			{
				CallJavaCode.Instance().purchaseProduct( contentsId );	
			}
			else if( Platform.Instance().GetMarket() == ANDROID_MARKET.GOOGLE_GLOBAL || Platform.Instance().GetMarket() == ANDROID_MARKET.GOOGLE_KOREAN)
			{
				IABAndroid.purchaseProduct(contentsId);
			}
			
			// Recorded whichever market branch ran, so PurchaseProcess can compare it with the id
			// that comes back.
			processPid = contentsId;
        }
    }
	
	public void PurchaseProcess(string contentsId,int cnt)
	{		
		// Crediting happens first. An id missing from purchaseItemDB makes the indexer throw, so
		// no packet is sent.
		purchaseItemDB[ contentsId ]();
		
			int purchaseItem = GetPurchaseItem(contentsId);
			
			if( purchaseCharacterIdDB[0] == contentsId || purchaseCharacterIdDB[1] == contentsId)
				ElviTec_Network.Instance().SendPurchasePacket(3,purchaseItem,true,string.Empty); 
			else
				ElviTec_Network.Instance().SendPurchasePacket(2,purchaseItem,true,string.Empty); 
		
		Debug.Log ("PurchaseProcess AD G : " + contentsId);							
		
		// A callback for an id other than the pending one is still credited and only logged.
		if( processPid != contentsId)
		{						
			Debug.Log ("??????????????????!!!!!!!!!!!!!!!!!!!!!!!!");	
		}
		
		// Cleared so the next purchase starts with no pending id.
		processPid=string.Empty;
	}
		
	private void BuyCoinA()
	{
		BuyCoin(1000);
	}
	
	private void BuyCoinB()
	{
		BuyCoin(2200);
	}
	
	private void BuyCoinC()
	{
		BuyCoin(6000);
	}
	
	private void BuyCoinD()
	{
		BuyCoin(12500);
	}
	
	private void BuyCoinE()
	{
		BuyCoin(30000);
	}
	
	private void BuyCoin(int buyCoins)
	{
		// The cast relies on ShopStateHandler returning a ShopStateCoin for the coin state; the
		// shop state then adds the coins.
		ShopStateCoin ssc = (ShopStateCoin)Singleton<ShopStateHandler>.Instance.GetShopState( ShopStateHandler.SHOPSTATE.SHOP_STATE_COIN );		
		ssc.BuyCoins(buyCoins);
	}
	
	private void BuyShurikenSetA()
	{
		BuyShurikenSet(3);
	}
	
	private void BuyShurikenSetB()
	{
		BuyShurikenSet(10);
	}

	private void BuyShurikenSetC()
	{
		BuyShurikenSet(20);
	}

	private void BuyShurikenSetD()
	{
		BuyShurikenSet(50);
	}
	
	private void BuyShurikenSet(int buyShuriken)
	{
		ShopStateStar sss = (ShopStateStar)Singleton<ShopStateHandler>.Instance.GetShopState( ShopStateHandler.SHOPSTATE.SHOP_STATE_STAR );		
		sss.BuyExtraShuriken(buyShuriken);
	}
	
	private void BuyCharacterAkita()
	{
		BuyCharacter(1);
	}
	
	private void BuyCharacterKaya()
	{
		BuyCharacter(2);
	}

	private void BuyCharacter(int charIdx)
	{
		ShopStateCharacter ssc = (ShopStateCharacter)Singleton<ShopStateHandler>.Instance.GetShopState( ShopStateHandler.SHOPSTATE.SHOP_STATE_CHARACTER );		
		ssc.BuyCharacter(charIdx);	
	}
	
	
	public string GetPurchaseCoinId(int id)
	{
		return purchaseCoinIdDB[id];
	}
	
	public string GetPurchaseStarId(int id)
	{
		return purchaseStarIdDB[id];
	}
	
	public string GetPurchaseCharacterId(int id)
	{
		return purchaseCharacterIdDB[id];
	}
	
	private void InitItemDB()
	{		
		purchaseItemDB = new Dictionary<string, PurchaseItem>();											
		
		// Example: coin slot 0 is credited by BuyCoinE, adding 30000 coins, and GetPurchaseItem
		// reports it as item 5.
		purchaseItemDB[ purchaseCoinIdDB[0] ] = BuyCoinE;
		purchaseItemDB[ purchaseCoinIdDB[1] ] = BuyCoinD;
		purchaseItemDB[ purchaseCoinIdDB[2] ] = BuyCoinC;
		purchaseItemDB[ purchaseCoinIdDB[3] ] = BuyCoinB;
		purchaseItemDB[ purchaseCoinIdDB[4] ] = BuyCoinA;
		
		purchaseItemDB[ purchaseStarIdDB[0] ] = BuyShurikenSetD;
		purchaseItemDB[ purchaseStarIdDB[1] ] = BuyShurikenSetC;
		purchaseItemDB[ purchaseStarIdDB[2] ] = BuyShurikenSetB;
		purchaseItemDB[ purchaseStarIdDB[3] ] = BuyShurikenSetA;
		
		purchaseItemDB[ purchaseCharacterIdDB[0] ] = BuyCharacterAkita;
		purchaseItemDB[ purchaseCharacterIdDB[1] ] = BuyCharacterKaya;
	}

	private void SetPidFor_iOS()
	{
		purchaseCoinIdDB = new Dictionary<int, string>();
		purchaseCoinIdDB[0] = "com.elvitec.shinobizin_coinE";
		purchaseCoinIdDB[1] = "com.elvitec.shinobizin_coinD";
		purchaseCoinIdDB[2] = "com.elvitec.shinobizin_coinC";
		purchaseCoinIdDB[3] = "com.elvitec.shinobizin_coinB";
		purchaseCoinIdDB[4] = "com.elvitec.shinobizin_coinA";
		
		purchaseStarIdDB = new Dictionary<int, string>();
		purchaseStarIdDB[0] = "com.elvitec.shinobizin_shurikenD";
		purchaseStarIdDB[1] = "com.elvitec.shinobizin_shurikenC";
		purchaseStarIdDB[2] = "com.elvitec.shinobizin_shurikenB";
		purchaseStarIdDB[3] = "com.elvitec.shinobizin_shurikenA";
		
		purchaseCharacterIdDB = new Dictionary<int, string>();
		purchaseCharacterIdDB[0] = "com.elvitec.shinobizin_Akita";
		purchaseCharacterIdDB[1] = "com.elvitec.shinobizin_Kaya";
	}

	private void SetPidFor_AndroidMarket()
	{
		if( Platform.Instance().GetMarket() == ANDROID_MARKET.TSTORE)
		{
			purchaseCoinIdDB = new Dictionary<int, string>();
			purchaseCoinIdDB[0] = "0900455886";
			purchaseCoinIdDB[1] = "0900455885";
			purchaseCoinIdDB[2] = "0900455884";
			purchaseCoinIdDB[3] = "0900455883";
			purchaseCoinIdDB[4] = "0900455882";
			
			purchaseStarIdDB = new Dictionary<int, string>();
			purchaseStarIdDB[0] = "0900455912";
			purchaseStarIdDB[1] = "0900455911";
			purchaseStarIdDB[2] = "0900455910";
			purchaseStarIdDB[3] = "0900455909";
			
			purchaseCharacterIdDB = new Dictionary<int, string>();
			purchaseCharacterIdDB[0] = "0900455908";
			purchaseCharacterIdDB[1] = "0900455907";
		}
		else if(Platform.Instance().GetMarket() == ANDROID_MARKET.GOOGLE_GLOBAL)
		{
			purchaseCoinIdDB = new Dictionary<int, string>();
			purchaseCoinIdDB[0] = "com.elvitec.global.shinobizin.coin_e";
			purchaseCoinIdDB[1] = "com.elvitec.global.shinobizin.coin_d";
			purchaseCoinIdDB[2] = "com.elvitec.global.shinobizin.coin_c";
			purchaseCoinIdDB[3] = "com.elvitec.global.shinobizin.coin_b";
			purchaseCoinIdDB[4] = "com.elvitec.global.shinobizin.coin_a";
			
			purchaseStarIdDB = new Dictionary<int, string>();
			purchaseStarIdDB[0] = "com.elvitec.global.shinobizin.shuriken_d";
			purchaseStarIdDB[1] = "com.elvitec.global.shinobizin.shuriken_c";
			purchaseStarIdDB[2] = "com.elvitec.global.shinobizin.shuriken_b";
			purchaseStarIdDB[3] = "com.elvitec.global.shinobizin.shuriken_a";
			
			purchaseCharacterIdDB = new Dictionary<int, string>();
			purchaseCharacterIdDB[0] = "com.elvitec.global.shinobizin_akita";
			purchaseCharacterIdDB[1] = "com.elvitec.global.shinobizin_kaya";
		}
		else if(Platform.Instance().GetMarket() == ANDROID_MARKET.GOOGLE_KOREAN)
		{
			purchaseCoinIdDB = new Dictionary<int, string>();
			purchaseCoinIdDB[0] = "com.elvitec.kr.shinobizin.coin.e";
			purchaseCoinIdDB[1] = "com.elvitec.kr.shinobizin.coin.d";
			purchaseCoinIdDB[2] = "com.elvitec.kr.shinobizin.coin.c";
			purchaseCoinIdDB[3] = "com.elvitec.kr.shinobizin.coin.b";
			purchaseCoinIdDB[4] = "com.elvitec.kr.shinobizin.coin.a";
			
			purchaseStarIdDB = new Dictionary<int, string>();
			purchaseStarIdDB[0] = "com.elvitec.kr.shinobizin.shuriken.d";
			purchaseStarIdDB[1] = "com.elvitec.kr.shinobizin.shuriken.c";
			purchaseStarIdDB[2] = "com.elvitec.kr.shinobizin.shuriken.b";
			purchaseStarIdDB[3] = "com.elvitec.kr.shinobizin.shuriken.a";
			
			purchaseCharacterIdDB = new Dictionary<int, string>();
			purchaseCharacterIdDB[0] = "com.elvitec.kr.shinobizin_akita";
			purchaseCharacterIdDB[1] = "com.elvitec.kr.shinobizin_kaya";
		}
		
		purchaseCoinIdDBIdx = new Dictionary<string, int>();
		// Codes rise with pack size: coin A in slot 4 is 1 and coin E in slot 0 is 5. Characters
		// are 6 and 7, and shuriken A in slot 3 through D in slot 0 are 8 to 11.
		purchaseCoinIdDBIdx[ purchaseCoinIdDB[4]]  = 1;
		purchaseCoinIdDBIdx[ purchaseCoinIdDB[3]]  = 2;
		purchaseCoinIdDBIdx[ purchaseCoinIdDB[2]]  = 3;
		purchaseCoinIdDBIdx[ purchaseCoinIdDB[1]]  = 4;
		purchaseCoinIdDBIdx[ purchaseCoinIdDB[0]]  = 5;
		
		purchaseStarIdDBIdx = new Dictionary<string, int>();
		purchaseStarIdDBIdx[ purchaseStarIdDB[3]]  = 8;
		purchaseStarIdDBIdx[ purchaseStarIdDB[2]]  = 9;
		purchaseStarIdDBIdx[ purchaseStarIdDB[1]]  = 10;
		purchaseStarIdDBIdx[ purchaseStarIdDB[0]]  = 11;
		
		purchaseCharacterIdDBIdx = new Dictionary<string, int>();
		purchaseCharacterIdDBIdx[ purchaseCharacterIdDB[0]]  = 6;
		purchaseCharacterIdDBIdx[ purchaseCharacterIdDB[1]]  = 7;

	}
	
	public bool IsForeverItem(string pid)
	{
		// Only the two character ids count as permanent items. This overload checks the id itself,
		// unlike the static flag read by the parameterless IsForeverItem.
		if( purchaseCharacterIdDB[0] == pid || purchaseCharacterIdDB[1] == pid)
			return true;
						
		return false;		
	}
	
	public int GetPurchaseItem(string pid)
	{
		// Each id map is scanned with ContainsValue in turn before its reverse map supplies the
		// code. An id found in none of them is logged and returns -1.
		if(purchaseCoinIdDB.ContainsValue( pid ))
		{
			return purchaseCoinIdDBIdx[ pid ];
		}
		
		if(purchaseStarIdDB.ContainsValue( pid ))
		{
			return purchaseStarIdDBIdx[ pid ];
		}
		
		if(purchaseCharacterIdDB.ContainsValue( pid ))
		{
			return purchaseCharacterIdDBIdx[ pid ];
		}
		
		Debug.Log ("bug...");
		return -1;
	}
}
