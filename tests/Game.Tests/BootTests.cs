using UnityEngine;
using Xunit;

namespace Game.Tests
{
	public class BootTests : GameTest
	{
		[Fact]
		public void SplashLoadsMainAndTheStateHandlerReachesTheLogo()
		{
			Engine.RegisterLevel("Main", 1, () => MainLoop());
			new GameObject("SplashScene").AddComponent<SplashScene>();
			Frames(3);
			Assert.NotNull(GameObject.Find("MainLoop"));
			Assert.Equal(GameStateHandler.GAMESTATE.GAME_STATE_LOGO, States.CurrentStateIndex);
			Assert.IsType<StateLogo>(States.CurrentState);
			NoErrors();
		}
	}
}
