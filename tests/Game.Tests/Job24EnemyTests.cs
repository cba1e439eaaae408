/*
 * Tests how each enemy kind behaves. Spawn creates a walker on a fixed patrol or a stationary
 * parrot. The tests then check four things: the patrol animation, noticing the player and sending
 * him back to the start, death followed by revival or removal, and other guards freezing while one
 * has found the player. Fields are set by name through Stage.Set and reflection, because the same
 * settings live on different types.
 */
using System;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	public class Job24EnemyTests : GameTest
	{
		/// <summary>
		/// The walkers' path runs from z 30 toward the player at z 4.
		/// </summary>
		static readonly Vector3[] Patrol = { new Vector3(0f, 0f, 30f), new Vector3(0f, 0f, 17f), new Vector3(0f, 0f, 4f) };

		// Walkers patrol from z 30 toward the player facing -z; the parrot stands at z 14 facing -z.
		static MonoBehaviour Spawn(Type kind)
		{
			// The parrot does not patrol. It stands at its single node and looks left and right,
			// starting to the right.
			if (kind == typeof(ParrotScript))
				return Stage.Enemy<ParrotScript>("Parrot", new Vector3[] { new Vector3(0f, 0f, 14f) }, e =>
				{
					e.transform.eulerAngles = new Vector3(0f, 180f, 0f);
					e.idleTime = 0.3f;
					e.parrotLookState = ParrotScript.ParrotLook.LEFT_AND_RIGHT;
					e.firstParrotStateForLeftRight = ParrotScript.ParrotState.Right;
				});
			// Every walker idles 0.2–0.4 at a node, chases at speed 20 and starts facing -z.
			return Stage.Enemy(kind, kind.Name, Patrol, e =>
			{
				Stage.Set(e, "idleMinTime", 0.2f);
				Stage.Set(e, "idleMaxTime", 0.4f);
				Stage.Set(e, "chasingSpeed", 20f);
				Stage.Set(e, "startYRotation", 180f);
			});
		}

		[Theory]
		[InlineData(typeof(PathFollow))]
		[InlineData(typeof(ZiScript))]
		[InlineData(typeof(BirdScript))]
		[InlineData(typeof(MonarchScript))]
		[InlineData(typeof(ParrotScript))]
		public void EachKindPatrolsNoticesThePlayerAndHitsHim(Type kind)
		{
			// A fixed seed makes any random draws during the run repeat.
			UnityEngine.Random.seed = 7;
			Stage.Build();
			MonoBehaviour enemy = Spawn(kind);
			Stage.Begin();
			Animation anim = enemy.GetComponentInChildren<Animation>();
			bool parrot = kind == typeof(ParrotScript);
			if (parrot)
			{
				// The parrot has to be playing Left0 before the player is dragged to z 8 in front
				// of it.
				Assert.True(Stage.Until(() => anim.IsPlaying("Left0"), 200));
				Stage.Drag(Stage.Player.transform.position, new Vector3(0f, 0f, 8f), 10);
			}
			else
			{
				// A walker has to leave z 30 and play its move clip; the bird flies instead of
				// walking.
				Assert.True(Stage.Until(() => enemy.transform.position.z < 28f, 300));
				Assert.True(anim.IsPlaying(kind == typeof(BirdScript) ? "Fly0" : "Walk0"));
			}

			// The second round checks that after the first catch and respawn the enemy notices
			// again, and that the notice count rises to 2.
			for (int round = 1; round <= 2; round++)
			{
				Assert.True(Stage.Until(() => Stage.Exclamation.active, 600));
				// The mark grows from under 1.5 to over 1.5 within 40 frames, and input stays
				// ignored while it shows.
				Assert.True(Stage.Exclamation.transform.localScale.x < 1.5f);
				Frames(40);
				Assert.True(Stage.Exclamation.transform.localScale.x > 1.5f);
				Assert.True(Stage.Ninja.IsIgnoreAllTouchEvent());
				Assert.True(Stage.Until(() => PlayData.Instance().GetNoticeCnt() == round, 1000));
				Assert.Contains(kind == typeof(MonarchScript) ? "monarch_notice" : "HitedByEnemy", Stage.Sfx.played);
				Assert.Equal(Stage.Start, Stage.Player.transform.position);
				Assert.False(Stage.Exclamation.active);
				if (parrot)
					Stage.Drag(Stage.Player.transform.position, new Vector3(0f, 0f, 8f), 10);
			}
			NoErrors();
		}
	
		[Theory]
		[InlineData(typeof(PathFollow), true)]
		[InlineData(typeof(ZiScript), true)]
		[InlineData(typeof(BirdScript), true)]
		[InlineData(typeof(MonarchScript), false)]
		public void KilledEnemySinksAndRevivesOrIsGone(Type kind, bool revives)
		{
			Stage.Build();
			Vector3 post = new Vector3(0f, 0f, 10f);
			MonoBehaviour enemy = Stage.Enemy(kind, kind.Name, new Vector3[] { post, new Vector3(0f, 0f, 20f) }, e =>
			{
				Stage.Set(e, "idleMinTime", 1000f);
				Stage.Set(e, "idleMaxTime", 1000f);
				// Each kind has its own DeathType enum, so the value is parsed by name into the
				// field's own type.
				System.Reflection.FieldInfo death = kind.GetField("deathType");
				death.SetValue(e, Enum.Parse(death.FieldType, revives ? "DEATH_TEMPORARY" : "DEATH_PERMANENTLY"));
			});
			FieldOfView fov = enemy.GetComponentInChildren<FieldOfView>();
			Stage.Begin();

			Stage.Drag(Stage.Player.transform.position, new Vector3(0f, 0f, 9f), 12);
			// Waits until the enemy has been destroyed or has sunk below y -5.
			Assert.True(Stage.Until(() => !enemy || enemy.transform.position.y < -5f, 300));
			Assert.Contains(revives ? "die1" : "monarch_die", Stage.Sfx.played);
			if (revives)
			{
				Assert.False(fov.enabled);
				// A revived enemy rises back to y 0 exactly at its post. Its cone is off while it
				// is dead and on again 5 frames after revival.
				Assert.True(Stage.Until(() => enemy.transform.position.y == 0f, 700));
				Assert.Equal(post, enemy.transform.position);
				Frames(5);
				Assert.True(fov.enabled);
				Assert.False(Stage.Ninja.IsDiscoveredByEnemy());
			}
			else
				Assert.False((bool)enemy);
			NoErrors();
		}
	
		[Fact]
		public void APatrolNodeAboveTheGroundIsReachedAndTheWalkEnds()
		{
			UnityEngine.Random.seed = 7;
			Stage.Build();
			// The middle node is 3 above the ground.
			MonarchScript lord = Stage.Enemy<MonarchScript>("Lord", new Vector3[] { new Vector3(30f, 0f, 30f), new Vector3(30f, 3f, 17f), new Vector3(30f, 0f, 4f) }, e =>
			{
				e.idleMinTime = e.idleMaxTime = 0.2f;
				e.startYRotation = 180f;
			});
			Stage.Begin();

			// The lord has to start walking within 100 frames and be idle again within 300,
			// standing at ground height.
			Assert.True(Stage.Until(() => lord.state == MonarchScript.MonarchState.Walk, 100));
			Assert.True(Stage.Until(() => lord.state == MonarchScript.MonarchState.Idle, 300));
			Assert.Equal(0f, lord.transform.position.y);
			NoErrors();
		}

		[Fact]
		public void ABirdKilledWhileItsDaggerFliesLandsNoHit()
		{
			Stage.Build();
			// A low wall hides the crouch height, so the bird throws rather than dashes.
			Stage.Obstacle("LowWall", new Vector3(0f, 0.4f, 11f), new Vector3(4f, 0.8f, 1f));
			BirdScript bird = Stage.Enemy<BirdScript>("Bird", new Vector3[] { new Vector3(0f, 0f, 14f), new Vector3(0f, 0f, 24f) }, e =>
			{
				e.idleMinTime = e.idleMaxTime = 1000f;
				e.startYRotation = 180f;
				e.deathType = BirdScript.DeathType.DEATH_TEMPORARY;
			});
			Stage.Begin();

			Stage.Drag(Stage.Player.transform.position, new Vector3(0f, 0f, 8f), 10);
			// throwWeapon being active means the dagger is in flight. Killing the bird then must
			// not land a hit, and sends it to RevivalWait with the dagger hidden.
			Assert.True(Stage.Until(() => bird.throwWeapon.active, 300));
			bird.Death();
			Frames(30);
			Assert.DoesNotContain("HitedByEnemy", Stage.Sfx.played);
			Assert.Equal(BirdScript.BirdState.RevivalWait, bird.state);
			Assert.False(bird.throwWeapon.active);
			NoErrors();
		}

		[Fact]
		public void WhileOneGuardHasFoundThePlayerTheOthersStandStillUntilTheRespawn()
		{
			UnityEngine.Random.seed = 7;
			Stage.Build();
			Spawn(typeof(PathFollow));
			// The second guard patrols at x 40 from z 0 to z 40 with short idles.
			ZiScript other = Stage.Enemy<ZiScript>("Other", new Vector3[] { new Vector3(40f, 0f, 0f), new Vector3(40f, 0f, 40f) }, e =>
			{
				e.idleMinTime = e.idleMaxTime = 0.2f;
			});
			Stage.Begin();

			Assert.True(Stage.Until(() => Stage.Ninja.IsDiscoveredByEnemy(), 600));
			// By the time the player is discovered, the other guard has already left z 0.
			Assert.True(other.transform.position.z > 0f);
			Vector3 frozen = other.transform.position;
			Frames(40);
			// It stays exactly still for 40 frames while the player is discovered.
			Assert.Equal(frozen, other.transform.position);
			Assert.False(other.IsFindEnemy());
			Assert.True(Stage.Until(() => !Stage.Exclamation.active, 1000));
			// Once the mark clears, the other guard is back at its first node and walks again.
			Assert.Equal(new Vector3(40f, 0f, 0f), other.transform.position);
			Frames(40);
			Assert.True(other.transform.position.z > 0f);
			NoErrors();
		}
	}
}
