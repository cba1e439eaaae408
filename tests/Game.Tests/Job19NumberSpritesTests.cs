using UnityEngine;
using Xunit;

namespace Game.Tests
{
	public class Job19NumberSpritesTests : GameTest
	{
		// The planes PlaneText1..6 as the player sees them: "-" for a hidden one, else its texture
		// (the number_ prefix dropped) and its x.
		static string Shown(ShowNumberTexture number)
		{
			string s = "";
			for (int i = 1; i <= 6; i++)
			{
				Transform plane = number.GetNumberGameObject().transform.Find("PlaneText" + i);
				if (!plane.gameObject.active)
					s += "- ";
				else
					s += plane.renderer.sharedMaterial.mainTexture.name.Replace("number_", "") + "@" + plane.localPosition.x + " ";
			}
			return s.Trim();
		}

		[Fact]
		public void DigitsFillTheLastPlanesCentredAndFollowTheNumberAsItChanges()
		{
			ShowNumberTexture score = new ShowNumberTexture();
			score.CreateNumber(4321, 6);
			score.SetNumberTransform(new Vector3(488, 284, 100), 0.7f);
			Assert.Equal("- - 04@-9 03@-3 02@3 01@9", Shown(score));
			Assert.Equal(new Vector3(488, 284, 100), score.GetNumberGameObject().transform.position);
			Assert.Equal(new Vector3(0.7f, 0.7f, 0.7f), score.GetNumberGameObject().transform.localScale);
			score.SetNumber(507);
			Assert.Equal("- - - 05@-6 00@0 07@6", Shown(score));
			score.SetNumber(0);
			Assert.Equal("- - - - - 00@0", Shown(score));
			// A number made again on the same counter is drawn in full on its new object.
			score.CreateNumber(4321, 6);
			Assert.Equal("- - 04@-9 03@-3 02@3 01@9", Shown(score));
			score.CreateNumber(4321, 6);
			Assert.Equal("- - 04@-9 03@-3 02@3 01@9", Shown(score));
			score.CreateNumber(1234, 6);
			Assert.Equal("- - 01@-9 02@-3 03@3 04@9", Shown(score));

			// A clear time: whole seconds, a point and the tenth at two thirds of the gap, then "s".
			ShowNumberTexture time = new ShowNumberTexture();
			time.CreateNumber(12.34f, 6);
			Assert.Equal("- 01@-12 02@-6 point@-2 03@2 s@8", Shown(time));
			// A whole part of zero keeps its 0.
			time.SetNumber(0f);
			Assert.Equal("- - - - 00@-3 s@6", Shown(time));
			time.SetNumber(0.5f);
			Assert.Equal("- - 00@-9 point@-5 05@-1 s@5", Shown(time));
			// A dollar price ends in its hundredth 9 instead.
			ShowNumberTexture price = new ShowNumberTexture();
			price.CreateFloatNumber(2.99f, 6);
			Assert.Equal("- - 02@-9 point@-5 09@-1 09@5", Shown(price));
			price.SetFloatNumber(1.99f);
			Assert.Equal("- - 01@-9 point@-5 09@-1 09@5", Shown(price));

			// The chapter page dots: two grey, the current one white.
			ShowNumberTexture dots = new ShowNumberTexture();
			dots.CreateIcon(2, 10, "point_gray");
			dots.SetChildIndexTexture(2, "point_white");
			Assert.Equal("- - - - point_gray@-5 point_white@5", Shown(dots));
			GameObject dotsObject = dots.GetNumberGameObject();
			dots.DelNumber();
			Frames(1);
			Assert.False(dotsObject);
			Assert.Null(dots.GetNumberGameObject());
			NoErrors();
		}
	}
}
