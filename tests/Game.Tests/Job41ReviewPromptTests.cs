/*
 * Tests when the game asks for a review. MainMenuProcess counts visits through BagData, and every
 * fifth visit shows the rating alert unless the player has already rated. On GOOGLE_GLOBAL the
 * alert also waits while the first start stored by GooglePlayer is recent. Choosing to rate opens
 * the store page and grants 2 extra shuriken once. Build seeds the GooglePlayer save, starts
 * Platform and TextDB a frame early, then adds the data objects and the alert listener.
 */
using System.IO;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	public class Job41ReviewPromptTests : NinjaLevelTest
	{
		// GooglePlayer's saved hour of the first start, as yyyyMMddHH.
		void FirstStartedAt(int hour)
		{
			Directory.CreateDirectory(SaveDir);
			// The user id is -1 and the start hour is the given value; it is compared with the
			// current hour.
			File.WriteAllText(Path.Combine(SaveDir, "bb18295ktcsa"),
				"<GoogleData><ggData><id>-1</id><startTime>" + hour + "</startTime></ggData></GoogleData>");
		}

		// The kept object with the store edition and the text (scene 0's, started a frame before
		// the rest), the saves, and the alert listener.
		GameObject Build(ANDROID_MARKET market, int firstStartHour)
		{
			FirstStartedAt(firstStartHour);
			GameObject core = new GameObject("TextDB");
			core.AddComponent<Platform>().androidMarket = market;
			core.AddComponent<TextDB>();
			// One frame lets Platform and TextDB start before TextDBInit is called.
			Frames(1);
			TextDB.Instance().TextDBInit();
			GameObject data = new GameObject("GameDataManager");
			data.AddComponent<BagData>();
			GameObject googlePlayer = new GameObject("GooglePlayer");
			googlePlayer.AddComponent<GooglePlayer>();
			new GameObject("EtceteraEventListener_iOS").AddComponent<EtceteraEventListener_iOS>();
			// Two frames let BagData and GooglePlayer load before the visits.
			Frames(2);
			return googlePlayer;
		}

		// One visit of the main menu scene: its process starts, then the scene is left.
		static void VisitMainMenu()
		{
			GameObject menu = new GameObject("_MainMenuProcess");
			menu.AddComponent<MainMenuProcess>();
			Frames(1);
			// The process is destroyed and a frame stepped, so each visit starts a fresh
			// MainMenuProcess.
			Object.Destroy(menu);
			Frames(1);
		}

		static int Hour(System.DateTime t)
		{
			// Gives the current hour in the same ten-digit form as the saved startTime, which fits
			// in an int.
			return int.Parse(t.ToString("yyyyMMddHH"));
		}

		[Fact]
		public void EveryFifthMainMenuVisitAsksForAReviewUntilRatedAndTheRewardIsGivenOnce()
		{
			Build(ANDROID_MARKET.GOOGLE_GLOBAL, 2012030110);
			// Four visits: no alert yet.
			for (int i = 0; i < 4; i++)
				VisitMainMenu();
			Assert.Equal(0, EtceteraAndroid.alertsShown);
			VisitMainMenu();
			Assert.Equal("Rate the game", EtceteraAndroid.alertTitle);
			Assert.Equal(new[] { "Rate now", "Later" }, EtceteraAndroid.alertButtons);
			// Later grants nothing.
			Assert.True(EtceteraAndroidManager.ClickAlertButton("Later"));
			Assert.Equal(0, BagData.Instance().GetExtraShuriken());

			// The count starts over, so the tenth visit asks again.
			for (int i = 0; i < 4; i++)
				VisitMainMenu();
			Assert.Equal(1, EtceteraAndroid.alertsShown);
			VisitMainMenu();
			Assert.Equal(2, EtceteraAndroid.alertsShown);
			Assert.True(EtceteraAndroidManager.ClickAlertButton("Rate now"));
			Assert.Matches("^market://details\\?id=.*GoogleGlobal$", Application.lastOpenedURL);
			Assert.Equal(2, BagData.Instance().GetExtraShuriken());
			// The reward and the rated flag are both written to the bag save.
			Assert.True(BagData.Instance().IsAlreadyShowAskForReview());
			Assert.Contains("<extraShuriken>2</extraShuriken>", File.ReadAllText(Path.Combine(SaveDir, "bb1829ayvcso")));

			// Once the game has been rated it never asks again.
			for (int i = 0; i < 10; i++)
				VisitMainMenu();
			Assert.Equal(2, EtceteraAndroid.alertsShown);
			// A second call does not grant the reward again.
			BagData.Instance().ShowedAskForReview();
			Assert.Equal(2, BagData.Instance().GetExtraShuriken());
			NoErrors();
		}

		[Fact]
		public void WithinHoursOfTheFirstStartThePromptWaitsAndWithoutGooglePlayItAsksAtOnce()
		{
			// A first start in the current hour keeps the alert back on GOOGLE_GLOBAL.
			Build(ANDROID_MARKET.GOOGLE_GLOBAL, Hour(System.DateTime.Now));
			for (int i = 0; i < 6; i++)
				VisitMainMenu();
			Assert.Equal(0, EtceteraAndroid.alertsShown);
			Assert.False(BagData.Instance().IsAlreadyShowAskForReview());
			Assert.Equal(5, BagData.Instance().AddAskForReviewCnt());
			NoErrors();

			// Reset and deleting the saves make the second half a fresh install.
			Engine.Reset();
			Directory.Delete(SaveDir, true);
			// On TSTORE the GooglePlayer object ends up inactive, so the recent first start does
			// not delay the alert.
			Assert.False(Build(ANDROID_MARKET.TSTORE, Hour(System.DateTime.Now)).active);
			for (int i = 0; i < 4; i++)
				VisitMainMenu();
			Assert.Equal(0, EtceteraAndroid.alertsShown);
			VisitMainMenu();
			Assert.Equal(1, EtceteraAndroid.alertsShown);
			// The first button is the one that rates.
			Assert.True(EtceteraAndroidManager.ClickAlertButton(EtceteraAndroid.alertButtons[0]));
			Assert.Equal("http://m.tstore.co.kr/userpoc/mp.jsp?pid=0000273789", Application.lastOpenedURL);
			Assert.Equal(2, BagData.Instance().GetExtraShuriken());
			NoErrors();
		}

		// Clearing stage 24 asks too, while stage 25 has never been cleared; the first ask marks
		// stage 25 so that a clear in a later launch does not ask again.
		[Fact]
		public void ClearingStage24AsksForAReviewOnlyTheFirstTime()
		{
			FirstStartedAt(2012030110);
			// Two launches share the same saves directory, since Engine.Reset does not delete it.
			for (int clear = 1; clear <= 2; clear++)
			{
				Engine.Reset();
				// Clearing the static openFeint field through reflection keeps the previous
				// launch's instance from being reused.
				typeof(OpenFeintManager).GetField("openFeint", System.Reflection.BindingFlags.Static | System.Reflection.BindingFlags.NonPublic).SetValue(null, null);
				GameData.CurrentStage = 24;
				GameObject feint = new GameObject("OpenFeint");
				feint.AddComponent<OpenFeintManager>();
				BuildLevel();
				new GameObject("GooglePlayer").AddComponent<GooglePlayer>();
				OpenFeintManager.Instance().OpenFeintInit();
				StartGame();
				Walk(Exit.transform.position);
				// scoresSubmitted is not cleared by Engine.Reset, so the second launch waits until
				// a second entry appears.
				for (int i = 0; i < 300 && OpenFeintFacade.scoresSubmitted.Count < clear; i++)
					Engine.Step();
				Assert.Equal(clear, OpenFeintFacade.scoresSubmitted.Count);
				Assert.Equal(90000f, PlayData.Instance().GetPlayStageInfo(25).clearTime);
				Assert.Equal(1, EtceteraAndroid.alertsShown);
				Assert.Equal("Rate the game", EtceteraAndroid.alertTitle);
				NoErrors();
			}
		}
	}
}
