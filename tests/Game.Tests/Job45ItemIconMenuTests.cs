/*
 * Checks Uitest's item icon menu. Tapping the player shows three item icons one after another,
 * tapping an icon enlarges it, and tapping empty space hides them all. BuildScene places the
 * camera, the player and the icons at depth 10, so TapAt can turn each object's world position
 * into a screen tap with WorldToScreenPoint. Shown reads each icon's active flag.
 */
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	public class Job45ItemIconMenuTests : GameTest
	{
		Camera m_Cam;
		GameObject m_Player;
		GameObject[] m_Items;

		// The test scene: the main camera with Uitest, the player and three item icons (tagged as
		// Uitest tells them apart) in front of it.
		void BuildScene()
		{
			GameObject cam = new GameObject("Main Camera");
			cam.tag = "MainCamera";
			m_Cam = cam.AddComponent<Camera>();
			cam.AddComponent<Uitest>();
			m_Player = Icon("Player", "Player", new Vector3(0f, -2f, 10f));
			m_Items = new GameObject[] { Icon("BackDraw", "item", new Vector3(-3f, 2f, 10f)),
				Icon("HPitem", "item", new Vector3(0f, 2f, 10f)), Icon("ThrowItem", "item", new Vector3(3f, 2f, 10f)) };
			// The staggered delays mean that 10 frames after the player tap only BackDraw shows,
			// and after 30 frames all three do.
			m_Items[0].AddComponent<BackDraw>().m_ShowTime = 0.2f;
			m_Items[1].AddComponent<HPitem>().m_ShowTime = 0.4f;
			m_Items[2].AddComponent<ThrowItem>().m_ShowTime = 0.6f;
			Frames(1);
		}

		static GameObject Icon(string name, string tag, Vector3 pos)
		{
			GameObject go = new GameObject(name);
			go.tag = tag;
			go.transform.position = pos;
			go.AddComponent<MeshRenderer>();
			// The collider gives the tap something to hit; without it the icon cannot be chosen.
			go.AddComponent<BoxCollider>();
			return go;
		}

		void TapAt(GameObject go)
		{
			Tap(m_Cam.WorldToScreenPoint(go.transform.position));
		}

		bool[] Shown()
		{
			// Returns the active flags in the fixed order BackDraw, HPitem, ThrowItem.
			return System.Array.ConvertAll(m_Items, i => i.active);
		}

		[Fact]
		public void TappingTheNinjaShowsTheIconsTappingOneEnlargesItAndTappingNothingHidesThem()
		{
			BuildScene();
			Assert.Equal(new[] { false, false, false }, Shown());
			TapAt(m_Player);
			Frames(10);
			Assert.Equal(new[] { true, false, false }, Shown());
			Frames(20);
			Assert.Equal(new[] { true, true, true }, Shown());

			TapAt(m_Items[1]);
			Frames(60);
			// The tapped icon grows to 1.5 on every axis; tapping another icon returns the first
			// one to unit scale.
			Assert.Equal(new Vector3(1.5f, 1.5f, 1.5f), m_Items[1].transform.localScale);
			TapAt(m_Items[2]);
			Frames(60);
			Assert.Equal(Vector3.one, m_Items[1].transform.localScale);
			Assert.Equal(new Vector3(1.5f, 1.5f, 1.5f), m_Items[2].transform.localScale);

			// Screen point (5, 5) lies away from the player and every icon, so this tap hits
			// nothing and hides the menu.
			Tap(new Vector3(5f, 5f, 0f));
			Frames(60);
			Assert.Equal(new[] { false, false, false }, Shown());
			Assert.Null(Singleton<ItemManager>.Instance.m_curItem);
			TapAt(m_Player);
			Frames(60);
			Assert.Equal(new[] { true, true, true }, Shown());
			// Showing the icons again resets the icon that was enlarged earlier back to unit
			// scale.
			Assert.Equal(Vector3.one, m_Items[2].transform.localScale);
			NoErrors();
		}

		[Fact]
		public void AnUntaggedObjectIsIgnoredAndEachIconKeepsItsOwnDelayWhenHidingAndShowingAgain()
		{
			BuildScene();
			GameObject wall = Icon("Wall", "Untagged", new Vector3(3f, -2f, 10f));
			TapAt(m_Player);
			Frames(40);
			// Tapping an untagged object neither hides the icons nor sets a current item.
			TapAt(wall);
			Frames(10);
			Assert.Equal(new[] { true, true, true }, Shown());
			Assert.Null(Singleton<ItemManager>.Instance.m_curItem);

			// After its first show the back icon waits 0.8 s; the others keep their own delay.
			Tap(new Vector3(5f, 5f, 0f));
			// After 23 frames BackDraw and ThrowItem still show while HPitem is already hidden; 20
			// more frames hide all three.
			Frames(23);
			Assert.Equal(new[] { true, false, true }, Shown());
			Frames(20);
			Assert.Equal(new[] { false, false, false }, Shown());
			// After a hide the back icon comes back at once.
			TapAt(m_Player);
			// No frame runs between this tap and the check, so BackDraw is shown within the tap's
			// own handling.
			Assert.Equal(new[] { true, false, false }, Shown());
			NoErrors();
		}
	}
}
