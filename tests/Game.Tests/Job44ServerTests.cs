using UnityEngine;
using Xunit;

namespace Game.Tests
{
	// Job 44: the game's server client (ElviTec_Network and its packet classes) against the stand-in
	// server on a free loopback port (ShopTest starts it, points ElviTec_Network.ServerPort at it and
	// stops it in Dispose), driven through the shop screen and the alert buttons.
	public class Job44ServerTests : ShopTest
	{
		const string GgFile = "bb18295ktcsa";
		const string NtFile = "bb18295yvcsa";
		const string BagFile = "bb1829ayvcso";

		static ElviTec_Network Net
		{
			get { return ElviTec_Network.Instance(); }
		}

		[Fact]
		public void ShopConnectsOnEntryAsThePlayerShowsTheNoticeAndLogsOutOnLeaving()
		{
			EnterShop();
			Assert.True(Net.IsConnectSever());
			Assert.Equal(new[] { 1001, 1003 }, Server.ReceivedCodes);
			PlayerSavesAndChapterScreen();

			// Back to the chapters logs out; the shop icon comes back in and connects again.
			TapUi("button_back");
			Assert.Equal(GameStateHandler.GAMESTATE.GAME_STATE_SELECTCHAPTER, States.CurrentStateIndex);
			Assert.False(Net.IsConnectSever());
			// The notice travels in EUC-KR (code page 51949).
			Server.Notice = "오늘은 코인 두 배!";
			Frames(50);
			TapUi("shop_icon");
			Assert.Equal(GameStateHandler.GAMESTATE.GAME_STATE_CHANGESHOP, States.CurrentStateIndex);
			Assert.True(Net.IsConnectSever());
			Assert.Equal(new[] { 1001, 1003, 1001, 1003 }, Server.ReceivedCodes);
			// The first connection as this player gives its user id, which is saved.
			Assert.Equal("2", GooglePlayer.Instance().GetUserID());
			Assert.Contains("<id>2</id>", Saved(GgFile));
			Assert.Equal("오늘은 코인 두 배!", EtceteraAndroid.alertMessage);
			Assert.Equal(new[] { Text(610) }, EtceteraAndroid.alertButtons);

			// Later visits connect by that id and keep it.
			Revisit();
			Assert.Equal(1002, Server.ReceivedCodes[4]);
			Assert.Equal("2", GooglePlayer.Instance().GetUserID());
			NoErrors();
		}

		[Fact]
		public void UnconfirmedPhoneIsAskedOnEntryAndTheSmsConfirmationIsSaved()
		{
			EnterShop();
			PlayerSavesAndChapterScreen();
			Revisit();
			// No notice: the phone still needs confirming, so the shop asks at once.
			Assert.Equal(Text(616), EtceteraAndroid.alertMessage);
			Assert.Equal(new[] { Text(612), Text(613) }, EtceteraAndroid.alertButtons);

			Assert.True(EtceteraAndroidManager.ClickAlertButton(Text(612)));
			Assert.Equal(1004, Server.ReceivedCodes[Server.ReceivedCodes.Length - 1]);
			Assert.False(NtData.Instance().IsNeedConfirm());
			Assert.Contains("<isNeedConfirm>false</isNeedConfirm>", Saved(NtFile));
			Assert.Equal(Text(618), EtceteraAndroid.alertMessage);
			Assert.True(EtceteraAndroidManager.ClickAlertButton(Text(614)));
			Assert.False(Net.IsConnectSever());

			// Confirmed: the next visit does not ask again.
			int shown = EtceteraAndroid.alertsShown;
			Revisit();
			Assert.True(Net.IsConnectSever());
			Assert.Equal(shown, EtceteraAndroid.alertsShown);
			NoErrors();
		}

		[Fact]
		public void GiftBoxFromTheNoticeGrantsEachGiftIntoTheBag()
		{
			Server.AddGift(1, 500, "500 coins for you");
			Server.AddGift(2, 3, "3 shuriken for you");
			Server.Notice = "Gifts are waiting!";
			EnterShop();
			PlayerSavesAndChapterScreen();
			Assert.Equal("Gifts are waiting!", EtceteraAndroid.alertMessage);
			Assert.Equal(new[] { Text(615), Text(610) }, EtceteraAndroid.alertButtons);

			// Each press of the gift box asks the list and takes its first gift.
			Assert.True(EtceteraAndroidManager.ClickAlertButton(Text(615)));
			Assert.Equal(500, BagData.Instance().GetMyCoin());
			Assert.Contains("<myCoin>500</myCoin>", Saved(BagFile));
			Assert.Equal("500 coins for you", EtceteraAndroid.alertMessage);
			Assert.Equal(new[] { Text(615), Text(611) }, EtceteraAndroid.alertButtons);
			Assert.True(EtceteraAndroidManager.ClickAlertButton(Text(615)));
			Assert.Equal(3, BagData.Instance().GetExtraShuriken());
			Assert.Equal("3 shuriken for you", EtceteraAndroid.alertMessage);
			Assert.Equal(new[] { Text(611) }, EtceteraAndroid.alertButtons);
			Assert.Empty(Server.Gifts);
			Assert.Equal(new[] { 1001, 1003, 1008, 1009, 1008, 1009 }, Server.ReceivedCodes);

			// Got it: the unconfirmed phone is asked next.
			Assert.True(EtceteraAndroidManager.ClickAlertButton(Text(611)));
			Assert.Equal(Text(616), EtceteraAndroid.alertMessage);
			NoErrors();
		}

