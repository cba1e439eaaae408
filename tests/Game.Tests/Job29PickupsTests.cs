/*
 * Tests the pickups. Coins, an item scroll and a key are placed on the player's path, and the
 * tests check the sounds, the pop effect, the coin count and when the exit opens for the mission
 * style.
 */
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	public class Job29PickupsTests : NinjaLevelTest
	{
		int Count(string clip)
		{
			return Played.FindAll(c => c == clip).Count;
		}

		[Fact]
		public void CoinsAndTheScrollPopSoundAndCountAndTheScrollCompletesTheMission()
		{
			BuildLevel(MissionInfoProcess.MISSIONSTYLE.GET_ITEM);
			// The coins lie at z 8, 12 and 16 and the scroll at z 20, all before the walk's end at
			// z 24.
			GameObject gold = Pickup(ObjectType.OBJECT_TYPE.GOLD_COIN, new Vector3(0f, 0f, 8f));
			Pickup(ObjectType.OBJECT_TYPE.SILVER_COIN, new Vector3(0f, 0f, 12f));
			Pickup(ObjectType.OBJECT_TYPE.BRONZE_COIN, new Vector3(0f, 0f, 16f));
			Pickup(ObjectType.OBJECT_TYPE.ITEM, new Vector3(0f, 0f, 20f));
			StartGame();
			// The pop object is taken before the coin is destroyed, since the coin reference then
			// reads as false.
			GameObject pop = gold.GetComponent<CoinProcess>().scaleEventForCoin.gameObject;
			Walk(new Vector3(0f, 0f, 24f));
			for (int i = 0; i < 60 && gold; i++)
				Engine.Step();
			Assert.False(gold);
			Frames(10);
			Assert.True(pop.active && pop.renderer.enabled && pop.transform.localScale.x > 1.2f);
			Frames(60);
			Assert.False(pop);
			Assert.Null(GameObject.Find("ITEM"));
			// The three coins together count 9. Taking the scroll completes the item mission, and
			// two frames later the completion plan appears and plays one hitbydagger sound.
			Assert.Equal(9, Mission.GetCoinCnt());
			Assert.Equal(3, Count("coin"));
			Assert.Equal(1, Count("getDuru"));
			Assert.True(Mission.IsOpenExitDoor());
			Frames(2);
			Assert.NotNull(GameObject.Find("_CompletePlanforGame(Clone)"));
			Assert.Equal(1, Count("hitbydagger"));
			NoErrors();
		}

		[Fact]
		public void AKeyLeftWithoutItsPopStillSoundsAndOpensTheExit()
		{
			BuildLevel(MissionInfoProcess.MISSIONSTYLE.GET_KEY);
			Pickup(ObjectType.OBJECT_TYPE.ITEM, new Vector3(0f, 0f, 8f));
			StartGame();
			Walk(new Vector3(0f, 0f, 10f));
			Frames(40);
			Assert.Equal(1, Count("getDuru"));
			Assert.False(Mission.IsOpenExitDoor());
			// The key is placed without its pop effect. Console output is captured during the
			// walk, and the finally block restores it even if an assert throws.
			Pickup(ObjectType.OBJECT_TYPE.KEY, new Vector3(0f, 0f, 16f), false);
			System.IO.TextWriter console = System.Console.Out;
			System.IO.StringWriter log = new System.IO.StringWriter();
			System.Console.SetOut(log);
			try
			{
				Walk(new Vector3(0f, 0f, 18f));
				Frames(40);
			}
			finally
			{
				System.Console.SetOut(console);
			}
			Assert.Contains("they don't have ScaleEventForItem", log.ToString());
			Assert.Null(GameObject.Find("KEY"));
			Assert.Equal(1, Count("getKey"));
			Assert.True(Mission.IsOpenExitDoor());
			// No coins were placed, so the count stays 0.
			Assert.Equal(0, Mission.GetCoinCnt());
			NoErrors();
		}
	}
}
