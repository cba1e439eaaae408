/*
 * Follows a billing purchase from the alert to the game server. IAP holds the product id of the
 * purchase in flight and clears it once billing answers. Each attempt is reported to the test
 * Server as charge records carrying a code, item type, index, market and result.
 * Server.AllowCharge lets the server accept charges, and Server.Stop shows that losing the server
 * does not undo a purchase.
 */
using System.Linq;
using System.Threading;
using GameServer;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	public class Job39PurchaseFlowTests : ShopTest
	{
		[Fact]
		public void PaidPackIsHandedToIapAndReportedToTheServerAnUnpaidOneOnlyReportsTheFailure()
		{
			// The second test makes no such call, and its report comes back RESULT_REFUSED.
			Server.AllowCharge(1);
			EnterShop();
			TapUi("shop_coin_icon");
			// Two steps back reach the 1000-coin pack, as the alert text confirms.
			TapUi("PreItemTypeCube");
			TapUi("PreItemTypeCube");
			TapUi("shop_buy");
			Assert.Equal("Buy 1000 coins for 0.99 USD?", EtceteraAndroid.alertMessage);
			Assert.Equal(new[] { Text(426), Text(401) }, EtceteraAndroid.alertButtons);
			// Cancel asks nothing of billing.
			EtceteraAndroidManager.ClickAlertButton(Text(401));
			Frames(2);
			Assert.Empty(IABAndroid.purchaseRequests);

			// Unpaid: the failure is reported (type 2, index 1), nothing is credited.
			TapUi("shop_buy");
			EtceteraAndroidManager.ClickAlertButton(Text(426));
			Frames(2);
			// The report reaches the server asynchronously, so the test waits up to two seconds
			// for the record.
			Assert.True(SpinWait.SpinUntil(() => Server.Charges.Length == 1, 2000));
			Server.ChargeRecord failed = Server.Charges[0];
			Assert.Equal(new[] { Server.PTC_CHARGE_FAIL_ASK, 2, 1 }, new[] { failed.Code, failed.Type, failed.Index });
			Assert.Equal(0, BagData.Instance().GetMyCoin());
			// A failed purchase leaves no product id pending in IAP.
			Assert.Equal(string.Empty, IAP.Instance().GetProcessPid());

			TapUi("shop_buy");
			IABAndroid.SucceedNextPurchase();
			EtceteraAndroidManager.ClickAlertButton(Text(426));
			// The product id is held between the click and the billing answer, then cleared.
			Assert.EndsWith(".coin_a", IAP.Instance().GetProcessPid());
			Frames(2);
			Assert.Equal(1000, BagData.Instance().GetMyCoin());
			Assert.Equal(string.Empty, IAP.Instance().GetProcessPid());
			// Pre-charge then charge, both accepted: type 2 (coins), index 1 (the 1000 pack), Google Global.
			Server.ChargeRecord[] charges = Server.Charges.Skip(1).ToArray();
			Assert.Equal(new[] { Server.PTC_PRE_CHARGE_ASK, Server.PTC_CHARGE_ASK }, charges.Select(c => c.Code).ToArray());
			Assert.All(charges, c =>
			{
				Assert.Equal(2, c.Type);
				Assert.Equal(1, c.Index);
				Assert.Equal((int)ANDROID_MARKET.GOOGLE_GLOBAL, c.ChargeType);
				Assert.Equal(Server.RESULT_OK, c.Result);
			});
			NoErrors();
		}

		[Fact]
		public void TStoreBuysThroughItsDialogAndBridgeAndAGoneServerKeepsThePurchase()
		{
			EnterShop(ANDROID_MARKET.TSTORE);
			TapUi("NextItemTypeCube");
			TapUi("shop_buy");
			Assert.Equal(string.Format(Text(421), "3000 " + Text(800), Text(513)), EtceteraAndroid.alertMessage);
			Assert.Equal(" " + Text(280), EtceteraAndroid.alertNote);
			IABAndroid.SucceedNextPurchase();
			EtceteraAndroidManager.ClickAlertButton(Text(422));
			Frames(2);
			// TSTORE uses its own product ids instead of the names with suffixes seen on the
			// default market.
			Assert.Equal("0900455908", IABAndroid.purchaseRequests[0]);
			Assert.True(InAppData.Instance().IsOpenDogCharacter());
			// No charge allowed: the server refuses the report, the character stays bought.
			Server.ChargeRecord pre = Assert.Single(Server.Charges);
			Assert.Equal(3, pre.Type);
			Assert.Equal(6, pre.Index);
			Assert.Equal((int)ANDROID_MARKET.TSTORE, pre.ChargeType);
			Assert.Equal(Server.RESULT_REFUSED, pre.Result);
			Assert.False(IAP.IsForeverItem());

			// With the server gone the report is dropped and the shuriken still arrive.
			Server.Stop();
			TapUi("shop_trap_icon");
			TapUi("shop_buy");
			Assert.Equal(string.Format(Text(423), "10000 " + Text(800), 50), EtceteraAndroid.alertMessage);
			IABAndroid.SucceedNextPurchase();
			EtceteraAndroidManager.ClickAlertButton(Text(424));
			Frames(2);
			Assert.Equal("0900455912", IABAndroid.purchaseRequests[1]);
			Assert.Equal(50, BagData.Instance().GetExtraShuriken());
			// With the server stopped, the second purchase adds no record.
			Assert.Single(Server.Charges);
			NoErrors();
		}
	}
}
