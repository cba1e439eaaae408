/*
 * Checks the leaderboard scores and achievement progress sent through OpenFeintFacade when a stage
 * is cleared and when character and item actions happen. BuildStage writes a save file first, then
 * builds the mission scene, so the game data holds those stage records. The second test sets up
 * only the OpenFeint and data objects. Both tests read their results from the lists that
 * OpenFeintFacade records.
 */
using System.IO;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	public class Job43LeaderboardAchievementTests : NinjaLevelTest
	{
		// The kept OpenFeint objects and a save where the first floor has all 36 stars with gold
		// medals; then the mission scene, and the modules started as the logo's end starts them.
		void BuildStage(int stage)
		{
			GameData.CurrentStage = stage;
			string stages = "";
			// For each of StageInfo.stageMax stages: the first 12 get 3 stars and medal rank 0,
			// the rest get 0 stars and rank 3. Every stage is open with a clear time of 100000.
			for (int i = 0; i < StageInfo.stageMax; i++)
				stages += "<StageInfo><open>1</open><medalRank>" + (i < 12 ? 0 : 3) + "</medalRank><star>" + (i < 12 ? 3 : 0)
					+ "</star><clearTime>100000</clearTime></StageInfo>";
			Directory.CreateDirectory(SaveDir);
			// The save is written before BuildLevel creates PlayData, so the records are on disk
			// when the data objects start.
			File.WriteAllText(Path.Combine(SaveDir, "bb18295kvcsa"), "<ProjectZinData><playData><stageInfo>" + stages
				+ "</stageInfo></playData></ProjectZinData>");
			GameObject feint = new GameObject("OpenFeint");
			feint.AddComponent<OpenFeint>();
			feint.AddComponent<OpenFeintManager>();
			BuildLevel();
			OpenFeintManager.Instance().OpenFeintInit();
		}

		static bool Updated(int id, float percent)
		{
			// Needs both the id and the exact float percentage to match, so an expected value such
			// as 600f must equal the sent value exactly.
			return OpenFeintFacade.achievementsUpdated.Exists(p => p.achievementId == id && p.percentComplete == percent);
		}

		[Fact]
		public void AClearedStageSubmitsItsScoreToItsLeaderboardAndCompletedAchievementsUnlock()
		{
			BuildStage(30);
			StartGame();
			Walk(Exit.transform.position);
			// Steps up to 300 frames, stopping as soon as the first score has been submitted.
			for (int i = 0; i < 300 && OpenFeintFacade.scoresSubmitted.Count == 0; i++)
				Engine.Step();

			OpenFeintFacade.Score score = Assert.Single(OpenFeintFacade.scoresSubmitted);
			Assert.Equal("1060347", score.leaderboardId);
			Assert.True(score.score > 0);
			// The submitted score is the same value saved as stage 30's high score.
			Assert.Equal(score.score, PlayData.Instance().GetPlayStageInfo(30).highScore);
			Assert.Equal(new[] { 1482232 }, OpenFeintFacade.achievementsUnlocked);
			// Stage 30 completes "5 stages" and "24 stages" but not "55"; the full first floor
			// completes its floor; 13 gold medals complete "10" only.
			Assert.True(Updated(1482242, 600f));
			Assert.True(Updated(1482252, 125f));
			Assert.True(Updated(1482272, 100f));
			Assert.True(Updated(1482332, 130f));
			// Exactly four updates, so no other progress achievement was sent for this clear.
			Assert.Equal(4, OpenFeintFacade.achievementsUpdated.Count);
			NoErrors();
		}

		[Fact]
		public void LeaderboardsSkipTheRetiredIdsAndCharacterAndItemAchievementsUnlockOnlyWhenEarned()
		{
			GameObject feint = new GameObject("OpenFeint");
			feint.AddComponent<OpenFeintManager>();
			GameObject data = new GameObject("GameData");
			data.AddComponent<BagData>();
			data.AddComponent<InAppData>();
			Frames(1);
			OpenFeintManager.Instance().OpenFeintInit();

			// Stages 29, 31 and 60 map to leaderboards 1060257, 1060357 and 1060697, in the order
			// reported.
			OpenFeintManager.ReportScore(29, 100);
			OpenFeintManager.ReportScore(31, 200);
			OpenFeintManager.ReportScore(60, 300);
			Assert.Equal(new[] { "1060257", "1060357", "1060697" }, OpenFeintFacade.scoresSubmitted.ConvertAll(s => s.leaderboardId));

			// Choosing the dog before it is opened keeps character 0 and unlocks nothing; after
			// OpenDogCharacter(true) the same call selects character 1.
			InAppData.Instance().ChooseDogCharacter();
			Assert.Equal(0, InAppData.Instance().GetCurrentCharacter());
			InAppData.Instance().OpenDogCharacter(true);
			InAppData.Instance().ChooseDogCharacter();
			Assert.Equal(1, InAppData.Instance().GetCurrentCharacter());
			BagData.Instance().UsedItem();
			// The order is fixed: the character achievement comes first, then the item-use
			// achievement.
			Assert.Equal(new[] { 1482392, 1482362 }, OpenFeintFacade.achievementsUnlocked);
			NoErrors();
		}
	}
}
