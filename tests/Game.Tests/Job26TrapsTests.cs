/*
 * Tests the traps. Builder methods put an arrow pack, fire with its switch, knives, spikes and a
 * rolling stone in separate areas around the start. HitAt walks to a trap and checks one trap hit,
 * the mark, the respawn at StartPos and one more notice. The fire and fireSwitch fields are filled
 * by Fire for the tests that use them.
 */
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	public class Job26TrapsTests : NinjaLevelTest
	{
		FireScript fire;
		FireBtnScript fireSwitch;

		// Arrow pack east, fire west, knives north-west, spikes north-east, a stone lane south.
		void Arrows()
		{
			// The arrow area is centred at x 30. Its ArowActiveArea is linked back to the pack.
			ArowPackScript pack = Zone("ArrowArea", new Vector3(30f, 0f, 0f), new Vector3(10f, 2f, 10f)).AddComponent<ArowPackScript>();
			pack.gameObject.AddComponent<AudioSource>();
			pack.gameObject.AddComponent<ArowActiveArea>().packScript = pack;
			// A single light arrow at z 15 flies along -z across the area.
			GameObject arrow = Zone("Arrow", new Vector3(30f, 1f, 15f), Vector3.one);
			arrow.AddComponent<Rigidbody>().mass = 0.05f;
			ArowScript arowScript = arrow.AddComponent<ArowScript>();
			arowScript.dir = new Vector3(0f, 0f, -1f);
			pack.arrowObjects = new ArowScript[] { arowScript };
			Zone("Wall", new Vector3(30f, 0f, -8f), new Vector3(10f, 2f, 1f), 12);
		}

		void Fire()
		{
			// The fire area is 24 deep around x -30. The flame sits at z 10 and emits along -z,
			// and its particle collider sends collision messages.
			GameObject fireArea = Zone("FireArea", new Vector3(-30f, 0f, 0f), new Vector3(10f, 4f, 24f));
			GameObject flame = Child(fireArea, "Flame");
			flame.transform.position = new Vector3(-30f, 1f, 10f);
			flame.AddComponent<ParticleEmitter>().localVelocity = new Vector3(0f, 0f, -10f);
			flame.AddComponent<WorldParticleCollider>().sendCollisionMessage = true;
			flame.AddComponent<AudioSource>();
			fire = flame.AddComponent<FireScript>();
			// In the button on/off style, the flame and the switch at z -20 each hold a reference
			// to the other.
			fire.fireTrapStyle = FireScript.FIRETRAPSTYLE.BTN_ONOFF_ACTION;
			fireArea.AddComponent<FireActiveScript>().fireScript = fire;
			GameObject button = Zone("FireSwitch", new Vector3(-30f, 0f, -20f), new Vector3(2f, 2f, 2f));
			button.AddComponent<Animation>();
			button.AddComponent<NinjaAnimation>();
			fireSwitch = button.AddComponent<FireBtnScript>();
			fireSwitch.fireScript = fire;
			fire.fireBtnScript = fireSwitch;
		}

		TrapProcess Spikes(Vector3 at)
		{
			GameObject spikes = Zone("SpikeTrap", at, new Vector3(4f, 2f, 4f));
			spikes.AddComponent<Animation>();
			spikes.AddComponent<NinjaAnimation>();
			spikes.AddComponent<TrapProcess>().trapStyle = TrapProcess.TRAPSTYLE.TRAP_ACTION;
			// The trigger box on the Spikes child carries the TrapCollisionProcess.
			Child(spikes, "Spikes").AddComponent<BoxCollider>().isTrigger = true;
			spikes.transform.Find("Spikes").gameObject.AddComponent<TrapCollisionProcess>();
			return spikes.GetComponent<TrapProcess>();
		}

		void Stone()
		{
			// The stone starts at x -20, z -15 without gravity. It rolls along +x toward StoneEnd
			// at x 25 and waits 0.5 between runs.
			GameObject stone = Zone("Stone", new Vector3(-20f, 1f, -15f), new Vector3(2f, 2f, 2f));
			stone.tag = "StoneObject";
			Rigidbody body = stone.AddComponent<Rigidbody>();
			body.mass = 0.02f;
			body.useGravity = false;
			StoneMove stoneMove = stone.AddComponent<StoneMove>();
			stoneMove.startPos = new GameObject("StoneStart").transform;
			stoneMove.startPos.position = stone.transform.position;
			stoneMove.dir = new Vector3(1f, 0f, 0f);
			stoneMove.waitTime = 0.5f;
			Zone("StoneEnd", new Vector3(25f, 0f, -15f), new Vector3(2f, 4f, 30f), 11);
		}

		int Count(string clip)
		{
			return Played.FindAll(c => c == clip).Count;
		}

		// Walks to the trap, waits for the hit, sees the "!" mark, then the respawn at the start.
		void HitAt(Vector3 trap)
		{
			// Counts are taken before walking, so the checks demand exactly one more hit and one
			// more notice.
			int hits = Count("HitByTrap");
			int notices = PlayData.Instance().GetNoticeCnt();
			Walk(trap);
			// Steps at most 400 frames and stops on the frame the hit sound first plays.
			for (int i = 0; i < 400 && Count("HitByTrap") == hits; i++)
				Engine.Step();
			Assert.Equal(hits + 1, Count("HitByTrap"));
			Assert.True(Player.transform.Find("ExclamationMark").gameObject.active);
			Frames(120);
			Assert.True((Player.transform.position - StartPos.position).magnitude < 0.01f, Player.transform.position.ToString());
			Assert.False(Player.transform.Find("ExclamationMark").gameObject.active);
			Assert.Equal(notices + 1, PlayData.Instance().GetNoticeCnt());
		}

		[Fact]
		public void ArrowFireKnifeSpikeAndStoneEachHitTheNinjaWhoRespawnsAtTheStart()
		{
			BuildLevel();
			Arrows();
			Fire();
			Zone("Knives", new Vector3(-30f, 0f, 30f), new Vector3(4f, 2f, 4f)).AddComponent<KnifeTrapProcess>();
			Spikes(new Vector3(30f, 0f, 30f));
			Stone();
			StartGame();
			// Each HitAt starts from the respawn point, so every trap is reached from the start.
			HitAt(new Vector3(30f, 0f, 0f));
			Assert.Contains("ArrowFire1", GameObject.Find("ArrowArea").audio.played);
			HitAt(new Vector3(-30f, 0f, 0f));
			HitAt(new Vector3(-30f, 0f, 30f));
			HitAt(new Vector3(30f, 0f, 30f));
			// No stone sound plays until the stone lane is walked. Walking to (0,0,-15) crosses
			// the lane.
			Assert.Equal(0, Count("stone"));
			HitAt(new Vector3(0f, 0f, -15f));
			Assert.Equal(1, Count("stone"));
			NoErrors();
		}

		[Fact]
		public void TheFireSwitchPutsTheFireOutForTenSeconds()
		{
			BuildLevel();
			Fire();
			StartGame();
			Walk(new Vector3(-30f, 0f, -20f));
			// Steps at most 150 frames and stops when the switch sound first plays.
			for (int i = 0; i < 150 && !Played.Contains("switch"); i++)
				Engine.Step();
			Assert.False(fireSwitch.IsActiveFireBtn());
			float pressed = Time.time;
			Walk(new Vector3(-30f, 0f, 0f));
			while (Count("HitByTrap") == 0 && Time.time < pressed + 12f)
			{
				// For 10 s after the press the flame must not emit.
				Assert.False(fire.particleEmitter.emit && Time.time < pressed + 10f);
				Engine.Step();
			}
			// The first hit lands 10 to 10.2 s after the press, so the fire comes back at 10 s.
			Assert.InRange(Time.time - pressed, 10f, 10.2f);
			Assert.True(fireSwitch.IsActiveFireBtn());
			Assert.Equal(new[] { "fire" }, fire.audio.played);
			NoErrors();
		}

		[Fact]
		public void ACrouchedNinjaCrossesSpikesThatRiseWhenHeStandsUpOnThem()
		{
			BuildLevel();
			TrapProcess spikes = Spikes(new Vector3(0f, 0f, 8f));
			// The rise clip is cut to 0.3 s.
			spikes.animation["TrapToOn"].length = 0.3f;
			StartGame();
			// Tapping the player crouches him.
			Tap(MainCam.WorldToScreenPoint(Player.transform.position));
			Assert.True(Ninja.IsSitStatePlayer());
			Walk(new Vector3(0f, 0f, 9f));
			Frames(150);
			// The spikes span z 6 to 10, so z beyond 6 means he is on them while they stay idle.
			Assert.True(Player.transform.position.z > 6f);
			Assert.Equal(TrapProcess.TrapActionState.Idle, spikes.GetTrapActionState());
			Assert.Equal(0, Count("HitByTrap"));
			// Standing up on the spikes makes them rise and hit him within 5 frames.
			Tap(MainCam.WorldToScreenPoint(Player.transform.position));
			Frames(5);
			Assert.False(Ninja.IsSitStatePlayer());
			Assert.Equal(1, Count("HitByTrap"));
			// Once risen the spikes stay up under him, until the respawn takes him off them.
			Frames(25);
			Assert.Equal(TrapProcess.TrapActionState.UpIdle, spikes.GetTrapActionState());
			Frames(10);
			Assert.Equal(TrapProcess.TrapActionState.UpIdle, spikes.GetTrapActionState());
			Assert.Equal("TrapOnIdle", spikes.GetComponent<NinjaAnimation>().GetPlayAnimationName());
			NoErrors();
		}
	}
}
