/*
 * Tests the coin page: a coin pack bought through billing, and free coins from an offer wall whose
 * points are credited only when they are asked for. On the default market the wall is
 * TapjoyConnect, queried when getCoin is pressed. On TSTORE the wall is RalmedexPlugin's Tnk wall,
 * whose balance is polled while the shop stays open. Credited points are taken off the provider,
 * added to BagData, saved and shown on the hub.
 */
using com.tapjoy;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	public class Job37ShopCoinTests : ShopTest
	{
		const string BagFile = "bb1829ayvcso";

		[Fact]
		public void CoinPackNeedsPaidBillingAndOfferWallCoinsNeedGrantedPoints()
		{
			EnterShop();
			TapUi("shop_coin_icon");
			StateChangeShop hub = (StateChangeShop)States.CurrentState;
			TapUi("shop_buy");
			Assert.Equal("Buy 30000 coins for 19.99 USD?", EtceteraAndroid.alertMessage);
			// The first confirmation is unpaid, so the coins stay at 0.
			EtceteraAndroidManager.ClickAlertButton(Text(426));
			Frames(2);
			Assert.Equal(0, BagData.Instance().GetMyCoin());

			TapUi("shop_buy");
			IABAndroid.SucceedNextPurchase();
			EtceteraAndroidManager.ClickAlertButton(Text(426));
			Frames(2);
			// Both attempts asked for the same pack, but only the paid second one was credited.
			Assert.All(IABAndroid.purchaseRequests, id => Assert.EndsWith(".coin_e", id));
			Assert.Equal(2, IABAndroid.purchaseRequests.Count);
			Assert.Equal(30000, BagData.Instance().GetMyCoin());
			Assert.Contains("<myCoin>30000</myCoin>", Saved(BagFile));
			Assert.Equal(30000, Shown(hub, "m_CurCoin"));

			// Back from the first pack to the offer-wall slot.
			TapUi("PreItemTypeCube");
			// The offer-wall slot has no buy button.
			Assert.True(Shows("TapjoyCoin", "getCoin"));
			Assert.False(Shows("ShopBaseUI", "shop_buy"));
			TapUi("getCoin");
			Frames(5);
			Assert.Equal(1, TapjoyConnect.offerWallsShown);
			Assert.Equal(30000, BagData.Instance().GetMyCoin());

			// Points earned on the wall arrive when the player asks for them again.
			TapjoyConnect.GrantTapPoints(150);
			Frames(5);
			Assert.Equal(30000, BagData.Instance().GetMyCoin());
			TapUi("getCoin");
			Frames(5);
			Assert.Equal(30150, BagData.Instance().GetMyCoin());
			// Collected points are taken off the provider, so they cannot be credited twice.
			Assert.Equal(0, TapjoyConnect.TapPoints);
			Assert.Contains("<myCoin>30150</myCoin>", Saved(BagFile));
			Assert.Equal(30150, Shown(hub, "m_CurCoin"));
			NoErrors();
		}

		[Fact]
		public void TStoreOfferWallIsTnkAndItsPointsArriveOnceGranted()
		{
			EnterShop(ANDROID_MARKET.TSTORE);
			TapUi("shop_coin_icon");
			TapUi("PreItemTypeCube");
			TapUi("getCoin");
			Assert.Equal(1, com.ralmedex.RalmedexPlugin.offerWallsShown);
			Assert.Equal(0, TapjoyConnect.offerWallsShown);
			// The polling runs, but nothing has been granted yet.
			Frames(60);
			Assert.Equal(0, BagData.Instance().GetMyCoin());

			// The Tnk balance is asked again every 30 frames until points are there.
			com.ralmedex.RalmedexPlugin.GrantTnkPoints(80);
			// 31 frames cover one 30-frame poll.
			Frames(31);
			Assert.Equal(80, BagData.Instance().GetMyCoin());
			Assert.Equal(0, com.ralmedex.RalmedexPlugin.TnkPoints);
			Assert.Contains("<myCoin>80</myCoin>", Saved(BagFile));
			// Once the points are used up, later polls add nothing.
			Frames(60);
			Assert.Equal(80, BagData.Instance().GetMyCoin());
			NoErrors();
		}

		[Fact]
		public void PlayLeavesTheShopWithTheTnkQueryStoppedSoPointsWaitForTheNextFreeCoinPress()
		{
			EnterShop(ANDROID_MARKET.TSTORE);
			// The Tnk receiver is kept across loads with the other services.
			Object.DontDestroyOnLoad(GameObject.Find("TnkManager"));
			// Entering the shop state this way is what the play button leaves from.
			States.m_FromInGameGoState = GameStateHandler.GAMESTATE.GAME_STATE_CHANGESHOP;
			States.SwitchState(GameStateHandler.GAMESTATE.GAME_STATE_CHANGESHOP);
			Frames(3);
			TapUi("free_coin");
			TapUi("Shop_button_play");
			// Play switches to the loading state.
			Assert.Equal(GameStateHandler.GAMESTATE.GAME_STATE_LOADING, States.CurrentStateIndex);

			com.ralmedex.RalmedexPlugin.GrantTnkPoints(80);
			// After leaving the shop the poll no longer runs, so the granted points wait on the
			// provider.
			Frames(31);
			Assert.Equal(0, BagData.Instance().GetMyCoin());
			Assert.Equal(80, com.ralmedex.RalmedexPlugin.TnkPoints);
			// Only InvalidCastException is ruled out here; other errors logged around the scene
			// change are not checked.
			Assert.DoesNotContain(Engine.Errors, e => e is System.InvalidCastException);
		}
	}
}
