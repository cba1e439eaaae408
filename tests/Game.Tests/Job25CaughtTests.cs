/*
 * Tests being caught. Ten catches by a guard in a row are checked for the respawn at the start,
 * the notice count, the achievement unlocks and the camera fade. A trap hit is also checked, as is
 * the start tap during the level fade.
 */
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	public class Job25CaughtTests : GameTest
	{
		/// <summary>
		/// Turns an achievement into the integer id recorded in achievementsUnlocked. Ids are ten
		/// apart per enum step.
		/// </summary>
		static int Achievement(ACHIEVEMENT a)
		{
			return 1482232 + 10 * (int)a;
		}

		[Fact]
		public void CaughtTenTimesRespawnsAtTheStartCountsAndUnlocksOnTheFifthAndTenth()
		{
			UnityEngine.Random.seed = 3;
			Stage.Build();
			PathFollow guard = Stage.Enemy<PathFollow>("Guard", new Vector3[] { new Vector3(0f, 0f, 14f), new Vector3(0f, 0f, 24f) }, e =>
			{
				e.idleMinTime = e.idleMaxTime = 1000f;
				e.chasingSpeed = 20f;
				e.startYRotation = 180f;
			});
			Animation anim = guard.GetComponentInChildren<Animation>();
			// The notice, dash and attack clips are cut to 0.2 s so that each catch takes fewer
			// frames.
			foreach (string clip in new string[] { "Notice0", "Notice1", "NoticeThrow0", "NoticeThrow1", "Dash1", "Attack0", "Attack1" })
				anim[clip].length = 0.2f;
			Stage.Begin();

			bool flashed = false;
			for (int round = 1; round <= 10; round++)
			{
				// The guard stands at z 14 facing -z, so dragging to z 8 puts the player in its
				// view.
				Stage.Drag(Stage.Player.transform.position, new Vector3(0f, 0f, 8f), 8);
				Assert.True(Stage.Until(() => Stage.Ninja.IsDiscoveredByEnemy(), 100));
				Assert.NotEqual(Stage.Start, Stage.Player.transform.position);
				while (Stage.Ninja.IsDiscoveredByEnemy())
				{
					Engine.Step();
					// flashed records whether the camera fade passed 0.3 during any catch.
					flashed |= iTween.CameraFadeAmount > 0.3f;
				}
				Assert.True(Stage.Until(() => PlayData.Instance().GetNoticeCnt() == round, 300));
				Assert.Equal(Stage.Start, Stage.Player.transform.position);
				Assert.False(Stage.Ninja.IsIgnoreAllTouchEvent());
				// The first achievement unlocks from the fifth catch on and the second from the
				// tenth, never earlier.
				Assert.Equal(round >= 5, OpenFeintFacade.achievementsUnlocked.Contains(Achievement(ACHIEVEMENT.NEED_TO_PRACTICE)));
				Assert.Equal(round >= 10, OpenFeintFacade.achievementsUnlocked.Contains(Achievement(ACHIEVEMENT.NO_FRUSTATE)));
			}
			Assert.True(flashed);
			// Each catch cut a walk short: the first tap after the respawn crouches the ninja.
			Tap(Stage.Screen(Stage.Player.transform.position));
			Frames(3);
			Assert.True(Stage.Ninja.IsSitStatePlayer());
			NoErrors();
		}
	
		[Fact]
		public void LevelFadeRefusesTheStartTapAndATrapHitCountsOnceUntilTheRespawn()
		{
			Stage.Build();
			Frames(2);
			Assert.True(FadeInOutProcess.Instance().gameObject.active);
			// A tap while the fade object is active is refused, so the game is still waiting to
			// start 200 frames later.
			Tap(new Vector3(480f, 320f, 0f));
			Frames(200);
			Assert.True(Stage.Ninja.WaitGameStart());
			Assert.False(FadeInOutProcess.Instance().gameObject.active);
			Stage.Begin();
			Assert.False(Stage.Ninja.WaitGameStart());

			Stage.Drag(Stage.Player.transform.position, new Vector3(6f, 0f, 6f), 8);
			Frames(30);
			Assert.True(Stage.Ninja.HitByTrap());
			// A second HitByTrap before the respawn returns false. After the respawn it returns
			// true again.
			Assert.False(Stage.Ninja.HitByTrap());
			Assert.Contains("HitByTrap", Stage.Sfx.played);
			Assert.True(Stage.Until(() => PlayData.Instance().GetNoticeCnt() == 1, 200));
			Assert.Equal(Stage.Start, Stage.Player.transform.position);
			Assert.True(Stage.Ninja.HitByTrap());
			NoErrors();
		}
	}
}
