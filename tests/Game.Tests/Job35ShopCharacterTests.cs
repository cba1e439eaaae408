/*
 * Covers buying and equipping the second ninja on the shop's character page. Confirming the alert
 * sends one product request to IABAndroid, and only a paid answer sets InAppData's dog flag. That
 * flag is written to the in-app save file and drives the lock icon, the character material and the
 * buy and equip buttons. The second test seeds the save before entering the shop, then checks that
 * the state is restored and that paging wraps through the three characters.
 */
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	public class Job35ShopCharacterTests : ShopTest
	{
		/// <summary>
		/// The save file InAppData writes; Saved reads its raw XML.
		/// </summary>
		const string InAppFile = "bb1829ayvcsa";

		[Fact]
		public void LockedNinjaIsBoughtOnlyWhenBillingPaysThenEquipped()
		{
			EnterShop();
			TapUi("NextItemTypeCube");
			Assert.True(Shows("SelectCharicUI", "CharicLock"));
			Assert.True(Shows("CharicIcon", "SilhouetteIcon"));
			Assert.Equal("HideCharacter", GameObject.Find("dog").renderer.sharedMaterial.name);
			Assert.False(Shows("ShopBaseUI", "shop_equip"));

			// Billing answers unpaid: nothing is unlocked.
			TapUi("shop_buy");
			Assert.Equal("Buy Dog ninja for 2.99 USD?", EtceteraAndroid.alertMessage);
			Assert.True(EtceteraAndroidManager.ClickAlertButton(Text(422)));
			// Two frames let the billing answer arrive before the checks.
			Frames(2);
			// Exactly one request was made, and its product id ends in _akita.
			Assert.EndsWith("_akita", Assert.Single(IABAndroid.purchaseRequests));
			Assert.False(InAppData.Instance().IsOpenDogCharacter());
			Assert.Contains("<isOpenDog>false</isOpenDog>", Saved(InAppFile));
			Assert.True(Shows("ShopBaseUI", "shop_buy"));

			// The test's own call makes the next purchase paid: unlocked, saved, shown.
			TapUi("shop_buy");
			// This has to come before the confirming click, so that the request that click makes
			// is the one that gets paid.
			IABAndroid.SucceedNextPurchase();
			EtceteraAndroidManager.ClickAlertButton(Text(422));
			Frames(2);
			Assert.True(InAppData.Instance().IsOpenDogCharacter());
			Assert.Contains("<isOpenDog>true</isOpenDog>", Saved(InAppFile));
			Assert.False(Shows("SelectCharicUI", "CharicLock"));
			Assert.Equal("characterAll", GameObject.Find("dog").renderer.sharedMaterial.name);
			Assert.False(Shows("ShopBaseUI", "shop_buy"));

			TapUi("shop_equip");
			// Equipping makes character index 1, the dog, the current character.
			Assert.Equal(1, InAppData.Instance().GetCurrentCharacter());
			Assert.Contains("<nowPlayerIdx>1</nowPlayerIdx>", Saved(InAppFile));
			Assert.False(Shows("ShopBaseUI", "shop_equip"));
			NoErrors();
		}

		[Fact]
		public void SavedNinjaIsShownOnEntryAndPagesWrapBetweenLockedAndOwned()
		{
			// An earlier launch bought and equipped the dog.
			ProjectZinInAppData saved = new ProjectZinInAppData();
			saved.inAppData.isOpenDog = true;
			saved.inAppData.nowPlayerIdx = 1;
			// The save is written before EnterShop, so InAppData loads it when it starts.
			string xml = SaveLoadHelper.SerializeObject(typeof(ProjectZinInAppData), saved);
			SaveLoadHelper.CreateXML(InAppFile, ref xml);

			EnterShop();
			Assert.True(Shows("NinjaCharic", "DogNinja"));
			Assert.False(Shows("NinjaCharic", "NinjaZin"));
			Assert.Equal("characterAll", GameObject.Find("dog").renderer.sharedMaterial.name);
			Assert.False(Shows("SelectCharicUI", "CharicLock"));
			Assert.False(Shows("ShopBaseUI", "shop_buy"));
			Assert.False(Shows("ShopBaseUI", "shop_equip"));

			// Next from the dog goes to the locked snake with its hidden material, and the next
			// step wraps back to the first ninja.
			TapUi("NextItemTypeCube");
			Assert.Equal("HideCharacter", GameObject.Find("Snake_Mesh_Select").renderer.sharedMaterial.name);
			Assert.True(Shows("SelectCharicUI", "CharicLock"));
			Assert.True(Shows("ShopBaseUI", "shop_buy"));
			TapUi("NextItemTypeCube");
			Assert.True(Shows("NinjaCharic", "NinjaZin"));
			Assert.False(Shows("SelectCharicUI", "CharicLock"));
			Assert.True(Shows("ShopBaseUI", "shop_equip"));
			TapUi("shop_equip");
			Assert.Contains("<nowPlayerIdx>0</nowPlayerIdx>", Saved(InAppFile));
			NoErrors();
		}
	}
}
