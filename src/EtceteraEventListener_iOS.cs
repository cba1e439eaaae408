/*
 * Routes alert-button clicks from the EtceteraAndroidManager event to game actions. It compares
 * the clicked button's label with localized strings fetched from TextDB by numeric id. The
 * subscription lasts from OnEnable to OnDisable, and Awake keeps one listener by name. A matching
 * label resets play data, quits, opens a store page, completes a shop purchase, or calls into
 * ElviTec_Network.
 */
using UnityEngine;

public class EtceteraEventListener_iOS : MonoBehaviour
{
	/// <summary>
	/// Keeps a single listener by name: if the object GameObject.Find returns for this name is a
	/// different one, that earlier object is destroyed and this newly awakened one stays.
	/// </summary>
	void Awake()
	{
		// Should only exist in 1 scene. This safeguards that.
		GameObject go = GameObject.Find( "EtceteraEventListener_iOS" );
		if( go != gameObject )
			Destroy( go );
	}
	// Use this for initialization
	void Start ()
	{}

	#region Etcetera events
	/// <summary>
	/// Subscribing here and unsubscribing in OnDisable keeps one handler attached while enabled.
	/// Re-enabling does not add a second one, and a disabled or destroyed listener gets no clicks.
	/// </summary>
	void OnEnable()
	{	 
		EtceteraAndroidManager.alertButtonClickedEvent += alertButtonClickedEvent;
	}
		

	void OnDisable()
	{
		// Remove all event handlers
		EtceteraAndroidManager.alertButtonClickedEvent -= alertButtonClickedEvent;
	}

	void alertButtonClickedEvent( string text )
	{
		ButtonProcess( text );
	}
	#endregion

	/// <summary>
	/// The clicked label is compared with localized strings fetched by TextDB id on every call, so
	/// it follows the current language. Only the first two matches return early. Every later branch
	/// falls through, so if two ids ever yielded the same text, both actions would run.
	/// </summary>
	void ButtonProcess( string text )
	{
		string key = TextDB.Instance().GetString(402);
		if( text == key )
		{
			// Play data is reset and saved before the confirmation alert is shown, which has an
			// empty title and one button.
			PlayData.Instance().ResetAndSavePlayData();
			
			string title = string.Empty;
			string message = TextDB.Instance().GetString(428);
			string button = TextDB.Instance().GetString(403);
			
			EtceteraAndroid.showAlert( title,message,button);
			return;
		}
		
		key = TextDB.Instance().GetString(400);
		if( text == key )
		{
			Application.Quit();
			return;
		}

		// The store page depends on the market reported by Platform. After opening it, BagData
		// records that the review prompt was shown.
		key = TextDB.Instance().GetString(412);
		if( text == key )
		{
			string title = string.Empty;
			string urlKey = string.Empty;
			
			if(Platform.Instance().GetMarket() == ANDROID_MARKET.TSTORE)
			{
				title = "T Store";
				urlKey = "http://m.tstore.co.kr/userpoc/mp.jsp?pid=0000273789";
			}
			else if(Platform.Instance().GetMarket() == ANDROID_MARKET.GOOGLE_GLOBAL)
			{
				title = "Shadow Zin";
				urlKey = "market://details?id=com.elvitec.ShinobiZinGoogleGlobal";
			}
			else if(Platform.Instance().GetMarket() == ANDROID_MARKET.GOOGLE_KOREAN)
			{
				title = "Shadow Zin";
				urlKey = "market://details?id=com.elvitec.ShinobiZinGoogleKr";
			}
			
			Application.OpenURL(urlKey);
			
			BagData.Instance().ShowedAskForReview();
		}
		
		key = TextDB.Instance().GetString(416);
		if( text == key )
		{
			ShopStateItem item = (ShopStateItem)Singleton<ShopStateHandler>.Instance.GetShopState(ShopStateHandler.SHOPSTATE.SHOP_STATE_ITEM);
			item.BuyItem();
		}
		
		key = TextDB.Instance().GetString(424);
		if( text == key )
		{
			ShopStateStar star = (ShopStateStar)Singleton<ShopStateHandler>.Instance.GetShopState(ShopStateHandler.SHOPSTATE.SHOP_STATE_STAR);
			star.RealPurchase();
		}
		
		key = TextDB.Instance().GetString(426);
		if( text == key )
		{
			ShopStateCoin coin = (ShopStateCoin)Singleton<ShopStateHandler>.Instance.GetShopState(ShopStateHandler.SHOPSTATE.SHOP_STATE_COIN);
			coin.RealPurchase();
		}
		
		key = TextDB.Instance().GetString(422);
		if( text == key )
		{
			ShopStateCharacter character = (ShopStateCharacter)Singleton<ShopStateHandler>.Instance.GetShopState(ShopStateHandler.SHOPSTATE.SHOP_STATE_CHARACTER);
			character.RealPurchase();
		}

		// When NtData reports a pending confirmation, the confirmation message is shown instead of
		// logging out. The label fetched with id 611 is handled the same way.
		key = TextDB.Instance().GetString(610);
		if( text == key )
		{
			if( NtData.Instance().IsNeedConfirm() )
				ElviTec_Network.Instance().ShowUserConfrimMessage();
			else
				ElviTec_Network.Instance().LogOut();		
		}
		
		key = TextDB.Instance().GetString(612);
		if( text == key )
		{
			// With a pending confirmation, the request is sent only if the server connection is
			// up; otherwise the failure message is shown.
			if( NtData.Instance().IsNeedConfirm() )
			{
				if(ElviTec_Network.Instance().IsConnectSever())
					ElviTec_Network.Instance().Send(ElviTec_Network.PTC_SMS_RECEIVE_ASK);						
				else
					ElviTec_Network.Instance().ShowUserConfirmFailed();
			}
			else
				ElviTec_Network.Instance().LogOut();				
		}
		
		key = TextDB.Instance().GetString(613);
		if( text == key )
		{
			ElviTec_Network.Instance().LogOut();	
		}
		
		key = TextDB.Instance().GetString(611);
		if( text == key )
		{
			if( NtData.Instance().IsNeedConfirm() )
				ElviTec_Network.Instance().ShowUserConfrimMessage();
			else
				ElviTec_Network.Instance().LogOut();		
		}
		
		key = TextDB.Instance().GetString(614);
		if( text == key )
		{
			ElviTec_Network.Instance().LogOut();	
		}

		key = TextDB.Instance().GetString(615);
		if( text == key )
		{
			ElviTec_Network.Instance().Send(ElviTec_Network.PTC_GIFTBOX_LIST_ASK);
		}
	}
}
