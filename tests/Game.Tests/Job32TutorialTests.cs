/*
 * Drives three tutorial behaviours through the ninja level harness: an area trigger that freezes
 * time until a tap, a question mark that freezes play once and then turns itself off, and a
 * pointer that follows a named path. Each test builds the level, attaches the tutorial component
 * and starts the game. It then steps frames and checks renderers, Time.timeScale and positions.
 */
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	public class Job32TutorialTests : NinjaLevelTest
	{
		// A hint panel (caption and two pictures) that TutorialText slides in and out.
		TutorialText Hint()
		{
			GameObject panel = new GameObject("TutorialPanel");
			GameObject caption = Child(panel, "Caption");
			caption.AddComponent<MeshRenderer>().sharedMaterial = new Material(Shader.Find("Font"));
			GameObject hint = new GameObject("TutorialText");
			// AddComponent on an inactive object defers the new component's Awake until the object
			// is activated, so TutorialText only wakes after moveParent, exText and both renderers
			// are set.
			hint.active = false;
			TutorialText text = hint.AddComponent<TutorialText>();
			text.moveParent = panel;
			text.exText = new ExText[] { caption.AddComponent<ExText>() };
			text.imgRenderer1 = Child(panel, "Picture1").AddComponent<MeshRenderer>();
			text.imgRenderer2 = Child(panel, "Picture2").AddComponent<MeshRenderer>();
			hint.active = true;
			return text;
		}

		static bool Shown(TutorialText hint)
		{
			// Visibility is judged by the first caption's renderer alone.
			return hint.exText[0].renderer.enabled;
		}

		[Fact]
		public void ATutorialAreaPausesPlayUntilATap()
		{
			BuildLevel();
			TutorialText hint = Hint();
			Zone("TutorialArea", new Vector3(0f, 0f, 25f), new Vector3(10f, 2f, 20f)).AddComponent<TutorialActiveArea>().tutorialTextScript = hint;
			StartGame();
			Assert.False(Shown(hint));
			// Crouched, so the ninja is still on his way when the hint is up.
			Tap(MainCam.WorldToScreenPoint(Player.transform.position));
			Walk(new Vector3(0f, 0f, 30f));
			// The 400-step bound ends the loop if the area never triggers, so the next assert
			// fails instead of the test hanging.
			for (int i = 0; i < 400 && Time.timeScale > 0f; i++)
				Engine.Step();
			Assert.Equal(0f, Time.timeScale);
			Assert.True(Shown(hint) && hint.imgRenderer1.enabled);
			Assert.Equal(480f, hint.moveParent.transform.position.x, 2);
			// The second picture is enabled one step after the first, not together with it.
			Engine.Step();
			Assert.True(hint.imgRenderer2.enabled);
			Vector3 held = Player.transform.position;
			// While timeScale is 0, neither the ninja's position nor the timer may change over the
			// next 100 frames.
			float time = Timer.GetLeftTime();
			Frames(100);
			Assert.Equal(held, Player.transform.position);
			Assert.Equal(time, Timer.GetLeftTime());
			Assert.True(Shown(hint));

			// A tap at a screen point away from the ninja is enough to resume play.
			Tap(new Vector3(100f, 100f, 0f));
			Assert.Equal(1f, Time.timeScale);
			Frames(80);
			Assert.False(Shown(hint) || hint.imgRenderer1.enabled || hint.imgRenderer2.enabled);
			Assert.Equal(-1000f, hint.moveParent.transform.position.x, 2);
			Assert.True(Player.transform.position.z > held.z + 4f);
			// After resuming, the value from Timer.GetLeftTime is expected to have grown by more
			// than a second.
			Assert.True(Timer.GetLeftTime() > time + 1f);
			NoErrors();
		}

		[Fact]
		public void AQuestionMarkStopsTheNinjaShowsItsHintOnceAndGoesAway()
		{
			BuildLevel();
			TutorialText hint = Hint();
			GameObject mark = Zone("QuestionMark", new Vector3(0f, 0f, 12f), new Vector3(2f, 2f, 2f));
			mark.AddComponent<MeshRenderer>();
			TutorialActiveQuestionMark question = mark.AddComponent<TutorialActiveQuestionMark>();
			question.tutorialTextScript = hint;
			question.minTextShowTime = 1.5f;
			StartGame();
			Walk(new Vector3(0f, 0f, 30f));
			for (int i = 0; i < 200 && Time.timeScale > 0f; i++)
				Engine.Step();
			Assert.Equal(0f, Time.timeScale);
			Assert.True(Shown(hint));
			Assert.False(mark.renderer.enabled);
			Assert.InRange(Player.transform.position.z, 6f, 9f);
			Tap(new Vector3(100f, 100f, 0f));
			Frames(80);
			// After the tap the mark is deactivated, but the walk does not resume: the ninja stays
			// in the same range.
			Assert.False(mark.active);
			Assert.False(Shown(hint));
			Assert.InRange(Player.transform.position.z, 6f, 9f);
			// Calling ShowOn again after the mark has been used shows nothing, so the hint appears
			// only once.
			hint.ShowOn();
			Assert.False(Shown(hint));
			NoErrors();
		}

		[Fact]
		public void ThePointerShowsTheNinjaThenTracesThePathUntilHeNearsTheGoal()
		{
			BuildLevel();
			iTweenPath path = new GameObject("MovePath").AddComponent<iTweenPath>();
			path.pathName = "MovePath";
			path.nodes.AddRange(new[] { new Vector3(0f, 8f, 0f), new Vector3(0f, 8f, 15f), new Vector3(0f, 8f, 30f) });
			GameObject pointer = new GameObject("Pointer");
			pointer.AddComponent<MeshRenderer>().enabled = false;
			pointer.AddComponent<TutorialAction>();
			TutorialScriptForMove script = pointer.AddComponent<TutorialScriptForMove>();
			script.movePathName = "MovePath";
			script.goalPosition = new GameObject("Goal").transform;
			script.goalPosition.position = new Vector3(0f, 0f, 30f);
			StartGame();
			// The pointer stays hidden for the first 80 frames and has appeared at a fixed start
			// point by frame 120.
			Frames(80);
			Assert.False(pointer.renderer.enabled);
			Frames(40);
			Assert.True(pointer.renderer.enabled);
			Assert.Equal(new Vector3(2f, 8f, -2.3f), pointer.transform.position);
			// Tapping the ninja starts the trace; after 175 frames the pointer is expected to be
			// mid-path, between z 5 and 25.
			Tap(MainCam.WorldToScreenPoint(Player.transform.position));
			Frames(175);
			Assert.InRange(pointer.transform.position.z, 5f, 25f);
			Assert.Equal(8f, pointer.transform.position.y, 2);
			// Walking the ninja up to the goal at z 30 hides the pointer again.
			Tap(MainCam.WorldToScreenPoint(Player.transform.position));
			Walk(new Vector3(0f, 0f, 30f));
			Frames(80);
			Assert.False(pointer.renderer.enabled);
			NoErrors();
		}
	}
}
