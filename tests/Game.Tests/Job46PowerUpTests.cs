using System.IO;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	public class Job46PowerUpTests : NinjaLevelTest
	{
		const string BagFile = "bb1829ayvcso";

		// Ghost shoes 5, as the shop's purchase leaves them in the bag: spent and saved at the stage
		// start, traps cannot hurt for 5 seconds, then they can, and the shop may sell another item.
		[Fact]
		public void BoughtItemIsSpentAtTheStageStartAndLastsItsTime()
		{
			ProjectZinBagData bag = new ProjectZinBagData();
			bag.curBagData.useableItem = (int)ITEM_INDEX.GHOST_SHOES_5;
			string xml = SaveLoadHelper.SerializeObject(typeof(ProjectZinBagData), bag);
			SaveLoadHelper.CreateXML(BagFile, ref xml);
			BuildLevel();
			Assert.False(Ninja.IsIronBody());

			StartGame();
			Assert.True(Ninja.IsIronBody());
			Assert.False(BagData.Instance().HaveUseableItem());
			Assert.Contains("<useableItem>-1</useableItem>", File.ReadAllText(Path.Combine(SaveDir, BagFile)));
			Assert.Equal(new[] { 1482232 + 10 * (int)ACHIEVEMENT.USE_ITEM }, OpenFeintFacade.achievementsUnlocked);
			Assert.False(Ninja.HitByTrap());

			Frames(250);
			Assert.False(Ninja.IsIronBody());
			Assert.True(Ninja.HitByTrap());
			NoErrors();
		}
	}
}