		[Fact]
		public void RefusedOrLostServerFailsTheConfirmationAndTheShopRunsOn()
		{
			EnterShop();
			PlayerSavesAndChapterScreen();
			// The server refuses the SMS confirmation: counted, saved, still needed.
			Server.ConfirmSms = false;
			Revisit();
			EtceteraAndroidManager.ClickAlertButton(Text(612));
			Assert.True(NtData.Instance().IsNeedConfirm());
			Assert.Contains("<confirmFailedCnt>1</confirmFailedCnt>", Saved(NtFile));
			Assert.Equal(Text(617), EtceteraAndroid.alertMessage);
			Assert.Equal(new[] { Text(614) }, EtceteraAndroid.alertButtons);
			EtceteraAndroidManager.ClickAlertButton(Text(614));

			// The server goes away while the question is open: confirming says it cannot.
			Revisit();
			int[] sent = Server.ReceivedCodes;
			// Sending the gift box reply code (not a request) is only logged.
			Net.Send(ElviTec_Network.PTS_GIFTBOX_LIST);
			Server.Stop();
			EtceteraAndroidManager.ClickAlertButton(Text(612));
			Assert.False(Net.IsConnectSever());
			Assert.Equal(sent, Server.ReceivedCodes);
			Assert.Equal(Text(617), EtceteraAndroid.alertMessage);
			Assert.Contains("<confirmFailedCnt>1</confirmFailedCnt>", Saved(NtFile));
			EtceteraAndroidManager.ClickAlertButton(Text(614));

			// With no server the shop still opens, without a connection or an alert.
			int shown = EtceteraAndroid.alertsShown;
			Revisit();
			Assert.Equal(GameStateHandler.GAMESTATE.GAME_STATE_CHANGESHOP, States.CurrentStateIndex);
			Assert.False(Net.IsConnectSever());
			Assert.Equal(shown, EtceteraAndroid.alertsShown);
			NoErrors();
		}

		[Fact]
		public void PaidCharacterIsReportedAndTheServerRefusesTheChargeUnlessAllowed()
		{
			EnterShop();
			TapUi("NextItemTypeCube");
			TapUi("shop_buy");
			IABAndroid.SucceedNextPurchase();
			EtceteraAndroidManager.ClickAlertButton(Text(422));
			Frames(2);
			// Billing paid, so the dog ninja is the player's; the server refused the charge.
			Assert.True(InAppData.Instance().IsOpenDogCharacter());
			GameServer.Server.ChargeRecord refused = Assert.Single(Server.Charges);
			Assert.Equal(new[] { 1005, 3, 6, (int)ANDROID_MARKET.GOOGLE_GLOBAL, GameServer.Server.RESULT_REFUSED },
				new[] { refused.Code, refused.Type, refused.Index, refused.ChargeType, refused.Result });
			Assert.False(IAP.IsForeverItem());

			// Allowed: the pre-charge goes on to the charge.
			Server.AllowCharge();
			TapUi("NextItemTypeCube");
			TapUi("shop_buy");
			IABAndroid.SucceedNextPurchase();
			EtceteraAndroidManager.ClickAlertButton(Text(422));
			Frames(2);
			Assert.Equal(new[] { 1005, 1006 }, new[] { Server.Charges[1].Code, Server.Charges[2].Code });
			Assert.Equal(7, Server.Charges[2].Index);
			Assert.Equal(GameServer.Server.RESULT_OK, Server.Charges[2].Result);
			NoErrors();
		}

		// The player's saves (user id, confirmation) and the chapter screen the shop's back button
		// returns to, hidden until that screen shows it.
		void PlayerSavesAndChapterScreen()
		{
			GameObject data = GameObject.Find("GameData");
			data.AddComponent<GooglePlayer>();
			data.AddComponent<NtData>();
			GameObject ctrl = new GameObject("ControlChapter");
			UiButton("Chapter_pre_button", ctrl, 400, 100);
			UiButton("Chapter_next_button", ctrl, 400, -100);
			UiButton("shop_icon", ctrl, 0, -150);
			GameObject total = new GameObject("TotalChapter");
			for (int i = 1; i <= 5; i++)
			{
				GameObject chapter = new GameObject("Chapter0" + i);
				chapter.transform.parent = total.transform;
				foreach (string c in new[] { "ChapterLock", "category_floor_go", "ChapterComplete" })
					new GameObject(c).transform.parent = chapter.transform;
				((GameObject)Object.Instantiate(Resources.Load("UI/Number/NumberTexture"))).name = "Chapter" + i + "StarNum";
			}
			foreach (GameObject screen in new[] { ctrl, total })
				foreach (Transform c in screen.transform)
					c.gameObject.SetActiveRecursively(false);
			Frames(1);
		}

		// Back to the chapter screen (log out) and into the shop again by its icon, once the
		// chapters' one-second slide-in has ended.
		void Revisit()
		{
			TapUi("button_back");
			Frames(50);
			TapUi("shop_icon");
		}
	}
}
