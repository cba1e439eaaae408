/*
 * Tests the escalator and the pushable box. An EscalaterActiveArea moves a standing ninja along
 * its direction, and a MovePossibleBox moves only while the ninja pushes it.
 */
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	public class Job28EscalatorAndBoxTests : NinjaLevelTest
	{
		static GameObject Box(Vector3 at)
		{
			GameObject box = Zone("MoveBox", at, new Vector3(2f, 2f, 2f));
			box.AddComponent<Rigidbody>();
			box.AddComponent<MovePossibleBox>().moveSpeed = 5f;
			return box;
		}

		[Fact]
		public void TheEscalatorCarriesTheNinjaOffItsEndAndTheNinjaPushesABox()
		{
			BuildLevel();
			EscalaterActiveArea belt = Zone("Escalator", new Vector3(0f, 0f, 10f), new Vector3(6f, 2f, 10f)).AddComponent<EscalaterActiveArea>();
			belt.targetMove = new Vector3(0f, 0f, 1f);
			belt.speed = 5f;
			// The box at x -12 lies on the walk to x -26, so it is pushed west with z unchanged.
			GameObject box = Box(new Vector3(-12f, 0f, 0f));
			StartGame();
			Walk(new Vector3(-26f, 0f, 0f));
			Frames(60);
			Assert.True(box.transform.position.x < -13f, box.transform.position.ToString());
			Assert.Equal(0f, box.transform.position.z);
			Assert.Contains("moveableBox1", Played);

			// The belt spans z 5 to 15 and moves along +z at speed 5. After stopping at z 8 the
			// player is carried past z 15 and then stays put at y 0.1.
			Walk(new Vector3(0f, 0f, 8f));
			Frames(90);
			float z = Player.transform.position.z;
			Frames(20);
			Assert.True(Player.transform.position.z > z + 1f);
			Frames(150);
			z = Player.transform.position.z;
			Assert.True(z > 15f, z.ToString());
			Frames(20);
			Assert.Equal(z, Player.transform.position.z);
			Assert.Equal(0.1f, Player.transform.position.y);
			NoErrors();
		}

		[Fact]
		public void TheBoxMovesOnlyAlongTheMainAxisOnlyWhileTheNinjaWalksAndDropsWhenHeLeaves()
		{
			BuildLevel();
			// A walk to (6,0,10) pushes the box only along z, keeping x at 6 and y at 0.5. The box
			// stays still once the walk ends and drops to y 0 after the player leaves.
			GameObject box = Box(new Vector3(6f, 0.5f, 8f));
			StartGame();
			Walk(new Vector3(6f, 0f, 10f));
			Frames(60);
			Vector3 pushed = box.transform.position;
			Assert.Equal(6f, pushed.x);
			Assert.True(pushed.z > 8f);
			Assert.Equal(0.5f, pushed.y);
			Frames(50);
			Assert.Equal(pushed, box.transform.position);
			Walk(new Vector3(0f, 0f, -10f));
			Frames(60);
			Assert.Equal(0f, box.transform.position.y);
			NoErrors();
		}
	}
}
