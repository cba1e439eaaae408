/*
 * Tests a door driven by a floor button. Door builds a closed DoorOpenCloseProcess that moves
 * between y 0 and -5. Button wires a DoorBtnScript to it, and exitAlsoAction chooses between
 * following the press and toggling on each press. Go and DoorY step frames after moves so that the
 * slide can finish before positions are read.
 */
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	public class Job27DoorsTests : NinjaLevelTest
	{
		// A floor button at (0, -1.5, 10) and a door that slides down 5 to open.
		DoorBtnScript Button(GameObject door, bool exitAlsoAction)
		{
			// The button is centred at y -1.5. While pressed it sits at -2.6.
			GameObject button = Zone("DoorButton", new Vector3(0f, -1.5f, 10f), new Vector3(3f, 4f, 3f));
			DoorBtnScript script = button.AddComponent<DoorBtnScript>();
			script.exitAlsoAction = exitAlsoAction;
			script.doorOpenCloseList = new DoorOpenCloseProcess[] { door.GetComponent<DoorOpenCloseProcess>() };
			return script;
		}

		GameObject Door()
		{
			GameObject door = new GameObject("Door");
			door.transform.position = new Vector3(10f, 0f, 20f);
			door.AddComponent<AudioSource>();
			DoorOpenCloseProcess process = door.AddComponent<DoorOpenCloseProcess>();
			process.openDoorToY = -5f;
			process.closeDoorToY = 0f;
			process.doorState = DoorOpenCloseProcess.DOORSTATE.CLOSE;
			return door;
		}

		void Go(float z)
		{
			Walk(new Vector3(0f, 0f, z));
			Frames(60);
		}

		float DoorY(GameObject door, int frames)
		{
			Frames(frames);
			return door.transform.position.y;
		}

		[Fact]
		public void StandingOnTheButtonOpensTheDoorAndLeavingItClosesIt()
		{
			BuildLevel();
			GameObject door = Door();
			GameObject button = Button(door, true).gameObject;
			StartGame();
			Assert.Equal(0f, door.transform.position.y, 3);
			// Stepping on the button opens the door to -5. Stepping off closes it again, and each
			// move plays one door sound.
			Walk(new Vector3(0f, 0f, 10f));
			Assert.Equal(-5f, DoorY(door, 100), 3);
			Assert.Equal(-2.6f, button.transform.position.y, 2);
			Assert.Contains("bottombutton", Played);
			Assert.Equal(new[] { "door" }, door.audio.played);
			Walk(new Vector3(0f, 0f, -10f));
			Assert.Equal(0f, DoorY(door, 100), 3);
			Assert.Equal(-1.5f, button.transform.position.y, 2);
			Assert.Equal(new[] { "door", "door" }, door.audio.played);
			NoErrors();
		}

		[Fact]
		public void WithoutExitActionEachPressTogglesAndABoxOnTheButtonHoldsIt()
		{
			BuildLevel();
			GameObject door = Door();
			Button(door, false);
			// The box starts inactive on the button and is switched on only after the second
			// press.
			GameObject box = Zone("Box", new Vector3(0f, 0f, 10f), new Vector3(2f, 2f, 2f), 15);
			box.AddComponent<Rigidbody>().useGravity = false;
			box.active = false;
			StartGame();
			// Press: open. Leave: stays open at -5. Press again: closed at 0.
			Go(10f);
			Go(-10f);
			Assert.Equal(-5f, DoorY(door, 60), 3);
			Go(10f);
			Assert.Equal(0f, DoorY(door, 60), 3);
			// With the box holding the button, the three moves after it press nothing. The door
			// stays closed and only two button sounds play.
			box.active = true;
			Go(-10f);
			Go(10f);
			Go(-10f);
			Assert.Equal(0f, DoorY(door, 60), 3);
			Assert.Equal(2, Played.FindAll(c => c == "bottombutton").Count);
			NoErrors();
		}
	}
}
