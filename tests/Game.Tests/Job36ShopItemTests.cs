/*
 * Exercises the shop's item page, where power-ups are paid for with BagData coins instead of
 * billing. A purchase is refused with a one-button alert when coins are short or when an item is
 * still usable. A purchase that goes through takes the coins and sets the usable item. It also
 * updates the equip slot and the hub's coin label, and it saves the bag file.
 */
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	public class Job36ShopItemTests : ShopTest
	{
		const string BagFile = "bb1829ayvcso";

		[Fact]
		public void PowerUpIsBoughtWithCoinsAndTooFewCoinsOnlyAlerts()
		{
			EnterShop(coins: 700);
			TapUi("item");
			ShopStateItem items = Page<ShopStateItem>(ShopStateHandler.SHOPSTATE.SHOP_STATE_ITEM);
			StateChangeShop hub = (StateChangeShop)States.CurrentState;
			Assert.True(Shows("ChangeItem", "Invincible10Item"));
			// Shown reads the number displayed by a named field of the page state.
			Assert.Equal(800, Shown(items, "m_ItemCoin"));

			// 700 coins do not buy the 800-coin item: the alert, and nothing changes.
			TapUi("shop_buy");
			Assert.Equal(Text(417), EtceteraAndroid.alertMessage);
			Assert.True(EtceteraAndroidManager.ClickAlertButton(Text(403)));
			Frames(2);
			// A refused purchase leaves the coins, the usable item and the save file as they were.
			Assert.Equal(700, BagData.Instance().GetMyCoin());
			Assert.False(BagData.Instance().HaveUseableItem());
			Assert.Contains("<myCoin>700</myCoin>", Saved(BagFile));

			TapUi("NextItemTypeCube");
			Assert.True(Shows("ChangeItem", "Invincible5Item"));
			Assert.False(Shows("ChangeItem", "Invincible10Item"));
			Assert.Equal(500, Shown(items, "m_ItemCoin"));
			TapUi("shop_buy");
			Assert.Equal("Buy Invincibility?", EtceteraAndroid.alertMessage);
			Assert.True(EtceteraAndroidManager.ClickAlertButton(Text(416)));
			// 700 coins minus the 500-coin price leaves 200.
			Assert.Equal(200, BagData.Instance().GetMyCoin());
			Assert.Equal((int)ITEM_INDEX.INVINCIBLE_5, BagData.Instance().GetUseableItem());
			Assert.True(Shows("EquipItem", "Invincible5Item"));
			Assert.Equal(200, Shown(hub, "m_CurCoin"));
			string saved = Saved(BagFile);
			Assert.Contains("<myCoin>200</myCoin>", saved);
			// The saved 1 is the INVINCIBLE_5 index checked above.
			Assert.Contains("<useableItem>1</useableItem>", saved);
			NoErrors();
		}

		[Fact]
		public void ItemStillUsableAfterRestartIsLabelledAndBlocksBuying()
		{
			// The save of an earlier launch: Ghost shoes 5 bought and not used yet.
			ProjectZinBagData bag = new ProjectZinBagData();
			bag.curBagData.myCoin = 900;
			bag.curBagData.useableItem = (int)ITEM_INDEX.GHOST_SHOES_5;
			string xml = SaveLoadHelper.SerializeObject(typeof(ProjectZinBagData), bag);
			SaveLoadHelper.CreateXML(BagFile, ref xml);

			EnterShop();
			// An item restored from the save appears in the equip slot as soon as the shop opens.
			Assert.True(Shows("EquipItem", "GhostShoes5Item"));
			Assert.False(Shows("EquipItem", "Invincible10Item"));

			// Back from the first item wraps to the last one; buying is refused while one is usable.
			TapUi("item");
			TapUi("PreItemTypeCube");
			Assert.True(Shows("ChangeItem", "Mantle5Item"));
			TapUi("shop_buy");
			Assert.Equal("Ghost shoes is still in use.", EtceteraAndroid.alertMessage);
			// Only a single button is offered, so nothing can be confirmed.
			Assert.Equal(new[] { Text(403) }, EtceteraAndroid.alertButtons);
			EtceteraAndroidManager.ClickAlertButton(Text(403));
			// Neither the coins nor the usable item change.
			Assert.Equal(900, BagData.Instance().GetMyCoin());
			Assert.Equal((int)ITEM_INDEX.GHOST_SHOES_5, BagData.Instance().GetUseableItem());
			NoErrors();
		}
	}
}
