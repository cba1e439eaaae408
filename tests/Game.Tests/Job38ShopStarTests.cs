using UnityEngine;
using Xunit;

namespace Game.Tests
{
	public class Job38ShopStarTests : ShopTest
	{
		[Fact]
		public void ShurikenSetNeedsPaidBillingAndCountsTowardChapterGates()
		{
			// Google Play Korea: dollar prices in the Etcetera alert (no Java dialog note).
			EnterShop(ANDROID_MARKET.GOOGLE_KOREAN);
			TapUi("shop_trap_icon");
			StateChangeShop hub = (StateChangeShop)States.CurrentState;
			ShopStateStar stars = Page<ShopStateStar>(ShopStateHandler.SHOPSTATE.SHOP_STATE_STAR);
			Assert.Equal(50, Shown(stars, "m_StarNumTex"));
			TapUi("shop_buy");
			Assert.Equal("Buy 50 shuriken for 9.99 USD?", EtceteraAndroid.alertMessage);
			Assert.Null(EtceteraAndroid.alertNote);
			EtceteraAndroidManager.ClickAlertButton(Text(424));
			Frames(2);
			Assert.Equal(0, PlayData.Instance().GetAllStarCnt());

			TapUi("shop_buy");
			IABAndroid.SucceedNextPurchase();
			EtceteraAndroidManager.ClickAlertButton(Text(424));
			Frames(2);
			Assert.EndsWith(".shuriken.d", IABAndroid.purchaseRequests[1]);
			Assert.Equal(50, BagData.Instance().GetExtraShuriken());
			Assert.Contains("<extraShuriken>50</extraShuriken>", Saved("bb1829ayvcso"));
			Assert.Equal(50, Shown(hub, "m_CurStar"));
			// Past the gate of chapter 2 (30 stars), short of chapter 3 (55).
			Assert.InRange(PlayData.Instance().GetAllStarCnt(), GameData.m_OpenChapterStarnum[0], GameData.m_OpenChapterStarnum[1] - 1);

			// The set charged is the one shown when buy was pressed, though the page moved on since.
			TapUi("shop_buy");
			TapUi("NextItemTypeCube");
			Assert.Equal(20, Shown(stars, "m_StarNumTex"));
			IABAndroid.SucceedNextPurchase();
			EtceteraAndroidManager.ClickAlertButton(Text(424));
			Frames(2);
			Assert.Equal(IABAndroid.purchaseRequests[1], IABAndroid.purchaseRequests[2]);
			Assert.Equal(100, BagData.Instance().GetExtraShuriken());
			NoErrors();
		}
	}
}
