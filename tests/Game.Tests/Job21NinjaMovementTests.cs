/*
 * Checks ninja movement on the level the Stage helper builds. The chosen hero walks a drawn path
 * with its walk animation at speed 2.6. A tap on the player toggles crouching, which puts the
 * camera 1.3 times farther away. A drag too short to count acts as a tap, a tap while walking
 * stops the walk, and a crouching walk covers only a little ground.
 */
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	public class Job21NinjaMovementTests : GameTest
	{
		static void TapPlayer()
		{
			Vector3 at = Stage.Screen(Stage.Player.transform.position);
			Stage.Press(at);
			Stage.Release(at);
		}

		static float CameraGap()
		{
			return Vector3.Distance(Stage.MainCamera.transform.position, Stage.Player.transform.position);
		}

		[Fact]
		public void ChosenHeroWalksTheDrawnPathAndATapTogglesCrouch()
		{
			Stage.Build(() =>
			{
				// Opening and choosing the solid character leaves only Heroes[2] active.
				InAppData.Instance().OpenSolidCharacter(true);
				InAppData.Instance().ChooseSolidCharacter();
			});
			Assert.False(Stage.Heroes[0].active);
			Assert.False(Stage.Heroes[1].active);
			Assert.True(Stage.Heroes[2].active);
			Stage.Begin();

			Vector3 end = new Vector3(4f, 0f, 16f);
			Stage.Drag(Stage.Player.transform.position, end, 12);
			// The knife scale is 3 while a path is drawn and goes back to 0 once the walk ends.
			Assert.Equal(3f, Stage.Knife.transform.localScale.x);
			Frames(3);
			Assert.True(Stage.Ninja.IsPlayerWalk());
			Animation anim = Stage.Heroes[2].animation;
			Assert.True(anim.IsPlaying("Walk0"));
			Assert.Equal(2.6f, anim["Walk0"].speed);
			Frames(80);
			Assert.False(Stage.Ninja.IsPlayerWalk());
			// The walk ends within 2 of (4, 0.1, 16), the drawn end point raised by 0.1.
			Assert.True(Vector3.Distance(Stage.Player.transform.position, new Vector3(4f, 0.1f, 16f)) <= 2f);
			Assert.Equal(0f, Stage.Knife.transform.localScale.x);

			float standing = CameraGap();
			TapPlayer();
			Assert.True(Stage.Ninja.IsSitStatePlayer());
			Assert.Equal(new Color(0f, 1f, 0.117f, 0.5f), Stage.Selected.renderer.material.GetColor("_TintColor"));
			Frames(150);
			Assert.True(anim.IsPlaying("SitIdle"));
			Assert.Equal(standing * 1.3f, CameraGap(), 1);
			TapPlayer();
			Frames(150);
			Assert.False(Stage.Ninja.IsSitStatePlayer());
			Assert.Equal(standing, CameraGap(), 1);
			NoErrors();
		}
	
		[Fact]
		public void ShortDragStaysTapWhileWalkingStopsAndCrouchWalkIsSlow()
		{
			Stage.Build();
			Stage.Begin();

			// A drag of 0.5 by 1 over 3 steps is too short to start a walk, so the player stays at
			// the start.
			Stage.Drag(Stage.Player.transform.position, new Vector3(0.5f, 0f, 1f), 3);
			Frames(10);
			Assert.False(Stage.Ninja.IsPlayerWalk());
			Assert.Equal(Stage.Start, Stage.Player.transform.position);
			Assert.False(Stage.Ninja.HaveMovePosition());
			// No walk, so the target marker hides again.
			Assert.Equal(Vector3.zero, Stage.Marker.transform.localScale);

			Stage.Drag(Stage.Player.transform.position, new Vector3(0f, 0f, 30f), 12);
			Frames(20);
			Assert.True(Stage.Ninja.IsPlayerWalk());
			TapPlayer();
			Vector3 stopped = Stage.Player.transform.position;
			Frames(10);
			Assert.False(Stage.Ninja.IsPlayerWalk());
			Assert.False(Stage.Ninja.IsSitStatePlayer());
			Assert.Equal(stopped, Stage.Player.transform.position);

			TapPlayer();
			Frames(60);
			Assert.True(Stage.Ninja.IsSitStatePlayer());
			Vector3 from = Stage.Player.transform.position;
			Stage.Drag(from, from + new Vector3(0f, 0f, 20f), 12);
			Frames(50);
			Assert.True(Stage.Ninja.IsPlayerWalk());
			Assert.True(Stage.Ninja.IsSitStatePlayer());
			float covered = Stage.Player.transform.position.z - from.z;
			// In 50 frames the crouching walk covers between 1 and 3.85 units.
			Assert.InRange(covered, 1f, 3.5f * 1.1f);
			NoErrors();
		}
	}
}
