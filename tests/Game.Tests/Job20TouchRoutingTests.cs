/*
 * Checks how touches on a stage are routed using the level the Stage helper builds. A drag
 * starting on the player selects the ninja and places a path marker. A drag starting elsewhere
 * switches on the scroll camera and moves it, and a two-finger pinch changes the follow camera's
 * offset. Pinching does nothing before the start or while a path is drawn, and the offset is
 * clamped. A paused game does not scroll, and a press held through the kill camera moves no ninja
 * when it is released.
 */
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	public class Job20TouchRoutingTests : GameTest
	{
		[Fact]
		public void DragFromPlayerDrawsPathDragElsewhereScrollsAndPinchZooms()
		{
			Stage.Build();
			Stage.Begin();
			Assert.False(Stage.Ninja.WaitGameStart());

			Vector3 end = new Vector3(0f, 0f, 12f);
			Stage.Drag(Stage.Player.transform.position, end, 10, false);
			Assert.True(Stage.Ninja.IsSelectedCharacter());
			Assert.True(Stage.Ninja.HaveMovePosition());
			Assert.Equal(12f, Stage.Marker.transform.position.z, 1);
			Assert.Equal(0.6f, Stage.Marker.transform.localScale.x, 3);
			Stage.Release(Stage.Screen(end));
			Frames(100);

			Vector3 mainPos = Stage.MainCamera.transform.position;
			Vector3 press = Stage.Screen(Stage.Player.transform.position + new Vector3(15f, 0f, 0f));
			Stage.Press(press);
			Assert.True(Stage.Scroll.camera.enabled);
			Stage.MoveFinger(press + new Vector3(-100f, -60f, 0f));
			// The finger moved (−100, −60) pixels and the scroll camera moved +50 in x and +30 in
			// z, half a unit per pixel and opposite the finger.
			Assert.Equal(mainPos.x + 50f, Stage.Scroll.transform.position.x, 2);
			Assert.Equal(mainPos.z + 30f, Stage.Scroll.transform.position.z, 2);
			Stage.Release(press + new Vector3(-100f, -60f, 0f));
			Frames(40);
			Assert.False(Stage.Scroll.camera.enabled);
			Assert.Equal(1000f, Camera.main.far);

			float before = Vector3.Distance(Stage.MainCamera.transform.position, Stage.Player.transform.position);
			Input.SetTouches(new Touch(0, new Vector2(380f, 320f), TouchPhase.Began), new Touch(1, new Vector2(580f, 320f), TouchPhase.Began));
			Engine.Step();
			Input.SetTouches(new Touch(0, new Vector2(330f, 320f), TouchPhase.Moved), new Touch(1, new Vector2(630f, 320f), TouchPhase.Moved));
			Engine.Step();
			float after = Vector3.Distance(Stage.MainCamera.transform.position, Stage.Player.transform.position);
			// The fingers start 200 apart and end 300 apart, so the offset is (200² − 300²)/9600 ≈
			// −5.21 and the camera comes that much closer to the player.
			Assert.Equal((40000f - 90000f) / 9600f, Stage.Follow.GetMultiTouchOffset(), 3);
			Assert.Equal(before - 50000f / 9600f, after, 2);
			NoErrors();
		}
	
		static void Pinch(float fromGap, float toGap)
		{
			// Two fingers centred on x 480 begin fromGap apart, move to toGap apart over one step
			// each, and are then lifted.
			Input.SetTouches(new Touch(0, new Vector2(480f - fromGap / 2, 320f), TouchPhase.Began), new Touch(1, new Vector2(480f + fromGap / 2, 320f), TouchPhase.Began));
			Engine.Step();
			Input.SetTouches(new Touch(0, new Vector2(480f - toGap / 2, 320f), TouchPhase.Moved), new Touch(1, new Vector2(480f + toGap / 2, 320f), TouchPhase.Moved));
			Engine.Step();
			Input.SetTouches();
		}

		[Fact]
		public void PinchWaitsForTheStartAndADrawnPathAndIsClampedWhilePauseStopsScrolling()
		{
			Stage.Build();
			Pinch(100f, 600f);
			Assert.Equal(0f, Stage.Follow.GetMultiTouchOffset());
			Stage.Begin();

			Stage.Drag(Stage.Player.transform.position, new Vector3(0f, 0f, 12f), 10, false);
			Pinch(100f, 600f);
			Assert.Equal(0f, Stage.Follow.GetMultiTouchOffset());
			Assert.True(Stage.Ninja.HaveMovePosition());
			Stage.Release(Stage.Screen(new Vector3(0f, 0f, 12f)));
			Frames(100);

			Pinch(100f, 900f);
			// Spreading from 100 to 900 would give (10000 − 810000)/9600 ≈ −83.3, clamped to −15;
			// the pinch back to 10 gives about +84.4 and ends at the upper bound of 20.
			Assert.Equal(-15f, Stage.Follow.GetMultiTouchOffset());
			Pinch(900f, 10f);
			Assert.Equal(20f, Stage.Follow.GetMultiTouchOffset());

			Time.timeScale = 0f;
			Vector3 press = Stage.Screen(Stage.Player.transform.position + new Vector3(15f, 0f, 0f));
			Stage.Press(press);
			Stage.MoveFinger(press + new Vector3(-100f, 0f, 0f));
			// At time scale 0 the same off-player drag leaves the scroll camera off.
			Assert.False(Stage.Scroll.camera.enabled);
			Stage.Release(press);
			NoErrors();
		}

		[Fact]
		public void APressHeldThroughTheKillCameraAndReleasedOnTheGroundMovesNoNinja()
		{
			Stage.Build();
			PathFollow guard = Stage.Enemy<PathFollow>("Guard", new Vector3[] { new Vector3(0f, 0f, 10f), new Vector3(0f, 0f, 20f) }, e => { e.idleMinTime = e.idleMaxTime = 1000f; });
			((CharacterController)guard.collider).radius = 0.5f;
			Stage.Begin();
			// The drawn path ends at z 9, next to the guard's first path point at z 10, and the
			// kill camera switching on shows the ninja reached it.
			Stage.Drag(Stage.Player.transform.position, new Vector3(0f, 0f, 9f), 12);
			Assert.True(Stage.Until(() => Stage.AttackCam.camera.enabled, 100));

			Vector3 ground = Stage.Player.transform.position + new Vector3(-15f, 0f, -5f);
			Stage.Press(Stage.MainCamera.camera.WorldToScreenPoint(ground));
			Assert.True(Stage.Until(() => !Stage.AttackCam.camera.enabled && !Stage.Ninja.IsIgnoreAllTouchEvent(), 400));
			Vector3 before = Stage.Player.transform.position;
			Stage.Release(Stage.Screen(ground));
			Frames(120);
			// 120 frames after the release on open ground the player has not moved.
			Assert.Equal(before, Stage.Player.transform.position);
			NoErrors();
		}
	}
}
