/*
 * Follows the stage intro. Before any tap, the intro camera waits over the exit with the game
 * camera's far plane pulled in, the enemies hidden, the ninja waiting and the timer at 0. After a
 * tap the camera flies to (0, 100, −70) and then towards the start. Play then begins with the far
 * plane at 1000, the enemies back and the timer running.
 */
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	public class Job15StageIntroTests : GameTest
	{
		[Fact]
		public void TheIntroWaitsOverTheExitUntilATapThenFliesToTheStartAndPlayBegins()
		{
			Job14InGameFlowTests.BuildServices();
			Job14InGameFlowTests.BuildMission(1);
			MainLoop();
			Frames(1);
			States.SwitchState(GameStateHandler.GAMESTATE.GAME_STATE_PLAYING);
			Frames(100);

			GameObject intro = GameObject.Find("StartCamera");
			GameObject enemys = GameObject.Find("Mission01/Enemys");
			LeftTimeManager timer = (LeftTimeManager)Object.FindObjectOfType(typeof(LeftTimeManager));
			// Over the exit at the follow camera's gap, the game camera's far plane closed.
			Assert.Equal(new Vector3(1100, 30, 1180), intro.transform.position);
			Assert.Equal(0.31f, Camera.main.far);
			Assert.Null(enemys);
			Assert.True(CharacterManager.Instance().WaitGameStart());
			Assert.Equal(0f, timer.GetLeftTime());
			Assert.Equal(480f, GameObject.Find("MissionText").transform.position.x, 1);

			Tap(new Vector3(480, 320));
			Frames(150);
			Assert.Equal(new Vector3(0, 100, -70), intro.transform.position);
			Assert.Equal(-1000f, GameObject.Find("MissionText").transform.position.x, 1);
			Assert.True(CharacterManager.Instance().WaitGameStart());
			Frames(210);
			Assert.False(intro.active);
			// Both resting points sit 30 above and 20 short in z of their targets: the exit at
			// (1100, 0, 1200) and the start at (1000, 0, 1000).
			Assert.Equal(new Vector3(1000, 30, 980), intro.transform.position);
			Assert.Equal(1000f, Camera.main.far);
			Assert.NotNull(GameObject.Find("Mission01/Enemys"));
			Assert.False(CharacterManager.Instance().WaitGameStart());
			Assert.InRange(timer.GetLeftTime(), 88f, 90f);
			NoErrors();
		}
	}
}
