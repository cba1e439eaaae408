/*
 * Tests the player's attack on a guard. Each test builds a stage, spawns guards through Guard,
 * begins play, drags the player next to a guard, and steps the engine while it checks the cameras,
 * the sounds played and whether the guard object still exists. Stage.Build has to come before
 * spawning, and Stage.Begin comes after it.
 */
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	public class Job22AssassinationTests : GameTest
	{
		/// <summary>
		/// Spawns a PathFollow guard whose path runs from at to 10 units further along +z. An idle
		/// time of 1000 keeps it at its first node for the whole test. radius widens the collider:
		/// with 3, the player stops more than 4.5 from the guard's centre.
		/// </summary>
		static PathFollow Guard(string name, Vector3 at, float radius, float yaw = 0f)
		{
			PathFollow guard = Stage.Enemy<PathFollow>(name, new Vector3[] { at, at + new Vector3(0f, 0f, 10f) }, e =>
			{
				e.idleMinTime = e.idleMaxTime = 1000f;
				e.startYRotation = yaw;
			});
			((CharacterController)guard.collider).radius = radius;
			return guard;
		}

		[Fact]
		public void AttackFromBehindKillsTheGuardWithTheAttackCameraOnThenOff()
		{
			Stage.Build();
			PathFollow guard = Guard("Guard", new Vector3(0f, 0f, 10f), 0.5f);
			Stage.Begin();

			// The drag ends at z 9, one unit short of a guard at z 10 that faces +z with yaw 0, so
			// the player reaches it from behind.
			Stage.Drag(Stage.Player.transform.position, new Vector3(0f, 0f, 9f), 12);
			bool attacked = false;
			// Polls for at most 100 frames and stops on the first frame the attack camera is on,
			// so the asserts below see the start of the attack.
			for (int i = 0; i < 100 && !attacked; i++)
			{
				Engine.Step();
				attacked = Stage.AttackCam.camera.enabled;
			}
			Assert.True(attacked);
			Assert.True(Stage.AttackCam.enabled);
			Assert.False(Stage.MainCamera.camera.enabled);
			Assert.False(Stage.Ninja.IsPlayerWalk());
			Assert.InRange(Vector3.Distance(Stage.Player.transform.position, guard.transform.position), 0f, 4.5f);
			Assert.Equal(Color.red, guard.GetComponentInChildren<TargetedByPlayer>().renderer.material.GetColor("_OutlineColor"));

			Frames(60);
			Assert.Contains("Hit0", Stage.Sfx.played);
			Assert.Contains("die1", Stage.Sfx.played);
			Frames(120);
			// The bool cast uses Unity's destroyed-object check, so false means the guard was
			// destroyed.
			Assert.False((bool)guard);
			Assert.True(Stage.MainCamera.camera.enabled);
			Assert.False(Stage.AttackCam.camera.enabled);
			// Camera.main must point at the main camera again once the attack camera is off.
			Assert.Same(Stage.MainCamera.camera, Camera.main);
			NoErrors();
		}

		[Fact]
		public void AGuardAfterATrapHitDuringTheSwingIsStillKilled()
		{
			Stage.Build();
			Guard("First", new Vector3(0f, 0f, 10f), 0.5f);
			PathFollow next = Guard("Next", new Vector3(30f, 0f, 10f), 0.5f);
			Stage.Begin();

			Stage.Drag(Stage.Player.transform.position, new Vector3(0f, 0f, 9f), 12);
			Assert.True(Stage.Until(() => Stage.Sfx.played.Contains("die1"), 200));
			// The trap hit lands just as the first kill sounds, so the ninja is caught in the
			// middle of the attack. The guard at x 30 must still die after the respawn.
			Assert.True(Stage.Ninja.HitByTrap());
			Frames(200);
			Stage.Drag(Stage.Player.transform.position, new Vector3(30f, 0f, 9f), 12);
			Frames(300);
			Assert.False((bool)next);
		}
	
		[Fact]
		public void SwingOutOfRangeMissesAndASideAttackKeepsTheGameCamera()
		{
			Stage.Build();
			PathFollow big = Guard("Big", new Vector3(0f, 0f, 10f), 3f);
			PathFollow side = Guard("Side", new Vector3(20f, 0f, 0f), 0.5f, 180f);
			Stage.Begin();

			Stage.Drag(Stage.Player.transform.position, new Vector3(0f, 0f, 9f), 12);
			Frames(40);
			Assert.False(Stage.Ninja.IsPlayerWalk());
			// The 3-radius collider stops the player more than 4.5 from the big guard's centre, so
			// the swing misses and the miss mark appears.
			Assert.True(Vector3.Distance(Stage.Player.transform.position, big.transform.position) > 4.5f);
			Frames(30);
			Assert.True(Stage.Miss.active);
			Assert.True(Stage.Miss.transform.localScale.x > 1f);
			Frames(60);
			Assert.False(Stage.Miss.active);
			Assert.True((bool)big);
			Assert.DoesNotContain("die1", Stage.Sfx.played);

			Vector3 from = Stage.Player.transform.position;
			Stage.Drag(from, new Vector3(19f, 0f, 0f), 12);
			// The side guard at x 20 faces yaw 180. The loop runs at most 250 frames, ends once
			// the guard is destroyed, and checks every frame that the attack camera stays off.
			for (int i = 0; i < 250 && (bool)side; i++)
			{
				Engine.Step();
				Assert.False(Stage.AttackCam.camera.enabled);
			}
			Assert.False((bool)side);
			Assert.True(Stage.MainCamera.camera.enabled);
			NoErrors();
		}
	}
}
