using UnityEngine;
using Xunit;

namespace Game.Tests
{
	public class Job34ShopHubTests : ShopTest
	{
		[Fact]
		public void TabsSwitchPagesCountersShowWalletAndDragTurnsTheNinja()
		{
			EnterShop();
			Assert.Equal(GameStateHandler.GAMESTATE.GAME_STATE_CHANGESHOP, States.CurrentStateIndex);
			Assert.Equal(ShopStateHandler.SHOPSTATE.SHOP_STATE_CHARACTER, Shop.CurrentStateIndex);
			Assert.True(Shows("SelectIcon", "shop_character_icon_red"));
			// From the chapters the way out is back, not play; the shop asks the server for its notice.
			Assert.True(Shows("ShopBaseUI", "button_back"));
			Assert.False(Shows("ShopBaseUI", "Shop_button_play"));
			Assert.Equal(new[] { GameServer.Server.PTC_SERVER_CONNECT_ASK, GameServer.Server.PTC_MESSAGE_ASK }, Server.ReceivedCodes);
			StateChangeShop hub = (StateChangeShop)States.CurrentState;
			Assert.Equal(0, Shown(hub, "m_CurCoin"));

			string[] tabs = { "item", "shop_coin_icon", "shop_trap_icon", "shop_character_icon" };
			ShopStateHandler.SHOPSTATE[] pages = { ShopStateHandler.SHOPSTATE.SHOP_STATE_ITEM, ShopStateHandler.SHOPSTATE.SHOP_STATE_COIN,
				ShopStateHandler.SHOPSTATE.SHOP_STATE_STAR, ShopStateHandler.SHOPSTATE.SHOP_STATE_CHARACTER };
			string[] bases = { "ItemBase", "CoinBase", "StarBase", "CharicBase" };
			for (int i = 0; i < tabs.Length; i++)
			{
				TapUi(tabs[i]);
				Assert.Equal(pages[i], Shop.CurrentStateIndex);
				Assert.True(Shows(bases[i], "PreItemTypeCube"), bases[i]);
				Assert.False(Shows(bases[(i + 3) % 4], "PreItemTypeCube"), bases[(i + 3) % 4]);
				Assert.True(Shows("SelectIcon", tabs[i] + "_red"));
				Assert.False(Shows("ShopIconUI", tabs[i]));
			}

			// Coins and shuriken that arrive while in the shop show on the counters.
			BagData.Instance().AddCoin(1234);
			BagData.Instance().AddExtraShuriken(7);
			hub.UpdateCoinAndStarUI();
			Assert.Equal(1234, Shown(hub, "m_CurCoin"));
			Assert.Equal(7, Shown(hub, "m_CurStar"));

			// Dragging 20 px left on the open ninja turns it 20 * 0.02 * 10 = 4 degrees.
			Transform zin = GameObject.Find("NinjaZin").transform;
			Vector3 at = MeshCam.WorldToScreenPoint(GameObject.Find("PickCharic").transform.position);
			Input.mousePosition = at;
			Input.SetMouseButton(0, true);
			Frames(1);
			foreach (float dx in new[] { -10f, -30f })
			{
				Input.mousePosition = at + new Vector3(dx, 0, 0);
				Frames(1);
			}
			Assert.True(GameData.m_bCharicRotate);
			Input.SetMouseButton(0, false);
			Frames(2);
			Assert.False(GameData.m_bCharicRotate);
			Assert.Equal(184f, zin.eulerAngles.y, 2);

			// At twice the fixed step's rate a quick tap, down on one frame and up on the next,
			// still counts.
			Engine.frameTime = 0.01f;
			Tap(UiCam.WorldToScreenPoint(GameObject.Find("item").transform.position));
			Frames(40);
			Assert.Equal(ShopStateHandler.SHOPSTATE.SHOP_STATE_ITEM, Shop.CurrentStateIndex);
			NoErrors();
		}

		[Fact]
		public void PlayAfterTheLastStageClosesTheShopPageOnItsWayToTheMenu()
		{
			EnterShop();
			// Reached from the pause menu, the way out is play.
			States.m_FromInGameGoState = GameStateHandler.GAMESTATE.GAME_STATE_CHANGESHOP;
			States.SwitchState(GameStateHandler.GAMESTATE.GAME_STATE_CHANGESHOP);
			Frames(3);
			TapUi("item");
			Assert.True(Shows("ItemBase", "PreItemTypeCube"));

			GameData.CurrentStage = GameData.MAX_STAGENUM;
			TapUi("Shop_button_play");
			Frames(3);
			Assert.Equal(GameData.MAX_STAGENUM, GameData.CurrentStage);
			Assert.Equal(GameStateHandler.GAMESTATE.GAME_STATE_MAINMENU, States.CurrentStateIndex);
			Assert.Equal(ShopStateHandler.SHOPSTATE.SHOP_STATE_NONE, Shop.CurrentStateIndex);
			Assert.False(Shows("ItemBase", "PreItemTypeCube"));
		}
	}
}
