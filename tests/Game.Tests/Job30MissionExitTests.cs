/*
 * Tests the mission exit. It checks the mission text before the start, that the timer counts up
 * during play, the caption shown at a closed exit, that the exit opens when the mission goal is
 * met, and that the clear freezes the timer and stores the clear time.
 */
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	public class Job30MissionExitTests : NinjaLevelTest
	{
		[Fact]
		public void TheClosedExitSaysWhyAndOpensOnceTheKeyIsTaken()
		{
			BuildLevel(MissionInfoProcess.MISSIONSTYLE.GET_KEY);
			Pickup(ObjectType.OBJECT_TYPE.KEY, new Vector3(20f, 0f, 20f));
			// Before the start the mission text shows and the timer reads 0.
			Frames(60);
			ExText mission = MissionText.Instance().text;
			Assert.True(mission.renderer.enabled);
			Assert.Equal(480f, MissionText.Instance().transform.position.x, 2);
			Assert.Equal(0f, Timer.GetLeftTime());

			StartGame();
			Frames(60);
			Assert.False(mission.renderer.enabled);
			float time = Timer.GetLeftTime();
			Frames(50);
			// 50 frames add 1 to the timer, so each engine step is 0.02 s.
			Assert.Equal(time + 1f, Timer.GetLeftTime(), 2);

			Assert.False(ExitCaption.renderer.enabled);
			Walk(Exit.transform.position);
			Frames(180);
			Assert.True(ExitCaption.renderer.enabled);
			Assert.Equal("You have to collect key!", ExitCaption._text);
			Assert.Equal(480f, ExitCaption.transform.position.x, 2);
			// While the exit refuses, no result star appears.
			Assert.False(GameObject.Find("Star1"));

			// Taking the key at (20,0,20) hides the caption and opens the exit.
			Walk(new Vector3(20f, 0f, 20f));
			Frames(120);
			Assert.False(ExitCaption.renderer.enabled);
			Assert.True(Mission.IsOpenExitDoor());

			Walk(Exit.transform.position);
			Frames(100);
			Assert.True(GameObject.Find("Star1"));
			Assert.False(ExitCaption.renderer.enabled);
			// After the clear, input is ignored and the timer stays frozen at the stored clear
			// time.
			Assert.True(Ninja.IsIgnoreAllTouchEvent());
			time = Timer.GetLeftTime();
			Frames(50);
			Assert.Equal(time, Timer.GetLeftTime());
			Assert.Equal(time, PlayData.Instance().GetCurrentStageInfo().clearTime);
			NoErrors();
		}

		[Fact]
		public void OnlyKillsOfTheMissionsKindCountAndTheCountStopsAtItsMaximum()
		{
			BuildLevel(MissionInfoProcess.MISSIONSTYLE.DESTROY_TARGET);
			StartGame();
			// The NPC and ASSASSINATION_TARGET kills add nothing. One DESTROY_TARGET makes the
			// score 100, which still leaves the exit closed.
			Mission.AttackProcess(ObjectType.OBJECT_TYPE.NPC);
			Mission.AttackProcess(ObjectType.OBJECT_TYPE.ASSASSINATION_TARGET);
			Mission.AttackProcess(ObjectType.OBJECT_TYPE.DESTROY_TARGET);
			Walk(Exit.transform.position);
			Frames(180);
			Assert.Equal("You have to destroy all target!", ExitCaption._text);
			Assert.False(GameObject.Find("Star1"));
			Assert.Equal(100, Mission.GetMissionScore());
			Mission.AttackProcess(ObjectType.OBJECT_TYPE.DESTROY_TARGET);
			// Two more kills bring the score to only 200, so three counted kills stop at the
			// maximum.
			Mission.AttackProcess(ObjectType.OBJECT_TYPE.DESTROY_TARGET);
			Assert.Equal(200, Mission.GetMissionScore());
			// Walking away and back makes the player enter the exit again.
			Walk(new Vector3(0f, 0f, 20f));
			Frames(60);
			Walk(Exit.transform.position);
			Frames(100);
			Assert.True(GameObject.Find("Star1"));
			NoErrors();
		}
	}
}
