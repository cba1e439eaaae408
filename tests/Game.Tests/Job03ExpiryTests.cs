using UnityEngine;
using Xunit;

namespace Game.Tests
{
	public class Job03ExpiryTests : GameTest
	{
		// The build runs only from 28 Feb to 6 Mar 2012: on any day of today's calendar the check
		// asks the player to quit on its Awake, and the loop ends before another frame runs.
		[Fact]
		public void LimitForExecuteQuitsOutsideItsWindowToday()
		{
			System.DateTime now = System.DateTime.Now;
			Assert.False(now.Year == 2012 && ((now.Month == 2 && now.Day >= 28) || (now.Month == 3 && now.Day <= 6)));
			MainLoop();
			Assert.False(Engine.QuitRequested);

			new GameObject("LimitForExecute").AddComponent<LimitForExecute>();
			Assert.True(Engine.QuitRequested);
			Assert.Equal(0, Engine.Run(10));
			Assert.Equal(0, Time.frameCount);
			NoErrors();
		}
	}
}
