/*
 * Checks the save components as a group. PlayData, BagData, InAppData, NtData, SoundManager and
 * GooglePlayer each load their own file on start, write one when it is missing, and keep changed
 * values across a rebuild. SaveObjects builds that hierarchy and steps a frame so loading happens,
 * and Restart destroys and rebuilds it the way a relaunch would. The tests cover the defaults,
 * persistence, SavePlayData's record rules, and loading from old or truncated files.
 */
using System.IO;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	public class Job40SaveDataTests : GameTest
	{
		/// <summary>
		/// The six save file names; Saved reads each one's raw text from SaveDir.
		/// </summary>
		const string PlayFile = "bb18295kvcsa", BagFile = "bb1829ayvcso", InAppFile = "bb1829ayvcsa";
		const string UserFile = "bb18295ktcsa", VolumeFile = "bb18291kvcsa", NtFile = "bb18295yvcsa";

		// The store edition first (its Start must have run before GooglePlayer wakes), then the
		// object holding the save components, with the two sound players and GooglePlayer as children.
		static GameObject SaveObjects()
		{
			// Platform is created once and kept, so Restart does not create a second one.
			if (GameObject.Find("Platform") == null)
			{
				new GameObject("Platform").AddComponent<Platform>();
				Frames(1);
			}
			GameObject data = new GameObject("GameDataManager");
			GameObject bgm = new GameObject("BgmSound");
			bgm.AddComponent<AudioSource>();
			bgm.AddComponent<BgmSoundProcess>();
			bgm.transform.parent = data.transform;
			GameObject sfx = new GameObject("EffectSound");
			sfx.AddComponent<AudioSource>();
			sfx.AddComponent<EffectSoundProcess>();
			sfx.transform.parent = data.transform;
			data.AddComponent<SoundManager>();
			data.AddComponent<PlayData>();
			data.AddComponent<BagData>();
			data.AddComponent<InAppData>();
			data.AddComponent<NtData>();
			new GameObject("GooglePlayer").AddComponent<GooglePlayer>().transform.parent = data.transform;
			Frames(1);
			return data;
		}

		static GameObject Restart(GameObject data)
		{
			Object.Destroy(data);
			// Destroy only takes effect at the end of a frame, so the old components are gone
			// before the new ones load.
			Frames(1);
			return SaveObjects();
		}

		string Saved(string file)
		{
			return File.ReadAllText(Path.Combine(SaveDir, file));
		}

		[Fact]
		public void EachSaveFileIsWrittenWhenMissingAndKeepsWhatChangedAcrossARestart()
		{
			GameObject data = SaveObjects();
			foreach (string file in new[] { PlayFile, BagFile, InAppFile, UserFile, VolumeFile, NtFile })
				Assert.True(File.Exists(Path.Combine(SaveDir, file)), file);
			// Defaults of a fresh save: stage 1 open and stage 2 closed, 0 coins, bgm volume 0.65,
			// a user id still needed, and confirmation still needed.
			Assert.Equal(1, PlayData.Instance().GetPlayStageInfo(1).open);
			Assert.Equal(0, PlayData.Instance().GetPlayStageInfo(2).open);
			Assert.Equal(0, BagData.Instance().GetMyCoin());
			Assert.True(GooglePlayer.Instance().IsNeedUserID());
			Assert.Equal(0.65f, SoundManager.Instance().GetBgmVolume());
			Assert.True(NtData.Instance().IsNeedConfirm());

			GameData.CurrentStage = 3;
			PlayData.Instance().SetCurrentStageScore(2050);
			PlayData.Instance().SetStartCnt(2);
			PlayData.Instance().SavePlayData(true);
			BagData.Instance().AddCoin(300);
			BagData.Instance().AddItem(ITEM_INDEX.MANTLE_5);
			BagData.Instance().SaveBagData();
			InAppData.Instance().OpenDogCharacter(true);
			InAppData.Instance().SaveInAppData();
			GooglePlayer.Instance().SetUserID("4711");
			GooglePlayer.Instance().SaveGGData();
			SoundManager.Instance().SetBgmVolume(0.25f);
			SoundManager.Instance().SetEffectVolume(0.5f);
			SoundManager.Instance().SaveVolumeInfo();
			NtData.Instance().NtConfirmIsOK();
			Assert.Contains("<myCoin>300</myCoin>", Saved(BagFile));
			Assert.Contains("<id>4711</id>", Saved(UserFile));

			data = Restart(data);
			Assert.Equal(2050, PlayData.Instance().GetPlayStageInfo(3).highScore);
			Assert.Equal(1, PlayData.Instance().GetPlayStageInfo(4).open);
			Assert.Equal(2, PlayData.Instance().GetAllStarCnt());
			Assert.Equal(300, BagData.Instance().GetMyCoin());
			// An item bought before the restart can still be set for use after it.
			BagData.Instance().SettingItemForUse(ITEM_INDEX.MANTLE_5);
			Assert.Equal((int)ITEM_INDEX.MANTLE_5, BagData.Instance().GetUseableItem());
			Assert.True(InAppData.Instance().IsOpenDogCharacter());
			// Only the dog was unlocked, so the other character flag stays false.
			Assert.False(InAppData.Instance().IsOpenSolidCharacter());
			Assert.Equal("4711", GooglePlayer.Instance().GetUserID());
			Assert.False(GooglePlayer.Instance().IsNeedUserID());
			Assert.Equal(0.25f, SoundManager.Instance().GetBgmVolume());
			Assert.Equal(0.25f, data.GetComponentInChildren<BgmSoundProcess>().audio.volume);
			Assert.Equal(0.5f, SoundManager.Instance().GetEffectVolume());
			Assert.False(NtData.Instance().IsNeedConfirm());
			NoErrors();
		}

		[Fact]
		public void ASavedPlayKeepsTheBestOfEachRecordAndTheLastStageOpensNoStageAfterIt()
		{
			SaveObjects();
			GameData.CurrentStage = 5;
			PlayData.Instance().SetCurrentStageScore(3000);
			PlayData.Instance().SetCurrentStageClearTime(40f);
			PlayData.Instance().SetStartCnt(3);
			PlayData.Instance().SavePlayData(false);
			// Saving with false records the run without opening stage 6.
			Assert.True(PlayData.Instance().NeedToUpdateHighScore());
			Assert.Equal(0, PlayData.Instance().GetPlayStageInfo(6).open);

			// A weaker second run keeps the best record: score 3000 stays, the faster time of 40
			// stays over 55, and the star count stays 3.
			PlayData.Instance().AddNoticeCnt();
			PlayData.Instance().SetCurrentStageScore(1000);
			PlayData.Instance().SetCurrentStageClearTime(55f);
			PlayData.Instance().SetStartCnt(1);
			PlayData.Instance().SavePlayData(true);
			StageInfo stage = PlayData.Instance().GetPlayStageInfo(5);
			Assert.Equal(3000, stage.highScore);
			// Before the update, GetCurrentStageBeforeHighScore gives the stored high score, 3000.
			Assert.Equal(3000f, PlayData.Instance().GetCurrentStageBeforeHighScore());
			Assert.Equal(40f, stage.clearTime);
			Assert.Equal(3, stage.star);
			Assert.Equal(0, stage.medalRank);
			Assert.Equal(1, PlayData.Instance().GetPlayStageInfo(6).open);

			// At StageInfo.stageMax there is no following stage to open; the save sets that
			// stage's medalRank to 1 instead.
			GameData.CurrentStage = StageInfo.stageMax;
			PlayData.Instance().SavePlayData(true);
			Assert.Equal(1, PlayData.Instance().GetPlayStageInfo(StageInfo.stageMax).medalRank);
			NoErrors();
		}

		[Fact]
		public void SavesFromAnOlderVersionOrABrokenFileLoadAsWholeData()
		{
			Directory.CreateDirectory(SaveDir);
			// An older bag file with seven item counts and no useableItem field; with these
			// counts, MANTLE_5 is refused and MANTLE_10 is accepted.
			File.WriteAllText(Path.Combine(SaveDir, BagFile), "<ProjectZinBagData><curBagData><myCoin>120</myCoin>"
				+ "<itemCnt><int>1</int><int>0</int><int>0</int><int>0</int><int>0</int><int>0</int><int>2</int></itemCnt>"
				+ "</curBagData></ProjectZinBagData>");
			// 24 open stages, and only the last one has stars (3).
			string stages = "";
			for (int i = 0; i < 24; i++)
				stages += "<StageInfo><open>1</open><star>" + (i == 23 ? 3 : 0) + "</star></StageInfo>";
			File.WriteAllText(Path.Combine(SaveDir, PlayFile), "<ProjectZinData><playData><stageInfo>" + stages
				+ "</stageInfo></playData></ProjectZinData>");
			// A truncated file; NtData loads defaults, so confirmation is needed again.
			File.WriteAllText(Path.Combine(SaveDir, NtFile), "<QuarezaNetworkData><quarezaNtData><isNeedConfirm>fal");

			SaveObjects();
			Assert.Equal(120, BagData.Instance().GetMyCoin());
			Assert.False(BagData.Instance().HaveUseableItem());
			BagData.Instance().SettingItemForUse(ITEM_INDEX.MANTLE_5);
			Assert.False(BagData.Instance().HaveUseableItem());
			BagData.Instance().SettingItemForUse(ITEM_INDEX.MANTLE_10);
			Assert.Equal((int)ITEM_INDEX.MANTLE_10, BagData.Instance().GetUseableItem());
			// Stage 24 keeps its open flag, stage 25 opens, stage 26 stays closed, and the 3 stars
			// count toward floor 2 and the total.
			Assert.Equal(1, PlayData.Instance().GetPlayStageInfo(24).open);
			// Stages added since open as a new game's do: the first of each floor.
			Assert.Equal(1, PlayData.Instance().GetPlayStageInfo(25).open);
			Assert.Equal(0, PlayData.Instance().GetPlayStageInfo(26).open);
			Assert.Equal(3, PlayData.Instance().GetFloorStarCnt(2));
			Assert.Equal(3, PlayData.Instance().GetAllStarCnt());
			Assert.True(NtData.Instance().IsNeedConfirm());
			NoErrors();
		}
	}
}
