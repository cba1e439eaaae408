/*
 * Tests the stage result. Play runs stage 1 with fixed star thresholds and time limit, and an
 * optional knife catch, then waits for the result reveal and returns the timer at the clear. The
 * tests check the score, stars, medal and coins, and that the saved progress keeps only the best
 * play.
 */
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	public class Job31ResultTests : NinjaLevelTest
	{
		// The saved progress of stage n, read back from the progress file.
		static StageInfo Saved(int stage)
		{
			// The progress XML is loaded by its fixed file name. Stage n is stored at index n − 1.
			string xml = SaveLoadHelper.LoadXML("bb18295kvcsa");
			return ((ProjectZinData)SaveLoadHelper.DeserializeObject(typeof(ProjectZinData), xml)).playData.stageInfo[stage - 1];
		}

		// Plays stage 1: a gold coin on the way, maybe knives first, the exit, then the result reveal.
		float Play(float limit, bool knives)
		{
			BuildLevel();
			Mission.goldStar2Score = 3000;
			Mission.goldStar3Score = 4000;
			Mission.missionLimitTime = limit;
			Pickup(ObjectType.OBJECT_TYPE.GOLD_COIN, new Vector3(0f, 0f, 20f));
			// When knives is false the trap is placed but its component is disabled.
			Zone("Knives", new Vector3(20f, 0f, 0f), new Vector3(2f, 2f, 2f)).AddComponent<KnifeTrapProcess>().enabled = knives;
			StartGame();
			if (knives)
			{
				Walk(new Vector3(20f, 0f, 0f));
				Frames(200);
			}
			Walk(Exit.transform.position);
			// The first star appears when the result shows. The timer is read then, and 150 more
			// frames let the reveal finish.
			for (int i = 0; i < 200 && !GameObject.Find("Star1"); i++)
				Engine.Step();
			float clearTime = Timer.GetLeftTime();
			Frames(150);
			return clearTime;
		}

		[Fact]
		public void TheResultAddsTheBonusesGivesStarsMedalAndCoinsAndSavesTheNewHighScore()
		{
			float clearTime = Play(30f, false);
			// Example: a clear at 10 gives 2000 + 500 + 2000 + 1000 = 5500, above the 4000 needed
			// for three stars.
			int score = (int)((30f - clearTime) * 100) + 500 + 2000 + 1000;
			Assert.Equal(score, PlayData.Instance().GetCurrentStageInfo().highScore);
			StageInfo saved = Saved(1);
			Assert.Equal(score, saved.highScore);
			Assert.Equal(3, saved.star);
			Assert.Equal(0, saved.medalRank);
			Assert.Equal(clearTime, saved.clearTime);
			Assert.Equal(1, Saved(2).open);
			// The bag holds 5 coins, both in memory and in the saved bag file.
			Assert.Equal(5, BagData.Instance().GetMyCoin());
			Assert.Equal(5, ((ProjectZinBagData)SaveLoadHelper.DeserializeObject(typeof(ProjectZinBagData), SaveLoadHelper.LoadXML("bb1829ayvcso"))).curBagData.myCoin);
			for (int i = 1; i <= 3; i++)
				Assert.Equal(200f, GameObject.Find("Star" + i).transform.localScale.x, 2);
			Assert.Equal(3, Played.FindAll(c => c == "hitbydagger").Count);
			GameObject medal = GameObject.Find("medal_gold(Clone)");
			Assert.Equal(GameObject.Find("Showinfo").transform, medal.transform.parent);
			Assert.Equal(220f, medal.transform.localScale.x, 2);
			Assert.True(GameObject.Find("new_score"));
			NoErrors();
		}

		[Fact]
		public void ALaterSlowerPlayWithANoticeKeepsTheSavedBestAndShowsNoNewScore()
		{
			float best = Play(30f, false);
			int bestScore = Saved(1).highScore;
			// The game is launched again: a fresh scene, the progress file kept.
			Engine.Reset();
			typeof(OpenFeintManager).GetField("openFeint", System.Reflection.BindingFlags.Static | System.Reflection.BindingFlags.NonPublic).SetValue(null, null);
			float slow = Play(1f, true);
			Assert.True(slow > 1f);
			// With limit 1 and the knife catch, the score is 3400. That is between 3000 and 4000,
			// which gives two stars, a silver medal and no new score.
			Assert.Equal(500 + 1900 + 1000, PlayData.Instance().GetCurrentStageInfo().highScore);
			Assert.Equal(2, PlayData.Instance().GetCurrentStageInfo().star);
			Assert.True(GameObject.Find("Star2"));
			Assert.False(GameObject.Find("Star3"));
			Assert.True(GameObject.Find("medal_silver(Clone)"));
			Assert.False(GameObject.Find("new_score"));
			// The saved best keeps the first play's score, three stars, medal and clear time.
			StageInfo saved = Saved(1);
			Assert.Equal(bestScore, saved.highScore);
			Assert.Equal(3, saved.star);
			Assert.Equal(0, saved.medalRank);
			Assert.Equal(best, saved.clearTime);
			// Coins add up across plays: 5 + 5.
			Assert.Equal(10, BagData.Instance().GetMyCoin());
			NoErrors();
		}
	}
}
