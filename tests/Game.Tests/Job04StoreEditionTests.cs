/*
 * Runs one Platform and one currency icon per Android market, checking the currency the platform
 * reports and the mesh the icon is left with.
 */
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	public class Job04StoreEditionTests : GameTest
	{
		// Korean stores sell in won and show the won icon; Google's markets keep the dollar (the
		// icon's own mesh).
		[Fact]
		public void EachMarketGetsItsCurrencyAndTheMatchingIcon()
		{
			Mesh dollar = new Mesh(), won = new Mesh(), yen = new Mesh();
			ANDROID_MARKET[] markets = { ANDROID_MARKET.TSTORE, ANDROID_MARKET.KT_OLLEH, ANDROID_MARKET.LG_OZ, ANDROID_MARKET.GOOGLE_GLOBAL, ANDROID_MARKET.GOOGLE_KOREAN };
			CURRENCY[] expected = { CURRENCY.WON, CURRENCY.WON, CURRENCY.WON, CURRENCY.DOLLAR, CURRENCY.DOLLAR };
			for (int i = 0; i < markets.Length; i++)
			{
				GameObject platform = new GameObject("Platform");
				platform.AddComponent<Platform>().androidMarket = markets[i];
				// The icon starts on the dollar mesh, so for a dollar market the check below
				// expects that same mesh left in place.
				GameObject icon = new GameObject("dollar");
				icon.AddComponent<MeshFilter>().sharedMesh = dollar;
				icon.AddComponent<MeshRenderer>();
				ChangeUiCurrency change = icon.AddComponent<ChangeUiCurrency>();
				change.m_CurrencyWonMesh = won;
				change.m_CurrencyYenMesh = yen;
				Frames(1);

				Assert.Equal(expected[i], Platform.Instance().GetCurrency());
				Assert.Same(expected[i] == CURRENCY.WON ? won : dollar, icon.GetComponent<MeshFilter>().sharedMesh);
				// Both are destroyed and a frame run so the next market starts with a single
				// Platform and icon.
				Object.Destroy(platform);
				Object.Destroy(icon);
				Frames(1);
			}
			NoErrors();
		}
	}
}
